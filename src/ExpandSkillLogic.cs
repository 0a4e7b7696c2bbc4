using System.Collections.Generic;
using UnityEngine;

public class ExpandSkillLogic
{
	public bool IsHasBuff(IBattleMonster monster, BuffType buff_type)
	{
		List<AbstractBuff> buff = monster.GetBuff<AbstractBuff>(buff_type);
		return buff.Count != 0;
	}

	public void CheckBuffUpdate(IBattleMonster monster, BuffType buff_type)
	{
		List<AbstractBuff> list = new List<AbstractBuff>();
		List<AbstractBuff> buff = monster.GetBuff<AbstractBuff>(buff_type);
		foreach (AbstractBuff current in buff)
		{
			AbstractBuff abstractBuff = current;
			abstractBuff.Update();
			// A buff is removed only when its round is exactly 0; debuffs are removed at 0 or
			// less.
			if (abstractBuff.GetRound() == 0)
			{
				list.Add(abstractBuff);
			}
		}
		// Removal waits until after the loop, so the buff list is never changed while it is being
		// enumerated.
		foreach (AbstractBuff current2 in list)
		{
			AbstractBuff abstractBuff = current2;
			monster.RemoveBuff(abstractBuff);
		}
	}

	public void UpdateNormalBuff(IBattleMonster monster)
	{
		this.CheckBuffUpdate(monster, BuffType.Reflect);
		this.CheckBuffUpdate(monster, BuffType.WorkUp);
		this.CheckBuffUpdate(monster, BuffType.Harden);
	}

	public bool IsHasDebuff(IBattleMonster monster, DebuffType debuff_type)
	{
		List<AbstractDebuff> debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		return debuff.Count != 0;
	}

	public int IsHasStrongControlDebuff(IBattleMonster monster)
	{
		// Priority is TimePause, then Stun, then Sleep; 0 means none of them.
		int result = 0;
		if (this.IsHasDebuff(monster, DebuffType.TimePause))
		{
			result = 15;
		}
		else if (this.IsHasDebuff(monster, DebuffType.Stun))
		{
			result = 3;
		}
		else if (this.IsHasDebuff(monster, DebuffType.Sleep))
		{
			result = 14;
		}
		return result;
	}

	/// <summary>
	/// With is_remove false, rounds still tick but nothing is removed; CheckRemoveDebuff can drop
	/// expired ones later without ticking again.
	/// </summary>
	public void CheckDebuffUpdate(IBattleMonster monster, DebuffType debuff_type, bool is_remove = true)
	{
		List<AbstractDebuff> list = new List<AbstractDebuff>();
		List<AbstractDebuff> debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		foreach (AbstractDebuff current in debuff)
		{
			AbstractDebuff abstractDebuff = current;
			abstractDebuff.Update();
			if (abstractDebuff.GetRound() <= 0 && is_remove)
			{
				list.Add(abstractDebuff);
			}
		}
		foreach (AbstractDebuff current2 in list)
		{
			AbstractDebuff abstractDebuff = current2;
			monster.RemoveDebuff(abstractDebuff);
		}
	}

	public void UpdateNormalDebuff(IBattleMonster monster)
	{
		this.CheckDebuffUpdate(monster, DebuffType.Frozen, true);
		this.CheckDebuffUpdate(monster, DebuffType.Seal, true);
		this.CheckDebuffUpdate(monster, DebuffType.Confused, true);
		this.CheckDebuffUpdate(monster, DebuffType.Captivate, true);
		this.CheckDebuffUpdate(monster, DebuffType.SweetScent, true);
	}

	public void UpdateStrongControlDebuff(IBattleMonster monster)
	{
		this.CheckDebuffUpdate(monster, DebuffType.Stun, true);
		this.CheckDebuffUpdate(monster, DebuffType.Sleep, true);
		this.CheckDebuffUpdate(monster, DebuffType.TimePause, true);
	}

	/// <summary>
	/// Removes expired debuffs without ticking their rounds.
	/// </summary>
	public void CheckRemoveDebuff(IBattleMonster monster, DebuffType debuff_type)
	{
		List<AbstractDebuff> list = new List<AbstractDebuff>();
		List<AbstractDebuff> debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		foreach (AbstractDebuff current in debuff)
		{
			AbstractDebuff abstractDebuff = current;
			if (abstractDebuff.GetRound() <= 0)
			{
				list.Add(abstractDebuff);
			}
		}
		foreach (AbstractDebuff current2 in list)
		{
			AbstractDebuff abstractDebuff = current2;
			monster.RemoveDebuff(abstractDebuff);
		}
	}
}
