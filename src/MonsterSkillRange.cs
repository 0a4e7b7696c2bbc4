/*
 * A skill is Melee (0) or Range (1), read from range.
 */
using System;
public enum MonsterSkillRange
{
    Melee,
    Range
}
