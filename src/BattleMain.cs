using Game.Base;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The start of a battle, on a GameObject of the battle scene: loads the tables, builds the
/// battle from BattleData and drives it each frame, logging every GUI message it sends.
/// </summary>
public class BattleMain : MonoBehaviour
{
    /// <summary>
    /// The battle description, set in the inspector.
    /// </summary>
    public TextAsset BattleData;

    public Battle55 Battle;

    private void Start()
    {
        BattleTableManager tables = Sington<BattleTableManager>.GetInstance();
        tables.CreateEffectTable(LoadTable("Dat/Table/effect"));
        tables.CreateBattle55PositionTable(LoadTable("Dat/Table/battle55_position"));
        tables.CreateMonsterSkillsTable(LoadTable("Dat/Table/monster_skills"));
        tables.CreateControlSkillTable(LoadTable("Dat/Table/skill_debuff"));
        tables.CreatePassiveSkillTable(LoadTable("Dat/Table/passive_skill"));

        Battle = new Battle55(JSONNode.Parse(BattleData.text));
        Battle.GUI_Message_Delgate = OnMessage;
        Battle.Start();
    }

    private static JSONNode LoadTable(string path)
    {
        return JSONNode.Parse(((TextAsset)Resources.Load(path)).text);
    }

    private void Update()
    {
        if (Battle != null)
        {
            Battle.Update();
        }
    }

    private void OnDestroy()
    {
        if (Battle != null)
        {
            Battle.Destroy();
        }
    }

    private void OnMessage(IGUIMessage msg)
    {
        Debug.Log("GUI " + msg.GetMessageType());
        if (msg.GetMessageType() == GUIMessageType.BattleEnd)
        {
            BattleResultDat result = ((MSG_BattleEnd)msg).ResultDat;
            Debug.Log("Result " + Battle.GetBattleLogic().GetBattleResult(Battle)
                + " round " + result.AttackRound + " wave " + result.BattleRound
                + " player damage " + result.PlayerTotalDamage + " enemy damage " + result.EnemyTotalDamage);
        }
    }
}
