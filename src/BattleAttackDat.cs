/// <summary>
/// Queue entry for one monster hit. It stores the round's hit state with the defender and hit
/// indices and, when its delay elapses, passes them to the damage delegate in (state, defender,
/// hit) order. The constructor takes the hit index before the defender index, and a null delegate
/// makes the trigger do nothing.
/// </summary>
public class BattleAttackDat : AbstractBattleActionQueueDat
{
    public delegate void DamageDelegate(RoundHitState hit_state, int defence_index, int hit_index);

    private RoundHitState m_cRoundState;
    private int m_iDefencerIndex;
    private int m_iHitIndex;

    private DamageDelegate m_delDamage;

    public BattleAttackDat(RoundHitState round_state, int hit_index, int defence_index, float delay, DamageDelegate del_method)
        : base(delay)
    {
        this.m_cRoundState = round_state;
        this.m_iDefencerIndex = defence_index;
        this.m_iHitIndex = hit_index;

        this.m_delDamage = del_method;
    }

    protected override void OnTrigger()
    {
        if (this.m_delDamage != null)
        {
            this.m_delDamage(this.m_cRoundState, this.m_iDefencerIndex, this.m_iHitIndex);
        }
    }
}
