using System.Collections.Generic;
using System.IO;
using Game.Base;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Builds battles from the shipped tables and battle descriptions written here, and runs them by
/// the engine stand-in's frames as BattleMain does.
/// </summary>
public static class TestBattles
{
    /// <summary>
    /// 9001 always hits one enemy and always works its expand skill (Poison in the table).
    /// </summary>
    public const int ALWAYS_SKILL = 9001;

    private const string EXTRA_SKILLS = "{\"id\": 9001, \"ani\": 0, \"range\": 1, \"hit_type\": 1, \"efficient\": 100, \"hit_base\": 20, \"rate\": 100, \"expand\": 2, \"expand_rate\": 100, \"tar_type\": 0, \"delay\": 0.3, \"attackCount\": 1}";

    public static void LoadTables()
    {
        BattleTableManager tables = Sington<BattleTableManager>.GetInstance();
        tables.CreateEffectTable(Load("Dat/Table/effect", ""));
        tables.CreateBattle55PositionTable(Load("Dat/Table/battle55_position", ""));
        tables.CreateMonsterSkillsTable(Load("Dat/Table/monster_skills", EXTRA_SKILLS));
        tables.CreateControlSkillTable(Load("Dat/Table/skill_debuff", ""));
        tables.CreatePassiveSkillTable(Load("Dat/Table/passive_skill", ""));
    }

    private static JSONNode Load(string path, string extra_row)
    {
        string text = ((TextAsset)Resources.Load(path)).text.Trim();
        if (extra_row != "")
        {
            text = text.Substring(0, text.Length - 1) + ", " + extra_row + "]";
        }
        return JSONNode.Parse(text);
    }

    public static string Monster(string id, int hp, int attack, int speed, int skill = 1001, int special = 1001, string extra = "")
    {
        return "{\"id\": \"" + id + "\", \"fbx\": \"Dat/Monster/monster\", \"scale\": 1, \"hp\": " + hp
            + ", \"attack\": " + attack + ", \"spcAttack\": " + attack + ", \"defence\": 50, \"spcDefence\": 50, \"speed\": " + speed
            + ", \"anger\": 4, \"hitRate\": 10, \"skills\": [{\"id\": " + skill + ", \"level\": 1}, {\"id\": " + special + ", \"level\": 1}]" + extra + "}";
    }

    /// <summary>
    /// The player slots are filled up with empty ones to whole waves of five.
    /// </summary>
    public static string Battle(int show, int seed, int max_round, string[] player, string[] enemy)
    {
        List<string> slots = new List<string>(player);
        while (slots.Count % 5 != 0)
        {
            slots.Add("null");
        }
        player = slots.ToArray();
        return "{\"type\": 0, \"maxRound\": " + max_round + ", \"seed\": " + seed + ", \"show\": " + show
            + ", \"timeScale\": 2, \"deadTimeScale\": 1, \"scene\": \"Dat/Scene/battle_scene\", \"player\": ["
            + string.Join(", ", player) + "], \"enemy\": [" + string.Join(", ", enemy) + "]}";
    }

    /// <summary>
    /// The shipped battle description with another seed and show.
    /// </summary>
    public static string ShippedBattle(int seed, int show)
    {
        string text = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/Dat/Battle/battle.json"));
        return text.Replace("\"seed\": 2026", "\"seed\": " + seed).Replace("\"show\": 1", "\"show\": " + show);
    }

    /// <summary>
    /// A new battle on an empty scene, its messages going into the list. Start is left to the test.
    /// </summary>
    public static Battle55 Create(string json, List<IGUIMessage> messages)
    {
        EngineLoop.Reset();
        LoadTables();
        Battle55 battle = new Battle55(JSONNode.Parse(json));
        battle.DebugMode = false;
        battle.GUI_Message_Delgate = messages.Add;
        new GameObject("driver").AddComponent<BattleDriver>().Battle = battle;
        return battle;
    }

    /// <summary>
    /// Frames until the battle stops running.
    /// </summary>
    public static void Run(Battle55 battle, int max_frame = 20000)
    {
        for (int frame = 0; frame < max_frame && battle.IsBattleRunning; frame++)
        {
            EngineLoop.RunFrame();
        }
    }

    public static List<IBattleMonster> Monsters(Battle55 battle)
    {
        List<IBattleMonster> lst = new List<IBattleMonster>();
        foreach (IBattleMonster monster in battle.GetAllBattleMonster())
        {
            if (monster != null)
            {
                lst.Add(monster);
            }
        }
        return lst;
    }
}

/// <summary>
/// Updates the battle in each frame, as BattleMain's Update does.
/// </summary>
public class BattleDriver : MonoBehaviour
{
    public Battle55 Battle;

    private void Update()
    {
        Battle.Update();
    }
}
