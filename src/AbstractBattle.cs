/*
 * Runs one turn-based battle between a player side and an enemy side as a state machine that
 * Update drives each frame. Start resets the wave and round counters, pulls the first five enemies
 * from the monster queue and initialises the battle logic, the animation control and every
 * monster; before that, a subclass or caller must supply the logic, the animation control and the
 * player array. Each Update runs Battle55State handlers in a loop until IsRunning reports that
 * effects, animations, queued hits or the short post-round wait are still pending. Handlers read
 * the RoundHitState that the logic builds in CheckSkill and apply its damage, debuffs and buffs,
 * either at once or, in a shown battle, through the attack queue, whose delayed callbacks are the
 * damage delegates here. GUI messages leave through Message, and End reports the totals gathered
 * by SaveRoundToResultDat.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Game.Base;

/// <summary>
/// 战斗 抽象类 
/// </summary>
public abstract class AbstractBattle
{

    // 输出日志到文件
    private bool m_bIsOutputToFile = false;

	/// <summary>
	/// 是否能够输出日志到文件
	/// </summary>
	public bool IsOutputToFile
	{
		get { return m_bIsOutputToFile; }
	}
	
	
    // 战斗运算需要的 随机数器 
    private BattleRandomDat m_cBattleRandomDat;

    /// <summary>
    /// 战斗运算需要的 随机数器 
    /// </summary>
    public BattleRandomDat BattleRandomDat
    {
        // Start creates this anew from the current RandomSeed, so it is null until Start runs. The
        // seed is passed as an int, so changing RandomSeed after Start does not reach it.
        get { return m_cBattleRandomDat; }
    }


    /// <summary>
    /// 战斗是否显示
    /// </summary>
    public bool IsShowBattle
    {
        // Starts true. SetShowBattle can turn it off for a hidden battle, and NextEnemyWave and
        // NextPlayerWave set it back to true whenever they bring in a new wave.
        get { return m_bIsShowBattle; }
    }
	
	
    // 战斗是否在运行
    private bool m_bIsBattleRunning;

	/// <summary>
	/// 战斗是否在运行
	/// </summary>
	public bool IsBattleRunning
	{
		// Start sets this true; Update_End or an exception in Start sets it false. IsRunning
		// requires it outside the Create states, so setting it false from outside halts the state
		// loop while animations and the attack queue keep updating.
		get { return m_bIsBattleRunning; }
		set { m_bIsBattleRunning = value; }
	}


    /// <summary>
    /// 战斗中所有怪物的队列
    /// </summary>
    public BattleMonsterQueue MonsterQueue
    {
        get { return m_cMonsterQueue; }
    }


    /// <summary>
    /// 生成随机数用种子
    /// </summary>
    public int RandomSeed
    {
        get { return m_iRandomSeed; }
        set
        {
            m_iRandomSeed = value;
            // Also reseeds Unity's global generator, which Update_Attack uses for its hit-delay
            // jitter. BattleRandomDat reads the stored value only when Start runs, so set the seed
            // before Start.
            UnityEngine.Random.seed = m_iRandomSeed;
        }
    }


    /// <summary>
    /// 战斗 DEBUG MODE
    /// </summary>
    public bool DebugMode
    {
        // Defaults to true. It gates the per-state banner logs, the per-hit damage logs and
        // DebugData.
        get { return m_bDebugMode; }
        set { m_bDebugMode = value; }
    }


    /// <summary>
    /// 战斗流程时间
    /// </summary>
    public float TimeScale
    {
        // Written to Time.timeScale in Start, RoundInit and Dead, and restored as the animation
        // speed when a TimePause visual is removed. It must be set above 0 before Start, because a
        // scale of 0 makes Time.deltaTime 0 and stops both the init wait and the birth timer.
        get { return m_fTimeScale; }
        set { m_fTimeScale = value; }
    }


    /// <summary>
    /// 怪物死后造成的特效时间
    /// </summary>
    public float DeadTimeScale
    {
        // Replaces Time.timeScale when a shown hit brings a defender to exactly 0 HP. The next
        // RoundInit or Dead state puts TimeScale back.
        get { return m_fDeadTimeScale; }
        set { m_fDeadTimeScale = value; }
    }
	
	
    // 战斗是否显示
    private bool m_bIsShowBattle = true;	


    // 战斗状态
    private Battle55State m_cBattleState = Battle55State.Create;

    // 战斗控制逻辑
    protected IBattleLogic m_cBattleLogic;

	
    // 敌人怪物是否等待初始化
    private bool m_bInitWaiting = false;

    // 敌人怪物状态转化的等待时间
    private float m_fDfInitStateWaitTime = 0.1f;

    /// <summary>
    /// Scaled seconds gathered since RoundInit last began the wait. It is reset to 0 each time the
    /// wait starts and compared against m_fDfInitStateWaitTime in Update.
    /// </summary>
    private float m_fCrInitStateWaitTime = 0;
    
    
	/// <summary>
	/// 战斗中 ，每一方的怪物自己的顺序
	/// </summary>
	protected IBattleMonster[] m_lstEnemyBattleMonster;
	/// <summary>
	/// Player monsters for every wave in one array, five consecutive slots per wave: wave w uses
	/// indices (w - 1) * 5 to w * 5 - 1, so wave 2 is slots 5 to 9. Several methods index these
	/// slots directly, so the array length must cover every wave that is reached.
	/// </summary>
	protected IBattleMonster[] m_lstPlayerBattleMonster;
	

	// 战斗动画
	protected IBattleAnimationControl m_cAnimationControl;	
	
	// 战斗动画效果
	protected BattleEffectControl m_cEffectControl;
	
	// 战斗中所有怪物的队列
	protected BattleMonsterQueue m_cMonsterQueue;
	
	// 怪物技能发动 数据队列
	protected BattleAttackQueue m_cBattleAttackQueue;
	
	// 怪物技能发动时 ， 数据交换基类
	private RoundHitState m_cRoundHitState;



    /// <summary>
    /// 战斗总波数
    /// </summary>
    private int m_iBattleWaveTotal;

    /// <summary>
    /// 敌方 战斗波数
    /// </summary>
    private int m_iBattleWaveEnemy;

    /// <summary>
    /// 玩家 战斗波数
    /// </summary>
    private int m_iBattleWavePlayer;
	
    /// <summary>
    /// 战斗回合数
    /// </summary>
    private int m_iAttackRound;

    /// <summary>
    /// 战斗 战斗结果
    /// </summary>
    private BattleResult m_cBattleResult = BattleResult.Running;
	
	
    /// <summary>
    /// 战斗最大回合数
    /// </summary>
    private int m_iMaxAttackRound;	


	/// <summary>
	/// GUI界面的消息事件
	/// </summary>
	public GUIMessage GUI_Message_Delgate;
	/// <summary>
	/// Receives every IGUIMessage the battle sends through Message. With no handler attached, the
	/// messages are dropped.
	/// </summary>
	public delegate void GUIMessage(IGUIMessage msg);
	

    /// <summary>
    /// 战斗结束后的最终的结果记录
    /// </summary>
    private BattleResultDat m_cBattleResultDat;


    /// <summary>
    /// 生成随机数用种子
    /// </summary>
    private int m_iRandomSeed;
    


    /// <summary>
    /// 战斗流程时间
    /// </summary>
    private float m_fTimeScale;

    /// <summary>
    /// 怪物死后造成的特效时间
    /// </summary>
    private float m_fDeadTimeScale;


    /// <summary>
    /// Set to Time.time when an Attack or Combo state begins.
    /// </summary>
    public float SkillStarTime = 0;

    // 战斗是否已经开始
    private bool m_bIsStart = false;

    /// <summary>
    /// While true, the Create states advance even if effects, animations or the queue are still
    /// busy. Start sets it, each Create step clears it, and Update sets it again once m_fBirthGap
    /// passes 0.3 scaled seconds. In a shown battle, each row of monsters therefore appears a
    /// little over 0.3 s after the previous one at the latest.
    /// </summary>
    private bool m_bIsMonsterBirth = false;
    /// <summary>
    /// Scaled time since the last Create step of a shown battle. Hidden battles never reset it, so
    /// once it passes 0.3 the birth flag is set again on every frame.
    /// </summary>
    private float m_fBirthGap = 0;
    

    // 战斗 DEBUG MODE
    private bool m_bDebugMode = true;
    
    

	
	/// <summary>
	/// 创建战斗场景
	/// </summary>
	/// <returns></returns>
	protected abstract string GetScenePath();
	

    /// <summary>
    /// 获取战斗类型
    /// </summary>
    /// <returns></returns>
    public abstract BattleType GetBattleType();


    /// <summary>
    /// 创建一个战斗
    /// </summary>
    public AbstractBattle(int max_attack_round)
    {
        // Only the two queues and the effect control are built here. The battle logic, the
        // animation control and both monster arrays stay null until a subclass or caller supplies
        // them. Start needs the logic, the animation control and the player array, and it rebuilds
        // the enemy array itself.
        m_iMaxAttackRound = max_attack_round;
		m_bIsBattleRunning = false;
		m_bInitWaiting = false;
		
        m_cMonsterQueue = new BattleMonsterQueue();
		m_cBattleAttackQueue = new BattleAttackQueue();
		
		m_cEffectControl = new BattleEffectControl();
    }


    /// <summary>
    /// 开始战斗
    /// </summary>
    public void Start()
    {
        // Every step runs inside one try block. An exception from any step is logged and clears
        // IsBattleRunning. If the exception comes after m_bIsStart is set, Update keeps ticking
        // the animation control and the attack queue, but the state loop stays closed.
        try
        {
            // The battle's own random source is seeded from RandomSeed, and all counters start at
            // wave 1, round 1.
            m_cBattleRandomDat = new BattleRandomDat(m_iRandomSeed);

            m_iBattleWaveEnemy = 1;
            m_iBattleWavePlayer = 1;
            m_iBattleWaveTotal = 1;
            m_iAttackRound = 1;

            m_bIsBattleRunning = true;
            m_bInitWaiting = false;

            m_cBattleState = Battle55State.Create;

            // This lets the first Create state run on the first Update without waiting for effects
            // or animations.
            m_bIsMonsterBirth = true;

            // Without logic, the method returns with IsBattleRunning already true but m_bIsStart
            // still false. Update then returns at once and the battle never advances.
            if (m_cBattleLogic == null)
            {
                Debug.LogError("没有设置战场逻辑");
                return;
            }
            // A fresh result record is made for this battle. The previous round state is dropped
            // so that RoundInit's null check finds no darkened scene to restore.
            m_cBattleResultDat = new BattleResultDat();
            m_cRoundHitState = null;

            // Fills m_lstEnemyBattleMonster with the first five entries of the monster queue.
            // Passing true installs them even if every slot is null.
            NextEnemyBattleWave(true);

            m_cBattleLogic.Init();
            // The animation control must already be assigned by the subclass. A null one throws
            // here, and the catch block stops the battle.
            m_cAnimationControl.Init();

            /* 设置动画流程的速度 */
            Time.timeScale = m_fTimeScale;

            // From here on Update drives the state machine. The monster Init calls below still run
            // within this same call.
            m_bIsStart = true;

			/* 初始化怪物 */
			InitPlayerMonster();
            InitEnemyMonster();
        }
        catch (Exception e)
        {
            Debug.Log("Abstract battle Start Error " + e.Message);
            Debug.Log("StackTrace: " + e.StackTrace);
            Debug.Log("Source: " + e.Source);
            m_bIsBattleRunning = false;
        }
    }


    private void InitPlayerMonster()
    {
        // Initialises every non-null monster in the whole player array, covering all waves at once
        // and not just the current five.
        foreach (IBattleMonster monster in m_lstPlayerBattleMonster)
        {
            if (monster == null) continue;

            monster.Init();
        }
    }


    private void InitEnemyMonster()
    {
        // Initialises the five active enemy slots. Update_NextEnemyWave calls this again for each
        // new wave.
        foreach (IBattleMonster monster in m_lstEnemyBattleMonster)
        {
            if (monster == null) continue;

            monster.Init();
        }
    }


    /// <summary>
    /// 销毁战斗
    /// </summary>
    public void Destroy()
    {
        // After Destroy, Update returns at once because m_bIsStart is cleared. The monster queue
        // and the result record are kept, so GetBattleResult still returns the last record. A new
        // Start would need a new logic and animation control, and also the effect control and
        // attack queue, which only the constructor creates.
        m_cBattleLogic = null;
        m_lstEnemyBattleMonster = null;
        m_lstPlayerBattleMonster = null;


        if (m_cAnimationControl != null)
        {
            m_cAnimationControl.Destroy();
            m_cAnimationControl = null;
        }

        m_cEffectControl = null;
        m_cBattleAttackQueue = null;
        m_bIsStart = false;
    }


    /// <summary>
    /// Per-frame driver. It does nothing until Start has got far enough to set m_bIsStart.
    /// </summary>
    public void Update()
    {
        if (!m_bIsStart) return;

        // RoundInit sets this flag in a shown battle so the state loop pauses for
        // m_fDfInitStateWaitTime (0.1 s). Time.deltaTime is scaled, so at a time scale of 2 the
        // pause lasts about 0.05 real seconds.
        if (m_bInitWaiting)
        {
            m_fCrInitStateWaitTime += Time.deltaTime;

            if (m_fCrInitStateWaitTime > m_fDfInitStateWaitTime)
            {
                m_bInitWaiting = false;
            }
        }

        if (m_cAnimationControl != null)
			m_cAnimationControl.Update();

        m_fBirthGap += Time.deltaTime;
        if (m_fBirthGap > 0.3f)
            m_bIsMonsterBirth = true;

        // Runs state handlers one after another within a single frame until IsRunning closes.
        // Hidden battles queue nothing and never arm the init wait, so they can pass through many
        // states, or the whole battle, in one frame.
        while (IsRunning())
        {
            switch (m_cBattleState)
            {
            case Battle55State.Create:          Update_Create();    break;
            case Battle55State.Create_Step_1:   Update_Create_Step_1(); break;
            case Battle55State.Create_Step_2:   Update_Create_Step_2(); break;
            case Battle55State.Create_Step_3:   Update_Create_Step_3(); break;
            case Battle55State.Poison:          Update_Poison();    break;
            case Battle55State.CheckSkill:      Update_CheckSkill(); break;
            case Battle55State.Move:            Update_Move();      break;
            case Battle55State.Attack:          Update_Attack();    break;
            case Battle55State.Combo:           Update_Combo();     break;
            case Battle55State.Stun:            Update_CannotAttack(); break;
            case Battle55State.RoundInit:       Update_RoundInit(); break;
            case Battle55State.Dead:            Update_Dead();      break;
            case Battle55State.NextPlayerWave:  Update_NextPlayerWave(); break;
            case Battle55State.NextEnemyWave:   Update_NextEnemyWave(); break;
            case Battle55State.End:             Update_End();       break;
            }
        }
		
		// The attack queue advances after the state loop. IsRunning stays closed while the queue
		// still holds entries.
		m_cBattleAttackQueue.update();
    }


    /// <summary>
    /// 设置战斗逻辑处理
    /// </summary>
    /// <param name="logic"></param>
    public void SetBattleLogic(IBattleLogic logic) 
    {
        // Must be called before Start, because Start returns early when no logic is set.
        m_cBattleLogic = logic;
    }

    /// <summary>
    /// 获取战斗逻辑
    /// </summary>
    /// <returns></returns>
    public IBattleLogic GetBattleLogic() 
    {
        return m_cBattleLogic;
    }


    /// <summary>
    /// 生成战斗场景
    /// </summary>
    private GameObject CreateScene()
    {
        // The subclass chooses the scene through GetScenePath and the animation control builds it.
        // Update_Create ignores the returned object.
        string path = GetScenePath();

        return m_cAnimationControl.CreateScene(path);
    }


    /// <summary>
    /// Places one row of living enemies. front_back 0 takes battle positions up to 3 and front_back
    /// 1 takes positions 4 and above, so position 2 is placed in the front pass and position 5 in
    /// the back pass. Each monster's angle, default position and current position come from the
    /// position table for its side and slot, and then its create effect plays. The create sound
    /// message is sent once per call even when no monster was placed.
    /// </summary>
    private void CreateEnemyMonster(int front_back)
    {
        foreach (IBattleMonster monster in m_lstEnemyBattleMonster)
        {
            if (monster == null) continue;
            if (monster.GetCrHp() <= 0) continue;

            int battle_pos = monster.GetBattlePos();

            if (front_back == 0 && battle_pos >= 4)
                continue;

            if (front_back == 1 && battle_pos <= 3) 
                continue;

			BattleDir dir = monster.GetBattleDir();
			// When no table entry exists, the code only logs an error. That monster keeps whatever
			// position it had and gets no create effect.
			NewBattle55PositionTable battle_table = Sington<BattleTableManager>.GetInstance().GetBattlePosTable(dir, battle_pos);
			if (battle_table != null)
			{
				Vector3 st_position = battle_table.Pos;
	            Quaternion angle = battle_table.Angle;

	            monster.SetAngle(angle);
	            monster.SetDfPosition(st_position);
	            monster.SetCrPosition(st_position);

	            m_cEffectControl.Create_CreateMonster(this, monster);
			}
			else
			{
				Debug.LogError("没有找到战斗表格 ： 方向 " + dir + "  位置 " + battle_pos);
			}
        }

        Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(BattleDefine.BATTLE_ANIMATION_MONSTER_CREATE));
    }


    /// <summary>
    /// Uses the same row placement as CreateEnemyMonster, limited to the current player wave's five
    /// slots. For wave 2, only indices 5 to 9 pass the range test below.
    /// </summary>
    protected void CreatePlayerMonster(int front_back)
    {
        for (int index = 0; index < m_lstPlayerBattleMonster.Length; index++)
        {
            int wave_index = m_iBattleWavePlayer;
            if (index < (wave_index - 1) * 5 || index >= wave_index * 5)
                continue;

            IBattleMonster monster = m_lstPlayerBattleMonster[index];

            if (monster == null) continue;
            if (monster.GetCrHp() <= 0) continue;

            int battle_pos = monster.GetBattlePos();

            if (front_back == 0 && battle_pos >= 4)
                continue;

            if (front_back == 1 && battle_pos <= 3) 
                continue;

			BattleDir dir = monster.GetBattleDir();
			NewBattle55PositionTable battle_table = Sington<BattleTableManager>.GetInstance().GetBattlePosTable(dir, battle_pos);
			if (battle_table != null)
			{
				Vector3 st_position = battle_table.Pos;
	            Quaternion angle = battle_table.Angle;

	            monster.SetAngle(angle);
	            monster.SetDfPosition(st_position);
	            monster.SetCrPosition(st_position);

	            m_cEffectControl.Create_CreateMonster(this, monster);
			}
			else
			{
				Debug.LogError("没有找到战斗位置表格 ： 方向 " + dir + "  位置 " + battle_pos);
			}
        }

        Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(BattleDefine.BATTLE_ANIMATION_MONSTER_CREATE));
    }


    /// <summary>
    /// Always dequeues five entries, so a wave is exactly five slots, some of which may be null. If
    /// any entry is a monster, or this is the first wave, the active array is replaced and each
    /// monster gets battle index 1 to 5 by slot. Otherwise the old array stays in place and the
    /// false result tells the caller that no enemies are left.
    /// </summary>
    private bool NextEnemyBattleWave(bool is_first_wave)
    {
        IBattleMonster[] arrEnemyBattleMonster = new IBattleMonster[5];
        
        // 没有敌人 ，则表示战斗结束
        bool next = false;
        
        for (int i = 0; i < arrEnemyBattleMonster.Length; i++)
        {
            IBattleMonster monster = m_cMonsterQueue.DequeueEnemyBattleMonsterQueue();
            arrEnemyBattleMonster[i] = monster;

            if (monster != null) next = true;
        }


        if (next || is_first_wave)
        {
            // A new array is built so that the previous wave's monsters are no longer referenced
            // by any slot.
            m_lstEnemyBattleMonster = new IBattleMonster[5];
            for (int i = 0; i < 5; i++)
            {
                m_lstEnemyBattleMonster[i] = arrEnemyBattleMonster[i];

                if (m_lstEnemyBattleMonster[i] != null)
                    m_lstEnemyBattleMonster[i].SetBattleIndex(i + 1);
            }
        }

        return next;
    }
    
    
    /// <summary>
    /// True when the array has any slot beyond wave number wave. With 10 slots, wave 1 gives 10
    /// &gt; 5 and returns true, while wave 2 gives 10 &lt;= 10 and returns false. It does not check
    /// whether those slots hold living monsters.
    /// </summary>
    private bool NextPlayerBattleWave(int wave)
    {
        if (m_lstPlayerBattleMonster.Length <= wave * 5)
            return false;

        return true;
    }


	/// <summary>
	/// 直接跳转到战斗
	/// </summary>
	public void ChangeStateToAttack()
	{
		// The next pass of the loop goes straight to Attack. Update_Attack reads m_cRoundHitState,
		// so a round state must already exist.
		m_cBattleState = Battle55State.Attack;
	}


    /// <summary>
    /// 获取战斗结束时，记录的统计 数据
    /// </summary>
    /// <returns></returns>
    public BattleResultDat GetBattleResult()
    {
        // Filled during the battle by SaveRoundToResultDat and null before Start.
        return m_cBattleResultDat;
    }
 

    public int GetAtackRound()
    {
        return m_iAttackRound;
    }
	
	
    // 获取最大战斗回合
    public int GetMaxAttackRound()
    {
        return m_iMaxAttackRound;
    }
	
	/// <summary>
	/// 获取战斗敌方波数
	/// </summary>
	public int GetCrEnemyWave()
	{
		return m_iBattleWaveEnemy;
	}


    /// <summary>
    /// 获取战斗玩家波数
    /// </summary>
    public int GetCrPlayerWave()
    {
        return m_iBattleWavePlayer;
    }
   

    /// <summary>
    /// 是否在运行
    /// </summary>
    /// <returns></returns>
    bool IsRunning()
    {
        // Gates the while loop in Update. A state handler runs only when effects have ended, the
        // animation control reports idle or died, no queued hit is pending, the battle is running
        // and the post-round wait is over. In the Create states && binds tighter than ||, so the
        // whole chain is ORed with m_bIsMonsterBirth, and a true birth flag lets a Create step run
        // regardless of every other check. NextEnemyWave calls IsEffectEnd with false, where every
        // other state passes true.
        switch (m_cBattleState)
        {
            case Battle55State.Create:
            case Battle55State.Create_Step_1:
            case Battle55State.Create_Step_2:
            case Battle55State.Create_Step_3:
                return m_cEffectControl.IsEffectEnd(true)
                && m_cAnimationControl.IsAnimationIdleOrDied()
                && m_cBattleAttackQueue.IsEmpty()
                && m_bIsBattleRunning
                && !m_bInitWaiting
                || m_bIsMonsterBirth;
            case Battle55State.NextEnemyWave:
                return m_cEffectControl.IsEffectEnd(false)
                && m_cAnimationControl.IsAnimationIdleOrDied()
                && m_cBattleAttackQueue.IsEmpty()
                && m_bIsBattleRunning
                && !m_bInitWaiting;
            default:
                return m_cEffectControl.IsEffectEnd(true)
                && m_cAnimationControl.IsAnimationIdleOrDied()
                && m_cBattleAttackQueue.IsEmpty()
                && m_bIsBattleRunning
                && !m_bInitWaiting;
        }
    }


    /// <summary>
    /// 是否显示
    /// </summary>
    /// <param name="show_battle"></param>
    public void SetShowBattle(bool show_battle)
    {
        // Call this before Start to run a hidden battle. Handlers then apply damage at once
        // instead of queueing it, skip the Move step and send no per-hit GUI messages. A new enemy
        // or player wave turns display back on.
        m_bIsShowBattle = show_battle;
    }


    protected void SetPlayerBattleMonster(IBattleMonster[] battle_monsters)
    {
        // Stores the caller's array itself, which must be laid out five slots per wave.
        m_lstPlayerBattleMonster = battle_monsters;
    }


    protected void SetEnemyBattleMonster(IBattleMonster[] battle_monsters)
    {
        // Start replaces this array from the monster queue, so a value set before Start is
        // overwritten.
        m_lstEnemyBattleMonster = battle_monsters;
    }


    /// <summary>
    /// 获取玩家战斗怪物
    /// </summary>
    /// <param name="battle_pos"></param>
    /// <returns></returns>
    public IBattleMonster GetPlayerBattleMonster(int battle_pos)
    {
        // Searches only the five slots of the current player wave and returns the first monster
        // with a matching battle position, or null if none matches. The array must reach
        // m_iBattleWavePlayer * 5 slots, or the indexing throws.
        int wave_length = 5;
        int st = (m_iBattleWavePlayer - 1) * wave_length;
        for (int i = st; i < st + wave_length; i++)
        {
            IBattleMonster mon = m_lstPlayerBattleMonster[i];

            if (mon != null && mon.GetBattlePos() == battle_pos)
                return mon;
        }

        return null;
    }


    /// <summary>
    /// 获取敌方战斗怪物
    /// </summary>
    /// <param name="battle_pos"></param>
    /// <returns></returns>
    public IBattleMonster GetEnemyBattleMonster(int battle_pos)
    {
        // Searches the active enemy array only. Enemies still waiting in the monster queue are not
        // found.
        foreach (IBattleMonster mon in m_lstEnemyBattleMonster)
        {
            if (mon != null && mon.GetBattlePos() == battle_pos)
                return mon;
        }

        return null;
    }

    
    /// <summary>
    /// Get All BattleMonster
    /// </summary>
    public List<IBattleMonster> GetAllBattleMonster()
    {
        // Returns ten entries: the five active enemy slots followed by the current player wave's
        // five slots. Nulls and dead monsters are included.
        List<IBattleMonster> lst = new List<IBattleMonster>();
        lst.AddRange(m_lstEnemyBattleMonster);
        
        int wave_length = 5;
        for (int i = 0; i < wave_length; i++)
        {
            int st = (m_iBattleWavePlayer - 1) * wave_length + i;
            lst.Add(m_lstPlayerBattleMonster[st]);
        }

        return lst;
    }


    /// <summary>
    /// BattleDir.Enemy gives the five active enemy slots, and any other direction gives the current
    /// player wave's five slots. Nulls are kept in both cases.
    /// </summary>
    public List<IBattleMonster> GetAllBattleMonster(BattleDir dir)
    {
        List<IBattleMonster> lst = new List<IBattleMonster>();
        if (dir == BattleDir.Enemy)
        {
            lst.AddRange(m_lstEnemyBattleMonster);
        }
        else
        {
            int wave_length = 5;
            for (int i = 0; i < wave_length; i++)
            {
                int st = (m_iBattleWavePlayer - 1) * wave_length + i;
                lst.Add(m_lstPlayerBattleMonster[st]);
            }
        }

        return lst;
    }


    /// <summary>
    /// Applies one kind of debuff to defencer, with the kind taken from the first entry. The list
    /// must not be empty, and every entry must be of that kind's concrete class, because each
    /// foreach casts. Each debuff's Update runs, and those that report 0 rounds are removed after
    /// the switch. In a shown battle it then sends the activation message, plays died or hurt, adds
    /// the per-type visual and drops the persistent visual if the debuff is gone.
    /// </summary>
    public void OnDebuffDamage(List<AbstractDebuff> lst_debuff, int damage, IBattleMonster defencer)
    {
        // The new HP is computed once for all cases. The anger and time-pause cases ignore it, and
        // Update_Attack passes damage 0 for them.
        long hp_def_old = defencer.GetCrHp();
        long hp_def_new = hp_def_old - damage;

        List<AbstractDebuff> lst_remove = new List<AbstractDebuff>();
        switch (lst_debuff[0].GetDebuffType())
        {
        case DebuffType.Poison:
            // Poison cannot kill: 30 HP with 50 poison damage leaves 1.
            if (hp_def_new < 1) hp_def_new = 1;

            foreach (DebuffPoison d_poison in lst_debuff)
            {
                d_poison.Update();
                if (d_poison.GetRound() == 0)
                {
                    lst_remove.Add(d_poison);
                }
            }
            defencer.SetCrHp(hp_def_new);

            // Poison damage wakes the target: after HP is applied, every sleep debuff is removed.
            List<DebuffSleep> lst_sleep = defencer.GetDebuff<DebuffSleep>(DebuffType.Sleep);
            foreach (DebuffSleep sleep in lst_sleep)
            {
                if (sleep != null)
                    defencer.RemoveDebuff(sleep);
            }
            break;
        case DebuffType.Burn:
            foreach (DebuffBurn d_burn in lst_debuff)
            {
                d_burn.Update();
                if (d_burn.GetRound() == 0)
                {
                    lst_remove.Add(d_burn);
                }
            }
            // Burn and reflect subtract with no floor, so HP can end below 0. The died check
            // further down uses <= 0.
            defencer.SetCrHp(hp_def_new);
            break;
        case DebuffType.SubOneAnger:
            foreach (DebuffSubOneAnger d_sub in lst_debuff)
            {
                d_sub.Update();
                if (d_sub.GetRound() == 0)
                {
                    lst_remove.Add(d_sub);
                }
            }
            // The anger change goes through the battle logic once per call, however many debuffs
            // are in the list.
            m_cBattleLogic.ChangeAnger(defencer, -1);
            break;
        case DebuffType.SubTwoAnger:
            foreach (DebuffSubTwoAnger d_sub in lst_debuff)
            {
                d_sub.Update();
                if (d_sub.GetRound() == 0)
                {
                    lst_remove.Add(d_sub);
                }
            }
            m_cBattleLogic.ChangeAnger(defencer, -2);
            break;
        case DebuffType.Reflect:
            foreach (DebuffReflect reflect in lst_debuff)
            {
                reflect.Update();
                if (reflect.GetRound() == 0)
                {
                    lst_remove.Add(reflect);
                }
            }
            defencer.SetCrHp(hp_def_new);
            break;
        }

        // remove debufff
        foreach (AbstractDebuff debuf in lst_remove)
        {
            // Removal happens only after every entry has had its Update, so all of them tick
            // before any leaves the monster.
            defencer.RemoveDebuff(debuf);
        }


        if (m_bIsShowBattle)
        {
            Message(BattleGUIMessageFactory.Create_DebuffActive(lst_debuff[0].GetDebuffType(), defencer.GetCrPosition(), damage, defencer));

            // Died or hurt is chosen from the live HP, which can be below 0 after burn or reflect.
            // A monster under TimePause plays no hurt animation, so it stays frozen.
            if (defencer.GetCrHp() <= 0)
                m_cAnimationControl.PlayDied(defencer);
            else if (damage > 0 && !m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(defencer, DebuffType.TimePause))
                m_cAnimationControl.PlayHurt(defencer);

            switch (lst_debuff[0].GetDebuffType())
            {
            case DebuffType.Poison:
                // Poison woke the target above, so its sleep visual is removed here.
                CheckDebuffEffect(defencer, DebuffType.Sleep, 0);
                m_cEffectControl.CreateBattleEffect(BattleDefine.BATTLE_EFFECT_DEBUFF_POISON_HURT, this, defencer, 
                                                    defencer.GetCrPosition(), Vector3.zero, defencer.GetAngle());
                Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(BattleDefine.BATTLE_EFFECT_DEBUFF_POISON_HURT));
                break;
            case DebuffType.Burn:
                m_cEffectControl.CreateBattleEffect(BattleDefine.BATTLE_EFFECT_DEBUFF_BURN, this, defencer, 
                                                    defencer.GetCrPosition(), Vector3.zero, defencer.GetAngle());
                Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(BattleDefine.BATTLE_EFFECT_DEBUFF_BURN));
                break;
            case DebuffType.Reflect:
                // The reflect flash plays on the round's attacker, taken from m_cRoundHitState
                // rather than from defencer.
                AddExpandSkillEffect(m_cRoundHitState.Attacker, SkillExpandType.Reflect);
                break;
            case DebuffType.TimePause:
                Message(BattleGUIMessageFactory.Create_FinalState(m_cRoundHitState.Attacker));
                // Freezes every legacy animation state on the monster by setting its speed to 0.
                // CheckDebuffEffect restores m_fTimeScale when the TimePause visual is removed.
                GameObject obj = m_cAnimationControl.GetMonsterObj(defencer);
                if (obj.animation != null)
                {
                    foreach (AnimationState state in obj.animation)
                    {
                        state.speed = 0;
                    }
                }
                break;
            }


            // With check_type 0, this removes the type's persistent visual once the last debuff of
            // that type has been removed above. Types with no persistent visual return early.
            CheckDebuffEffect(defencer, lst_debuff[0].GetDebuffType(), 0);
        }
    }


    // 伤害计算
    public void OnComboDamageDelegate(RoundHitState hit_state, int defence_index, int attack_index)
    {
        // Callback for one combo hit. The attack queue runs it after its delay in a shown battle;
        // otherwise it is called directly. It reads ComboDamage instead of Damage, and unlike
        // OnDamageDelegate it neither wakes a sleeping target nor refreshes buff and debuff
        // visuals.
        int damage = hit_state.ComboDamage[defence_index, attack_index];
        IBattleMonster defencer = hit_state.Defencer[defence_index];

        if (damage > 0)
        {
            // HP stops at 0, as in OnDamageDelegate. Negative damage adds HP with no cap at max.
            long hp_def_old = defencer.GetCrHp();
            long hp_def_new = hp_def_old - damage;
            if (hp_def_new < 0) hp_def_new = 0;
            defencer.SetCrHp(hp_def_new);

            if (m_bIsShowBattle)
            {
                if (hp_def_new == 0)
                {
                    m_cAnimationControl.PlayDied(defencer);
                }
                else if (!m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(defencer, DebuffType.TimePause))
                {
                    m_cAnimationControl.PlayHurt(defencer);
                }
            }
        }
        else if (damage < 0)
        {
            long hp_def_old = defencer.GetCrHp();
            long hp_def_new = hp_def_old - damage;
            defencer.SetCrHp(hp_def_new);
        }

        if (m_bIsShowBattle)
        {
            m_cEffectControl.CreateBattleEffect(hit_state.HurtEffectID, this, defencer, defencer.GetCrPosition(), Vector3.zero, defencer.GetAngle());
            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(hit_state.HurtEffectID));

            if (hit_state.Defencer.Length == 1
             && !m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(m_cRoundHitState.Defencer[0], DebuffType.TimePause))
            {
                m_cAnimationControl.LookAt(hit_state.Defencer[0], hit_state.Attacker.GetCrPosition());
            }

            // Restrain and Critical use the same [defender, hit] indexing as the damage matrices
            // and only feed the floating hurt number.
            float restrain = hit_state.Restrain[defence_index, attack_index];
            bool is_crit = hit_state.Critical[defence_index, attack_index];
            IGUIMessage guimsg = BattleGUIMessageFactory.Create_Hurt(defencer.GetCrPosition(), attack_index, damage, is_crit, restrain, hit_state.Attacker, defencer);
            Message(guimsg);

            // 人物死亡后，就播放的快一点
            if (defencer.GetCrHp() == 0)
            {
                Time.timeScale = m_fDeadTimeScale;
            }
        }

        if (m_bDebugMode)
        {
            Debug.Log("攻：" + hit_state.Attacker.GetBattleID() + "  防：" + defencer.GetBattleID() + "  伤: " + damage);
        }
    }


    // 伤害计算
    private void OnDamageDelegate(RoundHitState hit_state, int defence_index, int attack_index)
    {
        // Callback for one hit of a normal attack. Update_Attack queues it with a delay, or calls
        // it at once in a hidden battle. Positive damage lowers HP to no less than 0 and wakes the
        // target. Negative damage heals up to max HP: 80 HP, max 100 and damage -30 give 110,
        // clamped to 100. Zero damage changes no HP but still plays the hurt effect and messages
        // when shown.
        IBattleMonster defencer = hit_state.Defencer[defence_index];
        int damage = hit_state.Damage[defence_index, attack_index];

        if (damage > 0)
        {
            long hp_def_old = defencer.GetCrHp();
            long hp_def_new = hp_def_old - damage;

            if (hp_def_new < 0) hp_def_new = 0;
            defencer.SetCrHp(hp_def_new);

            // 神者的旨意，不移除睡眠
            if (!hit_state.IsExpandSkillWork[(int)SkillExpandType.Sleep - 1, defence_index])
            {
                List<DebuffSleep> lst_sleep = defencer.GetDebuff<DebuffSleep>(DebuffType.Sleep);
                foreach (DebuffSleep sleep in lst_sleep)
                {
                    if (sleep != null)
                        defencer.RemoveDebuff(sleep);
                }

                if (m_bIsShowBattle)
                {
                    CheckDebuffEffect(defencer, DebuffType.Sleep, 0);
                }
            }

            if (m_bIsShowBattle)
            {
                if (hp_def_new == 0)
                {
                    m_cAnimationControl.PlayDied(defencer);
                }
                else if (!m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(defencer, DebuffType.TimePause))
                {
                    m_cAnimationControl.PlayHurt(defencer);
                }
            }
        }
        else if (damage < 0)
        {
            long max_hp = defencer.GetCrMaxHp();
            long hp_def_old = defencer.GetCrHp();
            long hp_def_new = hp_def_old - damage;

            if (hp_def_new > max_hp) hp_def_new = max_hp;
            defencer.SetCrHp(hp_def_new);
        }

        if (m_bIsShowBattle)
        {
            m_cEffectControl.CreateBattleEffect(hit_state.HurtEffectID, this, defencer, defencer.GetCrPosition(), Vector3.zero, defencer.GetAngle());
            
            if (hit_state.Defencer.Length == 1
             && !m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(hit_state.Defencer[0], DebuffType.TimePause))
            {
                m_cAnimationControl.LookAt(hit_state.Defencer[0], hit_state.Attacker.GetCrPosition());
            }

            // CheckDebuff
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.Reflect, 1);
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.WorkUp, 1);
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.Harden, 1);

            CheckDebuffEffect(defencer, DebuffType.Seal, 1);
            CheckDebuffEffect(defencer, DebuffType.Poison, 1);
            CheckDebuffEffect(defencer, DebuffType.Stun, 1);
            CheckDebuffEffect(defencer, DebuffType.Frozen, 1);
            CheckDebuffEffect(defencer, DebuffType.Sleep, 1);
            CheckDebuffEffect(defencer, DebuffType.TimePause, 1);
            CheckDebuffEffect(defencer, DebuffType.Confused, 1);
            CheckDebuffEffect(defencer, DebuffType.Captivate, 1);
            CheckDebuffEffect(defencer, DebuffType.SweetScent, 1);
            

            float restrain = hit_state.Restrain[defence_index, attack_index];
            bool is_crit = hit_state.Critical[defence_index, attack_index];

            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(hit_state.HurtEffectID));
            // The hurt number is hidden only when the skill is TimePause and it worked on the
            // first defender. It is shown in every other case.
            if (m_cRoundHitState.ExpandType != SkillExpandType.TimePause)
            {
                IGUIMessage guimsg = BattleGUIMessageFactory.Create_Hurt(defencer.GetCrPosition(), attack_index, damage, is_crit, restrain, hit_state.Attacker, defencer);
                Message(guimsg);
            }
            else if (m_cRoundHitState.ExpandType == SkillExpandType.TimePause
                    && !m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, 0])
            {
                IGUIMessage guimsg = BattleGUIMessageFactory.Create_Hurt(defencer.GetCrPosition(), attack_index, damage, is_crit, restrain, hit_state.Attacker, defencer);
                Message(guimsg);
            }

            if (defencer.GetCrHp() == 0)
            {
                Time.timeScale = m_fDeadTimeScale;
            }
        }

        if (m_bDebugMode)
        {
            Debug.Log("攻：" + hit_state.Attacker.GetBattleID() + "  防：" + defencer.GetBattleID() + "  伤: " + damage);
        }
    }

    /// <summary>
    /// Applies one kind of buff to the monster passed as attacker, with the kind taken from the
    /// first entry. That monster is the buff holder, which is the defender in the ClearDebuff case.
    /// Entries must share that kind's concrete class for the casting loops, and buffs that report 0
    /// rounds are removed after the switch.
    /// </summary>
    private void OnBuffDelegate(List<AbstractBuff> lst_buff, IBattleMonster attacker)
    {
        List<AbstractBuff> lst_remove = new List<AbstractBuff>();
        switch (lst_buff[0].GetBuffType())
        {
        case BuffType.Vampire:
            int damage = 0;
            // HP drops by the sum of the GetDamage values and is capped at max HP, so a negative
            // sum heals: 50 HP, max 100 and a sum of -20 give 70.
            foreach (BuffVampire buff_vampire in lst_buff)
            {
                damage += buff_vampire.GetDamage();
                buff_vampire.Update();
                if (buff_vampire.GetRound() == 0)
                {
                    lst_remove.Add(buff_vampire);
                }
            }

            long attacker_old_hp = attacker.GetCrHp();
            long attacker_new_hp = attacker_old_hp - damage;
            if (attacker_new_hp > attacker.GetCrMaxHp()) attacker_new_hp = attacker.GetCrMaxHp();

            attacker.SetCrHp(attacker_new_hp);

            if (m_bIsShowBattle)
            {
                AddExpandSkillEffect(attacker, SkillExpandType.Vampire);
                Message(BattleGUIMessageFactory.Create_BuffActive(BuffType.Vampire, attacker.GetCrPosition(), damage, attacker));
            }
            break;
        case BuffType.AddOneAnger:
            foreach (BuffAddOneAnger buff_anger in lst_buff)
            {
                buff_anger.Update();
                if (buff_anger.GetRound() == 0)
                {
                    lst_remove.Add(buff_anger);
                }
            }

            // Anger is raised only while it is below the maximum, but the buff's rounds tick even
            // when anger is full.
            if (attacker.GetCrAnger() < attacker.GetCrMaxAnger())
            {
                m_cBattleLogic.ChangeAnger(attacker, 1);
                if (m_bIsShowBattle)
                {
                    AddExpandSkillEffect(attacker, SkillExpandType.AddOneAnger);
                    Message(BattleGUIMessageFactory.Create_BuffActive(BuffType.AddOneAnger, attacker.GetCrPosition(), 0, attacker));
                }
            }

            break;
        case BuffType.AddTwoAnger:
            foreach (BuffAddTwoAnger buff_anger in lst_buff)
            {
                buff_anger.Update();
                if (buff_anger.GetRound() == 0)
                {
                    lst_remove.Add(buff_anger);
                }
            }

            // At max - 1 anger the two-anger buff still requests +2; any cap is left to
            // ChangeAnger.
            if (attacker.GetCrAnger() < attacker.GetCrMaxAnger())
            {
                m_cBattleLogic.ChangeAnger(attacker, 2);
                if (m_bIsShowBattle)
                {
                    AddExpandSkillEffect(attacker, SkillExpandType.AddTwoAnger);
                    Message(BattleGUIMessageFactory.Create_BuffActive(BuffType.AddTwoAnger, attacker.GetCrPosition(), 0, attacker));
                }
            }
            break;
        case BuffType.Reflect:
        case BuffType.WorkUp:
        case BuffType.Harden:
            // These buffs change no values here. Only the activation message is sent, and this
            // method neither ticks nor removes them.
            if (m_bIsShowBattle)
            {
                Message(BattleGUIMessageFactory.Create_BuffActive(lst_buff[0].GetBuffType(), attacker.GetCrPosition(), 0, attacker));
            }
            break;
        case BuffType.Clean:
            if (m_bIsShowBattle)
            {
                // Clean sends its message and then runs the removal check on every persistent
                // debuff visual, dropping each one whose debuff the target no longer has. This
                // method itself removes no debuff.
                Message(BattleGUIMessageFactory.Create_BuffActive(BuffType.Clean, attacker.GetCrPosition(), 0, attacker));
                CheckDebuffEffect(attacker, DebuffType.Seal, 0);
                CheckDebuffEffect(attacker, DebuffType.Poison, 0);
                CheckDebuffEffect(attacker, DebuffType.Stun, 0);
                CheckDebuffEffect(attacker, DebuffType.Frozen, 0);
                CheckDebuffEffect(attacker, DebuffType.Sleep, 0);
                CheckDebuffEffect(attacker, DebuffType.TimePause, 0);
                CheckDebuffEffect(attacker, DebuffType.Confused, 0);
                CheckDebuffEffect(attacker, DebuffType.Captivate, 0);
                CheckDebuffEffect(attacker, DebuffType.SweetScent, 0);
            }
            break;
        }


        foreach (AbstractBuff buff in lst_remove)
        {
            attacker.RemoveBuff(buff);
        }
    }

    /// <summary>
    /// Keeps a monster's persistent debuff visual in step with its debuffs, treating a child of the
    /// monster object named with the effect id in decimal as the shown visual. check_type 0
    /// destroys the visual when the debuff is gone. check_type 1 creates it when the debuff is
    /// present and no visual exists. Any other combination does nothing, and unmapped types such as
    /// Burn or Reflect leave effect_id at 0 and return.
    /// </summary>
    private void CheckDebuffEffect(IBattleMonster monster, DebuffType debuff_type, int check_type)
    {
        if (monster == null) return;

        GameObject obj = m_cAnimationControl.GetMonsterObj(monster);
        if (obj == null)
            return;

        int effect_id = 0;
        if (debuff_type == DebuffType.Seal)         effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_SEAL;
        else if (debuff_type == DebuffType.Poison)  effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_POISON;
        else if (debuff_type == DebuffType.Stun)    effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_STUN;
        else if (debuff_type == DebuffType.Frozen)  effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_FROZEN;
        else if (debuff_type == DebuffType.Sleep)   effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_SLEEP;
        else if (debuff_type == DebuffType.TimePause)   effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_TIMEPAUSE;
        else if (debuff_type == DebuffType.Confused)   effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_CONFUSED;
        else if (debuff_type == DebuffType.Captivate)   effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN;
        else if (debuff_type == DebuffType.SweetScent)   effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN;

        if (effect_id == 0) return;

        Transform trans = obj.transform.FindChild(effect_id + "");
        bool is_has_effect = trans != null;

        bool is_has_debuff = m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(monster, debuff_type);
        
        if ((!is_has_debuff && is_has_effect) && check_type == 0)
        {
            GameObject.Destroy(trans.gameObject);

            // Removing the TimePause visual also restores the animation speed that OnDebuffDamage
            // set to 0.
            if (debuff_type == DebuffType.TimePause)
            {
                if (obj.animation != null)
                {
                    foreach (AnimationState state in obj.animation)
                    {
                        state.speed = m_fTimeScale;
                    }
                }
            }

            // Captivate and SweetScent use a pair of visuals, effect_id and effect_id + 1, which
            // are created and destroyed together.
            if (effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN)
            {
                Transform trans2 = obj.transform.FindChild("" + (effect_id + 1));
                if (trans2 != null)
                    GameObject.Destroy(trans2.gameObject);
            }
        }
        else if (is_has_debuff && !is_has_effect && check_type == 1)
        {
            Vector3 effect_position = Vector3.zero;
            // Stun, sleep and time-pause visuals sit at the monster's effect height. The others
            // use a zero offset.
            if (effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_STUN
             || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_SLEEP
             || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_TIMEPAUSE)
            {
                effect_position = new Vector3(0, monster.GetYEffect(), 0);
            }
            m_cEffectControl.CreateBattleEffect(effect_id, this, monster, Vector3.zero, effect_position, monster.GetAngle());
            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(effect_id));

            if (effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN || effect_id == BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN)
            {
                m_cEffectControl.CreateBattleEffect(effect_id + 1, this, monster, Vector3.zero, new Vector3(0, monster.GetYEffect(), 0), monster.GetAngle());
            }
        }
    }

    /// <summary>
    /// Runs the same presence check as CheckDebuffEffect, for the reflect, work-up and harden buffs
    /// only, with no paired visuals. Every other buff type returns early.
    /// </summary>
    private void CheckBuffEffect(IBattleMonster monster, BuffType buff_type, int check_type)
    {
        if (monster == null) return;

        GameObject obj = m_cAnimationControl.GetMonsterObj(monster);
        if (obj == null)
            return;

        int effect_id = 0;
        if (buff_type == BuffType.Reflect)      effect_id = BattleDefine.BATTLE_EFFECT_BUFF_REFLECT;
        else if (buff_type == BuffType.WorkUp)  effect_id = BattleDefine.BATTLE_EFFECT_BUFF_ATTACK_UP;
        else if (buff_type == BuffType.Harden)  effect_id = BattleDefine.BATTLE_EFFECT_BUFF_DEFENCE_UP;

        if (effect_id == 0) return;

        Transform trans = obj.transform.FindChild(effect_id + "");
        bool is_has_effect = trans != null;

        bool is_has_buff = m_cBattleLogic.GetExpandSkillLogic().IsHasBuff(monster, buff_type);

        if ((!is_has_buff && is_has_effect) && check_type == 0)
        {
            GameObject.Destroy(trans.gameObject);
        }
        else if (is_has_buff && !is_has_effect && check_type == 1)
        {
            m_cEffectControl.CreateBattleEffect(effect_id, this, monster, Vector3.zero, Vector3.zero, monster.GetAngle());
            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(effect_id));
        }
    }

    /// <summary>
    /// Plays a one-off effect for anger, vampire and reflect results without checking for an
    /// existing visual. Unmapped types return early.
    /// </summary>
    private void AddExpandSkillEffect(IBattleMonster monster, SkillExpandType expand_type)
    {
        if (monster == null) return;

        GameObject obj = m_cAnimationControl.GetMonsterObj(monster);
        if (obj == null)
            return;

        int effect_id = 0;
        if (expand_type == SkillExpandType.AddOneAnger)         effect_id = BattleDefine.BATTLE_EFFECT_BUFF_FURY1;
        else if (expand_type == SkillExpandType.AddTwoAnger)    effect_id = BattleDefine.BATTLE_EFFECT_BUFF_FURY2;
        else if (expand_type == SkillExpandType.SubOneAnger)    effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_RELAX1;
        else if (expand_type == SkillExpandType.SubTwoAnger)    effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_RELAX2;
        else if (expand_type == SkillExpandType.Vampire)        effect_id = BattleDefine.BATTLE_EFFECT_BUFF_VAMPIRE;
        else if (expand_type == SkillExpandType.Reflect)        effect_id = BattleDefine.BATTLE_EFFECT_DEBUFF_REFLECT_HURT;

        if (effect_id == 0) return;

        m_cEffectControl.CreateBattleEffect(effect_id, this, monster, Vector3.zero, Vector3.zero, monster.GetAngle());
    }

    /// <summary>
    /// Destroys every persistent buff and debuff visual found under the monster's object.
    /// Update_Dead and Update_NextPlayerWave use it for monsters leaving the field. It does nothing
    /// if the monster has no object.
    /// </summary>
    private void RemoveAllEffect(IBattleMonster monster)
    {
        if (m_cAnimationControl.GetMonsterObj(monster) == null)
            return;

        Transform trans = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_BUFF_ATTACK_UP + "");
        Transform trans2 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_BUFF_DEFENCE_UP + "");
        Transform trans3 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_BUFF_REFLECT + "");
        if (trans != null)
            GameObject.Destroy(trans.gameObject);
        if (trans2 != null)
            GameObject.Destroy(trans2.gameObject);
        if (trans3 != null)
            GameObject.Destroy(trans3.gameObject);

        Transform trans4 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_SEAL + "");
        Transform trans5 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_FROZEN + "");
        Transform trans6 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_STUN + "");
        Transform trans7 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_POISON + "");
        Transform trans8 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_SLEEP + "");
        Transform trans9 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_TIMEPAUSE + "");
        Transform trans10 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_CONFUSED + "");
        Transform trans11 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_ATTACK_DOWN + "");
        Transform trans12 = m_cAnimationControl.GetMonsterObj(monster).transform.FindChild(BattleDefine.BATTLE_EFFECT_DEBUFF_DEFENCE_DOWN + "");
        if (trans4 != null)
            GameObject.Destroy(trans4.gameObject);
        if (trans7 != null)
            GameObject.Destroy(trans7.gameObject);
        if (trans6 != null)
            GameObject.Destroy(trans6.gameObject);
        if (trans5 != null)
            GameObject.Destroy(trans5.gameObject);

        if (trans8 != null)
            GameObject.Destroy(trans8.gameObject);

        if (trans9 != null)
            GameObject.Destroy(trans9.gameObject);

        if (trans10 != null)
            GameObject.Destroy(trans10.gameObject);

        if (trans11 != null)
            GameObject.Destroy(trans11.gameObject);

        if (trans12 != null)
            GameObject.Destroy(trans12.gameObject);
    }

    /// <summary>
    /// 获取战斗动画效果控制器
    /// </summary>
    /// <returns></returns>
    public BattleEffectControl GetEffectControl() { return m_cEffectControl; }

    /// <summary>
    /// 获取战斗动画控制器
    /// </summary>
    /// <returns></returns>
    public IBattleAnimationControl GetAnimationControl() { return m_cAnimationControl; }

    /// <summary>
    /// 获取战斗场景
    /// </summary>
    /// <returns></returns>
    public GameObject GetSceneObj()
    {
        if (m_cAnimationControl != null)
        {
            return m_cAnimationControl.GetMainObj();
        }
        else
        {
            Debug.LogError("没有初始化 IBattleAnimationControl");
            return null;
        }
    }

    /// <summary>
    /// 创建一个怪物
    /// </summary>
    /// <param name="monster"></param>
    public GameObject CreateMonster(IBattleMonster monster)
    {
        // Creates the monster's object and starts it in idle. Returns null and logs an error when
        // no animation control is assigned.
        if (m_cAnimationControl != null)
        {
            GameObject obj = m_cAnimationControl.CreateMonster(monster);

            m_cAnimationControl.PlayIdle(monster);

            return obj;
        }
        else
        {
            Debug.LogError("没有初始化 IBattleAnimationControl");
            return null;
        }
    }

    /// <summary>
    /// Only plays the died animation. Buffs, visuals and the object reference stay, unlike in
    /// Update_Dead.
    /// </summary>
    public void DeadMonster(IBattleMonster monster)
    {
        if (m_cAnimationControl != null)
        {
            m_cAnimationControl.PlayDied(monster);
        }
        else
        {
            Debug.LogError("没有初始化 IBattleAnimationControl");
        }
    }


    /// <summary>
    /// 输出调试数据
    /// </summary>
    protected void DebugData()
    {

		// Logs the enemies still queued, then the active enemy array and the whole player array,
		// in debug mode only.
		if (!m_bDebugMode) return;

        Debug.Log("--------------------m_queueEnemyBattleMonster---------------------------");
        System.Collections.IEnumerator enemy_enumerator = m_cMonsterQueue.GetEnumerator();
        while (enemy_enumerator.MoveNext())
        {
            IBattleMonster mon = (IBattleMonster)enemy_enumerator.Current;
            if (mon != null)
            {
                Debug.Log(mon.GetDebug());
            }
        }

        if (m_lstEnemyBattleMonster != null)
        {
            Debug.Log("--------------------m_lstEnemyBattleMonster---------------------------");
            foreach (IBattleMonster mon in m_lstEnemyBattleMonster)
            {
                if (mon != null)
                {
                    Debug.Log(mon.GetDebug());
                }
            }
        }

        if (m_lstPlayerBattleMonster != null)
        {
            Debug.Log("--------------------m_lstPlayerBattleMonster---------------------------");
            foreach (IBattleMonster mon in m_lstPlayerBattleMonster)
            {
                if (mon != null)
                {
                    Debug.Log(mon.GetDebug());
                }
            }
        }
        Debug.Log("--------------------End---------------------------");
    }


    /// <summary>
    /// The single exit for GUI messages. The handler runs synchronously, inside whichever state
    /// handler sent the message.
    /// </summary>
    public void Message(IGUIMessage msg)
    {
        if (GUI_Message_Delgate != null)
            GUI_Message_Delgate(msg);
    }




    /// <summary>
    /// First of four Create steps, each run on its own pass of the loop: the scene and enemy back
    /// row, then the enemy front row, the player front row and the player back row. In a hidden
    /// battle these steps only advance the state, so no scene or monster objects are created.
    /// </summary>
    private void Update_Create()
    {
		if (m_bDebugMode)
			Debug.Log("--------------------Create------------------------------");

        // 显示战斗
        if (m_bIsShowBattle)
        {
            // Resetting the gap restarts the 0.3 s timer that lets the next step run even while
            // this row's effects are still playing.
            m_fBirthGap = 0;

            CreateScene();

            CreateEnemyMonster(1);

        }

        // Cleared so that the next Create step waits for the IsRunning checks or for the birth
        // timer.
        m_bIsMonsterBirth = false;
        m_cBattleState = Battle55State.Create_Step_1;
    } 
    
    
    private void Update_Create_Step_1()
    {
        if (m_bIsShowBattle)
        {
            m_fBirthGap = 0;

            // 第一波敌人
            CreateEnemyMonster(0);
        }
        
        m_bIsMonsterBirth = false;
        m_cBattleState = Battle55State.Create_Step_2;
    }
    
    
    private void Update_Create_Step_2()
    {
        // 玩家怪物前排
        if (m_bIsShowBattle)
        {
            m_fBirthGap = 0;
            CreatePlayerMonster(0);
        }
        
        m_bIsMonsterBirth = false;
        m_cBattleState = Battle55State.Create_Step_3;
    }
    
    
    // 玩家怪物后排
    private void Update_Create_Step_3()
    {
        // Last Create step: the player back row, then the battle start message carrying the round
        // limit. The state goes to RoundInit, which picks the first attacker; Poison only runs
        // when RoundInit starts a new round or a new wave begins.
        if (m_bIsShowBattle)
        {
            m_fBirthGap = 0;
            CreatePlayerMonster(1);
			Message(BattleGUIMessageFactory.Create_BattleStart(this.m_iMaxAttackRound));
        }
        
        m_bIsMonsterBirth = false;
        m_cBattleState = Battle55State.RoundInit;
    }


    /// <summary>
    /// Opens each new round from round 2 onward and each new wave. Every living monster on the
    /// field takes its round poison damage as computed by the battle logic, and then CheckSkill
    /// picks the first attacker. A shown battle queues each hit 0.5 s ahead for OnDebuffDamage,
    /// while a hidden battle applies it at once.
    /// </summary>
    private void Update_Poison()
    {
		if (m_bDebugMode) Debug.Log("--------------------Poison------------------------------");
        
        if (m_bIsOutputToFile)
        {

            System.IO.StreamWriter sw = new System.IO.StreamWriter("C:/Users/Administrator/Desktop/random result.txt", true);

            sw.WriteLine("");
            sw.WriteLine(" 回合 " + m_iAttackRound);
            sw.Flush();
            sw.Close();
            sw = null;
        }
        
        
        // Only the current player wave is on the field; only HP above 0 is checked.
        foreach (IBattleMonster monster in GetAllBattleMonster(BattleDir.Player))
        {
            if (monster != null && monster.GetCrHp() > 0)
            {
                // calc debuff
                List<AbstractDebuff> lst_debuff = monster.GetDebuff<AbstractDebuff>(DebuffType.Poison);
                int damage = m_cBattleLogic.GetMonsterRoundPoisonDamage(monster);
                // A damage value of 0 means no poison this round, and the call is skipped
                // entirely.
                if (damage != 0)
                {
                    if (m_bIsShowBattle)
                        m_cBattleAttackQueue.AddDebuffDamage(lst_debuff, 
                                                             damage, 
                                                             monster, 
                                                             this.OnDebuffDamage, 
                                                             0.5f);
                    else
                        this.OnDebuffDamage(lst_debuff, damage, monster);
                }
            }
        }

        // Enemies come from the active array, which also holds five slots.
        foreach (IBattleMonster monster in this.m_lstEnemyBattleMonster)
        {
            if (monster != null && monster.GetCrHp() > 0)
            {
                // calc debuff
                List<AbstractDebuff> lst_debuff = monster.GetDebuff<AbstractDebuff>(DebuffType.Poison);
                int damage = m_cBattleLogic.GetMonsterRoundPoisonDamage(monster);
                if (damage != 0)
                {
                    if (m_bIsShowBattle)
                        m_cBattleAttackQueue.AddDebuffDamage(lst_debuff, 
                                                             damage, 
                                                             monster, 
                                                             this.OnDebuffDamage, 
                                                             0.5f);
                    else
                        this.OnDebuffDamage(lst_debuff, damage, monster);
                }
            }
        }

        m_cBattleState = Battle55State.CheckSkill;
    }


    /// <summary>
    /// Asks the battle logic for the next attacker's whole round and stores it in m_cRoundHitState,
    /// which every later state of the round reads. The next state is chosen in priority order: a
    /// nonzero IsCannotAttack goes to Stun, IsNoEffect goes straight to RoundInit, a melee skill in
    /// a shown battle goes to Move, and anything else goes to Attack. Hidden melee rounds therefore
    /// skip Move.
    /// </summary>
    private void Update_CheckSkill()
    {
		if (m_bDebugMode) Debug.Log("--------------------CheckSkill------------------------------");

        // 计算一个战斗回合的数值
        m_cRoundHitState = m_cBattleLogic.GetRoundHitState(this);
        // ClearAnger darkens the scene for the skill. RoundInit and Dead restore it.
        if (m_cRoundHitState.ClearAnger )
        {
            this.m_cAnimationControl.TweenSceneBlack();
        }

        if (m_cRoundHitState.IsCannotAttack != 0)
        {
            m_cBattleState = Battle55State.Stun;
        }
        else if (m_cRoundHitState.IsNoEffect)
        {
            m_cBattleState = Battle55State.RoundInit;
        }
        else if (m_cRoundHitState.SkillRange == MonsterSkillRange.Melee && m_bIsShowBattle)
        {
            m_cBattleState = Battle55State.Move;
        }
        else
        {
            m_cBattleState = Battle55State.Attack;
        }


        // 先出提示
        if (m_bIsShowBattle)
        {
            // Buff
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.Reflect, 0);
            // These calls use check_type 0, so they only remove attacker visuals whose buff or
            // debuff has expired before the skill plays.
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.WorkUp, 0);
            CheckBuffEffect(m_cRoundHitState.Attacker, BuffType.Harden, 0);

            // Debuff
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Stun, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Sleep, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.TimePause, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Seal, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Frozen, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Confused, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.Captivate, 0);
            CheckDebuffEffect(m_cRoundHitState.Attacker, DebuffType.SweetScent, 0);
        }

        // 统计一个回合的伤害
        if (m_cRoundHitState.IsCannotAttack == 0 && !m_cRoundHitState.IsNoEffect)
        {
            // Only rounds that actually attack are recorded, so stunned and no-effect rounds add
            // nothing to the damage totals.
            SaveRoundToResultDat();
        }

        if (m_bDebugMode)
        {
            Debug.Log("Battle55State.Attack : "
                              + m_cRoundHitState.Attacker.GetBattleID()
                              + "  skill " + m_cRoundHitState.SkillID);
        }
    }
    
    
    /// <summary>
    /// Starts the attacker's move toward MovePosition. The loop reaches Attack once the IsRunning
    /// checks pass again.
    /// </summary>
    private void Update_Move()
    {
        if (m_bIsShowBattle)
        {
			if (m_bDebugMode) Debug.Log("--------------------Move------------------------------");

            m_cAnimationControl.Move(m_cRoundHitState.Attacker, m_cRoundHitState.MovePosition);
        }
        
        m_cBattleState = Battle55State.Attack;
    }
    

    /// <summary>
    /// Plays one attacker's skill and schedules everything it does this round: one damage callback
    /// per [defender, hit] cell, expand effects on each defender, self-buff effects on the attacker
    /// and damage from debuffs the attacker carries. A shown battle queues these with delays, and
    /// the loop waits for the queue to empty before the next state; a hidden battle runs them in
    /// place. The next state comes from flags the logic computed, not from live HP.
    /// </summary>
    private void Update_Attack()
    {
		if (m_bDebugMode) Debug.Log("--------------------Attack------------------------------");
        
        SkillStarTime = Time.time;

        // 不减怒气的技巧
        if (m_cRoundHitState.AddKillAngerCount != 0)
        {
            // Each repetition asks the logic for one kill-anger grant, so a count of 3 calls
            // AddKillAnger three times.
            for (int index =  0; index < m_cRoundHitState.AddKillAngerCount; index++)
            {
                m_cBattleLogic.AddKillAnger(m_cRoundHitState.Attacker);
            }
        }

        if (m_bIsShowBattle)
        {
            if (m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(m_cRoundHitState.Attacker, DebuffType.Seal)
              && m_cRoundHitState.Attacker.GetCrAnger() == m_cRoundHitState.Attacker.GetCrMaxAnger()
              && !m_cRoundHitState.ClearAnger)
            {
                Message(BattleGUIMessageFactory.Create_DebuffActive(DebuffType.Seal, m_cRoundHitState.Attacker.GetCrPosition(), 0, m_cRoundHitState.Attacker));
            }

            if (m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(m_cRoundHitState.Attacker, DebuffType.Frozen)
              && m_cRoundHitState.AddAttackAnger)
            {
                Message(BattleGUIMessageFactory.Create_DebuffActive(DebuffType.Frozen, m_cRoundHitState.Attacker.GetCrPosition(), 0, m_cRoundHitState.Attacker));
            }

            m_cEffectControl.CreateBattleEffect(m_cRoundHitState.AttackEffectID, this, 
                                                m_cRoundHitState.Attacker, 
                                                m_cRoundHitState.Attacker.GetCrPosition(), Vector3.zero,
                                                m_cRoundHitState.Attacker.GetAngle());
            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(m_cRoundHitState.AttackEffectID));

            switch (m_cRoundHitState.AttackerAnimation)
            {
            case MonsterAttackAnimation.NormalAttack:
                m_cAnimationControl.PlayAttack(m_cRoundHitState.Attacker);
                break;
            case MonsterAttackAnimation.SpcAttack:
                m_cAnimationControl.PlaySpcAttack(m_cRoundHitState.Attacker);
                break;
            }

            if (m_cRoundHitState.Defencer.Length == 1
             && !m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(m_cRoundHitState.Defencer[0], DebuffType.TimePause))
            {
                m_cAnimationControl.LookAt(m_cRoundHitState.Attacker, m_cRoundHitState.Defencer[0].GetCrPosition());
            }

            // 玩家闪过一边，显示敌人技能
            Message(BattleGUIMessageFactory.Create_Skill(m_cRoundHitState.Attacker.GetCrPosition(), m_cRoundHitState.SkillID));
            
            // A melee attacker walks back straight away unless a combo follows or it died this
            // round. When a combo follows, Update_Combo starts the walk back.
            bool bHasComboShow = m_cRoundHitState.Attacker.GetBuff<BuffCombo>(BuffType.Combo).Count != 0;

            if (m_cRoundHitState.SkillRange == MonsterSkillRange.Melee && !bHasComboShow 
             && !m_cRoundHitState.IsAtkMonsterDied)
            {
                m_cAnimationControl.ReadyToMoveBack(m_cRoundHitState.Attacker, m_cRoundHitState.Attacker.GetDfPosition());
            }
        }

        for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
        {
			IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];

            int defencer_damage = 0;
            // Damage.GetLength(1) is the number of hits per defender. Delay, Restrain, Critical
            // and ComboDamage share the same [defender, hit] layout.
            for (int atk_index = 0; atk_index < m_cRoundHitState.Damage.GetLength(1); atk_index++)
            {
                if (m_bIsShowBattle)
                {
                    float delay = m_cRoundHitState.Delay[def_index, atk_index];
                    // With several defenders, each hit gets up to 0.1 s per defender of extra
                    // delay from Unity's random value, so 3 defenders spread their hits over up to
                    // 0.3 s. A single defender uses the exact Delay.
                    if (m_cRoundHitState.Defencer.Length > 1)
                        delay += UnityEngine.Random.value * 0.1f * m_cRoundHitState.Defencer.Length;

                    if (m_cRoundHitState.IsConfusedAttack)
                        Message(BattleGUIMessageFactory.Create_DebuffActive(DebuffType.Confused, defencer.GetCrPosition(), 0, defencer));

                    m_cBattleAttackQueue.AddMonsterAttack(m_cRoundHitState, def_index, atk_index, 
                                                          this.OnDamageDelegate, 
                                                          delay);
                }
                else
                {
                    this.OnDamageDelegate(m_cRoundHitState, def_index, atk_index);
                }

                // The sum comes from the precomputed matrix, not from the HP change, so it is
                // already correct before any queued hit has run.
                defencer_damage += m_cRoundHitState.Damage[def_index, atk_index];
            }

            // Grants hurt anger when total damage plus burn is 0 or more, so a zero-damage hit
            // counts and a net heal does not.
            defencer_damage += m_cRoundHitState.BurnDamage[def_index];
            if (defencer_damage >= 0)
            {
                m_cBattleLogic.AddHurtAnger(defencer);
                if (m_bIsShowBattle
                 && m_cBattleLogic.GetExpandSkillLogic().IsHasDebuff(defencer, DebuffType.Frozen))
                {
                    Message(BattleGUIMessageFactory.Create_DebuffActive(DebuffType.Frozen, defencer.GetCrPosition(), 0, defencer));
                }
            }
        }

        for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
        {
			IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];

            // for burn.
            if (m_cRoundHitState.ExpandType == SkillExpandType.Burn)
            {
                List<AbstractDebuff> lst_burn = defencer.GetDebuff<AbstractDebuff>(DebuffType.Burn);
                // Burn is queued only when the defender actually has a burn debuff. BurnDamage
                // holds that defender's amount.
                if (lst_burn.Count != 0)
                {
                    int burn_damage = m_cRoundHitState.BurnDamage[def_index];
                    if (m_bIsShowBattle)
                    {
                        float delay = m_cRoundHitState.Delay[def_index, m_cRoundHitState.Damage.GetLength(1) - 1] + 1.0f;

                        m_cBattleAttackQueue.AddDebuffDamage(lst_burn, 
                                                             burn_damage, 
                                                             defencer, 
                                                             this.OnDebuffDamage, 
                                                             delay);
                    }
                    else
                        OnDebuffDamage(lst_burn, burn_damage, defencer);
                }
            }
            else if ((m_cRoundHitState.ExpandType == SkillExpandType.SubOneAnger 
                 ||   m_cRoundHitState.ExpandType == SkillExpandType.SubTwoAnger
                  || m_cRoundHitState.ExpandType == SkillExpandType.Confused
                  || m_cRoundHitState.ExpandType == SkillExpandType.Captivate
                  || m_cRoundHitState.ExpandType == SkillExpandType.SweetScent)
                  && m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, def_index])
            {
                // Casting ExpandType to DebuffType, and to BuffType further down, needs those
                // enums to share numeric values for these members, or the wrong list is read.
                List<AbstractDebuff> lst_debuff = defencer.GetDebuff<AbstractDebuff>((DebuffType)m_cRoundHitState.ExpandType);
                if (lst_debuff.Count != 0)
                {
                    if (m_bIsShowBattle)
                    {
                        float delay = m_cRoundHitState.Delay[def_index, m_cRoundHitState.Damage.GetLength(1) - 1] + 0.5f;

                        m_cBattleAttackQueue.AddDebuffDamage(lst_debuff, 
                                                             0, 
                                                             defencer, 
                                                             this.OnDebuffDamage, 
                                                             delay);
                    }
                    else
                        OnDebuffDamage(lst_debuff, 0, defencer);
                }
            }
            else if (m_cRoundHitState.ExpandType == SkillExpandType.TimePause
                  && m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, def_index])
            {
                List<AbstractDebuff> lst_time_pause = defencer.GetDebuff<AbstractDebuff>(DebuffType.TimePause);
                if (lst_time_pause.Count != 0)
                {
                    if (m_bIsShowBattle)
                    {
                        float delay = m_cRoundHitState.Delay[def_index, m_cRoundHitState.Damage.GetLength(1) - 1] + 1.0f;

                        m_cBattleAttackQueue.AddDebuffDamage(lst_time_pause, 
                                                             0, 
                                                             defencer, 
                                                             this.OnDebuffDamage, 
                                                             delay);
                    }
                    else
                        OnDebuffDamage(lst_time_pause, 0, defencer);
                }
            }
            else if (m_cRoundHitState.ExpandType == SkillExpandType.ClearDebuff
                  && m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, def_index])
            {
                List<AbstractBuff> buff = new List<AbstractBuff>();
                // ClearDebuff reaches the defender as a one-entry BuffClean list, so
                // OnBuffDelegate's Clean case refreshes its debuff visuals.
                BuffClean b_clean = new BuffClean(0, m_cRoundHitState.Attacker.GetBattleID());
                buff.Add(b_clean);
                if (m_bIsShowBattle)
                {
                    float delay = m_cRoundHitState.Delay[def_index, m_cRoundHitState.Damage.GetLength(1) - 1] + 1.0f;

                    m_cBattleAttackQueue.AddBuffDamage(buff, 
                                                       defencer, 
                                                       this.OnBuffDelegate, 
                                                       delay);
                }
                else
                    OnBuffDelegate(buff, defencer);
            }
            else if ((m_cRoundHitState.ExpandType == SkillExpandType.Seal
                  || m_cRoundHitState.ExpandType == SkillExpandType.Stun
                  || m_cRoundHitState.ExpandType == SkillExpandType.Frozen
                  || m_cRoundHitState.ExpandType == SkillExpandType.Poison
                  )
                  && m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, def_index])
            {
                // Only the activation message is sent here. In a shown battle, the visuals for
                // these debuffs appear through OnDamageDelegate's check_type 1 pass.
                if (m_bIsShowBattle)
                {
                    Message(BattleGUIMessageFactory.Create_DebuffActive((DebuffType)m_cRoundHitState.ExpandType, defencer.GetCrPosition(), 0, defencer));
                }
            }
        }


        // Self-buff skills check IsExpandSkillWork with defender index 0 and act on the attacker's
        // own buffs of the matching type.
        if ((m_cRoundHitState.ExpandType == SkillExpandType.Vampire
          || m_cRoundHitState.ExpandType == SkillExpandType.AddOneAnger
          || m_cRoundHitState.ExpandType == SkillExpandType.AddTwoAnger
          || m_cRoundHitState.ExpandType == SkillExpandType.Reflect
          || m_cRoundHitState.ExpandType == SkillExpandType.WorkUp
          || m_cRoundHitState.ExpandType == SkillExpandType.Harden)
          && m_cRoundHitState.IsExpandSkillWork[(int)m_cRoundHitState.ExpandType - 1, 0])
        {
            List<AbstractBuff> lst_buff = m_cRoundHitState.Attacker.GetBuff<AbstractBuff>((BuffType)m_cRoundHitState.ExpandType);
            if (lst_buff.Count != 0)
            {
                if (m_bIsShowBattle)
                {
                    // Queued at the first hit's delay plus 1.0 s, or plus 0.2 s for the anger
                    // buffs after the -0.8 adjustment.
                    float delay = m_cRoundHitState.Delay[0, 0] + 1.0f;

                    if (m_cRoundHitState.ExpandType == SkillExpandType.AddOneAnger
                     || m_cRoundHitState.ExpandType == SkillExpandType.AddTwoAnger)
                    {
                        delay += -0.8f;
                    }

                    m_cBattleAttackQueue.AddBuffDamage(lst_buff,
                                                       m_cRoundHitState.Attacker,
                                                       this.OnBuffDelegate,
                                                       delay);
                }
                else
                    OnBuffDelegate(lst_buff, m_cRoundHitState.Attacker);
            }
        }


        // check attacker debuff damage
        CalculateAttackerDebuffDamage(m_cRoundHitState.Attacker);




        // A combo buff sends the round to Combo even if someone died, and Update_Combo then checks
        // deaths itself.
        bool bHasCombo = m_cRoundHitState.Attacker.GetBuff<BuffCombo>(BuffType.Combo).Count != 0;
        if (bHasCombo)
        {
            m_cBattleState = Battle55State.Combo;
        }
        else if (m_cRoundHitState.IsDefMonsterDied || m_cRoundHitState.IsAtkMonsterDied)
        {
            m_cBattleState = Battle55State.Dead;
        }
        else
        {
            m_cBattleState = Battle55State.RoundInit;
        }
    }


    private void Update_Burn()
    {
        if (m_bDebugMode) Debug.Log("--------------------Burn------------------------------");

        for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
        {
            IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];

            List<AbstractDebuff> lst_burn = defencer.GetDebuff<AbstractDebuff>(DebuffType.Burn);
            if (lst_burn.Count != 0)
            {
                int burn_damage = m_cRoundHitState.BurnDamage[def_index];

                if (m_bIsShowBattle)
                    m_cBattleAttackQueue.AddDebuffDamage(lst_burn, 
                                                         burn_damage, 
                                                         defencer, 
                                                         this.OnDebuffDamage, 
                                                         1.0f);
                else
                    OnDebuffDamage(lst_burn, burn_damage, defencer);
            }
        }

        if (m_cRoundHitState.IsDefMonsterDied )
        {
            m_cBattleState = Battle55State.Dead;
        }
        else
        {
            m_cBattleState = Battle55State.RoundInit;
        }
    }


    /// <summary>
    /// Runs the attacker's second strike using ComboDamage, with the same per-hit delays as Attack
    /// but without the random jitter. When a defender with a reflect buff takes more than 0 combo
    /// damage, the attacker gets a one-round reflect debuff worth 30 percent, rounded up: 45 damage
    /// reflects CeilToInt(13.5) = 14. These debuffs are added before CalculateAttackerDebuffDamage
    /// runs, so the reflect lands in this same round.
    /// </summary>
    private void Update_Combo()
    {
        if (m_bDebugMode) Debug.Log("--------------------Combo------------------------------");

        SkillStarTime = Time.time;

        // A local estimate of the attacker's HP after reflect, used only to decide whether to go
        // to Dead. The real HP change happens when OnDebuffDamage applies the reflect debuff.
        long hp_attacker = m_cRoundHitState.Attacker.GetCrHp();


        if (m_bIsShowBattle)
        {
            m_cEffectControl.CreateBattleEffect(m_cRoundHitState.AttackEffectID, this, 
                                                m_cRoundHitState.Attacker, 
                                                m_cRoundHitState.Attacker.GetCrPosition(), Vector3.zero,
                                                m_cRoundHitState.Attacker.GetAngle());
            Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(m_cRoundHitState.AttackEffectID));

            for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
            {
                int defencer_damage = 0;
                IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];

                for (int atk_index = 0; atk_index < m_cRoundHitState.Damage.GetLength(1); atk_index++)
                {
                    // The sum counts only the combo matrix, so healing cells lower it and can
                    // prevent a reflect.
                    defencer_damage += m_cRoundHitState.ComboDamage[def_index, atk_index];

                    m_cBattleAttackQueue.AddMonsterAttack(m_cRoundHitState, def_index, atk_index, 
                                                          this.OnComboDamageDelegate, 
                                                          m_cRoundHitState.Delay[def_index, atk_index]);
                }

                List<BuffReflect> lst_reflect = defencer.GetBuff<BuffReflect>(BuffType.Reflect);
                if (defencer_damage > 0 && lst_reflect.Count != 0)
                {
                    int reflect = Mathf.CeilToInt(defencer_damage * 0.3f);
                    DebuffReflect hurt_reflect = new DebuffReflect(reflect, 1, defencer.GetBattleID());
                    m_cRoundHitState.Attacker.AddDebuff(hurt_reflect);

                    hp_attacker -= reflect;
                }
            }

            CalculateAttackerDebuffDamage(m_cRoundHitState.Attacker);

            switch (m_cRoundHitState.AttackerAnimation)
            {
            case MonsterAttackAnimation.NormalAttack:
                m_cAnimationControl.PlayAttack(m_cRoundHitState.Attacker);
                break;
            case MonsterAttackAnimation.SpcAttack:
                m_cAnimationControl.PlaySpcAttack(m_cRoundHitState.Attacker);
                break;
            }

            if (m_cRoundHitState.SkillRange == MonsterSkillRange.Melee
              && !m_cRoundHitState.IsAtkMonsterDied)
            {
                m_cAnimationControl.ReadyToMoveBack(m_cRoundHitState.Attacker, m_cRoundHitState.Attacker.GetDfPosition());
            }

            Message(BattleGUIMessageFactory.Create_Combo(m_cRoundHitState.Attacker.GetCrPosition()));
        }
        else
        {
            for (int defence_index = 0; defence_index < m_cRoundHitState.Defencer.Length; defence_index++)
            {
                int defencer_damage = 0;
                IBattleMonster defencer = m_cRoundHitState.Defencer[defence_index];

                for (int i = 0; i < m_cRoundHitState.Damage.GetLength(1); i++)
                {
                    defencer_damage += m_cRoundHitState.ComboDamage[defence_index, i];
                    this.OnComboDamageDelegate(m_cRoundHitState, defence_index, i);
                }

                List<BuffReflect> lst_reflect = defencer.GetBuff<BuffReflect>(BuffType.Reflect);
                if (defencer_damage > 0 && lst_reflect.Count != 0)
                {
                    int reflect = Mathf.CeilToInt(defencer_damage * 0.3f);
                    DebuffReflect hurt_reflect = new DebuffReflect(reflect, 1, defencer.GetBattleID());
                    m_cRoundHitState.Attacker.AddDebuff(hurt_reflect);

                    hp_attacker -= reflect;
                }
            }

            CalculateAttackerDebuffDamage(m_cRoundHitState.Attacker);
        }

        // Hands the used combo buff to the expand-skill logic for its round update.
        m_cBattleLogic.GetExpandSkillLogic().CheckBuffUpdate(m_cRoundHitState.Attacker, BuffType.Combo);

        // Goes to Dead when the logic flagged a defender death or the reflect estimate reaches 0
        // or below.
        if (m_cRoundHitState.IsDefMonsterDied || hp_attacker <= 0)
        {
            m_cBattleState = Battle55State.Dead;
        }
        else
        {
            m_cBattleState = Battle55State.RoundInit;
        }
    }


    private void Update_CannotAttack()
    {
        if (m_bDebugMode) Debug.Log("--------------------CannotAttack------------------------------");

        // 出提示
        if (m_bIsShowBattle)
        {
            // IsCannotAttack holds a DebuffType value, and the message uses it to name the debuff
            // that stopped the attacker.
            DebuffType debuf_type = (DebuffType)m_cRoundHitState.IsCannotAttack;
            Message(BattleGUIMessageFactory.Create_DebuffActive(debuf_type, m_cRoundHitState.Attacker.GetCrPosition(), 0, m_cRoundHitState.Attacker));
        }

        m_cBattleState = Battle55State.RoundInit;
    }
    
    
    /// <summary>
    /// The hub between turns. After restoring time scale, scene brightness and every monster's
    /// animation state, it picks the next state in order: NextPlayerWave if the player side is
    /// down, NextEnemyWave if the enemies are, CheckSkill while some monster has not yet attacked
    /// this round, and otherwise a new round. A new round beyond m_iMaxAttackRound also goes to
    /// NextPlayerWave: with a limit of 30, finishing round 30 makes the counter 31 and leaves the
    /// round loop.
    /// </summary>
    private void Update_RoundInit()
    {
		if (m_bDebugMode) Debug.Log("--------------------RoundInit------------------------------");

        Time.timeScale = m_fTimeScale;

        if (m_cRoundHitState != null && m_cRoundHitState.ClearAnger )
        {
            this.m_cAnimationControl.TweenSceneNormal();
        }


        if (m_lstEnemyBattleMonster != null)
        {
            foreach (IBattleMonster monster in m_lstEnemyBattleMonster)
            {
                if (monster != null)
                {
                    this.m_cAnimationControl.Reset(monster);
                }
            }
        }

        // Resets every player monster across all waves, not only the current five.
        foreach (IBattleMonster monster in m_lstPlayerBattleMonster)
        {
            if (monster != null)
            {
                this.m_cAnimationControl.Reset(monster);
            }
        }

        // 初始化战斗
        if (!m_cBattleLogic.IsPlayerAlive(this))
        {
            m_cBattleState = Battle55State.NextPlayerWave;
        }
        else if (!m_cBattleLogic.IsEnemyAlive(this))
        {
            m_cBattleState = Battle55State.NextEnemyWave;
        }
        else if (m_cBattleLogic.IsHasMonsterNotAttack(this))
        {
            m_cBattleState = Battle55State.CheckSkill;
        }
        else
        {
            m_iAttackRound++;
            m_cBattleLogic.ResetBattleMonsterRound();

            if (m_iAttackRound > m_iMaxAttackRound)
            {
                /// 没有下一个怪物 ，则战斗结束
                m_cBattleState = Battle55State.NextPlayerWave;
            }
            else
            {
                // A new round begins with Poison. First, each living monster on the field gains 1
                // anger and has its stun, sleep and time-pause debuffs checked for removal by the
                // expand-skill logic.
                m_cBattleState = Battle55State.Poison;

                List<IBattleMonster> lst_player = new List<IBattleMonster>();
                int st_player = (m_iBattleWavePlayer - 1) * 5;
                for (int index = st_player; index < st_player + 5; index++)
                {
                    lst_player.Add(m_lstPlayerBattleMonster[index]);
                }
                
                foreach (IBattleMonster monster in lst_player)
                {
                    if (monster != null && monster.GetCrHp() > 0)
                    {
                        m_cBattleLogic.ChangeAnger(monster, 1);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Stun);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Sleep);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.TimePause);


                        if (m_bIsShowBattle)
                        {
                            CheckDebuffEffect(monster, DebuffType.Stun, 0);
                            CheckDebuffEffect(monster, DebuffType.Sleep, 0);
                            CheckDebuffEffect(monster, DebuffType.TimePause, 0);

                            Message(BattleGUIMessageFactory.Create_FinalState(monster));
                        }
                    }
                }

                foreach (IBattleMonster monster in m_lstEnemyBattleMonster)
                {
                    if (monster != null && monster.GetCrHp() > 0)
                    {
                        m_cBattleLogic.ChangeAnger(monster, 1);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Stun);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Sleep);
                        m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.TimePause);


                        if (m_bIsShowBattle)
                        {
                            CheckDebuffEffect(monster, DebuffType.Stun, 0);
                            CheckDebuffEffect(monster, DebuffType.Sleep, 0);
                            CheckDebuffEffect(monster, DebuffType.TimePause, 0);

                            Message(BattleGUIMessageFactory.Create_FinalState(monster));
                        }
                    }
                }

                if (m_bIsShowBattle)
                {
                    Message(BattleGUIMessageFactory.Create_MSG_BattleAttackRound(m_iAttackRound, m_iMaxAttackRound));
                }
            }
        }

        if (m_bIsShowBattle)
        {
            // Arms the short wait checked in Update, so a shown battle pauses briefly after every
            // RoundInit, whichever state comes next.
            m_bInitWaiting = true;
            m_fCrInitStateWaitTime = 0;
        }
    }
    
    
    /// <summary>
    /// Finishes off every defender at 0 HP or below: buffs and debuffs are cleared, visuals
    /// removed, the death effect played and the object reference released from the animation
    /// control. The attacker gets the same treatment if reflect or burn killed it, unless it is
    /// also the first defender, which the loop has already handled. Time scale and scene brightness
    /// come back, and RoundInit then decides whether a wave has ended.
    /// </summary>
    private void Update_Dead()
    {
        Time.timeScale = m_fTimeScale;

        if (m_bDebugMode) Debug.Log("-------------------------------BattleStateDead----------------------------------");

            for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
            {
                IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];
                
                if (m_bDebugMode) Debug.Log("Died : " + defencer.GetDebug());

                if (defencer != null && defencer.GetCrHp() <= 0)
                {
                    defencer.ClearBuff();
                    defencer.ClearDebuff();
                    
                    this.RemoveAllEffect(defencer);
                    
                    m_cEffectControl.Create_MonsterDead(this, defencer);

                    m_cAnimationControl.RemoveMonsterObjReference(defencer);
                }
            }
        
        if (m_cRoundHitState.Attacker != null
         && m_cRoundHitState.Attacker.GetCrHp() <= 0
         && m_cRoundHitState.Defencer[0] != m_cRoundHitState.Attacker)
        {                
            m_cRoundHitState.Attacker.ClearBuff();
            m_cRoundHitState.Attacker.ClearDebuff();
            
            this.RemoveAllEffect(m_cRoundHitState.Attacker);
            
            m_cEffectControl.Create_MonsterDead(this, m_cRoundHitState.Attacker);
            
            m_cAnimationControl.RemoveMonsterObjReference(m_cRoundHitState.Attacker);
        }
        // The remove sound is sent once, even when no monster was removed.
        Message(BattleGUIMessageFactory.Create_MSG_BattleEffectAudio(BattleDefine.BATTLE_ANIMATION_MONSTER_REMOVE));
        if (m_cRoundHitState.ClearAnger )
        {
            this.m_cAnimationControl.TweenSceneNormal();
        }

        m_cBattleState = Battle55State.RoundInit;
    }
    
    
    /// <summary>
    /// Brings in the next five enemies from the monster queue, or ends the battle when the queue
    /// yields none. A new wave forces m_bIsShowBattle to true, resets the round to 1 and places
    /// both enemy rows. It also walks the surviving players back to their default positions after
    /// checking their stun, sleep and time-pause debuffs.
    /// </summary>
    private void Update_NextEnemyWave()
    {
		if (m_bDebugMode) Debug.Log("--------------------RoundNext------------------------------");

        // 下一波敌人
        if (NextEnemyBattleWave(false))
        {
            m_bIsShowBattle = true;

            InitEnemyMonster();
            
            m_iBattleWaveEnemy++;
            // The total wave count treats both sides' waves as one sequence: enemy wave 2 with
            // player wave 1 gives 2 + 1 - 1 = 2, and a later player wave 2 makes it 3.
            m_iBattleWaveTotal = m_iBattleWaveEnemy + m_iBattleWavePlayer - 1;

            m_iAttackRound = 1;
            m_cBattleLogic.ResetBattleMonsterRound();
            // Each new wave starts at Poison, so survivors take round poison before the wave's
            // first attack.
            m_cBattleState = Battle55State.Poison;
            
            CreateEnemyMonster(1);
            CreateEnemyMonster(0);

            Message(BattleGUIMessageFactory.Create_BattleNewWave(m_iAttackRound, m_iMaxAttackRound, 0));

            List<IBattleMonster> lst_player = new List<IBattleMonster>();
            int st_player = (m_iBattleWavePlayer - 1) * 5;
            for (int index = st_player; index < st_player + 5; index++)
            {
                lst_player.Add(m_lstPlayerBattleMonster[index]);
            }
            
            foreach (IBattleMonster monster in lst_player)
            {
                if (monster != null && monster.GetCrHp() > 0)
                {
                    m_cAnimationControl.ReadyToMoveBack(monster, monster.GetDfPosition());
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Stun);
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Sleep);
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.TimePause);

                    CheckDebuffEffect(monster, DebuffType.Stun, 0);
                    CheckDebuffEffect(monster, DebuffType.Sleep, 0);
                    CheckDebuffEffect(monster, DebuffType.TimePause, 0);

                    Message(BattleGUIMessageFactory.Create_FinalState(monster));
                }
            }
        }
        else
        {
            m_cBattleState = Battle55State.End;
        }
    }
    
    /// <summary>
    /// Reached when the player side is down or the round limit has passed. If the player array has
    /// slots beyond the current wave, the current wave's survivors play died and lose their
    /// visuals, the next five slots are placed and the enemies walk back. Otherwise the battle
    /// ends.
    /// </summary>
    private void Update_NextPlayerWave()
    {
		if (m_bDebugMode) Debug.Log("--------------------RoundNext------------------------------");

        if (NextPlayerBattleWave(m_iBattleWavePlayer))
        {
            m_bIsShowBattle = true;


            int wave_index = m_iBattleWavePlayer;
            for (int index = (wave_index - 1) * 5; index < (wave_index - 1) * 5 + 5; index++)
            {
                IBattleMonster monster = m_lstPlayerBattleMonster[index];
                if (monster != null && monster.GetCrHp() > 0)
                {
                    // Survivors are only shown dying here; their HP and buffs are not changed.
                    m_cAnimationControl.PlayDied(monster);
                    RemoveAllEffect(monster);
                    m_cEffectControl.Create_MonsterDead(this, monster);
                }
            }

            m_iBattleWavePlayer++;
            m_iBattleWaveTotal = m_iBattleWaveEnemy + m_iBattleWavePlayer - 1;

            m_iAttackRound = 1;
            m_cBattleLogic.ResetBattleMonsterRound();
            m_cBattleState = Battle55State.Poison;
            
            CreatePlayerMonster(0);
            CreatePlayerMonster(1);

            Message(BattleGUIMessageFactory.Create_BattleNewWave(m_iAttackRound, m_iMaxAttackRound, 1));
            
            foreach (IBattleMonster monster in m_lstEnemyBattleMonster)
            {
                if (monster != null && monster.GetCrHp() > 0)
                {
                    m_cAnimationControl.ReadyToMoveBack(monster, monster.GetDfPosition());
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Stun);
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.Sleep);
                    m_cBattleLogic.GetExpandSkillLogic().CheckRemoveDebuff(monster, DebuffType.TimePause);
                    CheckDebuffEffect(monster, DebuffType.Stun, 0);
                    CheckDebuffEffect(monster, DebuffType.Sleep, 0);
                    CheckDebuffEffect(monster, DebuffType.TimePause, 0);

                    Message(BattleGUIMessageFactory.Create_FinalState(monster));
                }
            }
        }
        else
        {
            m_cBattleState = Battle55State.End;
        }
    }
    
    /// <summary>
    /// Puts time scale back to 1, asks the logic for the result and closes the battle. A hidden
    /// battle sent no per-hit messages, so here it sends the final state of all ten field slots and
    /// the round count before the end message, which carries the BattleResultDat.
    /// </summary>
    private void Update_End()
    {
		if( m_bDebugMode) Debug.Log("--------------------End------------------------------");

        Time.timeScale = 1.0f;

        // 得到战斗的最终结果
        m_cBattleResult = m_cBattleLogic.GetBattleResult(this);

        // 如果是非可视战斗，需要播放最后2秒的音效
        if (!m_bIsShowBattle)
        {
            int first_player_index = (m_iBattleWavePlayer - 1) * 5;
            for (int index = 0; index < 5; index++)
            {
                IBattleMonster monster_enemy = m_lstEnemyBattleMonster[index];
                IBattleMonster monster_player = m_lstPlayerBattleMonster[first_player_index + index];

                if (monster_enemy != null)
                {
                    Message(BattleGUIMessageFactory.Create_FinalState(monster_enemy));
                }

                if (monster_player != null)
                {
                    Message(BattleGUIMessageFactory.Create_FinalState(monster_player));
                }
            }

            Message(BattleGUIMessageFactory.Create_MSG_BattleAttackRound(m_iAttackRound, m_iMaxAttackRound));
        }

        // 发送战斗结束消息
        Message(BattleGUIMessageFactory.Create_BattleEnd(GetBattleType(), m_cBattleResultDat));
        // With running false, IsRunning stays closed. m_bIsStart is still true, though, so Update
        // keeps ticking animations and the attack queue until Destroy.
        m_bIsBattleRunning = false;
    }


    /// <summary>
    /// 回合结束后，统计战斗数据 
    /// </summary>
    public void SaveRoundToResultDat()
    {
        // Called once per attacking round from CheckSkill, before any hit has landed. It records
        // the current round and total wave, then adds the round's planned damage to the enemy or
        // player total according to the attacker's side. Negative cells count as 0 and a combo
        // buff doubles each cell: hits of 40 and -10 with a combo add (40 + 0) * 2 = 80, and the
        // defender's BurnDamage is then added unchanged.
        m_cBattleResultDat.AttackRound = m_iAttackRound;
        m_cBattleResultDat.BattleRound = m_iBattleWaveTotal;

        if (m_cRoundHitState.Attacker.GetBattleDir() == BattleDir.Enemy)
        {
            bool bHasCombo = m_cRoundHitState.Attacker.GetBuff<BuffCombo>(BuffType.Combo).Count != 0;

            for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
            {
                int defencer_damage = 0;
                IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];
                for (int atk_index = 0; atk_index < m_cRoundHitState.Damage.GetLength(1); atk_index++)
                {
                    int damage = m_cRoundHitState.Damage[def_index, atk_index];
                    if (damage < 0) damage = 0;
                    if (bHasCombo)
                    {
                        defencer_damage += damage * 2;
                    }
                    else
                    {
                        defencer_damage += damage;
                    }
                }

                // for burn damage
                defencer_damage += m_cRoundHitState.BurnDamage[def_index];

                m_cBattleResultDat.EnemyTotalDamage += defencer_damage;
            }
        }
        else
        {
            bool bHasCombo = m_cRoundHitState.Attacker.GetBuff<BuffCombo>(BuffType.Combo).Count != 0;

            for (int def_index = 0; def_index < m_cRoundHitState.Defencer.Length; def_index++)
            {
                int defencer_damage = 0;
                IBattleMonster defencer = m_cRoundHitState.Defencer[def_index];
                for (int atk_index = 0; atk_index < m_cRoundHitState.Damage.GetLength(1); atk_index++)
                {
                    int damage = m_cRoundHitState.Damage[def_index, atk_index];
                    if (damage < 0) damage = 0;
                    if (bHasCombo)
                    {
                        defencer_damage += damage * 2;
                    }
                    else
                    {
                        defencer_damage += damage;
                    }
                }

                // for burn damage
                defencer_damage += m_cRoundHitState.BurnDamage[def_index];

                m_cBattleResultDat.PlayerTotalDamage += defencer_damage;
            }
        }
    }


    private void CalculateMeleeEffect(IBattleMonster attacker, IBattleMonster defencer, int damage)
    {
        if (m_cRoundHitState.SkillRange != MonsterSkillRange.Melee) return;

        int attacked_effect_id = defencer.HasMeleeAttackedEffect();
        if (attacked_effect_id == 0)
            return;

        int rand = BattleRandomDat.GetRandomVal("Melee Attacked Effect");
        // 获取的出发概率
        int passive_skill_id = attacked_effect_id + 8000;
        PassiveSkillTable skill_passive = Sington<BattleTableManager>.GetInstance().GetPassiveSkillTable(passive_skill_id);
        int exec_rate = skill_passive.Rate;
        if (rand > exec_rate)
            return;

        switch ((DebuffType)attacked_effect_id)
        {
        case DebuffType.Poison:
            {
                int skill_id = defencer.GetSkillID(1);
                int adamage = m_cBattleLogic.GetPoisonDamage(skill_id, defencer, attacker);
                DebuffPoison debuf_poison = new DebuffPoison(adamage, 2, defencer.GetBattleID());
                attacker.AddDebuff(debuf_poison);
                if (m_bIsShowBattle)
                    CheckDebuffEffect(attacker, DebuffType.Poison, 1);
            }
            break;
        case DebuffType.Burn:
            {
                // 烧损伤害
                int skill_id = defencer.GetSkillID(1);
                int adamage = Mathf.CeilToInt(m_cBattleLogic.GetDamage(skill_id, defencer, attacker, false));
                DebuffBurn debuf_burn = new DebuffBurn(adamage, 1, defencer.GetBattleID());
                attacker.AddDebuff(debuf_burn);
            }
            break;
        case DebuffType.Reflect:
            {
                int adamage = Mathf.CeilToInt(damage * 0.5f);
                DebuffReflect debuf_reflect = new DebuffReflect(adamage, 1, defencer.GetBattleID());
                attacker.AddDebuff(debuf_reflect);
            }
            break;
        case DebuffType.Stun:
            {
                DebuffStun debuf_stun = new DebuffStun(2, defencer.GetBattleID());
                attacker.AddDebuff(debuf_stun);
                if (m_bIsShowBattle)
                    CheckDebuffEffect(attacker, DebuffType.Stun, 1);
            }
            break;
        case DebuffType.Confused:
            {
                DebuffConfused debuf_confused = new DebuffConfused(2, defencer.GetBattleID());
                attacker.AddDebuff(debuf_confused);
                if (m_bIsShowBattle)
                    CheckDebuffEffect(attacker, DebuffType.Confused, 1);
            }
            break;
        }
    }

    // 伤害计算
    private void CalculateAttackerDebuffDamage(IBattleMonster attacker)
    {
        // Applies every reflect debuff and then every burn debuff the attacker carries, with each
        // kind summed into one OnDebuffDamage call. A shown battle queues both 0.3 s after the
        // first hit's delay and aims them at m_cRoundHitState.Attacker; a hidden battle applies
        // them to attacker directly. OnDebuffDamage then ticks these debuffs and removes any that
        // report 0 rounds.
        List<AbstractDebuff> lst_reflect = attacker.GetDebuff<AbstractDebuff>(DebuffType.Reflect);
        if (lst_reflect.Count != 0)
        {
            int reflect_damage = 0;
            foreach (DebuffReflect reflect in lst_reflect)
            {
                reflect_damage += reflect.GetDamage();
            }

            if (m_bIsShowBattle)
            {
                float delay = m_cRoundHitState.Delay[0, 0] + 0.3f;
                
                m_cBattleAttackQueue.AddDebuffDamage(lst_reflect, 
                                                     reflect_damage, 
                                                     m_cRoundHitState.Attacker, 
                                                     this.OnDebuffDamage, 
                                                     delay);
            }
            else
                OnDebuffDamage(lst_reflect, reflect_damage, attacker);
        }

        List<AbstractDebuff> lst_burn = attacker.GetDebuff<AbstractDebuff>(DebuffType.Burn);
        if (lst_burn.Count != 0)
        {
            int burn_damage = 0;
            foreach (DebuffBurn burn in lst_burn)
            {
                burn_damage += burn.GetDamage();
            }

            if (m_bIsShowBattle)
            {
                float delay = m_cRoundHitState.Delay[0, 0] + 0.3f;
                
                m_cBattleAttackQueue.AddDebuffDamage(lst_burn, 
                                                     burn_damage, 
                                                     m_cRoundHitState.Attacker, 
                                                     this.OnDebuffDamage, 
                                                     delay);
            }
            else
                OnDebuffDamage(lst_burn, burn_damage, attacker);
        }
    }
}
