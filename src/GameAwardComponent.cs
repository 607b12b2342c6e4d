/*
 * Plays the end-of-battle award ceremony on top of the dungeon scene. The static Start loads and
 * spawns the ceremony prefab, hands it a completion callback and starts the main coroutine. That
 * coroutine ranks the four players by battle points and lines up their heroes, then reveals places
 * from fourth to first with camera tasks, effects, sounds and UI fades. A mouse press, or a
 * failure while loading the congratulations animation, swaps the running coroutine for a short
 * skip sequence. Both paths fade the screen to opaque, end the camera work, invoke the callback
 * and set a flag that Update turns into destroying this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Library_SpriteStudio;

/// <summary>
/// GameAwardComponent class
/// </summary>
public class GameAwardComponent : MonoBehaviour
{
	#region private fields
	
	/// <summary>
	/// Completion callback set by SetCallback; both coroutines invoke it after the final fade, just
	/// before flagging this object for deletion.
	/// </summary>
	private System.Action	m_callback;
	/// <summary>
	/// Handle to whichever sequence coroutine is running, kept so StartEffect and _Skip can stop
	/// exactly that one before starting another; null once a sequence has finished.
	/// </summary>
	private IEnumerator		m_coroutine;
	/// <summary>
	/// Set at the end of either sequence; Update then destroys the game object, so the callback
	/// runs while this component still exists.
	/// </summary>
	private bool			m_isDelete;
	/// <summary>
	/// Latched true by _Skip and never cleared, so holding or repeating the mouse press cannot
	/// restart the skip sequence.
	/// </summary>
	private bool			m_isSkip;

	/// <summary>
	/// One entry per player: the player type and the battle points it scored. A list of these is
	/// sorted to give the finishing order.
	/// </summary>
	private struct PLAYER_RESULT_INFO {
		public int point;
		public CharacterDefine.PLAYER_TYPE playerType;
	};

	#endregion

	#region serialize fields

	[SerializeField]
	private UISprite		m_spriteFade;

	[SerializeField]
	private UISprite[]		m_spriteAward;

	[SerializeField]
	private UILabel			m_labelAward;

	[SerializeField]
	private GameObject		m_awardObject;

	[SerializeField]
	private UISprite		m_clownSprite;

	[SerializeField]
	private UISprite		m_winnerSprite;

	[SerializeField]
	private GameObject		m_rankObject;

	[SerializeField]
	private UISprite[]		m_rankSprite;

	private Script_SpriteStudio_PartsRoot	m_congSpriteStudio;

	[SerializeField]
	private UISprite		m_topRankSprite;

	[SerializeField]
	private UISprite		m_topRankFudeSprite;

	[SerializeField]
	private GameObject		m_awardSfxObject;

	[SerializeField]
	private GameObject		m_congration;

	private CameraWork		m_camerawork;

	#endregion


	/// <summary>
	/// Entry point for showing the ceremony. If the prefab cannot be loaded or instantiated, or
	/// lacks this component, the callback runs at once, so the caller's continuation happens with
	/// or without the ceremony.
	/// </summary>
	public static void Start(System.Action act)
	{
		Object prefab = Resources.Load("UI/gameset/GameAward");
		if (prefab == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		if (obj == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameAwardComponent component_ = obj.GetComponent<GameAwardComponent>();
		if (component_ == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		// The callback must be stored before StartEffect, because a sequence can end and read
		// m_callback.
		component_.SetCallback(act);
		component_.StartEffect();
	}

	#region private methods

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		// Destroy is deferred to the end of the frame. Clearing the flag keeps the next Update
		// from destroying again.
		if(m_isDelete)
		{
			Destroy(gameObject);
			m_isDelete = false;
		}

		// クリックされたらスキップ
		if(Input.GetMouseButton(0) && !m_isSkip)
		{
			_Skip();
		}
	}

	/// <summary>
	/// スキップ: 演出を止めてスキップ演出へ
	/// </summary>
	private void _Skip()
	{
		// Set before the new coroutine starts, so the click check in Update is off from this
		// point.
		m_isSkip = true;
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// The skip sequence replaces whatever was running, including the main sequence when it
		// calls _Skip on a load failure.
		m_coroutine = _UpdateEffectSkip();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 起動時に管理クラスが呼び出す
	/// </summary>
	public void SetCallback(System.Action callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// インスタンスを開始させる
	/// </summary>
	public void StartEffect()
	{
		// Calling this again restarts the ceremony from the start instead of running two sequences
		// at once.
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// Main ceremony sequence. It clears enemies and map objects, loads the congratulations
	/// animation and builds the ranking, poses and places the heroes, and fades in from black. It
	/// then moves the camera through a series of tasks, each ended before the next is added, and
	/// reveals fourth, third, second and first place in that order. It closes with the winner
	/// banners and the final fade. Any missing piece of the congratulations animation diverts to
	/// _Skip.
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		GameBattleData battle_data = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		SfxManager sfx_manager = GameManager.GetInstance().GetSfxManager();
		CharacterManager char_manager = GameManager.GetInstance().GetCharacterManager();
		DungeonMapObjectManager map_object_manager = GameManager.GetInstance().GetDungeonMapObjectManager();

		SoundManager sound_manager = GameManager.GetInstance().GetSoundManager();

		// Reused for the first effect only; every later effect assigns a fresh instance first.
		SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();

		// ヒーロー全員を非表示にして、残っている敵を消す
		char_manager.ClearSelectAll();
		char_manager.DestroyEnemys();
		map_object_manager.AllDestroy();

		m_spriteFade.alpha = 1.0f;
		m_congration.SetActive(false);

		// 称号アセット読み込み
		bool is_load = false;
		Object congration_object = null;
		// Loading completes through the callback. is_load is set even when the result is null, so
		// the wait below always ends once the callback has run.
		AssetBundleUtility.LoadCompressedAssetFromPersistentData("congratulations", (o) => {
			is_load = true;
			congration_object = o;
		});
		// Polls once per frame; the sequence does not advance until the asset callback has fired.
		while(!is_load)
		{
			yield return null;
		}
		if(congration_object == null)
		{
			_Skip();
			yield break;
		}
		GameObject congration_obj = Instantiate(congration_object, Vector3.zero, Quaternion.identity) as GameObject;
		if(congration_obj == null)
		{
			_Skip();
			yield break;
		}
		// If the "Congration/View" child is missing, the animation is left at the scene root while
		// still being given local zero position and unit scale.
		Transform parent = transform.FindChild("Congration/View");
		congration_obj.transform.parent = parent != null ? parent : null;
		congration_obj.transform.localPosition = Vector3.zero;
		congration_obj.transform.localRotation = Quaternion.identity;
		congration_obj.transform.localScale = Vector3.one;

		yield return null;

		// The root is kept in a field so the animation can be activated and played near the end of
		// the sequence.
		m_congSpriteStudio = UtilityParts.InstanceGetRoot(congration_obj);
		if(m_congSpriteStudio == null)
		{
			_Skip();
			yield break;
		}
		m_congSpriteStudio.PlayTimes = 1;
		m_congSpriteStudio.OffsetFrameStart = 0;
		m_congSpriteStudio.OffsetFrameEnd = 1;

		param.sfxId = 9400;
		param.pos = m_awardSfxObject.transform.localPosition;
		param.layerName = "UI";
		// The callback moves the spawned effect under this object, then shifts it 1150 units down
		// its local y axis from the position copied from m_awardSfxObject.
		sfx_manager.GenerateSfx(param, null, (ctrl, prefab) => {
			prefab.transform.parent = gameObject.transform;
			prefab.transform.localPosition += ((Vector3.up).normalized * -1150.0f);
		});


		List<PLAYER_RESULT_INFO> result_info_array = new List<PLAYER_RESULT_INFO>();
		// ポイント取得
		for(int i = 0; i < 4; i++)
		{
			PLAYER_RESULT_INFO info;
			// Player types are produced by casting 1 to 4, so i = 0 gives the type with value 1.
			CharacterDefine.PLAYER_TYPE player_type = (CharacterDefine.PLAYER_TYPE)(i + 1);
			info.point = battle_data.GetBattlePoint(player_type);
			info.playerType = player_type;
			result_info_array.Add(info);
		}
		// ポインが大きい順にならべる
		result_info_array.Sort((a, b) => {
			// Descending by points: a = 30 and b = 50 returns 20, which places b first. List.Sort
			// is not stable, so players with equal points may come out in either order.
			return b.point - a.point;
		});

		// リザルト結果
		if(m_awardObject != null)
		{
			m_awardObject.SetActive(false);
		}

		// ヒーローの動作変更
		DungeonMapManager map_manager = GameManager.GetInstance().GetDungeonMapManager();
		// Later code uses map_ctrl for the map-centre effect position, beyond this null check.
		DungeonMapCtrl map_ctrl       = map_manager.GetActiveMap();

		if(map_ctrl != null)
		{
			map_ctrl.ChangeAwardField();
		}

		foreach(CharacterCtrl character in char_manager.GetAllHeroList()) {
			// Index in the sorted ranking, 0 for the top scorer, passed to SetAwardAnime to pick
			// the pose. FindIndex gives -1 if the type is absent.
			var award_index = result_info_array.FindIndex(p => p.playerType == character.GetPlayerType());
			// リザルト用の計算
			if(character != null)
			{
				ChrActionProperties properties = character.GetActionProperties();
				// 生存ポイント
				// 瀕死の場合は強制的に立たせて、パラメーター更新しない
				properties = character.GetActionProperties();
				// Alive heroes add 1 to the battle-alive value, and revived ones add 0.
				if(character.IsDead()) {
					character.Reborn(1.0f, false);
					properties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_BATTLE_ALIVE, 0);
				} else {
					properties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_BATTLE_ALIVE, 1);
				}

				// HP HUD消す
				character.GetActionCtrl().GetHpConditionCtrl().DestroyArcana();
				
				character.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
				// リザルト用ポーズに変更する
				character.GetModelCtrl().GetChrAnimator().SetAwardAnime(award_index);

				character.GetActionCtrl().UnRequestFlash();

				// プレイヤーをカメラ向きにさせる
				character.GetModelCtrl().GetBody().transform.localEulerAngles = new Vector3(0, 180, 0);
			}
		}

		// Each pass snaps every hero to its target and yields a frame. The loop repeats until a
		// pass finds every body already at its target before snapping. Heroes starting elsewhere
		// therefore take two passes: one to move them and one to confirm.
		bool is_check_position = false;
		while(!is_check_position)
		{
			is_check_position = true;
			// 指定の位置にいない場合は徐々に足していく
			foreach(CharacterCtrl character in char_manager.GetAllHeroList())
			{
				// Spaces parties 2 units apart along x: player type 3 gives 2 * (3 - 1) = 4.
				float pos_add_x = 2.0f * ((int)character.GetPlayerType() - 1);
				if(character != null)
				{
					Vector3 character_position = character.GetModelCtrl().GetBody().transform.position;
					// For pos_add_x = 4 the player sits at (4, 0, 2) and the two buddies flank it
					// behind at (3.6, 0, 2.8) and (4.4, 0, 2.8). Any other hero type goes to the
					// origin.
					Vector3 move_position = EnumExtensions.Match<Vector3>(character.GetHeroType())
						.Pattern(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER, new Vector3(0 + pos_add_x, 0, 2))
						.Pattern(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1, new Vector3(-0.4f + pos_add_x, 0, 2.8f))
						.Pattern(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2, new Vector3(0.4f + pos_add_x, 0, 2.8f))
						.Default(Vector3.zero);

					// Exact float comparison works here because the positions are assigned
					// directly from move_position.
					if(character_position.x != move_position.x ||
					   character_position.y != move_position.y ||
					   character_position.z != move_position.z) {
						is_check_position = false;
					}

					character.GetModelCtrl().GetBody().transform.position = move_position;
				}
			}
			yield return null;
		}

		// ヒール（フレイヤが上にいく）
		CharacterCtrl player = char_manager.GetDeadOrAliveHero(battle_data.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		// Spawns an effect half a unit forward of the local player's hero, if that hero exists.
		if(player != null)
		{
			param = new SfxDefines.SFX_INIT_PARAM();
			param.pos = player.GetPosition() + Vector3.forward * 0.5f;
			param.sfxId = 28300;
			param.layerName = "Sfx";
			sfx_manager.GenerateSfx(param, null);
		}

		// カメラの位置をリセット
		m_camerawork = CameraWork.Play<CameraWork>();

		// 起動時の位置に移動
		CameraWorkTask task = new CameraWorkTask();
		// The camera is placed at once at the start pose, and the added task uses the same pose,
		// so it holds there during the fade.
		Vector3 start_pos = new Vector3(6f, 1.5f, 0f);
		Quaternion start_quaternion = Quaternion.Euler(20.0f, 0f, 0f);
		m_camerawork.SetCameraPosition(start_pos);
		m_camerawork.SetCameraQuaternion(start_quaternion);
		task.duration = 10000;
		task.posX = 6.0f;
		task.posY = 1.5f;
		task.posZ = 0f;
		task.rotX = 20f;
		task.rotY = 0f;
		task.rotZ = 0f;
		task.speed = 5f;
		m_camerawork.AddTask(task);

		// This BGM is faded out before the first-place reveal and faded back in after it.
		sound_manager.GenerateBGM("bgm_m05.wav", 1.3f, 0.0f);

		// フェードアウト
		float duration = 0.5f;
		// A non-positive duration would start val at 1 and skip the loop, so the division never
		// sees zero. With 0.5 s at 60 fps each frame adds about 0.033, taking about 30 frames.
		float val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;
			m_spriteFade.alpha = 1.0f - val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		// Each camera step below ends the current task, adds the next one and waits, so only one
		// task drives the camera at a time.
		yield return new UnityEngine.WaitForSeconds(0.3f);

		// やぁービュってみよう
		m_camerawork.EndTask();

		CameraWorkTask view_task = new CameraWorkTask();
		view_task.duration = 10000;
		view_task.posX = 0.0f;
		view_task.posY = 1.5f;
		view_task.posZ = 0.0f;
		view_task.rotX = 20f;
		view_task.rotY = 0f;
		view_task.rotZ = 0f;
		view_task.speed = 2f;
		m_camerawork.AddTask(view_task);

		yield return new UnityEngine.WaitForSeconds(2.0f);

		m_camerawork.EndTask();

		// task2 is kept and re-added several times later as the neutral overview between hero
		// close-ups.
		CameraWorkTask task2 = new CameraWorkTask();
		task2.duration = 10000;
		task2.posX = 3.0f;
		task2.posY = 2.5f;
		task2.posZ = -1.7f;
		task2.rotX = 20f;
		task2.rotY = 0f;
		task2.rotZ = 0f;
		task2.speed = 3f;
		m_camerawork.AddTask(task2);

		yield return new UnityEngine.WaitForSeconds(2.0f);

		// Fades both award sprites and the label in over 0.5 s, holds for a second, then fades
		// them out over the same time.
		if(m_awardObject != null)
		{
			m_awardObject.SetActive(true);

			// フェードイン
			duration = 0.5f;
			val = duration <= 0.0f ? 1.0f : 0.0f;
			while(val < 1.0f) {
				val += Time.deltaTime / duration;
				m_spriteAward[0].alpha = val;
				m_spriteAward[1].alpha = val;
				m_labelAward.alpha = val;
				if(val >= 1.0f) {
					break;
				}
				yield return null;
			}
		}

		yield return new UnityEngine.WaitForSeconds(1.0f);

		if(m_awardObject != null)
		{
			m_awardObject.SetActive(true);

			// フェードアウト
			duration = 0.5f;
			val = duration <= 0.0f ? 1.0f : 0.0f;
			while(val < 1.0f) {
				val += Time.deltaTime / duration;
				m_spriteAward[0].alpha = 1.0f - val;
				m_spriteAward[1].alpha = 1.0f - val;
				m_labelAward.alpha = 1.0f - val;
				if(val >= 1.0f) {
					break;
				}
				yield return null;
			}
		}


		// 順位表示
		m_rankObject.SetActive(true);

		// 3位が最後
		int rank = 3;

		// フェードイン
		duration = 0.2f;
		// The rank sprites fill from empty to full over 0.2 s.
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;
			foreach(UISprite sprite in m_rankSprite)
			{
				sprite.fillAmount = val;
			}
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		CharacterDefine.PLAYER_TYPE rank_player_type;
		List<CharacterCtrl> party_characters;

		// 4位発表
		yield return new UnityEngine.WaitForSeconds(1.0f);
		m_rankObject.SetActive(false);
		// 順位のキャラクター設定
		rank_player_type = result_info_array[rank].playerType;

		// Sound effect 123 is played for both the fourth and third place reveals.
		sound_manager.GenerateSE(123, 0.0f, false);

		// モーションとポーズ変更
		party_characters = char_manager.GetPartyCharacters(rank_player_type);
		param = new SfxDefines.SFX_INIT_PARAM();
		// Index 0 requires each party list to be non-empty. The effect spawns at that party's
		// first character.
		param.pos = party_characters[0].GetPosition();
		param.sfxId = 28500;
		param.layerName = "Sfx";
		sfx_manager.GenerateSfx(param, null);
		foreach(CharacterCtrl character in party_characters)
		{
			character.GetModelCtrl().GetChrAnimator().PlayAnime("Award");
			// モーションは早送りにして止めたような感じにする
			character.GetModelCtrl().ChangeColor(Color.gray);
		}

		// 3位発表
		yield return new UnityEngine.WaitForSeconds(1.0f);
		// rank moves from 3 to 2, the third-highest score in the sorted list.
		rank--;
		// 順位のキャラクター設定
		rank_player_type = result_info_array[rank].playerType;

		sound_manager.GenerateSE(123, 0.0f, false);

		// モーションとポーズ変更
		party_characters = char_manager.GetPartyCharacters(rank_player_type);

		param = new SfxDefines.SFX_INIT_PARAM();
		param.pos = party_characters[0].GetPosition();
		param.sfxId = 28600;
		param.layerName = "Sfx";
		sfx_manager.GenerateSfx(param, null);
		
		foreach(CharacterCtrl character in party_characters)
		{
			character.GetModelCtrl().GetChrAnimator().PlayAnime("Award");
			// モーションは早送りにして止めたような感じにする
			character.GetModelCtrl().ChangeColor(Color.gray);
		}

		// 1位発表
		yield return new UnityEngine.WaitForSeconds(1.0f);
		// sfx_ctrl is destroyed later in the build-up, while loop_sfx_ctrl stays until the final
		// fade.
		SfxCtrl sfx_ctrl = null;
		SfxCtrl loop_sfx_ctrl = null;
		param = new SfxDefines.SFX_INIT_PARAM();
		param.sfxId = 27700;
		// Centre of the map, for example width 20 and height 10 gives (10, 0, 5).
		param.pos = new Vector3(map_ctrl.GetWidth() * 0.5f, 0.0f, map_ctrl.GetHeight() * 0.5f);
		param.layerName = "Sfx";
		sfx_ctrl = sfx_manager.GenerateSfx(param, null);

		// BGMフェードアウト
		sound_manager.FadeOutBGM(1.0f);

		yield return new UnityEngine.WaitForSeconds(1.0f);
		// 落雷の音鳴らす
		sound_manager.GenerateSE(134, 0.0f, false);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		m_camerawork.EndTask();

		// ヒーロー選択して、カメラ切り替え
		CharacterDefine.PLAYER_TYPE select_player_type1 = result_info_array[1].playerType;
		// The close-ups alternate between second place (index 1) and the top scorer (index 0).
		HeroCtrl select_hero1 = char_manager.GetDeadOrAliveHero(select_player_type1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		Vector3 select_hero_position1 = select_hero1.GetPosition();

		CharacterDefine.PLAYER_TYPE select_player_type2 = result_info_array[0].playerType;
		HeroCtrl select_hero2 = char_manager.GetDeadOrAliveHero(select_player_type2, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		Vector3 select_hero_position2 = select_hero2.GetPosition();

		Vector3 view_pos1 = Vector3.zero;
		Vector3 view_angle1 = Vector3.zero;
		Vector3 view_pos2 = Vector3.zero;
		Vector3 view_angle2 = Vector3.zero;
		Quaternion camera_start_angle = m_camerawork.GetCameraQuaternion();
		// Players 1 and 2 get a camera offset to +x yawed -45 degrees, and players 3 and 4 the
		// mirror image. Any other type leaves both vectors at zero.
		switch(select_player_type1) {
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
				view_pos1 = new Vector3(1f, 1, -1);
				view_angle1 = new Vector3(15f, -45f, 0f);
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
				view_pos1 = new Vector3(-1f, 1, -1);
				view_angle1 = new Vector3(15f, 45f, 0f);
				break;
		}

		switch(select_player_type2) {
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
				view_pos2 = new Vector3(1f, 1, -1);
				view_angle2 = new Vector3(15f, -45f, 0f);
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
				view_pos2 = new Vector3(-1f, 1, -1);
				view_angle2 = new Vector3(15f, 45f, 0f);
				break;
		}


		// The integer Random.Range excludes its maximum, so this yields 1 or 2. With 2 the camera
		// visits second place first and then the winner; with 1 the order is reversed.
		int random = Random.Range(1, 3);

		CameraWorkTask hero_view_task = new CameraWorkTask();
		hero_view_task.duration = 10000;
		// The rotation fields add the angle offsets to the x, y and z components of the quaternion
		// read into camera_start_angle.
		if(random == 2)
		{
			hero_view_task.posX = select_hero_position1.x + view_pos1.x;
			hero_view_task.posY = select_hero_position1.y + view_pos1.y;
			hero_view_task.posZ = select_hero_position1.z + view_pos1.z;
			hero_view_task.rotX = camera_start_angle.x + view_angle1.x;
			hero_view_task.rotY = camera_start_angle.y + view_angle1.y;
			hero_view_task.rotZ = camera_start_angle.z + view_angle1.z;
		}
		else
		{
			hero_view_task.posX = select_hero_position2.x + view_pos2.x;
			hero_view_task.posY = select_hero_position2.y + view_pos2.y;
			hero_view_task.posZ = select_hero_position2.z + view_pos2.z;
			hero_view_task.rotX = camera_start_angle.x + view_angle2.x;
			hero_view_task.rotY = camera_start_angle.y + view_angle2.y;
			hero_view_task.rotZ = camera_start_angle.z + view_angle2.z;
		}
		hero_view_task.speed = 3f;
		m_camerawork.AddTask(hero_view_task);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		m_camerawork.EndTask();

		m_camerawork.AddTask(task2);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		m_camerawork.EndTask();

		// The same task object is rewritten with the other hero's target and added again after the
		// overview.
		hero_view_task.duration = 10000;
		if(random == 2)
		{
			hero_view_task.posX = select_hero_position2.x + view_pos2.x;
			hero_view_task.posY = select_hero_position2.y + view_pos2.y;
			hero_view_task.posZ = select_hero_position2.z + view_pos2.z;
			hero_view_task.rotX = camera_start_angle.x + view_angle2.x;
			hero_view_task.rotY = camera_start_angle.y + view_angle2.y;
			hero_view_task.rotZ = camera_start_angle.z + view_angle2.z;
		}
		else
		{
			hero_view_task.posX = select_hero_position1.x + view_pos1.x;
			hero_view_task.posY = select_hero_position1.y + view_pos1.y;
			hero_view_task.posZ = select_hero_position1.z + view_pos1.z;
			hero_view_task.rotX = camera_start_angle.x + view_angle1.x;
			hero_view_task.rotY = camera_start_angle.y + view_angle1.y;
			hero_view_task.rotZ = camera_start_angle.z + view_angle1.z;
		}
		hero_view_task.speed = 3f;
		m_camerawork.AddTask(hero_view_task);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		m_camerawork.EndTask();

		m_camerawork.AddTask(task2);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		// The second re-add of task2 holds the overview while the winner's effect and sounds play.
		m_camerawork.EndTask();

		m_camerawork.AddTask(task2);

		// やぁー
		CharacterDefine.PLAYER_TYPE rank_player_type1 = result_info_array[0].playerType;

		param = new SfxDefines.SFX_INIT_PARAM();
		List<CharacterCtrl> rank_characters = char_manager.GetPartyCharacters(rank_player_type1);
		param.sfxId = 27600;
		param.layerName = "Sfx";
		param.pos = rank_characters[0].GetPosition();

		// Held until the final fade, where it is destroyed.
		loop_sfx_ctrl = sfx_manager.GenerateSfx(param, null);

		yield return new UnityEngine.WaitForSeconds(1.0f);

		sound_manager.GenerateSE(143, 0.0f, false);
		// Ends the map-centre effect started at the beginning of the first-place build-up.
		sfx_ctrl.RequestDestroy();

		// 2位発表
		rank--;
		// 順位のキャラクター設定
		rank_player_type = result_info_array[rank].playerType;

		// モーションとポーズ変更
		party_characters = char_manager.GetPartyCharacters(rank_player_type);
		param = new SfxDefines.SFX_INIT_PARAM();
		param.pos = party_characters[0].GetPosition();
		param.sfxId = 28700;
		param.layerName = "Sfx";
		sfx_manager.GenerateSfx(param, null);
		foreach(CharacterCtrl character in party_characters)
		{
			character.GetModelCtrl().GetChrAnimator().PlayAnime("Award");
			// モーションは早送りにして止めたような感じにする
			character.GetModelCtrl().ChangeColor(Color.gray);
		}


		// rank becomes 0. The player type is taken from rank_player_type1, which is the same
		// index-0 entry.
		rank--;
		// 順位のキャラクター設定
		rank_player_type = rank_player_type1;

		// モーションとポーズ変更
		party_characters = char_manager.GetPartyCharacters(rank_player_type);
		foreach(CharacterCtrl character in party_characters)
		{
			character.GetModelCtrl().GetChrAnimator().PlayAnime("Award");
			{
				// The winner's party turns 135 degrees of yaw on players 1 and 2 and -135 on
				// players 3 and 4. Unlike the lower places, it is not tinted gray.
				Quaternion rotate = Quaternion.identity;
				switch(rank_player_type) {
					case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
					case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
						rotate = Quaternion.Euler(0f, 135f, 0f);
						break;
					case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
					case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
						rotate = Quaternion.Euler(0f, -135f, 0f);
						break;
				}
				character.GetModelCtrl().SetQuaternion(rotate);
			}
		}

		param = new SfxDefines.SFX_INIT_PARAM();
		param.pos = party_characters[0].GetPosition();
		param.sfxId = 28400;
		param.layerName = "Sfx";
		sfx_manager.GenerateSfx(param, null);

		yield return new UnityEngine.WaitForSeconds(0.8f);

		sound_manager.FadeInBGM(2.0f);

		// 表ビューに戻す
		m_rankObject.SetActive(false);
		m_camerawork.EndTask();
		// Final close-up on the top scorer's hero, offset to the same side rule as the earlier
		// close-ups: +x for players 1 and 2, -x for 3 and 4.
		CharacterDefine.PLAYER_TYPE select_player_type = result_info_array[0].playerType;
		HeroCtrl select_hero = char_manager.GetDeadOrAliveHero(select_player_type, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		Vector3 select_hero_position = select_hero.GetPosition();

		camera_start_angle = m_camerawork.GetCameraQuaternion();
		CameraWorkTask clown_view_task = new CameraWorkTask();
		Vector3 clown_pos = Vector3.zero;
		Vector3 clown_angle = Vector3.zero;
		switch(select_player_type) {
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
				clown_pos = new Vector3(1.5f, .5f, -1);
				clown_angle = new Vector3(0f, -55f, 0f);
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
				clown_pos = new Vector3(-1.5f, .5f, -1);
				clown_angle = new Vector3(0f, 55f, 0f);
				break;
		}
		clown_view_task.posX = select_hero_position.x + clown_pos.x;
		clown_view_task.posY = select_hero_position.y + clown_pos.y;
		clown_view_task.posZ = select_hero_position.z + clown_pos.z;
		clown_view_task.rotX = camera_start_angle.x + clown_angle.x;
		clown_view_task.rotY = camera_start_angle.y + clown_angle.y;
		clown_view_task.rotZ = camera_start_angle.z + clown_angle.z;
		clown_view_task.speed = 5f;
		clown_view_task.duration = 10000;
		m_camerawork.AddTask(clown_view_task);

		m_clownSprite.gameObject.SetActive(true);

		// 道化師拡大
		duration = 0.6f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;

			// Scales from 5 down to 1 while fading in; at val = 0.5 the scale is 3 and alpha 0.5.
			float size = Mathf.Lerp(5.0f, 1.0f, val);
			m_clownSprite.transform.localScale = new Vector3(size, size, size);
			m_clownSprite.alpha = val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		m_winnerSprite.gameObject.SetActive(true);

		// カッコイイ拡大
		duration = 0.4f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;

			float size = Mathf.Lerp(5.0f, 1.0f, val);
			m_winnerSprite.transform.localScale = new Vector3(size, size, size);
			m_winnerSprite.alpha = val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		m_topRankSprite.gameObject.SetActive(true);
		// The sprite name is built from the enum value, so player type 3 selects "3p".
		m_topRankSprite.spriteName = ((int)rank_player_type1).ToString() + "p";
		m_topRankSprite.MakePixelPerfect();

		// 1位拡大
		duration = 0.2f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;

			// Shrinks from 5 to 0.7 over 0.2 s without an alpha change.
			float size = Mathf.Lerp(5.0f, 0.7f, val);
			m_topRankSprite.transform.localScale = new Vector3(size, size, size);
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		m_topRankFudeSprite.gameObject.SetActive(true);
		// Same naming rule with a prefix, so player type 3 selects "fudeline_3p", revealed by fill
		// over 0.2 s.
		m_topRankFudeSprite.spriteName = "fudeline_" + ((int)rank_player_type1).ToString() + "p";

		// 1位フィルメント
		duration = 0.2f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;
			m_topRankFudeSprite.fillAmount = val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}

		// Shows the award effect holder and plays the congratulations animation once, then holds
		// the final screen for four seconds.
		m_awardSfxObject.SetActive(true);

		m_congration.SetActive(true);
		m_congSpriteStudio.gameObject.SetActive(true);
		m_congSpriteStudio.PlayTimes = 1;

		yield return new UnityEngine.WaitForSeconds(4.0f);

		// フェードアウト
		duration = 0.5f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;
			m_spriteFade.alpha = val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}
		// The last step of val can pass 1, so the fade is pinned to fully opaque before teardown.
		m_spriteFade.alpha = 1.0f;

		// Camera work is ended and the looping effect removed before the callback, so the caller
		// receives the scene without ceremony camera control.
		loop_sfx_ctrl.RequestDestroy();

		m_camerawork.EndWork();

		if(m_callback != null)
		{
			m_callback();
		}

		// Destruction happens in the next Update; clearing m_coroutine marks that no sequence is
		// running.
		m_isDelete = true;
		m_coroutine = null;
		yield return 0;
	}

	/// <summary>
	/// Short exit path used on a click or a load failure. It fades the screen to opaque over 0.5 s,
	/// ends camera work if the main sequence had already created it, invokes the callback and flags
	/// deletion.
	/// </summary>
	private IEnumerator _UpdateEffectSkip()
	{
		// フェードアウト
		float duration = 0.5f;
		float val = duration <= 0.0f ? 1.0f : 0.0f;
		while(val < 1.0f) {
			val += Time.deltaTime / duration;
			m_spriteFade.alpha = val;
			if(val >= 1.0f) {
				break;
			}
			yield return null;
		}
		m_spriteFade.alpha = 1.0f;
		// m_camerawork is still null when the skip happens before the main sequence reaches its
		// camera setup, for example on an asset load failure.
		if(m_camerawork != null)
		{
			m_camerawork.EndWork();
		}

		// 終了callback
		if(m_callback != null)
		{
			m_callback();
		}

		m_isDelete = true;
		m_coroutine = null;
		yield return 0;
	}

	#endregion
}
