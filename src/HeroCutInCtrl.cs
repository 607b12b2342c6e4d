/*
 * Runs a hero's cut-in sequences as coroutines on the game's coroutine manager. The skill cut-in
 * hides the battle UI and loads a per-hero asset bundle. It then focuses the camera, plays
 * effects, sound and a slowed-down world around the cut-in, and restores everything on a fixed
 * timeline. The tactical cut-in loads a shared resource and lasts until the owner's emotion
 * animation finishes. Both share m_cutInObject, which also acts as a guard against starting a
 * tactical cut-in while one is shown. Initialize must set the owner before either request.
 */
using System;
using UIUtilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
  ヒーローのカットインを統括するクラス
 */
public class HeroCutInCtrl {

	// ステート定義
	private enum STATE {
		NONE,
		CUT_IN_START,
		SKILL_CUT_IN,
		CUT_IN_BACK,
		TACTICAL_CUT_IN,
	};

	private float					m_timer;
	private GameObject				m_cutInObject;
	private CharacterCtrl			m_owner;
	/// <summary>
	/// Set only by the skill cut-in, so IsCutInPlay and IsCutInEnd do not report on the tactical
	/// cut-in.
	/// </summary>
	private bool					m_playingCutIn;
	private GameObject				m_skillNameObect;
	private UILabel					m_skillNameLabel;
	
	// 初期化
	public void Initialize(CharacterCtrl owner) {
		m_owner = owner;
	}

	public void RequestCutIn(bool good) {
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.StartCoroutine(UpdateCutIn(good));
	}

	// カットイン処理メイン
	public IEnumerator UpdateCutIn(bool good) {
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
		UserGUIComponent uiComponent = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
		List<CharacterCtrl> chrList = chrManager.GetChrList();

		HeroParam heroParam = paramMgr.GetHeroParam(m_owner.GetHeroId());

		String animName = "SkillTrigger";
		m_playingCutIn = true;

		uiComponent.SetVisibleUI(false);

		// The bundle name comes from the hero id, such as cutin_12 for hero 12. The load completes
		// through a callback, so the coroutine polls the flag once per frame.
		String path = String.Format("cutin_{0}", m_owner.GetHeroId());
		bool isCompletedLoad = false;
		UnityEngine.Object resource = null;
		AssetBundleUtility.LoadCompressedAssetFromPersistentData(path,
		                 (UnityEngine.Object obj) => {
			resource = obj;
			isCompletedLoad = true;
		});
		while (!isCompletedLoad) {
			yield return null;
		}

		// カメラ処理
		cameraManager.SetTarget(m_owner.GetTargetCtrl());
		cameraManager.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);
		cameraManager.ZoomeIn(0.5f, 0.1f, m_owner);

		// アニメション再生
		m_owner.GetModelCtrl().GetChrAnimator().PlayAnime(animName);

		yield return null;

		// 待機
		yield return new WaitForSeconds(0.2f);
		
		// リアクション生成
		SfxDefines.SFX_INIT_PARAM		initParam = new SfxDefines.SFX_INIT_PARAM();

		Vector3 ownerAngle = m_owner.GetQuaternion().eulerAngles;
		initParam.sfxId				= 3000 ;
		initParam.quat				= Quaternion.Euler(ownerAngle.x , ownerAngle.y , ownerAngle.z);
		initParam.pos				= m_owner.GetPosition() + initParam.quat * new Vector3(0.0f, 0.0f , 0.0f);
		sfxManager.GenerateSfx(initParam);

		// サムスピリアクション生成
		SfxDefines.SFX_INIT_PARAM		spSkillInitParam = new SfxDefines.SFX_INIT_PARAM();
		
		spSkillInitParam.sfxId				= 36400 /* 必殺技発動リアクション001 */ ;
		spSkillInitParam.pos				= m_owner.GetPosition();
		sfxManager.GenerateSfx(spSkillInitParam);

		yield return new WaitForSeconds(0.5f);

		// 各キャラのアニメーションの再生速度を落とす
		foreach (var chr in chrList) {
			chr.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale(0.1f);
		}

		// SE・ボイス生成
		soundManager.GenerateSE(141);
		soundManager.GenerateVoice(heroParam.voice_group_id, (Int32)VOICE_TYPE.SKILL_CUT_IN /* 必殺技ヒット */);

		// カットイン出現
		if (resource != null) {
			m_cutInObject = UnityEngine.Object.Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;

			Script_SpriteStudio_PartsRoot	root = m_cutInObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if ( null != root )
			{
				// Good starts playback at offset 40 with no end offset. Otherwise the start offset
				// is 0 and the end offset is -79. The two cases play different frame ranges of one
				// animation, once.
				root.OffsetFrameStart	= good ? 40 : 0;
				root.OffsetFrameEnd		= good ? 0 : -79;
				root.PlayTimes			= 1;
			}

		}
		// 待機カットイン
		yield return new WaitForSeconds(1.3f);

		// 各キャラのアニメーションの再生速度を落とす後戻し
		foreach (var chr in chrList) {
			chr.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale(1.0f);
		}

		// 待機
		yield return new WaitForSeconds(0.3f);

		// カットイン消去
		if (m_cutInObject != null) {
			UIUtility.ReleaseObject(m_cutInObject);
			UnityEngine.Object.Destroy(m_cutInObject);
		}
		m_cutInObject = null;

		// カメラ戻し
		{
			CameraCtrl cameraCtrl = cameraManager.GetActiveCamera();
			cameraCtrl.ReturnCameraType();
		}

		cameraManager.ZoomeOut(0.5f);

		// 演出後の待機
		yield return new WaitForSeconds(0.7f);

		// 必殺技後の補正をかける時間分フォーカス距離を固定する
		{
			CameraCtrl cameraCtrl = cameraManager.GetActiveCamera();
			// The focus distance is fixed after the camera returns, for the correction period that
			// follows the special move.
			cameraCtrl.SetFocusDistance(3f, 2.5f, 40f, 45f);
		}

		m_playingCutIn = false;

		uiComponent.SetVisibleUI(true);

		// リソース削除
		Resources.UnloadUnusedAssets();

		yield return null;
	}

	// 戦術カットイン要求
	public void RequestTacticalCutIn() {
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.StartCoroutine(UpdateTacticalCutIn());
	}

	public IEnumerator UpdateTacticalCutIn() {
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		HeroParam heroParam = paramManager.GetHeroParam(m_owner.GetHeroId());

		String animName = "Emotion";

		// Any cut-in object still shown, from either kind, makes this request do nothing.
		if (m_cutInObject != null) {
			yield break;
		}

		// リソース
		UnityEngine.Object resource = Resources.Load("Tactical/TacticalCutIn");
		if (resource == null) {
			yield break;
		}
		// カットイン出現
		m_cutInObject = UnityEngine.Object.Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;

		// カメラ処理
		cameraManager.SetTarget(m_owner.GetTargetCtrl());
		cameraManager.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);

		// アニメション再生
		m_owner.GetModelCtrl().GetChrAnimator().PlayAnime(animName);

		// SE・ボイス生成
		soundManager.GenerateSE(140);
		if (heroParam != null) {
			soundManager.GenerateVoice(heroParam.voice_group_id, (Int32)VOICE_TYPE.TACTICAL_CUT_IN /* 戦術カトイン */);
		}

		// One frame passes before polling, so the animator has had a chance to enter the Emotion
		// state.
		yield return null;

		// The wait ends when the animation reaches normalized time 1, or as soon as the animator
		// leaves the Emotion state, whichever comes first.
		while (m_owner.GetModelCtrl().GetChrAnimator().GetCurrentNormalizedTime() < 1.0f
		       && m_owner.GetModelCtrl().GetChrAnimator().IsAnimatorStateName(animName)) {
			yield return null;
		}

		// カットイン消去
		if (m_cutInObject != null) {
			UIUtility.ReleaseObject(m_cutInObject);
			UnityEngine.Object.Destroy(m_cutInObject);
		}
		m_cutInObject = null;

		// カメラ戻し
		CameraCtrl dungeonCamera = cameraManager.GetActiveCamera();
		dungeonCamera.ReturnCameraType();

		// リソース削除
		Resources.UnloadUnusedAssets();

		yield return null;
	}

	// カットイン再生中か？
	public bool IsCutInPlay() {
		return m_playingCutIn;
	}

	// カットインが終了したか？
	public bool IsCutInEnd() {
		return !IsCutInPlay();
	}

	// 戦術名のカットイン要求
	public void RequestCutInSkillName(String text) {
		BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();
		uiManager.RequestCutInSkillName(text);
	}

	// 戦術名カットインをアクティブにするか
	public void SetCutInSkillActive(bool isActive) {
		BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();
		uiManager.SetCutInSkillActive(isActive);
	}
}
