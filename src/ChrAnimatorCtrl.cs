/*
 * Drives a character's Unity Animator. Initialize loads the controller named in the owner's
 * animation parameters and wraps it in an AnimatorOverrideController. It then swaps per-character
 * clips into named slots such as Idle, Walk and the skill slots, and loads matching action-event
 * data into ActionEventCtrl. Each Update re-enables the animator and switches the Idle clip
 * between the normal, condition and ray-down variants. It also passes the current and next clip
 * timing to the event controller and records which motion nodes are active now versus last frame;
 * those edges drive the emotion timer, skill speed and event finishing. Trigger and parameter
 * setters do nothing until Initialize has set m_initialized, and they turn into direct Play calls
 * while Emotion is the current or next state. Destroy releases every clip name that GetAnimClip
 * has loaded.
 */
using System.Collections.Generic;

using UnityEngine;

public class ChrAnimatorCtrl
{
    //=========================================================================
    // メンバー変数.
    //=========================================================================
    private CharacterCtrl m_owner;
    /// <summary>
    /// Taken from the model body in Initialize or set through SetAnimator; when it is null, most
    /// methods return early.
    /// </summary>
    protected Animator m_animator;
    /// <summary>
    /// Created with the object; Initialize sets the loaded controller as its source and installs it
    /// on the animator, and SetOverrideAnimClip edits its clip pairs.
    /// </summary>
    protected AnimatorOverrideController m_overrideController = new AnimatorOverrideController();
    /// <summary>
    /// Holds the action-event data loaded per node name and the per-frame clip timing list that
    /// Update rebuilds.
    /// </summary>
    private ActionEventCtrl m_animeEvent = new ActionEventCtrl();
	/// <summary>
	/// Every name passed to GetAnimClip, duplicates included: ChangeIdle or ChangeCondition called
	/// repeatedly adds the same name each time, and Destroy issues one release request per entry.
	/// </summary>
	private List<string> m_loadAnimationNameList = new List<string>();
    /// <summary>
    /// Set at the end of Initialize; SetTrigger, PlayAnime, SetValue, SetBool and ResetTrigger are
    /// no-ops while it is false.
    /// </summary>
    private bool m_initialized;
    /// <summary>
    /// Loop node saved by SetTrigger when Damage interrupts a cant state; Update plays it once the
    /// character settles back into Idle, then clears it.
    /// </summary>
    private string m_skillLoopNodeName;
    /// <summary>
    /// Which clip variant currently overrides the Idle slot; Update's switch uses it to pick which
    /// conditions can change it next.
    /// </summary>
    private CharacterDefine.IDLE_TYPE m_idleType;
    /// <summary>
    /// Seconds the Idle node has stayed active across consecutive Updates; once it exceeds 5,
    /// Emotion plays and the timer restarts.
    /// </summary>
    private float m_idleTime;
    
    //=========================================================================
    // パブリックメソッド.
    //=========================================================================
    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize(CharacterCtrl owner)
    {
        ResourceManager resourceMng = GameManager.GetInstance().GetResourceManager();

        // オーナー.
        m_owner = owner;

        // モデルクラス.
        GameObject body = m_owner.GetModelCtrl().GetBody();

        // Without animation parameters Initialize stops here, after setting m_owner but before
        // m_initialized, so the guarded setters stay disabled for this character.
        ChrAnimParam animParam = m_owner.GetAnimParam();
        if (animParam == null)
        {
            return;
        }

        if (body != null)
        {
            string animatorName = animParam.animator_name;
            // For example, animator_name "ChickenAnimationController" loads
            // "ChrModel/Animator/ChickenAnimationController".
            string animContPath = "ChrModel/Animator/" + animatorName;

            // アニメータコントローラーの取得.
            UnityEngine.Object animContObj = resourceMng.LoadResource(animContPath, 
                                                                      ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL);
            // The as-cast gives null when the loaded object is not a controller, and that null is
            // then assigned to the animator.
            RuntimeAnimatorController animatorCont = animContObj as RuntimeAnimatorController;

            // アニマター.
            Animator anim = body.GetComponent<Animator>();
            if (anim == null)
            {
                anim = body.AddComponent<Animator>();
                // 障害になるので、ここでは「cullingMode.AlwaysAnimate」を明示的に指定しない.
            }
            m_animator = anim;
            m_animator.runtimeAnimatorController = animatorCont;
        }

        // オーバーライドアニメーション作成.
        if (m_animator != null)
        {
            // The override controller builds its clip list from its source, so the source must be
            // set before _LoadCommonOverrideAnimation swaps any clips.
            m_overrideController.runtimeAnimatorController = m_animator.runtimeAnimatorController;
            m_animator.runtimeAnimatorController = m_overrideController;
        }

        if (m_animeEvent != null)
        {
            // Initialized before _LoadCommonOverrideAnimation, which calls LoadActionFile on it
            // for each node.
            m_animeEvent.Initialize(m_owner);
        }

        // Runs even when there is no body or animator: SetOverrideAnimClip then returns early, but
        // GetAnimClip still loads and records each name and the action files are still loaded.
        _LoadCommonOverrideAnimation(animParam);

        m_initialized = true;

        // 最初は停止しておく.
        if (m_animator != null)
        {
            // The animator is left disabled, so nothing plays until the first Update enables it.
            this.m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            this.m_animator.enabled = false;
        }
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Destroy()
    {
		// Only clip releases happen here; the animator, override controller and action events are
		// left as they are.
		if(this.m_loadAnimationNameList != null)
        {
			ResourceManager resourceMng = ResourceManager.GetInstance();
            foreach (string animationName in m_loadAnimationNameList)
			{
				resourceMng.RequestDestroy(animationName);
			}
			m_loadAnimationNameList.Clear();
		}
	}

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        // Without an animator, none of the idle switching, event timing or motion flag updates
        // below run.
        if (m_animator == null)
        {
            return;
        }

        // アニメータを再開.
        m_animator.enabled = true;

        ChrMotionProperties motionProps = m_owner.GetMotionProperties();
        ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();

		// Layer 0 snapshots taken once; every state flag below is derived from these, not from
		// later reads.
		AnimatorStateInfo nst = m_animator.GetCurrentAnimatorStateInfo(0);
		// When no transition is in progress this info is zeroed, so bIdling requires a settled
		// Idle state with fullPathHash 0 here.
		AnimatorStateInfo nextNst = m_animator.GetNextAnimatorStateInfo(0);

        // バトルステートマネージャー.
        BattleStateManager batStateMng = GameManager.GetInstance().GetBattleStateManager();

        // ステータス管理.
        ChrStatus status = m_owner.GetStatus();

        // HP状態.
        float hpTripple = (float)status.GetHpValue() / (float)status.GetMaxHpValue();

        // アクション開始.
        bool bActioning = nst.IsTag("Attack") || nst.IsName("Attack");

        // スキルループ開始.
        bool bSkillLooping = nst.IsTag("SkillLoop");

        // スキル開始.
        bool bSkailing = nst.IsTag("Skill");

        // 待機ループ.
        bool bIdling = nst.IsName("Idle") && nextNst.fullPathHash == 0;

        // 歩行ループ.
        bool bWalking = nst.IsName("Walk");

        // ダメージ開始.
        bool bDamaging = nst.IsName("Damage");

        // 死亡開始.
        bool bDeading = nst.IsName("Dead");
        
        // アイテム使用.
		bool bUsingItem = nst.IsName("UseItem");

        // 勝利開始.
        bool bWiningIdling = nst.IsName("Victory");
        
        // Idle variant state machine: NORMAL goes to CONDITION on a bad condition or low HP,
        // checked before ray-down so it wins; NORMAL goes to RAYDOWN on either ray-down condition.
        // There is no direct move between CONDITION and RAYDOWN, as each returns to NORMAL first.
        if (m_owner.IsDead() == false)
        {
            // アイドル.
            switch (m_idleType)
            {
            case CharacterDefine.IDLE_TYPE.IDLE_TYPE_NORMAL:
                if (conditionCtrl.IsBadCondition() || hpTripple <= 0.2f)
                {
                    // m_idleType changes even if ChangeCondition returned early without swapping a
                    // clip.
                    ChangeCondition();
                    m_idleType = CharacterDefine.IDLE_TYPE.IDLE_TYPE_CONDITION;
                }
                else if (conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN) ||
                    conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_RAY_DOWN))
                {
                    // ChangeRayDown may skip the swap (enemy hero type or CANT_WAIT state), yet
                    // the type still becomes RAYDOWN, so the return check runs from then on.
                    ChangeRayDown();
                    m_idleType = CharacterDefine.IDLE_TYPE.IDLE_TYPE_RAYDOWN;
                }
                break;
            case CharacterDefine.IDLE_TYPE.IDLE_TYPE_RAYDOWN:
                if (conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN) == false &&
                    conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_RAY_DOWN) == false)
                {
                    DungeonMapCtrl dungeonCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
                    int[] mapPos = m_owner.GetMapPosition();
                    // mapPos[0] and mapPos[1] are passed as the panel coordinates; standing on a
                    // depression panel keeps the ray-down clip even after the condition ends.
                    MapPanel panel = dungeonCtrl.GetMapPanel(mapPos[0], mapPos[1]);
                    if (panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION) 
                    {
                        ChangeIdle();
                        m_idleType = CharacterDefine.IDLE_TYPE.IDLE_TYPE_NORMAL;
                    }
                }
                break;
            case CharacterDefine.IDLE_TYPE.IDLE_TYPE_CONDITION:
                // Leaving CONDITION needs both no bad condition and HP strictly above 0.2; exactly
                // 0.2 keeps the condition clip.
                if (conditionCtrl.IsBadCondition() == false && hpTripple > 0.2f)
                {
                    ChangeIdle();
                    m_idleType = CharacterDefine.IDLE_TYPE.IDLE_TYPE_NORMAL;
                }
                break;
            }
                
        }
    
        // アクションイベントフレーム更新.
        if (m_animator != null)
        {
            AnimatorClipInfo[] animeInfo = m_animator.GetCurrentAnimatorClipInfo(0);
            AnimatorClipInfo[] nextAnimeInfo = m_animator.GetNextAnimatorClipInfo(0);

            List<ActionEventDefine.CLIP_INFO> clipList = this.m_animeEvent.GetClipInfoList();

            // 終了フラグが立っているデータを削除.
            var newClipInfo = new List<ActionEventDefine.CLIP_INFO>();
            // Entries without endFlag are copied into a new list and handed over as the
            // previous-frame snapshot before clipList itself is pruned below.
            foreach (ActionEventDefine.CLIP_INFO clipInfo in clipList)
            {
                if(!clipInfo.endFlag)
                {
                    newClipInfo.Add(clipInfo);
                }
            }
            this.m_animeEvent.SetPrevClipList(newClipInfo);
            
            // An empty string stands for no clip, so with no current and no next clip every named
            // entry is pruned.
            string animeClipName = animeInfo.Length > 0 ? animeInfo[0].clip.name : string.Empty;
            string nextAnimeClipName = nextAnimeInfo.Length > 0 ? nextAnimeInfo[0].clip.name : string.Empty;
            // Prunes in place entries that have ended or whose clip is neither the current nor the
            // next one; i-- after RemoveAt rechecks the element shifted into slot i. For example,
            // [A ended, B, C] with current B removes A, keeps B, and removes C unless C is the
            // next clip.
            for (int i = 0; i < clipList.Count; i++)
            {
                string clipName = clipList[i].clipName;

                // アクションデータの終了フラグを取っていたら削除する
                if (clipList[i].endFlag ||
                    (clipName != animeClipName && clipName != nextAnimeClipName))
                {
					clipList.RemoveAt(i);
					i--;
				}
			}
			
			this.m_animeEvent.SetClipList(clipList);

			if (animeInfo.Length > 0)
            {
                AnimatorStateInfo asi = m_animator.GetCurrentAnimatorStateInfo(0);
				// Time within the current loop: with length 2.0 and normalizedTime 3.25, the
				// fraction 0.25 gives 0.5 seconds.
				float nodeTime = asi.length;
				float currentNodeTime = asi.normalizedTime % 1;
				float nodeFrame = nodeTime * currentNodeTime;

				if(bSkailing)
                {
					// Skill states scale that time by 1.5, the same factor Update applies to the
					// animator speed while the skill node is active, so 0.5 becomes 0.75.
					nodeFrame *= 1.5f;
				}

				// An entry with an empty clipName means this clip had no recorded time, so
				// prevAnimeTime starts at 0; otherwise it carries last frame's animeTime.
				ActionEventDefine.CLIP_INFO prevClipInfo = this.m_animeEvent.GetClipInfo(animeClipName);
				ActionEventDefine.CLIP_INFO clipInfo = new ActionEventDefine.CLIP_INFO();
				if (!string.IsNullOrEmpty(prevClipInfo.clipName))
                {
					clipInfo.prevAnimeTime = prevClipInfo.animeTime;
				}
				else
                {
					clipInfo.prevAnimeTime = 0;
				}

				clipInfo.clipName = animeClipName;
				clipInfo.animeTime = nodeFrame;
				clipInfo.endTime = nodeTime;
				clipInfo.hash = asi.fullPathHash;
				this.m_animeEvent.SetClipInfo(clipInfo);
			}

			// Same timing record for the next state during a transition; here the Skill tag is
			// tested on the next state rather than through bSkailing.
			if (nextAnimeInfo.Length > 0)
            {
                AnimatorStateInfo next_asi = m_animator.GetNextAnimatorStateInfo(0);
				float node_time = next_asi.length;
				float current_node_time = next_asi.normalizedTime % 1;
				float node_frame = node_time * current_node_time;

				if (next_asi.IsTag("Skill"))
                {
					node_frame *= 1.5f;
				}

				AnimatorStateInfo n_asi = m_animator.GetNextAnimatorStateInfo(0);

				ActionEventDefine.CLIP_INFO prevClipInfo = this.m_animeEvent.GetClipInfo(nextAnimeClipName);
				ActionEventDefine.CLIP_INFO clip_info = new ActionEventDefine.CLIP_INFO();
				if (!string.IsNullOrEmpty(prevClipInfo.clipName))
                {
					clip_info.prevAnimeTime = prevClipInfo.animeTime;
				}
				else
                {
					clip_info.prevAnimeTime = 0;
				}

				clip_info.clipName = nextAnimeClipName;
				clip_info.animeTime = node_frame;
				clip_info.endTime = node_time;
				clip_info.hash = n_asi.fullPathHash;
				this.m_animeEvent.SetClipInfo(clip_info);
			}

			if (this.m_animeEvent != null)
            {
				// Runs after both the current and next entries are stored, so events see this
				// frame's timing for both clips.
				this.m_animeEvent.UpdateEvent();
			}
		}

		// SkillLoop起動.
		if (bIdling && !string.IsNullOrEmpty(m_skillLoopNodeName))
        {
			m_animator.Play(m_skillLoopNodeName, 0, 0.0f);
			m_skillLoopNodeName = null;
		}

		// フラグ更新.
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_ATTACK, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_ATTACK));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL_LOOP, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL_LOOP));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_WALK, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_WALK));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DAMAGE, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DAMAGE));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DEAD, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DEAD));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_USE_ITEM, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_USE_ITEM));
		motionProps.SetPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_VICTORY, motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_VICTORY));

		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL_LOOP, bSkillLooping);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_ATTACK, bActioning);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE, bIdling);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_WALK, bWalking);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DAMAGE, bDamaging);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DEAD, bDeading);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_USE_ITEM, bUsingItem);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL, bSkailing);
		motionProps.SetActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_VICTORY, bWiningIdling);

		// 待機が続いたらエモーションを再生.
		if (motionProps.IsPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE) &&
			motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE))
        {
			if (m_idleTime > 5.0f)
            {
				m_animator.Play("Emotion");
				m_idleTime = 0.0f;
			}

			// 自分の手番では開始・入力待ちの間だけ計測する.
			if (batStateMng.GetCurrentChrHandle() == m_owner.GetChrHandle())
            {
				if (EnumExtensions.In(batStateMng.GetChrBattleState(), new System.Enum[] {
					GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START,
					GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT }))
                {
					m_idleTime += Time.deltaTime;
				}
			}
			else
            {
				m_idleTime += Time.deltaTime;
			}
		}
		else
        {
			// Any frame not idle on both the previous and current Update resets the emotion timer.
			m_idleTime = 0.0f;
		}

		// バトルスピード決定.
		if (motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_SKILL))
        {
			// The speed only toggles between exactly 1.0 and 1.5, so a speed set through
			// SetAnimeTimeScale, e.g. 2.0, is left alone whether or not a skill runs.
			if (this.m_animator.speed == 1.0f)
            {
				this.m_animator.speed = 1.5f;
			}
		}
        else
        {
			if (m_animator.speed == 1.5f)
            {
				this.m_animator.speed = 1.0f;
			}
		}

		// モーション終了.
		if (motionProps.IsPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DAMAGE) &&
			!motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DAMAGE))
        {
            if (m_animeEvent != null)
            {
                this.m_animeEvent.FinishActionEvent("Damage");
            }
		}
		if (motionProps.IsPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_VICTORY) &&
			!motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_VICTORY))
        {
            if (m_animeEvent != null)
            {
                this.m_animeEvent.FinishActionEvent("Victory");
            }
		}
		if (motionProps.IsPrevActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DEAD) &&
			!motionProps.IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_DEAD))
        {
            if (m_animeEvent != null)
            {
                this.m_animeEvent.FinishActionEvent("Dead");
            }
        }
    }

    /// <summary>
    /// アニメーションを反映.
    /// </summary>
    public virtual void ChangeCondition()
    {
        ChrAnimParam animParam = m_owner.GetAnimParam();
        if (animParam == null)
        {
            return;
        }

        // Puts the condition loop clip into the slot whose original clip is named Idle, not into
        // ConditionLoop; each call loads and records the name again.
        SetOverrideAnimClip(GetAnimClip(animParam.condition_loop_name), "Idle");
    }

    /// <summary>
    /// アニメーションを反映.
    /// </summary>
    public virtual void ChangeRayDown()
    {
        // Enemy hero types keep their current idle clip on ray-down.
        if (m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
        {
            return;
        }

        ChrAnimParam animParam = m_owner.GetAnimParam();
        if (animParam == null)
        {
            return;
        }

        // ステート管理クラス.
        ChrStateCtrl stateCtrl = m_owner.GetActionCtrl().GetStateCtrl();
        // In the CANT_WAIT state the squatting clip is not applied.
        if (stateCtrl.GetCantState() != CharacterDefine.CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT)
        {
            SetOverrideAnimClip(GetAnimClip(animParam.squatting_name), "Idle");
        }
    }

    /// <summary>
    /// 待機アニメーションを反映.
    /// </summary>
    public virtual void ChangeIdle()
    {
        ChrAnimParam animParam = m_owner.GetAnimParam();
        if (animParam == null)
        {
            return;
        }

        // Restores the normal idle clip; Update calls this when leaving the condition or ray-down
        // variants.
        SetOverrideAnimClip(GetAnimClip(animParam.idle_name), "Idle");
    }

    /// <summary>
    /// アニメーションファイルの取得.
    /// </summary>
    public virtual AnimationClip GetAnimClip(string name)
    {
        // Null or empty names return null without being recorded; any other name is recorded even
        // if the load returns null.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        AnimationClip anim_clip = ResourceManager.GetInstance().LoadAsset<AnimationClip>(name);
        m_loadAnimationNameList.Add(name);
        return anim_clip;
    }

    /// <summary>
    /// オーバーライドアニメーションの指定.
    /// </summary>
    public virtual void SetOverrideAnimClip(AnimationClip clip, string name)
    {
        // A null clip leaves the slot's current clip in place, so an empty name in the parameters
        // keeps whatever was set before.
        if (clip == null || m_overrideController == null || m_animator == null)
        {
            return;
        }
        //アニメーションセット
        var anims = m_overrideController.clips;
        // Matches on the original clip's name, not the state's name, and replaces every pair whose
        // original is called name; with no match nothing changes.
        for (int i = 0; i < m_overrideController.clips.Length; ++i)
        {
            if (m_overrideController.clips[i].originalClip.name.Equals(name))
            {
                anims[i].overrideClip = clip;
            }
        }
        // The edited pair array is written back through the setter to apply the swap.
        m_overrideController.clips = anims;
        //設定反映
        m_animator.runtimeAnimatorController = m_overrideController;
    }

    /// <summary>
    /// トリガーを指定.
    /// </summary>
    public virtual void SetTrigger(string triggerName)
    {
        if (m_animator == null || m_initialized == false)
        {
            return;
        }

        if (m_animator != null)
        {
            AnimatorStateInfo sti = m_animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo asi = m_animator.GetNextAnimatorStateInfo(0);

            // Emotion counts whether it is the current state or the target of a transition in
            // progress.
            bool isEmotion = sti.IsName("Emotion") || asi.IsName("Emotion");

            // エモ中はエモの次の行動に指定する.
            if (isEmotion)
            {
                // During Emotion the trigger becomes a direct Play of the state with that name,
                // except that "Skill" maps through the SkillIndex parameter, e.g. SkillIndex 2
                // plays "SkillAction_2".
                int skillIndex = m_animator.GetInteger("SkillIndex");
                string tgt_name = triggerName;

                if ("Skill".Equals(triggerName))
                {
                    tgt_name = "SkillAction_" + skillIndex;
                }

                PlayAnime(tgt_name);
            }
            else
            {
                m_animator.SetTrigger(triggerName);
            }
        }

        // Runs after either path above, so a Damage trigger during Emotion is also handled here.
        if (triggerName == "Damage")
        {
            ChrStateCtrl stateCtrl = m_owner.GetActionCtrl().GetStateCtrl();
            // While a cant state other than NONE is set, the pending trigger is cleared and Damage
            // restarts from time 0, and the skill loop matching SkillIndex is saved for Update to
            // resume after Idle.
            if (stateCtrl.GetCantState() != CharacterDefine.CHR_CANT_STATE.CHR_CANT_STATE_NONE)
            {
                m_animator.ResetTrigger(triggerName);
                m_animator.Play(triggerName, 0, 0.0f);

                int skillIndex = m_animator.GetInteger("SkillIndex");
                string loopNodeName = string.Empty;
                // Only SkillIndex 0 to 5 map to a loop node; any other value saves an empty name,
                // which Update treats as nothing to resume.
                switch (skillIndex)
                {
                case 0:
                    loopNodeName = "SkillLoop_0";
                    break;
                case 1:
                    loopNodeName = "SkillLoop_1";
                    break;
                case 2:
                    loopNodeName = "SkillLoop_2";
                    break;
                case 3:
                    loopNodeName = "SkillLoop_3";
                    break;
                case 4:
                    loopNodeName = "SkillLoop_4";
                    break;
                case 5:
                    loopNodeName = "SkillLoop_5";
                    break;
                }

                // 隠しノードへ保存しておく.
                m_skillLoopNodeName = loopNodeName;
            }
        }
    }

    /// <summary>
    /// アニメ名を指定.
    /// </summary>
    public virtual void PlayAnime(string name)
    {
        if (m_animator == null || m_initialized == false)
        {
            return;
        }

        if (m_animator != null)
        {
            // Plays on layer 0 from normalized time 0, restarting the state even if it is already
            // playing.
            m_animator.Play(name, 0, 0.0f);
        }
    }

    /// <summary>
    /// Sets an integer Animator parameter, guarded like the other setters; value comes before name
    /// in the argument order.
    /// </summary>
    public virtual void SetValue(int value, string name)
    {
        if (m_animator == null || m_initialized == false)
        {
            return;
        }

        if (m_animator != null)
        {
            m_animator.SetInteger(name, value);
        }
    }

    /// <summary>
    /// ブール値を指定.
    /// </summary>
    public virtual void SetBool(bool value, string name)
    {
        if (m_animator == null || m_initialized == false)
        {
            return;
        }

        if (m_animator != null)
        {
            AnimatorStateInfo sti = m_animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo asi = m_animator.GetNextAnimatorStateInfo(0);

            // During Emotion no bool is set at all; only "Walk" turns into a direct Play of Walk,
            // whatever the value, and other names are dropped.
            bool isEmotion = sti.IsName("Emotion") || asi.IsName("Emotion");

            // エモ中は走りを再生して間引く.
            if (isEmotion)
            {
                if ("Walk".Equals(name))
                {
                    PlayAnime(name);
                }
            }
            else
            {
                m_animator.SetBool(name, value);
            }
        }
    }

    /// <summary>
    /// トリガーをもとに戻す.
    /// </summary>
    public virtual void ResetTrigger(string triggerName)
    {
        if (m_animator == null || m_initialized == false)
        {
            return;
        }

        if (m_animator != null)
        {
            m_animator.ResetTrigger(triggerName);
        }
    }

    /// <summary>
    /// アニメータ取得.
    /// </summary>
    public Animator GetAnimator()
    {
        return m_animator;
    }

    /// <summary>
    /// アニメータ設定.
    /// </summary>
    public void SetAnimator(Animator anim)
    {
        // Replaces the animator without installing the override controller or changing
        // m_initialized.
        m_animator = anim;
    }

    /// <summary>
    /// Idle、Actionアニメーションを再指定する.
    /// </summary>
    public void ReloadCommonOverrideAnimation()
    {
        // Reruns the full common load with the current parameters, which can change the
        // BattleStart clip when the rating point has changed; each reload records the clip names
        // again.
        _LoadCommonOverrideAnimation(m_owner.GetAnimParam());
        this.m_animator.Rebind();
    }
    
    /// <summary>
    /// アニメーションをより正確に取得する.
    /// </summary>
    /// <value>The normalized time.</value>
    public float GetCurrentNormalizedTime()
    {
        // Returns 1 without an animator; otherwise the raw value, which exceeds 1 on looped
        // states, e.g. 2.4 during the third loop.
        float normalizedTime = 1f;
        if (m_animator != null)
        {
            normalizedTime = m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }
        return normalizedTime;
    }

    /// <summary>
    /// アニメーションのステート名を取得.
    /// </summary>
    public bool IsAnimatorStateName(string name)
    {
        if (m_animator != null)
        {
            // Checks only the current layer 0 state, not the target of a transition in progress.
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName(name)) 
            {
                return true;
            }
        }
        return false;
    }

    //=========================================================================
    // プライベートメソッド.
    //=========================================================================
    /// <summary>
    /// アニメーションとアクションイベント読み込み.
    /// </summary>
    private void SetupAnimData(string animeName, string aeName, string nodeName)
    {
        // The clip swap and the action-file load are independent, so event data still loads when
        // the clip name is empty or fails to load.
        SetOverrideAnimClip(GetAnimClip(animeName), nodeName);
        m_animeEvent.LoadActionFile(animeName, aeName, nodeName);
    }

    /// <summary>
    /// ローカルデータからアニメーションを読み込む.
    /// </summary>
    private void _LoadCommonOverrideAnimation(ChrAnimParam chrAnimParam)
    {
        // Idle.
        SetupAnimData(chrAnimParam.idle_name, chrAnimParam.idle_ae_name, "Idle");
        
        // Walk.
        SetupAnimData(chrAnimParam.walk_name, chrAnimParam.walk_ae_name, "Walk");
        
        // Damage.
        SetupAnimData(chrAnimParam.damage_name, chrAnimParam.damage_ae_name, "Damage");
        
        // Dead.
        SetupAnimData(chrAnimParam.dead_name, chrAnimParam.dead_ae_name, "Dead");
        
        // KnockBack.
        SetupAnimData(chrAnimParam.knockback_name, chrAnimParam.knockback_ae_name, "KnockBack");
        
        // CondStart.
        SetupAnimData(chrAnimParam.condition_start_name, chrAnimParam.condition_start_ae_name, "ConditionStart");
        
        // CondLoop.
        SetupAnimData(chrAnimParam.condition_loop_name, chrAnimParam.condition_loop_ae_name, "ConditionLoop");
        
        // Victory.
        SetupAnimData(chrAnimParam.victory_name, chrAnimParam.victory_ae_name, "Victory");
        
        // Instruction.
        SetupAnimData(chrAnimParam.instruction_name, chrAnimParam.instruction_ae_name, "Instruction");
        
        // PrayStart.
        SetupAnimData(chrAnimParam.pray_start_name, chrAnimParam.pray_start_ae_name, "PrayStart");
        
        // PrayLoop.
        SetupAnimData(chrAnimParam.pray_loop_name, chrAnimParam.pray_loop_ae_name, "PrayLoop");
        
        // PrayEnd.
        SetupAnimData(chrAnimParam.pray_end_name, chrAnimParam.pray_end_ae_name, "PrayEnd");
        
        // UniqueSkill.
        SetupAnimData(chrAnimParam.unique_skill_name, chrAnimParam.unique_skill_ae_name, "UniqueSkill");
        
        // Emotion.
        SetupAnimData(chrAnimParam.emotion_name, chrAnimParam.emotion_ae_name, "Emotion");
        
        // Result.
        SetupAnimData(chrAnimParam.result_name, chrAnimParam.result_ae_name, "Result");
        
        // SkillTrigger.
        SetupAnimData(chrAnimParam.skill_trigger_name, chrAnimParam.skill_trigger_ae_name, "SkillTrigger");
        
        // SkillWarning.
        SetupAnimData(chrAnimParam.skill_warning_name, chrAnimParam.skill_warning_ae_name, "SkillWarning");

        // ゲームデータマネージャー.
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

        // パラメータマネージャー取得.
        ParameterManager paramMng = GameManager.GetInstance().GetParamManager();

        // レーティングアニメーションパラメーター取得.
        RatingAnimParam ratingParam = null;
        // 敵以外.
        if (m_owner.GetPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
        {
            // コンボポイントは個人単位で保持.
            int ratingPoint = battleData.GetRatingPoint(m_owner.GetPlayerType());
            // Non-enemy player types look up the rating animation by their own rating point;
            // enemies keep ratingParam null and skip the BattleStart swap.
            ratingParam = paramMng.GetRatingAnimParamByRating(ratingPoint);
        }
        
        // レーティングアニメーションが設定されていたら差し替える.
        if (ratingParam != null)
        {
            // 自分のヒーロータイプでコンボ時のアニメーションを選ぶ.
            CharacterDefine.HERO_TYPE heroType = m_owner.GetHeroType();
            string tgt_anim_name = string.Empty;
            string tgt_ae_name = string.Empty;
            // Player and the two buddy hero types select sets 1, 2 and 3; any other hero type
            // leaves both names empty, so BattleStart is left unchanged.
            switch (heroType)
            {
                case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                    tgt_anim_name = ratingParam.anim_name_1;
                    tgt_ae_name = ratingParam.ae_name_1;
                    break;
                    
                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
                    tgt_anim_name = ratingParam.anim_name_2;
                    tgt_ae_name = ratingParam.ae_name_2;
                    break;
                    
                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
                    tgt_anim_name = ratingParam.anim_name_3;
                    tgt_ae_name = ratingParam.ae_name_3;
                    break;
            }

            if (!string.IsNullOrEmpty(tgt_anim_name))
            {
                AnimationClip tgt_anim_clip = GetAnimClip(tgt_anim_name);
                if (tgt_anim_clip != null)
                {
                    SetOverrideAnimClip(tgt_anim_clip, "BattleStart");
                }
            }
            // The action file loads whenever an ae name is set, even when the clip name is empty.
            if (!string.IsNullOrEmpty(tgt_ae_name))
            {
                m_animeEvent.LoadActionFile(tgt_anim_name, tgt_ae_name, "BattleStart");
            }
        }
        
        // Loads start, loop and action clips for all six skill slots, indices 0 to 5 as set in
        // _SetSkillAnimClip.
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3);
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4);
        _SetSkillAnimClip(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP);
        

        // ヨウセイニワトリは、飛行中アニメがあるのでセットする.
        if (chrAnimParam.animator_name == "ChickenAnimationController")
        {
            // Only this controller name gets the extra Flying clip.
            SetOverrideAnimClip(GetAnimClip("anm3000801"), "Flying");
        }
    }

    /// <summary>
    /// スキルのアニメーションをセット.
    /// </summary>
    private void _SetSkillAnimClip(CharacterDefine.SKILL_TYPE type)
    {
        int index = 0;
        // SKILL_1 to SKILL_4 map to 0 to 3, NORMAL_ATTACK to 4 and SP to 5, the same indices
        // SetTrigger and FinishActionEvent use in node names; any other type stays at 0.
        switch (type)
        {
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1:
                index = 0; break;
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2:
                index = 1; break;
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3:
                index = 2; break;
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4:
                index = 3; break;
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
                index = 4; break;
            case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP:
                index = 5; break;
        }

        ActionSkillParam param = m_owner.GetSkillParam(type);
        // Without a skill parameter the slot's clips and events stay as they were.
        if (param == null)
        {
            return;
        }

        // スキル開始.
        SetupAnimData(param.begin_anim_name, param.begin_anim_ae_name, "SkillStart_" + index.ToString());

        // スキルループ.
        SetupAnimData(param.loop_anim_name, param.loop_anim_ae_name, "SkillLoop_" + index.ToString());

        // アクション.
        SetupAnimData(param.action_anim_name, param.action_ae_name, "SkillAction_" + index.ToString());
    }
    
    /// <summary>
    /// リザルトのアニメを設定.
    /// </summary>
    /// <param name="rank">Rank.</param>
    public void SetAwardAnime(int rank)
    {
        ChrAnimParam animParam = m_owner.GetAnimParam();
        string name = string.Empty;
        string ae_name = string.Empty;
        // Ranks 0 to 3 pick the 1st to 4th clips; any other rank leaves both names empty, so the
        // Award clip is not swapped.
        switch (rank)
        {
            case 0:
                    name = animParam.ranking_1st_name; 
                    ae_name = animParam.ranking_1st_ae_name; break;
            case 1:
                    name = animParam.ranking_2nd_name; 
                    ae_name = animParam.ranking_2nd_ae_name; break;
            case 2:
                    name = animParam.ranking_3rd_name; 
                    ae_name = animParam.ranking_3rd_ae_name; break;
            case 3:
                    name = animParam.ranking_4th_name; 
                    ae_name = animParam.ranking_4th_ae_name; break;
                
        }
        SetupAnimData(name, ae_name, "Award");
        // The Award setup also restores the normal idle clip to the Idle slot.
        SetOverrideAnimClip(GetAnimClip(animParam.idle_name), "Idle");
    }

    /// <summary>
    /// アニメータの速度を時間で指定する.
    /// </summary>
    public void SetAnimeTimeScale(float timeScale)
    {
        // Speeds other than exactly 1.0 or 1.5 are not touched by Update's skill-speed toggle.
        m_animator.speed = timeScale;
    }

    /// <summary>
    /// アニメータの速度を時間で取得する.
    /// </summary>
    public float GetAnimeTimeScale()
    {
        return m_animator.speed;
    }

    /// <summary>
    /// アイテムアニメオーバーライド.
    /// </summary>
    public void SetItemAnimClip(int itemSlotIndex)
    {
        DungeonScene dungeonScene = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
        ParameterManager paramMng = GameManager.GetInstance().GetParamManager();

        // itemSlotIndex indexes the dungeon scene's item list directly; an item_id of 0 or less
        // returns before any lookup.
        List<UserDungeonItemParam> itemList = dungeonScene.GetUserDungeonItemList();
        int itemId = itemList[itemSlotIndex].item_id;
        if (itemId <= 0)
        {
            return;
        }

        ItemParam itemData = paramMng.GetItemParam(itemId);
        if (itemData == null)
        {
            return;
        }

        ItemActionParam param = paramMng.GetItemActionParam(itemData.item_action_id);
        if (param == null)
        {
            return;
        }

        // The UseItem action event is removed before the new item's clip and events load into the
        // same node.
        _RemoveActionEditor("UseItem");

        // アイテム.
        SetupAnimData(param.action_anim_name, param.action_ae_name, "UseItem");
    }
    
    /// <summary>
    /// アクションイベントを削除する.
    /// </summary>
    private void _RemoveActionEditor(string nodeName)
    {
        m_animeEvent.RemoveActionEvent(nodeName);
    }

    /// <summary>
    /// アクション終了.
    /// </summary>
    public void FinishActionEvent(CharacterDefine.CHR_ACTION_TYPE actionType)
    {
        string name = string.Empty;
        // Uses the same index scheme as _SetSkillAnimClip; any other action type passes an empty
        // name to the event controller.
        switch (actionType)
        {
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
            name = "SkillAction_0";
            break;
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
            name = "SkillAction_1";
            break;
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
            name = "SkillAction_2";
            break;
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
            name = "SkillAction_3";
            break;
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
            name = "SkillAction_4";
            break;
        case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
            name = "SkillAction_5";
            break;
        }
        m_animeEvent.FinishActionEvent(name);
    }

    /// <summary>
    /// アクションイベントコントローラーを取得.
    /// </summary>
    public ActionEventCtrl GetActionEventCtrl()
    {
        return m_animeEvent;
    }
}
