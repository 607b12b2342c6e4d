/*
 * Runs a character's death, its exit from the dungeon and its revival. Dead or Exit marks the
 * owner dead, raises the IS_DEAD flag and starts a timed sequence; Dead also plays sounds and the
 * Dead animation, queues battle events and records kills. Update then advances a timer scaled by
 * the animator on each frame. Once the timer passes the end time, Update hides the model, spawns
 * an effect and, outside battle, may drop a treasure box and record the felled enemy. Reborn
 * clears the flags, restores HP and may move a hero near its player; Initialize must run first,
 * since every method reads m_owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// キャラ情報動作の死亡管理クラス
/// </summary>
public class ChrDeadActionCtrl
{
    /// <summary>
    /// One row of the weighted drop table built in Update: a treasure entry paired with its slice
    /// of the running weight total.
    /// </summary>
    private struct TREASURE_RATE_INFO
    {
        public TreasureRateParam param;
        /// <summary>
        /// min is the running total before this entry and max is the total after it, so
        /// neighbouring rows share a boundary value, and a zero-rate entry gets min equal to max.
        /// </summary>
        public int min;
        public int max;
    }

    private CharacterCtrl   m_owner                         = null;
    /// <summary>
    /// True from Dead or Exit until Update finishes the sequence; it gates all of Update's work and
    /// makes a second Dead or Exit call return early while a sequence runs.
    /// </summary>
    private bool            m_isExcuteDeadAction            = false;
    /// <summary>
    /// Elapsed time of the sequence, scaled by the animator's time scale; Exit presets it, and in
    /// this class only Reborn resets it to zero.
    /// </summary>
    private float           m_deadTimer                     = 0.0f;
    /// <summary>
    /// Set as soon as Dead or Exit runs, so IsDead is already true while the animation plays; only
    /// Reborn clears it.
    /// </summary>
    private bool            m_isDead                        = false;
    /// <summary>
    /// Set only by Exit; while it is true, Update does not record the owner as a felled enemy.
    /// </summary>
    private bool            m_isExit                        = false;

    public ChrDeadActionCtrl()
    {
    }

    /*
     * @brief 初期化処理
     * @param CharacterCtrl owner 持ち主のポインタ
     * @return void
     */
    public void Initialize( CharacterCtrl owner )
    {
        // Every other method dereferences m_owner, so this must run before any of them.
        m_owner = owner;
    }

    /*
     * @brief 更新処理
     * @return void
     */
    public void Update()
    {
        // The managers are fetched on every call, but nothing happens unless a death or exit
        // sequence is running.
        DungeonMapObjectManager dungeonMapObjMng = GameManager.GetInstance().GetDungeonMapObjectManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
        GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
        int[] mapPos = m_owner.GetMapPosition();

        ChrActionProperties propertires = m_owner.GetActionProperties();

        if (m_isExcuteDeadAction)
        {
            ChrAnimatorCtrl animator = m_owner.GetModelCtrl().GetChrAnimator();
            // Scaling by the animator's time scale keeps the end of the sequence in step with the
            // death animation: at scale 2, a non-boss reaches 1.5 after 0.75 real seconds.
            m_deadTimer += Time.deltaTime * animator.GetAnimeTimeScale();
            // Bosses wait 2.5 scaled seconds and others wait 1.5; because Exit presets the timer
            // to 1.5, a non-boss exit ends on the next Update and a boss exit one scaled second
            // later.
            float endTime = m_owner.IsBoss() ? 2.5f : 1.5f;

            // The chicken flag ends the sequence at once, whatever the timer says, and below it
            // also suppresses the vanish effect, the drop and the felled-enemy record.
            if (m_deadTimer >= endTime || propertires.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN ))
            {
                // Clearing this stops the block from running again and also lifts the early return
                // in Dead and Exit.
                m_isExcuteDeadAction = false;
                m_owner.GetModelCtrl().SetVisible( false );
                m_isDead = true;
                Vector3 pos = m_owner.GetModelCtrl().GetPosition();
                if(!propertires.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN))
                {
                    SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
                    // The vanish effect is placed at the model's current world position.
                    param.sfxId = 35140;
                    param.pos = new Vector3( pos[0], pos[1], pos[2] );
                    sfxManager.GenerateSfx( param );
                }
                
                //戦闘中に倒れたものはアイテムドロップ処理を行わない
                if ( !battleManager.IsBattle() &&
                    !propertires.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN))
                {
                    // Only EnemyCtrl or BossCtrl owners that have an enemy parameter can drop
                    // treasure or be recorded as felled.
                    if ( m_owner is EnemyCtrl || m_owner is BossCtrl)
                    {
                        EnemyParam enemyParam = m_owner.GetEnemyParam();
                        if ( enemyParam != null )
                        {
                            // Percent roll against the enemy's drop rate: with treasure_drop_rate
                            // 30, any roll below 30 spawns a box, and a rate of 0 never does.
                            int randDropTreasure = FSRandom.Range( 0, 100 );
                            if ( randDropTreasure < enemyParam.treasure_drop_rate )
                            {
                                List<TreasureRateParam> treasureParamList = paramManager.GetTreasureRateParamByGroupId( enemyParam.treasure_rate_group_id );

                                // Builds a cumulative table: rates 10, 30 and 60 give rows [0,10],
                                // [10,40] and [40,100], with maxRate 100.
                                int maxRate = 0;
                                List<TREASURE_RATE_INFO> treasureParamList2 = new List<TREASURE_RATE_INFO>();
                                foreach ( TreasureRateParam param in treasureParamList )
                                {
                                    TREASURE_RATE_INFO info = new TREASURE_RATE_INFO();
                                    info.param = param;
                                    info.min = maxRate;
                                    info.max = ( maxRate + param.rate );
                                    treasureParamList2.Add( info );
                                    maxRate = maxRate + param.rate;
                                }

                                int random = FSRandom.Range( 0, maxRate );
                                // Find returns the first row whose range holds the roll, so a roll
                                // on a shared boundary goes to the earlier row: with the rows
                                // above, 10 picks the first row and 25 the second. If the group
                                // has no entries, maxRate stays 0, nothing matches, and the
                                // default row with a null param is passed on.
                                TREASURE_RATE_INFO rateInfo = treasureParamList2.Find( a => ( ( ( a.min <= random ) && ( a.max >= random ) ) ) );

                                // Bosses pass a 0.5 offset to the treasure box generator; others
                                // pass 0.
                                float offsetBoss = m_owner.IsBoss() ? 0.5f : 0f;
                                dungeonMapObjMng.GenerateTreasureBox( mapPos, rateInfo.param, false, offsetBoss );
                            }
                            
                            // The felled-enemy record is made whether or not the drop roll
                            // succeeded, but only for owners that did not leave through Exit.
                            if ( !m_isExit )
                            {
                                dungeonData.AddFellDownEnemy( m_owner.GetEnemyId() );
                            }
                        }
                    }
                }
            }
        }
    }

    /*
     * @brief 死亡したか
     * @return bool 判定結果
     */
    public bool IsDead()
    {
        return m_isDead;
    }

    /*
     * @brief 死亡実行
     * @param int chrHandle このキャラクターを殺した対象
     * @return void
     */
    public void Dead( int chrHandle , bool isInstant = false)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        ChrActionProperties propertires = m_owner.GetActionProperties();

        GameDataManager dataManager = GameManager.GetInstance().GetGameDataManager();
        BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
        GameBattleData battleData = dataManager.GetBattleData();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        ChrModelCtrl modelCtrl = m_owner.GetModelCtrl();
        // The animator and the action event controller are looked up null-safely, so the final
        // FinishAllActionEvent step is skipped when either is missing.
        ChrAnimatorCtrl animatorCtrl = modelCtrl == null ? null : modelCtrl.GetChrAnimator();
        ActionEventCtrl actionEventCtrl = animatorCtrl == null ? null : animatorCtrl.GetActionEventCtrl();

        // Blocks a second call while the death sequence is still running; after Update ends the
        // sequence, this flag is false again.
        if ( m_isExcuteDeadAction )
        {
            return;
        }

        //倒れた時のSEを再生(ボス専用は分ける)
        if ( m_owner.IsBoss() )
        {
            // Bosses get only their own death SE; they never reach the hero voice lines below.
            soundManager.GenerateSE( SeDefine.Constants.SE_ID_DEAD_BOSS );
        }
        else
        {
            soundManager.GenerateSE( SeDefine.Constants.SE_ID_DEAD_CHARA );
            if (m_owner.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
            {
                // Non-enemy heroes also play a voice from their hero parameter's voice group; an
                // instant death picks the damage-death voice ahead of the leader and member
                // voices.
                HeroParam heroParam = paramManager.GetHeroParam( m_owner.GetHeroId() );
                if (isInstant)
                {
                    soundManager.GenerateVoice( heroParam.voice_group_id, (int)VOICE_TYPE.DAMEGE_DEATH,0.0f );
                }
                else
                if (m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER )
                {
                    soundManager.GenerateVoice( heroParam.voice_group_id, (int)VOICE_TYPE.DEATH_LEADER,0.0f );
                }
                else if( m_owner.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 || m_owner.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2 )
                {
                    soundManager.GenerateVoice( heroParam.voice_group_id, (int)VOICE_TYPE.DEATH_MEMBER,0.0f );
                }
            }
        }

        // Conditions are cleared before the dead flags are set.
        m_owner.GetActionCtrl().GetConditionCtrl().CleanCondition(true);

        if ( m_owner.GetIsNegativeParts() )
        {
            // A character in its negative parts state is switched back to positive parts before it
            // is marked dead.
            m_owner.SkillSetPositiveParts();
        }

        m_isDead = true;
        //死亡アニメ再生
        m_owner.GetModelCtrl().GetChrAnimator().PlayAnime( "Dead" );
        // Starts the sequence that Update drives; after construction or after Reborn, the timer
        // starts from zero.
        m_isExcuteDeadAction = true;
        propertires.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_DEAD, true );

        // etERS-316 deadスキルを優先してください。
        if (( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO )
            || (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL))
        {
            // Auto and normal battles queue a defeat event for every death, with priority 100,
            // carrying both the dead character and the killer's handle.
            EventNode_DefeatAction eventNode = new EventNode_DefeatAction();
            eventNode.SetChrHandle( m_owner.GetChrHandle() );
            eventNode.triggerChrHandle = chrHandle;
            eventNode.SetPriority(100);
            battleManager.AddEvent( eventNode );
        }
        
        // Dungeon battles queue a dead-action event only when none is already pending, so several
        // deaths before it runs share one event.
        if ( ( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON ) &&
             !battleManager.IsEvent( typeof( EventNode_DeadAction ) ) )
        {
            EventNode_DeadAction eventNode = new EventNode_DeadAction();
            eventNode.SetChrHandle( m_owner.GetChrHandle() );
            eventNode.triggerChrHandle = chrHandle;
            battleManager.AddEvent( eventNode );
        }

        // A negative handle means there is no killer: no kill is counted and the death is not
        // recorded for the turn.
        if ( chrHandle >= 0 )
        {
            CharacterCtrl chr = chrManager.GetCharacterByHandle( chrHandle );
            if ( chr != null )
            {
                CharacterDefine.PLAYER_TYPE attackPlayerType = chr.GetPlayerType();
                // The kill counts for the attacker's player type only when the attacker has one
                // and it differs from the victim's, so kills within the same side are not counted.
                if ( attackPlayerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE &&
                     attackPlayerType != m_owner.GetPlayerType() )
                {
                    battleData.AddKillCount( attackPlayerType );
                }
            }
            
            battleManager.AddTurnDeadChara( m_owner );
        }

        //操作中のキャラだった場合は操作解除
        if(m_owner.GetOperator().GetManipurator() is ChrUIManipurator)
        {
            ChrUIManipurator manip = m_owner.GetOperator().GetManipurator() as ChrUIManipurator;
            // Clears the selection and restarts the battle UI state, so the dead character is no
            // longer being operated.
            manip.ClearSelect();
            GameManager.GetInstance().GetBattleUIManager().BeginState(); 
        }

        if (actionEventCtrl != null)
        {
            // Ends any action events still running on the dead character's animator.
            actionEventCtrl.FinishAllActionEvent();
        }
    }
    
    /*
     * @brief ダンジョン脱出実行
     * @return void
     */
    public void Exit()
    {
        ChrActionProperties propertires = m_owner.GetActionProperties();
        // Exit shares the re-entry guard with Dead, but it plays no sound or animation, queues no
        // events and counts no kill.
        if ( m_isExcuteDeadAction )
        {
            return;
        }
        // Only the chicken condition is removed here, whereas Dead clears all conditions.
        m_owner.GetActionCtrl().GetConditionCtrl().RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN);

        if ( m_owner.GetIsNegativeParts() )
        {
            m_owner.SkillSetPositiveParts();
        }

        m_isDead = true;
        m_isExcuteDeadAction = true;
        // Marks the sequence as an exit, so Update skips the felled-enemy record.
        m_isExit = true;
        propertires.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_DEAD, true );
        m_deadTimer = 1.5f; //EFFECT_START_TIME
    }
    
    /*
     * @brief 復活実行
     * @return void
     */
    public void Reborn( float hpRate = 1.0f, bool effect = true )
    {
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        ChrActionProperties propertires = m_owner.GetActionProperties();
        DungeonMapManager dungeonMapMng = GameManager.GetInstance().GetDungeonMapManager();
        DungeonMapCtrl activeMap = dungeonMapMng.GetActiveMap();

        // Enemies keep this position; only heroes may be moved below.
        int[] pos = m_owner.GetMapPosition();

        //Heroの場合、自分の座標から一定距離の場所に復活させる
        if ( m_owner.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY )
        {
            bool isSetPlayerPos = false;
            // The player is moved only when some character is found on its own cell; buddies are
            // always moved.
            if ( m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER )
            {
                if ( chrManager.GetCharacterByPosition( pos[0], pos[1] ) != null )
                {
                    isSetPlayerPos = true;
                }
            }
            else if ( m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 ||
                m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2 )
            {
                isSetPlayerPos = true;
            }

            if ( isSetPlayerPos )
            {
                CharacterCtrl player = null;
                List<CharacterCtrl> chrList = chrManager.GetDeadOrAliveChrList();
                // Looks among dead and living characters for the player-type hero whose origin
                // player type matches this owner's player type; if there is none, the ring search
                // is skipped.
                foreach ( CharacterCtrl chr in chrList )
                {
                    if( chr.GetOriginPlayerType() == m_owner.GetPlayerType() &&
                        chr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER )
                    {
                        player = chr;
                        break;
                    }
                }

                bool isSetPos = false;
                if( player != null )
                {
                    pos = player.GetMapPosition();
                    // Tries rings from distance 3 up to one less than the map width; the first
                    // distance with any reachable cell wins, and one of its cells is picked at
                    // random.
                    for ( int i = 3;i < activeMap.GetWidth(); i++ )
                    {
                        List<int[]> posList = activeMap.GetIsAbleToMoveOfsetPosList( pos, i, i );
                        if ( posList.Count > 0 )
                        {
                            int idx = FSRandom.Range( 0 , posList.Count );
                            int[] newPos = posList[idx];

                            m_owner.SetMapPosition( newPos );
                            // Bosses are placed at height 0; others are placed at the map's height
                            // for that cell.
                            if(!m_owner.IsBoss())
                            {
                                m_owner.SetPosition(new Vector3(newPos[0], activeMap.GetMapPostionHeight(newPos[0], newPos[1]), newPos[1]));
                            }
                            else
                            {
                                m_owner.SetPosition(new Vector3(newPos[0], 0f, newPos[1]));
                            }
                            isSetPos = true;
                            break;
                        }
                    }
                }

                // Falls back to any movable cell on the map; if there is none, the character keeps
                // its old position.
                if ( !isSetPos )
                {
                    List<int[]> posList = activeMap.GetIsAbleToMovePosList();
                    if ( posList.Count > 0 )
                    {
                        int idx = FSRandom.Range( 0, posList.Count );
                        int[] newPos = posList[idx];
                        m_owner.SetMapPosition( newPos );
                        if(!m_owner.IsBoss())
                        {
                            m_owner.SetPosition(new Vector3(newPos[0], activeMap.GetMapPostionHeight(newPos[0], newPos[1]), newPos[1]));
                        }
                        else
                        {
                            m_owner.SetPosition(new Vector3(newPos[0], 0f, newPos[1]));
                        }
                    }
                }
            }
        }

        // The dead state is reset for every character type, after any relocation, so Update stops
        // running its sequence.
        m_isExcuteDeadAction = false;
        m_isDead = false;
        m_deadTimer = 0.0f;
        propertires.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_DEAD, false );
        m_owner.GetModelCtrl().SetVisible( true );
        ChrStatus status = m_owner.GetStatus();
        // HP becomes max HP times hpRate, rounded by Mathf.RoundToInt: max 250 at 0.5 gives 125,
        // and max 45 at 0.5 gives 22, because 22.5 rounds to the even value.
        status.SetHpValue( Mathf.RoundToInt( status.GetMaxHpValue() * hpRate ) );
        m_owner.GetActionCtrl().ResetOwnerTurnProperty();

        if ( effect )
        {
            Vector3 mPos = m_owner.GetModelCtrl().GetPosition();
            SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
            // The revival effect is placed at the model's current position.
            param.sfxId = 35100;
            param.pos = new Vector3( mPos[0], mPos[1], mPos[2] );
            sfxManager.GenerateSfx( param );
        }

        CameraManager cameraMng = GameManager.GetInstance().GetCameraManager();
        CameraCtrl activeCam = cameraMng.GetActiveCamera();
        // Only a dungeon camera is told that the owner's action has finished.
        if( activeCam is DungeonCamera )
        {
            DungeonCamera cam = activeCam as DungeonCamera;
            cam.OnFinishAction( m_owner );
        }
    }
}
