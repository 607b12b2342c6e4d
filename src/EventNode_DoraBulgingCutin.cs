/*
 * Plays a short cut-in where the acting character's body swells before a skill or action starts.
 * Begin ends the event if the character is missing; otherwise it starts UpdateCutIn and marks the
 * skill's negative parts from the position list. UpdateCutIn plays an effect and a sound, enlarges
 * the body to 1.3 times its size in three 0.1-second passes, holds for 0.2 seconds, restores the
 * original scale, and then raises m_playingCutIn. Update polls that flag each frame. Once it is
 * set, Update either queues an EventNode_SkillCutin or triggers the animation directly, and then
 * ends. The setters must run before Begin, which already reads m_posList.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;



// ドラ使用でのカットイン

public class EventNode_DoraBulgingCutin : EventNode {
	private CharacterDefine.CHR_ACTION_TYPE m_actionType;
	private bool                            m_isChant;
	/// <summary>
	/// Becomes true only after UpdateCutIn has finished the scale animation; Update waits for it
	/// before dispatching.
	/// </summary>
	private bool                            m_playingCutIn;
	/// <summary>
	/// Starts as an empty list so Begin works if SetPosList is never called; SetPosList swaps in
	/// the caller's list object, and that same object is handed to any queued SkillCutin node.
	/// </summary>
	private List<DamageDefines.DAMAGE_SEARCH_INFO> m_posList            = new List<DamageDefines.DAMAGE_SEARCH_INFO>();
	private bool                            m_isGood;

	public EventNode_DoraBulgingCutin() {
	}

	public override void Begin() {
		CharacterManager chrManager   = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl            = chrManager.GetCharacterByHandle(m_chrHandle);
        if (ctrl == null)
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

		CoroutineManager coroutine    = GameManager.GetInstance().GetCoroutineManager();
		// Begin has just confirmed the character exists, so the coroutine reads the owner without
		// checking it again.
		coroutine.StartCoroutine(UpdateCutIn());

		_SkillSetNegativeParts(ctrl);

		base.Begin();
	}

	public void SetActionType(CharacterDefine.CHR_ACTION_TYPE actionType){
		m_actionType = actionType;
	}

	public void SetIsChant(bool isChant){
		m_isChant = isChant;
	}

	public void SetPosList(List<DamageDefines.DAMAGE_SEARCH_INFO> pos){
		m_posList = pos;
	}

	public void SetGood(bool b){
		m_isGood = b;
	}

	public override void Update() {
		CharacterManager chrManager              = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramManager            = GameManager.GetInstance().GetParamManager();
		SoundManager soundManager                = GameManager.GetInstance().GetSoundManager();
		BattleStateManager stateManager = GameManager.GetInstance ().GetBattleStateManager();

		CharacterCtrl ctrl    = chrManager.GetCharacterByHandle(m_chrHandle);
        if (ctrl == null)
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        ChrStateCtrl stateCtrl = ctrl.GetActionCtrl().GetStateCtrl();

		if ( m_playingCutIn ) {

        	// ゲームモードによって状態を変更
        	if ( m_actionType == CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP && !m_isChant ) {
				int handle = ctrl.GetChrHandle ();
				EventNode_SkillCutin node = new EventNode_SkillCutin ();
				node.SetGood (false);
				node.SetChrHandle( handle );
				node.SetActionType( m_actionType );
				node.SetPosList( m_posList );
				node.SetPriority (99);
				stateManager.AddEvent (node);
				ctrl.GetStatus ().UseSp ();//SPが有った場合減らす
			} else if (m_isGood == true && !m_isChant) { // gooodカットインはSPゲージを貯めない
				int handle = ctrl.GetChrHandle ();
				EventNode_SkillCutin node2 = new EventNode_SkillCutin();
				node2.SetGood ( m_isGood );
				node2.SetChrHandle (handle);
				node2.SetActionType (m_actionType);
				node2.SetPosList (m_posList);
				node2.SetPriority (99);
				stateManager.AddEvent (node2);
			} else {
				// No cut-in node is queued here: a non-chanted action triggers the skill
				// animation, while a chanted one plays the action animation and a voice, the voice
				// only when hero data is found.
				if (!m_isChant) {
					stateCtrl.TriggerSkillAnimation (m_actionType);
				} else {
                    stateCtrl.TriggerPlayActionAnimation(m_actionType);

					HeroParam heroParam = paramManager.GetHeroParam(ctrl.GetHeroId());
                   if (heroParam != null)
                   {
                        soundManager.GenerateVoice(heroParam.voice_group_id, 24, 0);
                   }
				}
			}

			// Ending in the same frame the flag is seen means the dispatch above runs once.
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}

		base.Update();
	}

	private void _SkillSetNegativeParts(CharacterCtrl owner){
		owner.SkillSetNegativeParts(m_posList);
	}

	public IEnumerator UpdateCutIn() {
		SoundManager    soundManager  = GameManager.GetInstance().GetSoundManager();
		CharacterManager chrManager   = GameManager.GetInstance().GetCharacterManager();
		SfxManager  sfxManager     = GameManager.GetInstance().GetSfxManager();
		CharacterCtrl   owner         = chrManager.GetCharacterByHandle(m_chrHandle);

		SfxDefines.SFX_INIT_PARAM initParam;
		initParam          = new SfxDefines.SFX_INIT_PARAM();
		initParam.sfxId    = 37100;
		initParam.pos      = owner.GetPosition();
		sfxManager.GenerateSfx( initParam, null );

		soundManager.GenerateSE(253, 0, false);
		m_playingCutIn = false;

		// The original scale is kept so it can be restored exactly at the end, even though the
		// loops write a uniform scale.
		Vector3 sc   = owner.GetModelCtrl().GetBody().transform.localScale;
		Vector3 scBig = sc * 1.3f;
		float t2      = 0.1f;
		// With t2 at 0.1, val starts at 0; only a non-positive duration would start it at 1 and
		// skip the pass.
		float val     = t2 <= 0 ? 1 : 0;

		while ( val < 1 ) {
			// At 60 fps deltaTime is about 0.0167, so val grows by about 0.167 a frame and reaches
			// 1 after about 6 frames.
			val   += Time.deltaTime / t2;
			// Mathf.Lerp clamps val to 1, so the last frame lands exactly on 1.3 times the
			// original x scale.
			float s = Mathf.Lerp ( sc.x, scBig.x, val);

			owner.GetModelCtrl().GetBody().transform.localScale = new Vector3(s, s, s);

			if ( val >= 1 ) {
				break;
			}

			yield return null;
		}

		t2  = 0.1f;
		val = t2 <= 0 ? 1 : 0;

		// Each later pass starts again from the original x scale, so the body snaps back to its
		// starting size and eases up to 1.3 times once more.
		while ( val < 1 ) {
			val   += Time.deltaTime / t2;
			float s = Mathf.SmoothStep(sc.x, scBig.x, val);

			owner.GetModelCtrl().GetBody().transform.localScale = new Vector3(s, s, s);

			if ( val >= 1) {
				break;
			}

			yield return null;
		}

		t2  = 0.1f;
		val = t2 <= 0 ? 1 : 0;

		while ( val < 1 ) {
			val   += Time.deltaTime / t2;
			float s = Mathf.SmoothStep(sc.x, scBig.x, val);

			owner.GetModelCtrl().GetBody().transform.localScale = new Vector3(s, s, s);

			if ( val >= 1 ) {
				break;
			}

			yield return null;
		}

		// 0.2秒間停止
		yield return new WaitForSeconds( 0.2f );
		// Puts back the exact scale captured before the passes, including any axes that differed.
		owner.GetModelCtrl().GetBody().transform.localScale = sc;
		// Releases Update to dispatch the skill on its next poll.
		m_playingCutIn = true;

		yield return null;
	}
}
