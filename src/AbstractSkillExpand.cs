/*
 * Base for skill side effects tied to one skill id, attacker and defender. Subclasses decide in
 * Execute and may use IsActive for a chance roll from the battle's seeded random stream.
 */
using UnityEngine;
using System.IO;

public abstract class AbstractSkillExpand
{
	protected AbstractBattle m_cBattle;

	protected IBattleMonster m_cAttacker;

	protected IBattleMonster m_cDefencer;

	protected int m_iSkillID;

	public abstract SkillExpandType GetExpandID();

	public abstract bool Execute();

	public AbstractSkillExpand(int skill_id, AbstractBattle battle, IBattleMonster attacker, IBattleMonster defencer)
	{
		this.m_cBattle = battle;
		this.m_cAttacker = attacker;
		this.m_cDefencer = defencer;
		this.m_iSkillID = skill_id;
	}

	protected bool IsActive(float rate)
	{
		int roll = this.m_cBattle.BattleRandomDat.GetRandomVal("计算是否中Debuff,") * 100;

		if (this.m_cBattle.IsOutputToFile)
		{
			StreamWriter streamWriter = new StreamWriter("C:/Users/Administrator/Desktop/random result.txt", true);
			streamWriter.WriteLine("扩展技能命中率: " + rate);
			streamWriter.Flush();
			streamWriter.Close();
		}
		// The draw (0 to 100) is multiplied by 100 and compared with rate*100, so rate uses the
		// same 0–100 scale. For example, rate 30 gives 3000, which passes for draws 0 through 30.
		return roll <= rate * 100f;
	}
}
