/// <summary>
/// Skill side effects; SkillExpandCount, 21, follows the last and gives their count.
/// </summary>
public enum SkillExpandType
{
    None,
    Seal,
    Poison,
    Stun,
    Frozen,
    Combo,
    Burn,
    ClearDebuff,
    AddOneAnger,
    AddTwoAnger,
    SubOneAnger,
    SubTwoAnger,
    Vampire,
    Reflect,
    Sleep,
    TimePause,
    Confused,
    WorkUp,
    Captivate,
    Harden,
    SweetScent,
    SkillExpandCount
}
