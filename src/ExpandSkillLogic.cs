/*
 * Helpers that query and age a monster's buffs and debuffs by type. Each Check method gathers
 * expired entries into a separate list and removes them only after the loop. The Update wrappers
 * apply this to fixed groups of types, with strong controls (Stun, Sleep, TimePause) kept apart
 * from the normal debuffs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpandSkillLogic
{
	public bool IsHasBuff(IBattleMonster monster, BuffType buff_type)
	{
		List<AbstractBuff> lst_buff = monster.GetBuff<AbstractBuff>(buff_type);
		return lst_buff.Count != 0;
	}

	public void CheckBuffUpdate(IBattleMonster monster, BuffType buff_type)
	{
		List<AbstractBuff> lst_remove = new List<AbstractBuff>();
		List<AbstractBuff> lst_buff = monster.GetBuff<AbstractBuff>(buff_type);
		// Each buff is updated first and then tested. Removal waits for the second loop, so the
		// enumerated list never changes during the foreach.
		foreach (AbstractBuff buff in lst_buff)
		{
			buff.Update();
			// Only a round count of exactly 0 removes a buff.
			if (buff.GetRound() == 0)
			{
				lst_remove.Add(buff);
			}
		}
		foreach (AbstractBuff buff in lst_remove)
		{
			monster.RemoveBuff(buff);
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
		List<AbstractDebuff> lst_debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		return lst_debuff.Count != 0;
	}

	/// <summary>
	/// Returns the DebuffType value as an int for the first strong control found, checking
	/// TimePause, then Stun, then Sleep. It returns 0 when none is present, so a monster that is
	/// both stunned and asleep yields Stun.
	/// </summary>
	public int IsHasStrongControlDebuff(IBattleMonster monster)
	{
		int result = 0;
		if (this.IsHasDebuff(monster, DebuffType.TimePause))
		{
			result = (int)DebuffType.TimePause;
		}
		else if (this.IsHasDebuff(monster, DebuffType.Stun))
		{
			result = (int)DebuffType.Stun;
		}
		else if (this.IsHasDebuff(monster, DebuffType.Sleep))
		{
			result = (int)DebuffType.Sleep;
		}
		return result;
	}

	/// <summary>
	/// With is_remove false, the debuffs are aged without any being removed. A round count at or
	/// below 0 counts as expired.
	/// </summary>
	public void CheckDebuffUpdate(IBattleMonster monster, DebuffType debuff_type, bool is_remove = true)
	{
		List<AbstractDebuff> lst_remove = new List<AbstractDebuff>();
		List<AbstractDebuff> lst_debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		foreach (AbstractDebuff debuff in lst_debuff)
		{
			debuff.Update();
			if (debuff.GetRound() <= 0 && is_remove)
			{
				lst_remove.Add(debuff);
			}
		}
		foreach (AbstractDebuff debuff in lst_remove)
		{
			monster.RemoveDebuff(debuff);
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
	/// Removes expired debuffs of one type without calling Update, so no round is consumed.
	/// </summary>
	public void CheckRemoveDebuff(IBattleMonster monster, DebuffType debuff_type)
	{
		List<AbstractDebuff> lst_remove = new List<AbstractDebuff>();
		List<AbstractDebuff> lst_debuff = monster.GetDebuff<AbstractDebuff>(debuff_type);
		foreach (AbstractDebuff debuff in lst_debuff)
		{
			if (debuff.GetRound() <= 0)
			{
				lst_remove.Add(debuff);
			}
		}
		foreach (AbstractDebuff debuff in lst_remove)
		{
			monster.RemoveDebuff(debuff);
		}
	}
}
