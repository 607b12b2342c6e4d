/*
 * Runs the online matching lobby screen. It shows a character panel for each non-null status in
 * the scene, a player count, and a skill popup that follows pressed skill icons. Show instantiates
 * the prefab and calls Initialize with the scene. Both the back button and an application pause go
 * through _OnClickBackButton, which drops the matching socket and rebuilds the main menu so that
 * it opens the party screen for the same dungeon stage. Awake subscribes to the pause event, and
 * OnDestroy unsubscribes from it.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class OnlineMatchingComponent : BaseMonoBehaviour {

	/// <summary>
	/// A popup whose x falls below this value is moved 100 to the right, and its tail is flipped.
	/// </summary>
	private const float _POPUP_SHIFT_POS_X = -700f;

	[SerializeField] private UILabel m_countSumLabel;
	[SerializeField] private MhtbButton m_btnBack;
	[SerializeField] private UITexture m_background;

	//--------------------------------
	//スキルポップアップ
	[SerializeField] private GameObject m_skillPopup;
	[SerializeField] private UILabel m_skillTitle;
	[SerializeField] private UILabel m_skillText;

	//--------------------------------
	private OnlineMatchingScene m_scene;
    /// <summary>
    /// Set once leaving has started, so a second back press or pause does not start another scene
    /// change.
    /// </summary>
    private bool				m_onClickBack;

	public static OnlineMatchingComponent Show(OnlineMatchingScene scene)
	{
		var prefab = ResourceUtility.InstantiatePrefab("UI/Matching/OnlineMatching");
		OnlineMatchingComponent component = prefab.GetComponent<OnlineMatchingComponent>();
		component.Initialize(scene);
		return component;
	}

	public override void Awake()
	{
		base.Awake();
		EventManager.GetInstance().onApplicationPause.Add(_OnApplicationPause);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		EventManager.GetInstance().onApplicationPause.Remove(_OnApplicationPause);
	}

	public void Initialize(OnlineMatchingScene scene)
	{
		//-----------------------------------------
		m_scene = scene;

		//BG
		string bgFileName = string.Format("background_{0:D6}", 100);
		// The file name pads the number to six digits, giving "background_000100".
		m_background.mainTexture = AssetBundleUtility.LoadAsset<Texture>(bgFileName);

		//その他
		m_skillPopup.SetActive(false);

		//キャラ情報
		for( int i=0; i < scene.GetAttr().statusList.Count; i++ )
		{
			// The slot comes from the list position: 0 is the centre, 1 is the right at x 620 and
			// 2 is the left at x -620. A null entry leaves its slot empty, and any index past 2
			// stays at the reset position.
			HeroStatusCalculator status = scene.GetAttr().statusList[i];
			if( status == null ) continue;
			var component = OnlineMatchingCharaComponent.Generate();
			component.Initialize(this,status);
			component.transform.SetParent(this.transform);
			component.gameObject.ResetTransform();

			if( i == 0)
			{
				component.transform.localPosition = new Vector3(0f, 104.82f, 0f);
			}
			else if( i == 1)
			{
				component.transform.localPosition = new Vector3(620, 104.82f, 0f);
			}
			else if( i == 2)
			{
				component.transform.localPosition = new Vector3(-620, 104.82f, 0f);
			}
		}

		//戻るボタン
		m_btnBack.SetAction(_OnClickBackButton);
	}

	//戻るボタン
	private void _OnClickBackButton()
	{
        if (m_onClickBack)
            return;

		OnlineMatchingAttribute	attr				= m_scene.GetAttr();
		GameNetworkSocketIO		gameMatchingNetwork = GameManager.GetInstance().GetNetworkSocketIO();
		GameDataManager gameDataManager				= GameManager.GetInstance().GetGameDataManager();
		GameBattleData battleData					= gameDataManager.GetBattleData();

        // With no socket the method returns before m_onClickBack is set, so a later press can try
        // again.
        if (gameMatchingNetwork == null)
            return;

        m_onClickBack = true;

        SoundManager.GetInstance().GenerateSE(204);

		//マッチング中の場合、通信を切っておく
		if (gameMatchingNetwork.IsConnect())
		{
			//バトルデータ初期化
			battleData.Initialize();
		}

		// The socket is removed whether or not it was connected. The battle data above is reset
		// only when it was connected.
		GameManager.GetInstance().RemoveGameNetworkSocketIO();
		
		SoundManager sound = GameManager.GetInstance().GetSoundManager();

		MainMenuSceneAttribute mainMenuSceneAttribute = new MainMenuSceneAttribute();
		// Runs once the main menu exists. It opens the party screen in battle mode for the dungeon
		// and stage captured from the matching attribute.
		mainMenuSceneAttribute.onGeneratedAction = () =>
			{
				//ルーム編成画面の発行
				PartyMenuComponent.ChangeScene(
					PartyAttribute.DISP_MODE.BATTLE,
					attr.dungeonParam,
					attr.dungeonStage, null
				);
			};

		//BGM
		if (sound != null)
		{
			SoundCtrl bgm	 = sound.GetBgmCtrl();
			if (bgm != null)
			{
				// The main menu receives the asset name of the BGM currently set up in the sound
				// manager.
				mainMenuSceneAttribute.playBgm = bgm.GetInitParam().assetFileName;
			}
		}
		
		MainMenuScene.GenerateScene(mainMenuSceneAttribute);
	}


	//人数カウント
	public void SetCount(int count)
	{
		// Shows the count against a fixed four, so 3 reads "3/4".
		m_countSumLabel.text = count + "/4";
	}

	 

	/// <summary>
	/// スキルをプレス
	/// </summary>
	public void OnPressSkill(MenuSkillComponent skill,bool isDown)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// Only available skills with a positive ID show the popup, and releasing the press hides
		// it again.
		if (skill.IsAvailable() && skill.skillId > 0)
		{
			m_skillPopup.SetActive(isDown);
			if (isDown)
			{
				ActionSkillParam param = paramManager.GetActionSkillParam(skill.skillId);
				m_skillTitle.text = param.name;
				m_skillText.text = param.text;

				// The popup's x comes from the skill's world x. A skill at -1.5 gives -1.5 * 540 +
				// 95 = -715, which is below -700, so the popup moves to -615 and its tail to -192.
				// A skill at 0 gives 95, and the tail sits at -92.
				Vector3 pos = m_skillPopup.transform.localPosition;
				//ポップアップの位置をスキルに合わせる
				m_skillPopup.transform.localPosition = new Vector3(skill.transform.position.x * 540 + 95, pos.y, pos.z);

				//左寄りなら吹き出しを逆方向にして表示
				Transform no = m_skillPopup.transform.FindChild("Sprite").transform;//吹き出し
				Vector3 noPos = no.localPosition;
				if (m_skillPopup.transform.localPosition.x < _POPUP_SHIFT_POS_X)
				{
					//ポップアップ自体をシフト
					Vector3 shiftPos = m_skillPopup.transform.localPosition;
					m_skillPopup.transform.localPosition = new Vector3(shiftPos.x + 100, shiftPos.y, shiftPos.z); //左の場合は右にシフト
					
					no.localPosition = new Vector3(-192, noPos.y, noPos.z);
				}
				else
				{
					no.localPosition = new Vector3(-92, noPos.y, noPos.z);
				}
 
			}
		}
	}


	public void SetEnabledBackButton(bool enabled)
	{
		m_btnBack.SetEnabled(enabled);
	}

	//--------------------------------------------------------
	private void _OnApplicationPause(bool pauseStatus)
	{
		// Pausing the application leaves matching just as a back press would, while resuming does
		// nothing.
		if (pauseStatus)
		{
			_OnClickBackButton();
		}
	}
}
