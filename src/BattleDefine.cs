/// <summary>
/// Holds shared battle constants: integer identifiers for monster animations and for buff and
/// debuff effects, a few tuning rates, and a fixed table of zone attack orders. Every member is a
/// public static field, so callers read the values by name without creating an instance.
/// </summary>
public class BattleDefine
{
    /// <summary>
    /// Animation and effect identifiers share one range, 90001 to 90027, and no two fields here
    /// hold the same value; 90008 to 90010 are not used by this class, so a new identifier must
    /// avoid every value already listed.
    /// </summary>
    public static int BATTLE_ANIMATION_MONSTER_CREATE = 90001;
    public static int BATTLE_ANIMATION_MONSTER_REMOVE = 90002;

    /// <summary>
    /// Buff identifiers are grouped by kind rather than by number, so they are not contiguous
    /// (90012, 90013, 90016 and so on).
    /// </summary>
    public static int BATTLE_EFFECT_BUFF_FURY1 = 90012;
    public static int BATTLE_EFFECT_BUFF_FURY2 = 90013;
    public static int BATTLE_EFFECT_BUFF_VAMPIRE = 90016;
    public static int BATTLE_EFFECT_BUFF_ATTACK_UP = 90020;
    public static int BATTLE_EFFECT_BUFF_DEFENCE_UP = 90021;
    public static int BATTLE_EFFECT_BUFF_REFLECT = 90026;

    public static int BATTLE_EFFECT_DEBUFF_FROZEN = 90003;
    public static int BATTLE_EFFECT_DEBUFF_POISON = 90004;
    public static int BATTLE_EFFECT_DEBUFF_SEAL = 90005;
    public static int BATTLE_EFFECT_DEBUFF_STUN = 90006;
    public static int BATTLE_EFFECT_DEBUFF_BURN = 90007;
    public static int BATTLE_EFFECT_DEBUFF_RELAX1 = 90014;
    public static int BATTLE_EFFECT_DEBUFF_RELAX2 = 90015;
    public static int BATTLE_EFFECT_DEBUFF_SLEEP = 90017;
    public static int BATTLE_EFFECT_DEBUFF_TIMEPAUSE = 90018;
    public static int BATTLE_EFFECT_DEBUFF_CONFUSED = 90019;
    public static int BATTLE_EFFECT_DEBUFF_ATTACK_DOWN = 90022;
    public static int BATTLE_EFFECT_DEBUFF_ATTACK_DOWN2 = 90023;
    public static int BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN = 90024;
    public static int BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN2 = 90025;
    public static int BATTLE_EFFECT_DEBUFF_POISON_HURT = 90011;
    public static int BATTLE_EFFECT_DEBUFF_REFLECT_HURT = 90027;




    /// <summary>
    /// Kept as an int, unlike the three float rates below, which are written as fractions between 0
    /// and 1.
    /// </summary>
    public static int CONFUSED_WORK_RATE = 50;

    public static float VAMPIRE_RATE = 0.300f;

    public static float ATK_DEF_BUFF_RATE = 0.200f;

    public static float FRONT_BACK_EFFECT_RATE = 0.250f;

    /// <summary>
    /// Jagged table of five entries, each holding three rows of three integers from 1 to 5; entries
    /// 0 and 3 are identical, as are entries 2 and 4, and entry 1 is entry 0 with its first two
    /// rows swapped.
    /// </summary>
    public static int[][][] BATTLE_ZONE_ATTACK_ORDER = new int[][][]{
                                             new int[][]{
                                                                        new int[] { 1, 2, 4 },  //前衛(U)専門职
                                                                        new int[] { 2, 4, 5 },  //前衛(D)生き残り重視職
                                                                        new int[] { 2, 3, 5 }   //前衛(U)生き残り重視職
                                                        },
                                             new int[][]{
                                                                        new int[] { 2, 4, 5 },  //前衛(D)生き残り重視職
                                                                        new int[] { 1, 2, 4 },  //前衛(U)専門职
                                                                        new int[] { 2, 3, 5 }   //前衛(U)生き残り重視職
                                                        },
                                             new int[][]{
                                                                        new int[] { 2, 3, 5 },  //前衛(U)生き残り重視職
                                                                        new int[] { 2, 4, 5 },  //前衛(D)生き残り重視職
                                                                        new int[] { 1, 2, 4 }   //前衛(U)専門职
                                                        },
                                             new int[][]{
                                                                        new int[] { 1, 2, 4 },  //前衛(U)専門职
                                                                        new int[] { 2, 4, 5 },  //前衛(D)生き残り重視職
                                                                        new int[] { 2, 3, 5 }   //前衛(U)生き残り重視職
                                                        },
                                             new int[][]{
                                                                        new int[] { 2, 3, 5 },  //前衛(U)生き残り重視職
                                                                        new int[] { 2, 4, 5 },  //前衛(D)生き残り重視職
                                                                        new int[] { 1, 2, 4 }   //前衛(U)専門职
                                                        }
                                            };
}
