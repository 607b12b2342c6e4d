/*
 * Plays the knockout cutscene for one character beaten by another. Show instantiates the prefab,
 * and _Initialize fills the labels and sprites for each side. It then builds a display model for
 * each side: for a hero, a HeroModel added on that side's Transform; for anything else, an enemy
 * or boss controller whose body is parented under that Transform. After that it starts
 * _UpdateEffect. The coroutine waits until both creation flags are set, greys out the defeated
 * model and plays "Dead", and plays "Victory" on the winner. It then shows and scales the DEFEAT
 * text, shakes the cameras and animates the score label. Finally it calls the callback from
 * SetEndAction, fires the finished event and destroys itself, and OnDestroy releases any enemy
 * controllers it created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EffectUtilitys;
using UIUtilities;

/// <summary>
/// バトルのフェイズの事象と関係のあるコンポーネント.
/// </summary>
public class BattleDefeatComponent : BaseMonoBehaviour
{
    /// <summary>
	/// 敗北したプレイヤーグループ
	/// </summary>
	[SerializeField]
	private GameObject m_defeatPlayerGroup;

    /// <summary>
	/// 勝利したプレイヤーグループ
	/// </summary>
	[SerializeField]
	private GameObject m_killPlayerGroup;

    /// <summary>
	/// DEFEATのテクスチャ
	/// </summary>
	[SerializeField]
	private GameObject m_defeatTextTexture;

    /// <summary>
	/// 敗北したプレイヤーの名前
	/// </summary>
	[SerializeField]
	private UILabel m_defeatUserNameLabel;

    /// <summary>
	/// 勝利したプレイヤーの名前
	/// </summary>
	[SerializeField]
	private UILabel m_killUserNameLabel;

    /// <summary>
	/// 敗北したキャラの名前
	/// </summary>
	[SerializeField]
	private UILabel m_defeatChrNameLabel;

    /// <summary>
	/// 勝利したキャラの名前
	/// </summary>
	[SerializeField]
	private UILabel m_killChrNameLabel;


    /// <summary>
	/// 敗北したプレイヤーの絵
	/// </summary>
	[SerializeField]
	private UISprite m_defeatPlayerSprite;

    /// <summary>
	/// 勝利したプレイヤーの絵
	/// </summary>
	[SerializeField]
	private UISprite m_killPlayerSprite;

    /// <summary>
	/// 敗北したキャラクター
	/// </summary>
	[SerializeField]
	private Transform m_defeatHeroTrans;

    /// <summary>
	/// 勝利したキャラクター
	/// </summary>
	[SerializeField]
	private Transform m_killHeroTrans;

	/// <summary>
	/// The black texture.
	/// </summary>
	[SerializeField]
	private UITexture m_blackTexture;

	/// <summary>
	/// The plus score label.
	/// </summary>
	[SerializeField]
	private UILabel m_plusScoreLabel;

    /// <summary>
    /// 負けたチャラのの所属プレイヤー
    /// </summary>
    private CharacterDefine.PLAYER_TYPE m_defeatPlayerType;

    /// <summary>
    /// 勝利したチャラの所属プレイヤー
    /// </summary>
    private CharacterDefine.PLAYER_TYPE m_killPlayerType;

    /// <summary>
    /// 負けたキャラのヒーロータイプ
    /// </summary>
    private CharacterDefine.HERO_TYPE m_defeatHeroType;

    /// <summary>
    /// 勝利したキャラのヒーロータイプ
    /// </summary>
    private CharacterDefine.HERO_TYPE m_killHeroType;

    /// <summary>
    /// コールバック関数
    /// </summary>
    private Action m_callBack;

    /// <summary>
    /// These flags hold back _UpdateEffect. Each is set when its side's model has finished
    /// building, or immediately when that side has no character.
    /// </summary>
    private bool m_isDefeatCreateFlag = false;
    private bool m_isKillCreateFlag = false;
    /// <summary>
    /// This is set only by _GenerateEnemy. It stays null when the side is a hero or has no
    /// character, and _UpdateEffect uses that null to choose between the hero and enemy paths.
    /// </summary>
    private CharacterCtrl m_killEnemyCharacter;
    private CharacterCtrl m_defeatEnemyCharacter;

    

    //------------------------------------------------------------------------------
	/// <summary>
	/// バトルのフェイズリザルトをプレハブから生成し表示する.
	/// </summary>
	/// <returns>The show.</returns>
    //------------------------------------------------------------------------------
    public static BattleDefeatComponent Show(int killChrHandle, int defeatChrHandle)
    {
		// The prefab is always placed at world position (0, 10, 0).
		GameObject obj = ResourceUtility.InstantiatePrefab( "Defeat/Defeat", true );
		obj.transform.position = new Vector3(0,10,0);
        BattleDefeatComponent comp = obj.GetComponent<BattleDefeatComponent>();
        // Setup runs before the caller receives the component. Calling SetEndAction afterwards
        // still works, because m_callBack is read only when the coroutine finishes.
        comp._Initialize(killChrHandle, defeatChrHandle);
        return comp;
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
    //------------------------------------------------------------------------------
    private void _Initialize(int killChrHandle, int defeatChrHandle)
    {
		// キャラクタマネージャー
		CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

		// マネージャー
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

		// When one handle is both killer and defeated, the killer side is cleared to -1. The
		// character then appears only as defeated, and the winner side is blanked.
		if (killChrHandle == defeatChrHandle)
		{
			//やられたのが自分の場合は負けたのを優先する。。。
			killChrHandle = -1;
		}

		// Lookups happen before the handle checks, and the assignments below read defeatChr only
		// after a -1 check.
		CharacterCtrl killChr = chrMgr.GetCharacter(killChrHandle);
        CharacterCtrl defeatChr = chrMgr.GetCharacter(defeatChrHandle);

        //負けた側に設定
        if(defeatChrHandle > -1)
        {
            // An enemy character shows no user name and no player icon. Any other character shows
            // its player's user name and a sprite built from the player type number; for example,
            // player type 2 gives "player_2p_s".
            m_defeatUserNameLabel.text = defeatChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY ? string.Empty :
                                                                                                                battleData.GetUserName(defeatChr.GetPlayerType());
            m_defeatPlayerSprite.spriteName = defeatChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY ? string.Empty :
                                                                                                                      "player_" + (int)defeatChr.GetPlayerType() + "p_s";
            m_defeatChrNameLabel.text = defeatChr.GetName();
            

            // Any character that is not a HeroCtrl goes through the enemy path.
            if(defeatChr is HeroCtrl)
            {
                //HERO生成
                _GenerateHero( defeatChr as HeroCtrl, m_defeatHeroTrans, () => { m_isDefeatCreateFlag = true; } );
            }
            else
            {
                //ENEMY生成
                _GenerateEnemy(defeatChr as EnemyCtrl, ref m_defeatEnemyCharacter, m_defeatHeroTrans, () => { m_isDefeatCreateFlag = true; });
            }
        }
        else
        {
            //キャラ表示をOFFに
            m_isDefeatCreateFlag = true;
			m_defeatUserNameLabel.text = string.Empty;
			// On an empty side the player sprite's GameObject is hidden, while the name labels are
			// emptied.
			m_defeatPlayerSprite.gameObject.SetActive(false);
			m_defeatChrNameLabel.text = string.Empty;
		}


		//勝利した側に設定
        if(killChrHandle > -1)
        {
			m_killUserNameLabel.text = killChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY ? string.Empty :
                                                                                                            battleData.GetUserName(killChr.GetPlayerType());
			m_killPlayerSprite.spriteName = killChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY ? string.Empty :
                                                                                                                  "player_" + (int)killChr.GetPlayerType() + "p_s";
			m_killChrNameLabel.text = killChr.GetName();

            if(killChr is HeroCtrl)
            {
                //HERO生成
                _GenerateHero( killChr as HeroCtrl, m_killHeroTrans, () => { m_isKillCreateFlag = true; } );
            }
            else
            {
                //ENEMY生成
                _GenerateEnemy(killChr as EnemyCtrl, ref m_killEnemyCharacter, m_killHeroTrans, () => { m_isKillCreateFlag = true; });
            }
        }
        else
        {
            //キャラ表示をOFFに
            m_isKillCreateFlag = true;
			m_killUserNameLabel.text = string.Empty;
			m_killPlayerSprite.gameObject.SetActive(false);
			m_killChrNameLabel.text = string.Empty;
        }
        
        // The coroutine starts at once and waits on its own for both models to be built.
        StartCoroutine( _UpdateEffect() );
    }

	//------------------------------------------------------------------------------
	/// <summary>
	/// エフェクトを時系列に従って流す.
	/// </summary>
	/// <returns>The effect.</returns>
	//------------------------------------------------------------------------------
	private IEnumerator _UpdateEffect() {
		// The begin-defeat listeners run before anything in the scene changes.
		ActionUtility.Calls(EventManager.GetInstance().onBeginDefeatEffect);
		m_defeatTextTexture.gameObject.SetActive(false);

		// バトル開始時
		{
			m_blackTexture.gameObject.SetActive(false);
			m_plusScoreLabel.gameObject.SetActive(false);

			
		}

		// 開幕終わるまで待つ
		m_blackTexture.gameObject.SetActive(true);
		{
			// Alpha fade: val rises by deltaTime / 0.1 each frame. At 60 fps that is about 0.167
			// per frame, so the black overlay goes from 0 to 0.7 alpha in about six frames. The
			// last step breaks without yielding.
			float duration = 0.1f;
			float val = duration <= 0f ? 1f :0f;

			while( val < 1.0f ) {
				val += Time.deltaTime / duration;

				var alpha = Mathf.Lerp(0, 0.7f, val);
				m_blackTexture.alpha = alpha;
				if(val >= 1.0f){
					break;
				}

				yield return null;
			}
		}
        
        //倒されたキャラ、倒したキャラのキャラ生成処理が終わるまで待機する。
        while(!m_isDefeatCreateFlag || !m_isKillCreateFlag)
        {
            // Polls once per frame until both sides have reported. Enemy sides set their flag
            // inside _GenerateEnemy, and hero sides set theirs when HeroModel.Initialize invokes
            // the callback.
            yield return null;
        }

        //DontDestroyの新銀がわからず、仕方なく こうしています
        if(m_defeatHeroTrans.gameObject.GetComponent<HeroModel>() != null)
        {
            //黒を表示
	        Shader parentShader = (Shader)Resources.Load("Shader/ChrGlayScaleTextureShader");
            // The HeroModel is found on the Transform itself, because _GenerateHero adds it there.
            m_defeatHeroTrans.gameObject.GetComponent<HeroModel>().ChangeShader(parentShader);
            m_defeatHeroTrans.gameObject.GetComponent<HeroModel>().PlayAnime("Dead");
        }

        if(m_defeatEnemyCharacter != null)
        {
            Shader parentShader = (Shader)Resources.Load("Shader/ChrGlayScaleTextureShader");
            // An enemy side changes the shader and animation through the controller's model
            // instead.
            m_defeatEnemyCharacter.GetModelCtrl().ChangeShader(parentShader);
			m_defeatEnemyCharacter.GetModelCtrl().GetChrAnimator().PlayAnime("Dead");
        }

        //DontDestroyの新銀がわからず、仕方なく こうしています
        if(m_killHeroTrans.gameObject.GetComponent<HeroModel>() != null)
        {
            // The winner plays "Victory", split between hero and enemy in the same way as the
            // defeated side.
            m_killHeroTrans.gameObject.GetComponent<HeroModel>().PlayAnime("Victory");
        }
		if(m_killEnemyCharacter != null)
		{
            m_killEnemyCharacter.GetModelCtrl().GetChrAnimator().PlayAnime("Victory");
		}


		yield return new WaitForSeconds(0.5f);

        //DEFEATの文字表示
        m_defeatTextTexture.gameObject.SetActive(true);
        
        CameraManager cameraManager = CameraManager.GetInstance();

        // The shake uses cameras inside this prefab. GetComponentsInChildren without arguments
        // skips inactive ones.
        Camera[] camList = this.GetComponentsInChildren<Camera>();
        
		// カメラを振動させる
		foreach ( Camera cam in camList )
		{
			// A camera named exactly "BackCamera" is left out of the shake.
			if ( cam.name == "BackCamera" )
			{
				continue;
			}

			if ( cameraManager != null )
			{
				// For each remaining camera, a CameraManager shake is requested twice, with third
				// argument 0.1 and then 0.3, and the camera's own position is shaken the same two
				// ways. Without a CameraManager only the per-camera shakes happen.
				cameraManager.ShakeCamera( 0.3f, 0.1f, 0.1f, true );
			}
			cam.gameObject.ShakePosition( 0.3f, 0.1f, 0.1f);
			if ( cameraManager != null )
			{
				cameraManager.ShakeCamera( 0.3f, 0.1f, 0.3f, true );
			}
			cam.gameObject.ShakePosition( 0.3f, 0.1f, 0.3f);
		}

        //拡大していく演出の処理
        IEnumerator anim = EffectUtility.SmoothTimer(
            (float v) => {
                float scale = Mathf.Lerp(1f, 1.1f, v);
                if(m_defeatTextTexture != null)
                {
                    m_defeatTextTexture.gameObject.transform.localScale = new Vector3(scale, scale, scale);
                }
            },
            1.5f
        );
        
        // This runs through CoroutineManager rather than this component. When there is no winner
        // model, the object is destroyed about 1.2 s later, before the 1.5 s scale ends. The
        // lambda therefore checks m_defeatTextTexture against null, which Unity reports for
        // destroyed objects.
        CoroutineManager.ExecuteCoroutine(anim);


		//ちょっと間を開ける
		yield return new WaitForSeconds(1f);
        
		// SCOREのプラス表示
		if(m_killHeroTrans.gameObject.GetComponent<HeroModel>() != null || m_killEnemyCharacter != null)
		{
			// The label is shown unless m_killEnemyCharacter is an EnemyCtrl. A hero winner leaves
			// that field null, and is on null yields false, so the label appears. The two
			// animations below run whenever a winner model exists.
			if((m_killEnemyCharacter is EnemyCtrl) == false)
			{
				m_plusScoreLabel.gameObject.SetActive(true);
			}

			// スコアを上昇させながら表示
			{
				float duration = 0.5f;
				float val = duration <= 0f ? 1f :0f;
				// Over 0.5 s the label rises 100 units from its current position and its alpha
				// goes from 0.2 to 1.
				Vector3 stPos = m_plusScoreLabel.gameObject.transform.localPosition;
				while( val < 1.0f ) {
					val += Time.deltaTime / duration;

					float scale = Mathf.Lerp( 0, 100, val );
					var alpha = Mathf.Lerp(0.2f, 1f, val);
					m_plusScoreLabel.transform.localPosition = stPos + Vector3.up * scale;
					m_plusScoreLabel.alpha = alpha;
					if(val >= 1.0f){
						break;
					}

					yield return null;
				}
			}
			// スコアとDEFEAT文字を拡大しながら消す
			{
				float duration = 0.1f;
				float val = duration <= 0f ? 1f :0f;
				// The start position is read again after the first rise, so this phase adds 50
				// more units, 150 in total.
				Vector3 stPos = m_plusScoreLabel.gameObject.transform.localPosition;
				while( val < 1.0f ) {
					val += Time.deltaTime / duration;

					float scale = Mathf.Lerp( 0, 50, val );
					var alpha = Mathf.Lerp(1.0f, 0f, val);
					// textAlpha holds a scale going from 1 to 5 over 0.1 s, while the DEFEAT
					// text's children fade from alpha 1 to 0.
					float textAlpha = Mathf.Lerp( 1.0f, 5f, val );
					m_plusScoreLabel.transform.localPosition = stPos + Vector3.up * scale;
					m_plusScoreLabel.alpha = alpha;

					m_defeatTextTexture.gameObject.transform.localScale = new Vector3(textAlpha, textAlpha, textAlpha);
					m_defeatTextTexture.gameObject.SetAlphaInChildren(alpha);
					if(val >= 1.0f){
						break;
					}

					yield return null;
				}
			}
		}

		// 余韻を残す
		yield return new WaitForSeconds( 0.2f );

        // The end callback runs before the finished-event listeners and before the object is
        // destroyed.
        m_callBack.Call();

		ActionUtility.Calls(EventManager.GetInstance().onFinishedDefeatEffect);

		// オブジェクトを削除する
		Destroy( gameObject );
    }

	/// <summary>
	/// Sets the end action.
	/// </summary>
	/// <param name="onEndAction">On end action.</param>
	public void SetEndAction(Action onEndAction) {
		m_callBack = onEndAction;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 削除時に生成した敵キャラクターを破棄する
	/// </summary>
	//------------------------------------------------------------------------------
	private void OnDestroy() {
		// The enemy controllers were created with new in _GenerateEnemy, so they are released
		// here. The fields are set to null so that a second pass does nothing.
		if(m_defeatEnemyCharacter != null) {
			m_defeatEnemyCharacter.Destroy();
			m_defeatEnemyCharacter = null;
		}
		if(m_killEnemyCharacter != null) {
			m_killEnemyCharacter.Destroy();
			m_killEnemyCharacter = null;
		}
	}


	//------------------------------------------------------------------------------
	/// <summary>
	/// 敵の生成処理
	/// </summary>
	//------------------------------------------------------------------------------
	private void _GenerateEnemy( EnemyCtrl enemy, ref CharacterCtrl ctrl, Transform parent, Action callBack){
		//モデル生成
		CharacterDefine.CHR_INIT_PARAM param = new CharacterDefine.CHR_INIT_PARAM();
		EnemyParam enemyparam = enemy.GetEnemyParam();
		param.chrId = enemyparam.id;
        bool isBoss = false;
		if( enemyparam != null){
			param.animId = enemyparam.anime_id;
			param.name = enemyparam.name;
            // An enemy_type of 2 takes the boss path below. When enemyparam is null, only the id
            // and the fixed fields are set.
            isBoss = ( enemyparam.enemy_type == 2 );
            param.scale = enemyparam.scale;
		}
		param.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY;
		param.heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY;
		param.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY;
		// The controller is created at x = 1000. Its body is later reparented and moved to local
		// zero.
		param.position = new Vector3(1000, 0, 0);

		// オペレーター
		HeroOperator chrOperator = new HeroOperator();
		param.chrOperator = chrOperator;

        // A boss is built as a BossCtrl with a BossActionCtrl, and any other enemy as an EnemyCtrl
        // with a HeroActionCtrl. Both get the same HeroOperator.
        if (isBoss)
        {
            // アクション
            BossActionCtrl chrAction = new BossActionCtrl();
            param.chrAction = chrAction;

            // ボス生成
            ctrl = new BossCtrl();
            ctrl.Initialize(param);
            ctrl.SetPosition(new Vector3(1000,0,0));
        }
        else
        {
            // アクション
            HeroActionCtrl chrAction = new HeroActionCtrl();
            param.chrAction = chrAction;

            // 雑魚敵生成
            ctrl = new EnemyCtrl();
            ctrl.Initialize(param);
            ctrl.SetPosition(new Vector3(1000, 0, 0));
        }
		
        //エフェクト
		ctrl.GetModelCtrl().GetChrAnimator().GetAnimator().enabled = true;
		// The HP display is turned off and the shadow made fully transparent, so only the body
		// shows in the cutscene.
		ctrl.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
		ctrl.GetActionCtrl().GetShadowCtrl().SetAlpha(0);
		
		// ペアレントセット
		GameObject modelObj = ctrl.GetModelCtrl().GetBody();
		if ( modelObj != null ){
			// The body is moved under this side's Transform, which becomes its owner in the
			// cutscene hierarchy.
			modelObj.transform.parent = parent;

			// モデルのサイズ取得
			Bounds modelSize = new Bounds(Vector3.zero, Vector3.zero);
			SkinnedMeshRenderer[] meshs = modelObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach ( SkinnedMeshRenderer mesh in meshs ) {
				modelSize.Encapsulate(mesh.bounds);
			}
		}

		// スケール調整
		float scale = 540f;
		// The parent is scaled to 540 while the body's own localScale is one, so the model renders
		// 540 times its local size. The rotation is set in world space, so the parent's rotation
		// is not added to it.
		parent.localScale = new Vector3(scale, scale, scale);
		
		//  位置調整
		modelObj.transform.localScale = Vector3.one;
		modelObj.transform.localPosition = Vector3.zero;
		modelObj.transform.rotation = Quaternion.Euler(0, 180, 0);

		//callBack
		if ( callBack != null ) {
			// The callback runs synchronously, so the enemy side's flag is set before _Initialize
			// returns.
			callBack();
		}
	}


	//------------------------------------------------------------------------------
	/// <summary>
	/// 英雄の生成処理
	/// </summary>
	//------------------------------------------------------------------------------
	private void _GenerateHero( HeroCtrl hero, Transform parent, Action callBack ) {
		//モデル生成
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		// パラメータ
		HeroParam heroData = hero.GetHeroParam();
		
		// The HeroModel goes on the parent Transform's own GameObject, which is where
		// _UpdateEffect looks for it.
		HeroModel heroModel = parent.gameObject.AddComponent<HeroModel>();
		HeroModelInfo modelInfo = new HeroModelInfo();
	    modelInfo.heroId = heroData.id;
		
		// 髪を隠すフラグはいったんここで取る
		modelInfo.hairHiddenFlag = hero.GetHeadArmorData().IsHairHidden();

		// Equipment parameters are looked up by ID. Only the attached armor is optional and may
		// stay null.
		ArmorParam headArmorData = paramMgr.GetArmorParam(hero.GetHeadArmorData().GetId());
		ArmorParam bodyArmorData = paramMgr.GetArmorParam(hero.GetBodyArmorData().GetId());
		WeaponParam weaponData = paramMgr.GetWeaponParam(hero.GetWeaponData().GetId());
		ArmorParam attachArmorData = null;
		
        
		if( hero.GetAttachArmorData() != null){
			attachArmorData = paramMgr.GetArmorParam(hero.GetAttachArmorData().GetId());
		}

		// The hair flag starts from the hero's head armor data, is replaced by the table's
		// hair_hidden_flag when that row exists, and is forced to false when the head armor is
		// hidden.
		if ( headArmorData != null ) {
			modelInfo.headArmorModelId = headArmorData.model_id;
			modelInfo.headArmorTextureId = headArmorData.texture_id;
			modelInfo.hairHiddenFlag = headArmorData.hair_hidden_flag;
		}
        modelInfo.isHeadArmorHidden = hero.IsHeadArmorHidden();
        if(modelInfo.isHeadArmorHidden)
        {
            modelInfo.hairHiddenFlag = false;
        }


		if ( bodyArmorData != null ) {
			modelInfo.bodyArmorModelId = bodyArmorData.model_id;
			// A hero with is_guri uses guri_texture_id for both body and attached armor.
			modelInfo.bodyArmorTextureId = heroData.is_guri ? bodyArmorData.guri_texture_id : bodyArmorData.texture_id;
		}
		
		if ( weaponData != null ) {
			modelInfo.weaponModelId = weaponData.model_id;
			modelInfo.weaponTextureId = weaponData.texture_id;
		}
		
		if ( attachArmorData != null ) {
			modelInfo.attachArmorModelId = attachArmorData.model_id;
			modelInfo.attachArmorTextureId = heroData.is_guri ? attachArmorData.guri_texture_id : attachArmorData.texture_id;
		}
        
        // The creation flag depends on HeroModel.Initialize invoking callBack.
        heroModel.Initialize( modelInfo, false, callBack, "Character" );


		// スケール調整
		float scale = 540f;
		// This uses the same 540 parent scale as the enemy path, so both sides render at matching
		// size.
		parent.localScale = new Vector3(scale, scale, scale);
	}

}
