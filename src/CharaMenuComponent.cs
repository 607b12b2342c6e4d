/*
 * Runs the character menu screen. Start sets up the main menu backdrop and asks the server for the
 * user's heroes, weapons, armor, stories, items and support equipment, and the reply calls
 * Initialize. Initialize parses that JSON into user lists and one HERO_ELEMENT per hero with
 * computed stats, then wires the buttons and fills the hero list. The four detail panels (info,
 * equip, point assignment, story) and the 2D/3D character view are refreshed through ReloadDetail
 * and ReloadView after selection changes or after server replies handled by ReloadByJson and
 * ReloadEquipByJson. Each BuildHeroData starts a generator that Update advances, creating at most
 * one pending icon per frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MiniJSON;
using UnityEngine;

using UIUtilities;

public class CharaMenuComponent : SubMenuComponent 
{
	// プレハブのパスです.
	public const string PATH_PREFAB = "Scene/Character/CharacterScene";

	// 表示モード.
	private CharaMenuDefines.CHARA_DISP_MODE m_currentCharaDispMode = CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_MODEL;

	// コンテンツのコンポーネント.
	[SerializeField]
	private CharaInfoComponent m_contentsCharaInfo;
	/// <summary>
	/// The equip panel; besides showing equipment it supplies the grid that weapon and armor icon
	/// wrappers are parented to, and the generate callbacks for them.
	/// </summary>
	[SerializeField]
	private CharaEquipComponent m_contentsEquip;
	/// <summary>
	/// The point assignment panel; ReloadDetail passes it the currently selected hero element.
	/// </summary>
	[SerializeField]
	private CharaPointAssignmentComponent m_contentsStatusAssignment;
	/// <summary>
	/// The story panel; its open button is shown only while IsHaveStory finds an owned story for
	/// the selected hero.
	/// </summary>
	[SerializeField]
	private CharaStoryComponent m_charaStory;


	// ボタン類.
	[SerializeField]
	private GameObject m_btnCharaInfo;
	/// <summary>
	/// Toggle for the equip panel; its label colors are set in Initialize and it starts unchecked.
	/// </summary>
	[SerializeField]
	private GameObject m_btnEquip;
	/// <summary>
	/// Toggle for the point assignment panel; it starts unchecked, like the equip toggle.
	/// </summary>
	[SerializeField]
	private GameObject m_btnStatusAssignment;
	/// <summary>
	/// Button that flips between the 3D model and the 2D stand image; its label is rewritten by
	/// ReloadView for each mode.
	/// </summary>
	[SerializeField]
	private GameObject m_btnChangeCharaImage;
	/// <summary>
	/// Button that opens the story panel; hidden whenever the selected hero owns no story.
	/// </summary>
	[SerializeField]
	private GameObject m_btnStory;

	// 3Dのキャラモデル.
	[SerializeField]
	private GameObject m_3dCharaModel;
	// 2Dの立ち絵.
	[SerializeField]
	private GameObject m_2dCharaImage;

	// コンテンツのタイトルラベル.
	[SerializeField]
	private UILabel m_lblContentsTitle;

	// キャラリスト.
	[SerializeField]
	private GameObject m_charaList;

	/// <summary>
	/// Holds the button that asks the server to flip the selected hero's head armor visibility. It
	/// is enabled in Initialize while the 3D model is shown, and each 2D/3D switch inverts its
	/// enabled state.
	/// </summary>
	[SerializeField]
	private GameObject m_isHeadArmorHidden;
	/// <summary>
	/// Shows which of two message texts applies to the selected hero's head armor flag; set by
	/// _ReloadIsHeadAromorLabel.
	/// </summary>
	[SerializeField]
	private UILabel m_isHeadArmorLabel;

	/// <summary>
	/// Only handed out through GetScrollView; this class does not move it itself.
	/// </summary>
	[SerializeField]
	private UIScrollView m_scroll;

	/// <summary>
	/// Clicking opens the support equipment menu through _OnClickSupportEquip.
	/// </summary>
	[SerializeField] MhtbButton m_supportEquipButton;

	/// <summary>
	/// Its click handler is attached in Initialize and switches to the party scene.
	/// </summary>
	[SerializeField] UIButton m_partyButton;

	/// <summary>
	/// 所持キャラクター要素配列です.
	/// </summary>
	private CharaMenuDefines.HERO_ELEMENT[] m_elementArray;
	/// <summary>
	/// ユーザーのキャラクターのパラメータです.
	/// </summary>
	private List<UserHeroParam> m_userHeroParamList;
	/// <summary>
	/// ユーザーの武器のパラメータです.
	/// </summary>
	private List<UserWeaponParam> m_userWeaponParamList;
	/// <summary>
	/// ユーザーの所持防具のパラメータコレクションです.
	/// </summary>
	private List<UserArmorParam> m_userArmorParamList;
	/// <summary>
	/// ユーザーのキャラクターエピソードのパラメータです.
	/// </summary>
	private List<UserHeroStoryParam> m_userHeroStoryParamList;
	/// <summary>
	/// ユーザーの所有するアイテムのパラメータです.
	/// </summary>
	private List<UserItemParam> m_userItemParamList;

	/// <summary>
	/// ユーザーのサポート装備の武器パラメータです.
	/// </summary>
	private UserSupportWeaponParam m_userSupportWeaponParam;
	/// <summary>
	/// ユーザーのサポート装備の頭防具パラメータです.
	/// </summary>
	private UserSupportHeadArmorParam m_userSupportHeadArmorParam;
	/// <summary>
	/// ユーザーのサポート装備の胴防具パラメータです.
	/// </summary>
	private UserSupportBodyArmorParam m_userSupportBodyArmorParam;
	/// <summary>
	/// ユーザーのサポート装備のアクセサリパラメータです.
	/// </summary>
	private UserSupportAccessoryParam m_userSupportAccessoryParam;
	/// <summary>
	/// ユーザーのサポート装備のアタッチメントパラメータです.
	/// </summary>
	private UserSupportAttachmentParam m_userSupportAttachParam;

	/// <summary>
	///선택중인 핸들입니다.
	/// </summary>
	private int m_selectHandle;

	/// <summary>
	/// 初期化中かどうかを返します.
	/// </summary>
	private bool m_isInit;
    // 1度だけ初期化？
    private bool m_isOneInit;

	/// <summary>
	/// モデルコンポーネントです.
	/// </summary>
	private HeroModel m_heroModel;

	/// <summary>
	/// 現在表示している詳細コンテンツです.
	/// </summary>
	private CharaMenuDefines.DETAIL_CONTENTS m_detailContents;

	/// <summary>
	/// ヒーローのプレファブのマップです.
	/// </summary>
	private Dictionary<int, MenuItemWrapper> m_heroIconMap;
	/// <summary>
	/// 武器のプレファブのマップです.
	/// </summary>
	private Dictionary<int, MenuItemWrapper> m_weaponIconMap;
	/// <summary>
	/// 防具のプレファブのマップです.
	/// </summary>
	private Dictionary<int, MenuItemWrapper> m_armorIconMap;
	/// <summary>
	/// アイコンを生成するルーチンです.
	/// </summary>
	private IEnumerator m_genIconRoutine;

	/// <summary>
	/// ステータス計算機です.
	/// </summary>
	private HeroStatusCalculator m_calculator;

    // 再生中の音声
    private SoundCtrl m_playingVoice;

	/// <summary>
	/// 始まったとき、有効になったときに呼ばれます.
	/// </summary>
	public override void Start()
	{
		// ホームへ戻る設定にします.
		SubMenuBase.GetMainMenu().ChangeBackToHome();
		// Set before base.Start() so the base start already sees the flag.
		isTweenAlpha = true;

		// Runs the base start after the back-to-home setting and the tween flag are in place.
		base.Start();

		// ヘルプチェック
		GameManager.GetInstance().GetHelpManager().CheckRead( HelpDefine.SCENE_TYPE.SCENE_TYPE_CHARACTER );

		// 初期化状態にしておきます.
		this.m_isInit = false;

		// メインメニューのキャラクターモデルを非表示にします.
		this._SetVisibleMainCharacter( false );

		// ユーザーデータの取得と適用です.
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

		// The wallpaper is loaded by id from the user data and applied as the main menu background
		// inside the callback.
		MahotobiUtility.GetWallPapperTexture( userData.user.wallpaper_id, ( UnityEngine.Object obj ) => {
			SubMenuBase.GetMainMenu().ChangeBackGround( obj as UnityEngine.Texture, true );
		} );

		// 背景のフィルタを表示します.
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( true );

		// 情報を取得します.
		this._RequestGetUserHeroInfo();
	}

	/// <summary>
	/// 初期化を行います.
	/// </summary>
	/// <param name="json">情報が詰まったJSONの文字列です.</param>
	public void Initialize( string json )
	{
		// JSONの読み込みです.
		this._LoadByJSON( json );

		// キャラモデルの親をヘッダーに設定.
		m_3dCharaModel.transform.SetParent(SubMenuBase.GetMainMenu().compornent.transform);

		// タイトルの更新.
		SetTitle("IDC_TEXT_0001103", MenuDefine.HINT_TYPE.HINT_TYPE_CHARA);

		// ブロードキャスト登録です.
		UIUtility.SetToggleActionInChildren( m_btnCharaInfo, this.OnChangeCharaInfo );
		// The equip and point assignment handlers ignore the bool they receive and switch panels
		// whenever the toggle reports a change.
		UIUtility.SetToggleActionInChildren( m_btnEquip, this.OnClickEquipButton );
		// Same pattern as the equip toggle: the handler always switches to the point assignment
		// panel.
		UIUtility.SetToggleActionInChildren( m_btnStatusAssignment, this.OnChangeStatusAssignment );
		// The 2D/3D switch and the story button are plain buttons, so their handlers take no
		// argument.
		UIUtility.SetButtonActionInChildren( m_btnChangeCharaImage, this.OnClickChangeCharaDisp, true );
		// Opening the story panel also checks the story help page.
		UIUtility.SetButtonActionInChildren( m_btnStory, this.OnClickStory, true );

		// The head armor button sends a server request rather than changing local state; the
		// change arrives later through ReloadByJson.
		UIUtility.SetButtonAction( m_isHeadArmorHidden, this.OnClickIsHeadArmorView );

		// m_elementArray has already been built by _LoadByJSON, and m_selectHandle still holds its
		// default 0, so this checks stories for the first hero in the list.
		this.m_btnStory.SetActive( this.IsHaveStory() );

		// The display mode starts as the 3D model, which is the mode where this button is enabled;
		// OnClickChangeCharaDisp inverts it on each switch.
		this.m_isHeadArmorHidden.GetComponentInChildren<MhtbButton>().isEnabled = true;

		// The support equipment button opens a separate menu that gets this component as its
		// owner.
		m_supportEquipButton.SetAction( _OnClickSupportEquip );

		// ボタンのラベルの色を更新
		{
			// The three toggle blocks set the same label colors for the default and pressed
			// states; they differ only in the starting value.
			Color normalColor = FSColorUtility.ToColor( "#2c1400" );
			Color hoverColor = FSColorUtility.ToColor( "#FFFFFFFF" );
			Color flashColor = FSColorUtility.ToColor( "#DEDEB2FF" );

			Color pressedColor = FSColorUtility.ToColor( "#5C3118FF" );
			Color dropedColor = FSColorUtility.ToColor( "#FFEFB8FF" );

			MhtbToggle toggle = m_btnCharaInfo.transform.GetComponentInChildren<MhtbToggle>();
			toggle.SetDefaultLabelColor( default( Color ), normalColor, hoverColor, flashColor, true );
			toggle.SetPressedLabelColor( pressedColor, dropedColor, default( Color ), default( Color ), false );
			// Only the info toggle starts checked, which matches the DETAIL_CONTENTS_INFO panel
			// opened at the end of Initialize.
			toggle.value = true;
		}
		{
			Color normalColor = FSColorUtility.ToColor( "#2c1400" );
			Color hoverColor = FSColorUtility.ToColor( "#FFFFFFFF" );
			Color flashColor = FSColorUtility.ToColor( "#DEDEB2FF" );

			Color pressedColor = FSColorUtility.ToColor( "#5C3118FF" );
			Color dropedColor = FSColorUtility.ToColor( "#FFEFB8FF" );

			MhtbToggle toggle = m_btnEquip.transform.GetComponentInChildren<MhtbToggle>();
			toggle.SetDefaultLabelColor( default( Color ), normalColor, hoverColor, flashColor, true );
			toggle.SetPressedLabelColor( pressedColor, dropedColor, default( Color ), default( Color ), false );
			// Starts unchecked because the info panel is the first one shown.
			toggle.value = false;
		}
		{
			Color normalColor = FSColorUtility.ToColor( "#2c1400" );
			Color hoverColor = FSColorUtility.ToColor( "#FFFFFFFF" );
			Color flashColor = FSColorUtility.ToColor( "#DEDEB2FF" );

			Color pressedColor = FSColorUtility.ToColor( "#5C3118FF" );
			Color dropedColor = FSColorUtility.ToColor( "#FFEFB8FF" );

			MhtbToggle toggle = m_btnStatusAssignment.transform.GetComponentInChildren<MhtbToggle>();
			toggle.SetDefaultLabelColor( default( Color ), normalColor, hoverColor, flashColor, true );
			toggle.SetPressedLabelColor( pressedColor, dropedColor, default( Color ), default( Color ), false );
			// Starts unchecked; the toggle group keeps a single panel toggle checked.
			toggle.value = false;
		}

		// The party button plays the common sound effect and then changes scene; this menu does
		// not clean up its own state first.
		EventDelegate.Add( m_partyButton.onClick, () => 
		{
			SoundManager sm = SoundManager.GetInstance();

			// Played through SoundManager.GetInstance(), whereas other handlers in this class
			// reach the sound manager through GameManager.
			sm.GenerateSE( 221 );

			PartyMenuComponent.ChangeScene( PartyAttribute.DISP_MODE.NORMAL );
		} );

		// 詳細用コンテンツの有効/無効.
		GameObjectUtility.SetActive( m_contentsCharaInfo.gameObject, true );

		// Handle 0 is the first hero, because BuildHeroData hands out handles 0, 1, 2, … in list
		// order.
		this.m_selectHandle = 0;

		// The sub panels get their owner reference before ReloadList and _SwitchDetailContents,
		// since both end up calling Reload on them.
		m_contentsCharaInfo.Initialize( this );
		m_charaStory.Initialize( this );
		m_contentsEquip.Initialize( this );
		m_contentsStatusAssignment.Initialize( this );

		// リストの更新.
		this.ReloadList();

		// 頭防具表示非表示を更新
		_ReloadIsHeadAromorLabel();

		// キャラの情報を表示にします.
		this._SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_INFO );

		// 初期化が完了しました.
		this.m_isInit = true;

		// Called only after m_isInit is true, so the first Update afterwards runs the one-time
		// ReloadView.
		base.OnInitialize();
	}

	/// <summary>
	/// リストの可否を更新します.
	/// </summary>
	public void ReloadList()
	{
		// テーブル、グリッドを取得しています.
		UITable table = this.m_charaList.GetComponent<UITable>();
		// The character list object must carry both a UITable and an MhtbToggleGroup; both are
		// cleared before new items are added.
		MhtbToggleGroup toggleGroup = this.m_charaList.GetComponent<MhtbToggleGroup>();

		// Clearing first means repeated calls from ReloadByJson and ReloadEquipByJson rebuild the
		// list instead of appending to it.
		table.Clear();
		toggleGroup.Clear();

		// キャラのリストの作成.
		for( int i=0; i<this.m_elementArray.Length; i++ )
		{
			// キャラデータを取得.
			CharaMenuDefines.HERO_ELEMENT element = this.m_elementArray[ i ];
			// オブジェクトの生成.
			GameObject createObject = ResourceUtility.InstantiatePrefab( "Scene/Character/CharaListItem", true );
			// いれもの
			createObject.transform.SetParent( this.m_charaList.transform );
			// Resets the local transform after reparenting so the table layout is the only thing
			// that places the item.
			createObject.ResetTransform();

			// コンポーネントの取得.
			CharaListItemComponent listItem = createObject.GetComponent<CharaListItemComponent>();
			// 初期化.
			listItem.Initialize( this, element );
			// 初回選択状態.
			listItem.SetSelect( this.m_selectHandle );

            // Only the first ten items (i = 0…9) generate their icons here. Later items are left
            // for the generator that Update advances one wrapper per frame, which keeps a long
            // hero list from stalling a single frame.
            if( i < 10 )
            {
                // 初回アイコン生成.
                listItem.ExecuteGen();
            }

			// Toggleグループに追加.
			MhtbToggle toggle = createObject.GetComponentInChildren<MhtbToggle>();
			// Adding each toggle to the group keeps a single hero entry checked at a time.
			toggleGroup.Add( toggle );
		}

		// 再配置.
		table.Reposition();

		// イベントをつける
		CharaListItemComponent[] items = this.m_charaList.transform.GetComponentsInChildren<CharaListItemComponent>();

		// Event objects are attached to every item after the table has been repositioned; the icon
		// generator attaches them again after it generates each wrapper.
		for( int i=0; i<items.Length; i++ )
		{
			items[ i ].SetEventObject();
		}
	}

	/// <summary>
	/// ディテールの更新を行います.
	/// </summary>
	public void ReloadDetail()
	{
		// 有効になっているコンポーネントの更新を行います.
		switch( m_detailContents )
		{
			// キャラクター装備.
			case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_EQUIP:
				// The equip and story panels reload without an argument; the info and point
				// assignment panels receive the current element.
				this.m_contentsEquip.Reload();
				break;
			// キャラの情報.
			case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_INFO:
				// GetCurrentElement returns the NULL element from HERO_ELEMENT.GetNULL() when no
				// hero has the selected handle.
				this.m_contentsCharaInfo.Reload( this.GetCurrentElement() );
				break;
			// ステータス割り振り.
			case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_POINT_ASSIGN:
				this.m_contentsStatusAssignment.Reload( this.GetCurrentElement() );
				break;
			// エピソード
			case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_STORY:
				// When m_detailContents holds none of the four values, nothing is reloaded.
				this.m_charaStory.Reload();
				break;
		}
	}

	/// <summary>
	/// 切替ボタンを押したときのコントローラーの動き方です.
	/// </summary>
	/// <param name="contents">切り替えるディテールコンテンツです.</param>
	private void _SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS contents )
	{
		// 初期化時はSEを鳴らさないようにします.
		if( this.m_isInit == true )
		{
			// 音のマネージャーを取得です.
			SoundManager sm = GameManager.GetInstance().GetSoundManager();
			// 効果音の生成です.
			sm.GenerateSE( 221 );
		}

		// Stored before the switch and before ReloadDetail, which branches on this field to choose
		// the panel to refresh.
		this.m_detailContents = contents;
		// コンテンツによって表示内容の切替です.
		switch( contents )
		{
            // キャラクター装備.
            case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_EQUIP:
                // Each panel's title is a message key looked up through GetLabelText, which gives
                // an empty string when there is no parameter manager.
                this.m_lblContentsTitle.SetText( GetLabelText( "IDC_TEXT_0001110" ) );
                break;
            // キャラの情報.
            case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_INFO:
                this.m_lblContentsTitle.SetText( GetLabelText( "IDC_TEXT_0001113" ) );
                break;
            // ステータス割り振り.
            case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_POINT_ASSIGN:
                this.m_lblContentsTitle.SetText( GetLabelText( "IDC_TEXT_0001111" ) );
                break;
            // エピソード
            case CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_STORY:
                this.m_lblContentsTitle.SetText( GetLabelText( "IDC_TEXT_0001112" ) );
                break;
		}

		// 詳細用コンテンツの有効/無効.
		GameObjectUtility.SetActive( m_contentsCharaInfo.gameObject, contents == CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_INFO );
		// Each panel is active only when it matches contents, so exactly one of the four is shown
		// after the switch.
		GameObjectUtility.SetActive( m_contentsEquip.gameObject, contents == CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_EQUIP );
		GameObjectUtility.SetActive( m_contentsStatusAssignment.gameObject, contents == CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_POINT_ASSIGN );
		GameObjectUtility.SetActive( m_charaStory.gameObject, contents == CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_STORY );

		// リロードを行います.
		this.ReloadDetail();
	}

	/// <summary>
	/// キャラ情報切り替えを押したときの挙動です.
	/// </summary>
	/// <param name="isChecked">チェック状態です.</param>
	private void OnChangeCharaInfo( bool isChecked )
	{
		// The isChecked value is not used; any change reported by the info toggle switches to the
		// info panel.
		this._SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_INFO );
	}
	/// <summary>
	/// キャラ装備切り替えを押したときの挙動です.
	/// </summary>
	/// <param name="isChecked">チェック状態です.</param>
	private void OnClickEquipButton( bool isChecked )
	{
		this._SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_EQUIP );
	}
	/// <summary>
	/// キャラステータス割り振りを押したときの挙動です.
	/// </summary>
	/// <param name="isChecked">チェック状態です.</param>
	private void OnChangeStatusAssignment( bool isChecked )
	{
		this._SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_POINT_ASSIGN );
	}

	/// <summary>
	/// エピソードを押したときの挙動です.
	/// </summary>
	private void OnClickStory()
	{
		// Switches first so the panel is visible before the story help check runs.
		this._SwitchDetailContents( CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_STORY );

		// ヘルプチェック
		GameManager.GetInstance().GetHelpManager().CheckRead( HelpDefine.SCENE_TYPE.SCENE_TYPE_STORY );
	}

	/// <summary>
	/// 画像か3Dモデルを切り替えるを押したときの挙動です.
	/// </summary>
	private void OnClickChangeCharaDisp()
	{
		// 音のマネージャーを取得です.
		SoundManager sm = GameManager.GetInstance().GetSoundManager();
		// 効果音の生成です.
		sm.GenerateSE( 221 );

		// 切り替え
		this.m_currentCharaDispMode = ( this.m_currentCharaDispMode == CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_IMAGE ) ? CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_MODEL : CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_IMAGE;

		// The head armor button's enabled state flips together with the display mode, so it stays
		// enabled only in the mode it started in (the 3D model).
		m_isHeadArmorHidden.GetComponentInChildren<MhtbButton>().isEnabled = !m_isHeadArmorHidden.GetComponentInChildren<MhtbButton>().isEnabled;

		// リロードします.
		this.ReloadView();
	}

	/// <summary>
	/// 2D画像か3Dモデルかの切り替え後、ビューを更新します.
	/// </summary>
	private void ReloadView()
	{
		// The parameter and sound managers are fetched here for the voice playback at the end.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		GameManager gm = GameManager.GetInstance();
		SoundManager sm = gm.GetSoundManager();

		// 更新
		this._Update2D3D( this.GetCurrentElement() );
		
		// 表示非表示
		GameObjectUtility.SetActive( m_2dCharaImage, m_currentCharaDispMode == CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_IMAGE );
		// Exactly one of the 2D image and the 3D model is active for the current mode.
		GameObjectUtility.SetActive( m_3dCharaModel, m_currentCharaDispMode == CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_MODEL );
		
		// ラベルの更新
		string label = ( this.m_currentCharaDispMode == CharaMenuDefines.CHARA_DISP_MODE.CHARA_DISP_MODE_IMAGE ) ? this.GetLabelText( "IDC_TEXT_0000105" ) : this.GetLabelText( "IDC_TEXT_0001118" );
		// The label names the other mode: in image mode it shows one message key and in model mode
		// the other.
		UIUtility.SetLabelInChildren( m_btnChangeCharaImage, label );


        // ヒーローのボイスを再生します
        int heroId = this.GetCurrentElement().heroId;
        // The voice group comes from the master hero parameter of the selected hero.
        HeroParam heroParam = pm.GetHeroParam( heroId );

        // No voice is started while a story window exists. Otherwise the previous voice, unless
        // already asked to delete itself, is destroyed first, so this menu plays at most one hero
        // voice at a time.
        if( StoryWindow.GetInstance() == null )
        {
            if( m_playingVoice != null && m_playingVoice.IsRequestDelete() == false )
            {
                m_playingVoice.RequestDestroy();
            }
            // Keeps the new voice so the next ReloadView can stop it.
            m_playingVoice = sm.GenerateVoice( heroParam.voice_group_id, 32, 0f );
        }
	}
	
	/// <summary>
	/// ユーザーのキャラ情報を取得リクエストを送ります.
	/// </summary>
	private void _RequestGetUserHeroInfo()
	{
		// ゲームネットワークを取得.
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		
		// システムデータ取得.
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		
		// 送るデータを入れておくフォーム.
		WWWForm rankingForm = new WWWForm();
		
		// ここでフォームに値を入れていく.
		rankingForm.AddField( "session_id",  systemData.GetSessionId() );
		// The server reply is passed to Initialize, so the screen is set up only after this
		// request completes, not directly from Start.
		rankingForm.AddField( "master_version", systemData.GetMasterVersion() );
		
		// リクエストを送る
		gameNetwork.RequestConnection( "api/user_hero_info/get_user_hero_info", rankingForm, this.Initialize );
	}

	/// <summary>
	/// JSONで読み込みを行います.
	/// </summary>
	/// <param name="json">情報が詰まったJSONの文字列です.</param>
	private void _LoadByJSON( string json )
	{
		// Parses the reply, builds the hero elements, then builds icon wrapper maps keyed by
		// hero_id and by weapon and armor id. The maps are assigned by indexer, so a repeated id
		// replaces the earlier wrapper in the map.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		// ハッシュリストに変換.
		Dictionary<string, object> hash = ( Dictionary<string, object> )Json.Deserialize( json );

		// One variable is reused for each list; the five list keys are read with the Dictionary
		// indexer, which throws KeyNotFoundException if a key is absent.
		IList hashList;

		// ユーザーヒーローのリストを作成します.
		hashList = hash["user_hero_list"] as IList;
		// Heroes have to be loaded before BuildHeroData, whose element array has one slot per
		// entry here.
		this.m_userHeroParamList = parameterManager.LoadParamListByJSON<UserHeroParam>( hashList );

		// ユーザーの使用武器のリストです.
		hashList = hash["user_weapon_list"] as IList;
		this.m_userWeaponParamList = parameterManager.LoadParamListByJSON<UserWeaponParam>( hashList );

		// ユーザーの使用防具のリストです.
		hashList = hash["user_armor_list"] as IList;
		this.m_userArmorParamList = parameterManager.LoadParamListByJSON<UserArmorParam>( hashList );

		// ユーザーヒーローのエピソードリストを作成します.
		hashList = hash["user_hero_story_list"] as IList;
		this.m_userHeroStoryParamList = parameterManager.LoadParamListByJSON<UserHeroStoryParam>( hashList );
		
		// ユーザーの所有アイテムのリストです.
		hashList = hash["user_item_list"] as IList;
		this.m_userItemParamList = parameterManager.LoadParamListByJSON<UserItemParam>( hashList );

		// ハッシュ.
		IDictionary hashDict;

		// ユーザーサポート装備の武器を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_weapon" ) as IDictionary;
		// The support slots are read through DictionaryExtensions.Get instead of the indexer, and
		// they feed BuildHeroData's status calculators and the IsHeroEquip checks.
		m_userSupportWeaponParam = parameterManager.LoadParamByJSON<UserSupportWeaponParam>( hashDict );

		// ユーザーサポート装備の頭防具を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_head_armor" ) as IDictionary;
		m_userSupportHeadArmorParam = parameterManager.LoadParamByJSON<UserSupportHeadArmorParam>( hashDict );

		// ユーザーサポート装備の胴防具を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_body_armor" ) as IDictionary;
		m_userSupportBodyArmorParam = parameterManager.LoadParamByJSON<UserSupportBodyArmorParam>( hashDict );

		// ユーザーサポート装備のアクセサリを作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_accessory" ) as IDictionary;
		m_userSupportAccessoryParam = parameterManager.LoadParamByJSON<UserSupportAccessoryParam>( hashDict );

		// ユーザーサポート装備のアタッチメントを作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_attachment" ) as IDictionary;
		// Every support parameter is assigned before BuildHeroData runs, because each calculator
		// takes all five of them.
		m_userSupportAttachParam = parameterManager.LoadParamByJSON<UserSupportAttachmentParam>( hashDict );

		// ヒーローデータを構築します.
		this.BuildHeroData();
		
		// プレハブのマップです.
		this.m_heroIconMap = new Dictionary<int, MenuItemWrapper>();
		// コールバックの作成です.
		foreach( UserHeroParam param in this.m_userHeroParamList )
		{
			// マップに追加です.
			m_heroIconMap[ param.hero_id ] = MenuItemWrapper.GenerateWrapper( param.hero_id, (MenuItemWrapper wrapper) => 
				{} );
			// 親の設定です.
			m_heroIconMap[ param.hero_id ].SetParent( this.m_charaList.transform );
			// トランスフォームのリセットです.
			m_heroIconMap[ param.hero_id ].gameObject.ResetTransform();
		}


		// プレハブのマップです.
		m_weaponIconMap = new Dictionary<int, MenuItemWrapper>();
		// コールバックの作成です.
		foreach( UserWeaponParam param in this.m_userWeaponParamList )
		{
			// マップに追加です.
			m_weaponIconMap[ param.id ] = MenuItemWrapper.GenerateWrapper( param.id, this.m_contentsEquip.CallbackGenerateByWeaponId );
			// 親の設定です.
			m_weaponIconMap[ param.id ].SetParent( this.m_contentsEquip.GetBelongingsGrid().transform );
			// トランスフォームのリセットです.
			m_weaponIconMap[ param.id ].gameObject.ResetTransform();
		}


		// プレハブのマップです.
		m_armorIconMap = new Dictionary<int, MenuItemWrapper>();
		// コールバックの作成です.
		foreach( UserArmorParam param in this.m_userArmorParamList )
		{

			// マップに追加です.
			m_armorIconMap[ param.id ] = MenuItemWrapper.GenerateWrapper( param.id, this.m_contentsEquip.CallbackGenerateByArmorId );
			// 親の設定です.
			m_armorIconMap[ param.id ].SetParent( this.m_contentsEquip.GetBelongingsGrid().transform );
			// トランスフォームのリセットです.
			m_armorIconMap[ param.id ].gameObject.ResetTransform();
		}
	}

	/// <summary>
	/// 送られてきたJSONをもとに更新を行います.
	/// </summary>
	/// <param name="json">JSON文字列.</param>
	public void ReloadByJson( string json )
	{
		// Unlike _LoadByJSON, every key here is optional, so a reply updates only the data it
		// contains.
		GameManager gm = GameManager.GetInstance();
		ParameterManager pm = gm.GetParamManager();
		
		GameUserData userData = gm.GetGameDataManager().GetUserData();

		// The root of the reply is cast to a string-keyed dictionary; each section below is
		// guarded by ContainsKey.
		Dictionary<string, object> hash = (Dictionary<string, object>) Json.Deserialize ( json );

		// ユーザーヒーローを取り出す.
		if( hash.ContainsKey( "user_hero" ) )
		{
			// A single updated hero replaces every entry with the same id in place, leaving list
			// order and therefore handles unchanged.
			Dictionary<string, object> userHero = hash[ "user_hero" ] as Dictionary<string, object>;
			UserHeroParam param = pm.LoadParamByJSON<UserHeroParam>( userHero );

			for(int i = 0; i < this.m_userHeroParamList.Count; i++)
			{
				if(this.m_userHeroParamList[i].id == param.id)
				{
					// Replacement matches on the user hero id, not on the master hero id.
					this.m_userHeroParamList[i] = param;
				}
			}
		}


		// ユーザーヒーローリストを取り出す.
		if( hash.ContainsKey( "user_hero_list" ) )
		{
			// A full hero list is processed after the single hero, so when both are present the
			// full list wins.
			IList hashList = hash[ "user_hero_list" ] as IList;

			this.m_userHeroParamList = pm.LoadParamListByJSON<UserHeroParam>( hashList );
		}

		// ユーザーのヒーローストーリーを取得.
		if( hash.ContainsKey( "user_hero_story_list" ) )
		{
			IList hashList = hash[ "user_hero_story_list" ] as IList;

			// Replacing the story list changes what IsHaveStory finds for the selected hero.
			this.m_userHeroStoryParamList = pm.LoadParamListByJSON<UserHeroStoryParam>( hashList );
		}
		
		// ユーザーの使用武器リストを取り出す
		if( hash.ContainsKey( "user_weapon_list" ) )
		{
			IList hashList = hash[ "user_weapon_list" ] as IList;
			
			this.m_userWeaponParamList = pm.LoadParamListByJSON<UserWeaponParam>( hashList );
		}
		
		// ユーザーの使用防具リストを取り出す
		if( hash.ContainsKey( "user_armor_list" ) )
		{
			IList hashList = hash[ "user_armor_list" ] as IList;
			
			this.m_userArmorParamList = pm.LoadParamListByJSON<UserArmorParam>( hashList );
		}
		
		// ユーザーの所有アイテムのリストを取得する.
		if( hash.ContainsKey( "user_item_list" ) )
		{
			IList hashList = hash[ "user_item_list" ] as IList;

			this.m_userItemParamList = pm.LoadParamListByJSON<UserItemParam>( hashList );
		}
		
		// ユーザーを取得.
		if( hash.ContainsKey( "user" ) )
		{
			IDictionary hashDict = hash[ "user" ] as IDictionary;

			// The user record is written into the shared game user data, which _UpdateHeader then
			// shows in the main menu header.
			userData.user = pm.LoadParamByJSON<UserParam>( hashDict );
		}

		// ヒーローデータを構築します.
		this.BuildHeroData();
		
		// リストの更新を行います.
		this.ReloadList();

		// ディテールのアップデートを行います.
		this.ReloadDetail();

		// ビューのアップデートを行います.
		this.ReloadView();
		
		// 頭防具表示非表示を更新
		_ReloadIsHeadAromorLabel();

		// ヘッダーの更新
		this._UpdateHeader();
	}

	/// <summary>
	/// JSONで送られてきた装備関連の更新を行います.
	/// </summary>
	/// <param name="json">JSON文字列.</param>
	public void ReloadEquipByJson( string json )
	{
		// Loads only the five support equipment sections, using the same keys as _LoadByJSON, then
		// refreshes the same way ReloadByJson does.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		
		Dictionary<string, object> hash = (Dictionary<string, object>) Json.Deserialize ( json );

		// ハッシュ.
		IDictionary hashDict;

		// ユーザーサポート装備の武器を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_weapon" ) as IDictionary;
		m_userSupportWeaponParam = pm.LoadParamByJSON<UserSupportWeaponParam>( hashDict );

		// ユーザーサポート装備の頭防具を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_head_armor" ) as IDictionary;
		m_userSupportHeadArmorParam = pm.LoadParamByJSON<UserSupportHeadArmorParam>( hashDict );

		// ユーザーサポート装備の胴防具を作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_body_armor" ) as IDictionary;
		m_userSupportBodyArmorParam = pm.LoadParamByJSON<UserSupportBodyArmorParam>( hashDict );

		// ユーザーサポート装備のアクセサリを作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_accessory" ) as IDictionary;
		m_userSupportAccessoryParam = pm.LoadParamByJSON<UserSupportAccessoryParam>( hashDict );

		// ユーザーサポート装備のアタッチメントを作成します.
		hashDict = DictionaryExtensions.Get<string, object>(hash, "support_attachment" ) as IDictionary;
		// After all five are replaced, BuildHeroData recomputes every hero's stats, since each
		// calculator takes the support equipment as input.
		m_userSupportAttachParam = pm.LoadParamByJSON<UserSupportAttachmentParam>( hashDict );

		// ヒーローデータを構築します.
		this.BuildHeroData();
		
		// リストの更新を行います.
		this.ReloadList();

		// ディテールのアップデートを行います.
		this.ReloadDetail();

		// ビューのアップデートを行います.
		this.ReloadView();

		// ヘッダーの更新
		this._UpdateHeader();
	}

	/// <summary>
	/// 毎フレーム行う更新処理です.
	/// </summary>
	public override void Update()
	{
		// Base update runs first on every frame.
		base.Update();

		// 初期化で一回ビューをリロードしておきます.
		if( this.m_isInit == true && this.m_isOneInit == false )
		{
			// The flag is set before ReloadView so the one-time reload happens only once even
			// though Update keeps running.
			this.m_isOneInit = true;

			this.ReloadView();
		}

		// アイコンを生成します.
		if( this.m_genIconRoutine != null )
		{
			// Advances the icon generator by one step each frame; once the generator has finished,
			// MoveNext just returns false.
			this.m_genIconRoutine.MoveNext();
		}
	}

	/// <summary>
	/// ヘッダーの更新を行います.
	/// </summary>
	private void _UpdateHeader()
	{
		// Refreshes the user data labels in the main menu header after server replies.
		MainMenuCompornent menu = SubMenuBase.GetMainMenu().compornent;
		menu.UpdateUserDataLabels();
	}

	/// <summary>
	/// 所持キャラクターを構築します.
	/// </summary>
	private void BuildHeroData()
	{
		// Rebuilds m_elementArray from scratch, with one element per user hero in list order, and
		// restarts the icon generator at the end.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		// An empty hero list gives an empty array, and GetCurrentElement then falls back to the
		// NULL element.
		this.m_elementArray = new CharaMenuDefines.HERO_ELEMENT[ this.m_userHeroParamList.Count ];

		// Handles equal the list index (0, 1, 2, …), so they stay stable only while the list order
		// does.
		int handleCount = 0;

		// ビルド.
		for( int i=0; i<this.m_userHeroParamList.Count; i++ )
		{
			// The master parameter is looked up by hero_id; user ids and master ids are separate
			// keys.
			UserHeroParam userHeroParam = this.m_userHeroParamList[ i ];
			
			// キャラクターパラメータを取得します.
			HeroParam heroParam = parameterManager.GetHeroParam( userHeroParam.hero_id );

			// ユーザーが所有している武器のパラメータを取得します.
			UserWeaponParam userWeaponParam = this.m_userWeaponParamList.Find ( ( param ) => {
				// List.Find returns null when no owned weapon matches, so a hero with no weapon
				// gets a null here.
				return param.id == userHeroParam.user_weapon_id;
			} );

			// ユーザーが所有している防具のパラメータを取得します.
			UserArmorParam userBodyArmorParam = this.m_userArmorParamList.Find( ( param ) => {
				return param.id == userHeroParam.user_body_armor_id;
			} );

			// ユーザーが所有している防具のパラメータを取得します.
			UserArmorParam userHeadArmorParam = this.m_userArmorParamList.Find( ( param ) => {
				return param.id == userHeroParam.user_head_armor_id;
			} );

			// ユーザーが所有している防具のパラメータを取得します.
			UserArmorParam userAccessoryParam = this.m_userArmorParamList.Find( ( param ) => {
				// Accessories and attachments are looked up in the same armor list as head and
				// body armor.
				return param.id == userHeroParam.user_accessory_id;
			} );

			// ユーザーが所有している防具のパラメータを取得します.
			UserArmorParam userAttachParam = this.m_userArmorParamList.Find( ( param ) => {
				return param.id == userHeroParam.user_attachment_id;
			} );

			// ステータス計算機を作成します.
			HeroStatusCalculator calculator = new HeroStatusCalculator();
			// ビルドをします.
			calculator.Build( userHeroParam, userWeaponParam, userBodyArmorParam, userHeadArmorParam, userAccessoryParam, userAttachParam, this.m_userWeaponParamList, this.m_userArmorParamList, this.m_userSupportWeaponParam, this.m_userSupportHeadArmorParam, this.m_userSupportBodyArmorParam, this.m_userSupportAccessoryParam, this.m_userSupportAttachParam );

			// キャラクターデータを作成します.
			CharaMenuDefines.HERO_ELEMENT element;
			// Only the fields written below are set; model and texture ids stay at their defaults
			// when the matching equipment is missing.
			element = new CharaMenuDefines.HERO_ELEMENT();
			element.handle = handleCount++;
			element.heroId = userHeroParam.hero_id;
			element.userHeroId = userHeroParam.id;
			element.userWeaponId = userHeroParam.user_weapon_id;
			element.userBodyArmorId = userHeroParam.user_body_armor_id;
			element.userHeadArmorId = userHeroParam.user_head_armor_id;
			element.userAcceArmorId = userHeroParam.user_accessory_id;
			element.userAttachArmorId = userHeroParam.user_attachment_id;

			// 装備IDを更新します.
			if( userBodyArmorParam != null )
			{
				ArmorParam armorParam = parameterManager.GetArmorParam( userBodyArmorParam.armor_id );

				if( armorParam != null )
				{
					element.bodyArmorModelId = armorParam.model_id;
					// The body texture depends on the hero's is_guri flag: the normal texture_id
					// when false, guri_texture_id when true.
					element.bodyArmorTextureId = ( heroParam.is_guri == false ) ? armorParam.texture_id : armorParam.guri_texture_id;
				}
			}

			// 装備IDを更新します.
			if( userHeadArmorParam != null )
			{
				ArmorParam armorParam = parameterManager.GetArmorParam( userHeadArmorParam.armor_id );

				if( armorParam != null )
				{
					element.headArmorModelId = armorParam.model_id;
					element.headArmorTextureId = armorParam.texture_id;
					// The hair hidden flag is copied only from head armor, and _Update2D3D ignores
					// it while the head armor is hidden.
					element.hairHiddenFlag = armorParam.hair_hidden_flag;
				}
			}

			// 装備IDを更新します.
			if( userAttachParam != null )
			{
				ArmorParam armorParam = parameterManager.GetArmorParam( userAttachParam.armor_id );
				
				if( armorParam != null )
				{
					element.attachArmorModelId = armorParam.model_id;
					element.attachArmorTextureId = armorParam.texture_id;
					// The attachment also carries the joint name that the 3D model attaches it to.
					element.attachJoint = armorParam.joint_name;
				}
			}

			// 武器のIDを更新します.
			if( userWeaponParam != null )
			{
				WeaponParam weaponParam = parameterManager.GetWeaponParam( userWeaponParam.weapon_id );
				
				// Model and texture ids come from the master weapon parameter, not from the user
				// weapon record.
				element.weaponModelId = weaponParam.model_id;
				element.weaponTextureId = weaponParam.texture_id;
			}

			// レベル.
			element.level = userHeroParam.level;
			// Level, points and experience come straight from the user record.
			element.levelupPoint = userHeroParam.levelup_point;
			element.experiencePoint = userHeroParam.experience_point;
			// ヒーローの情報を更新
			element.strPointSum = calculator.GetStrPointSum();
			// The sums come from the calculator, which includes equipment and support bonuses,
			// while the Assign fields below hold only the points stored on the user record.
			element.vitPointSum = calculator.GetVitPointSum();
			element.intPointSum = calculator.GetIntPointSum();
			element.agiPointSum = calculator.GetAgiPointSum();
			element.dexPointSum = calculator.GetDexPointSum();
			// ヒーローの情報を更新
			element.strPointAssign = userHeroParam.str_point;
			element.vitPointAssign = userHeroParam.vit_point;
			element.intPointAssign = userHeroParam.int_point;
			element.agiPointAssign = userHeroParam.agi_point;
			element.dexPointAssign = userHeroParam.dex_point;
			// ステータス
			element.hp = calculator.GetHp();
			// Called with false for the actual stat value; the same getters called with true below
			// fill the RequestStatus fields.
			element.phyAtk = calculator.GetPhysicalAtk( false );
			element.phyDef = calculator.GetPhysicalDef( false );
			element.magAtk = calculator.GetMagicAtk( false );
			element.magDef = calculator.GetMagicDef( false );

			// 必要ステータス
			element.phyAtkRequestStatus = calculator.GetPhysicalAtk( true );
			element.phyDefRequestStatus = calculator.GetPhysicalDef( true );
			element.magAtkRequestStatus = calculator.GetMagicAtk( true );
			element.magDefRequestStatus = calculator.GetMagicDef( true );

			// 追加ステータス
			element.critical = calculator.GetCritical();
			// Critical, avoid and hit come only from the calculator.
			element.avoid = calculator.GetAvoid();
			element.hit = calculator.GetHit();

			// それ以外
			element.isHeadArmorHidden = userHeroParam.head_armor_hidden_flag;

			// ヒーローパラメータから設定.
			if( heroParam != null )
			{
				// Name, weapon type, sex and skill are filled only when the master hero parameter
				// exists; without it they keep their defaults.
				element.name = heroParam.name;
				element.weaponType = (WEAPON_TYPE)heroParam.weapon_type;
				element.sex = (CharacterDefine.SEX_TYPE)heroParam.sex;

				// 武勲ポイントを+付きで設定しておきます.
				if( userHeroParam.merit_str_point > 0 )
				{
					// A positive merit point is added to the displayed name: hero "Name" with
					// merit_str_point 3 becomes "Name+3"; at 0 nothing is added.
					element.name = element.name + "+" + userHeroParam.merit_str_point;
				}

				// スキルIDを取得します.
				element.skillId = heroParam.passive_skill_id;
				// The passive skill id is stored even when its skill parameter is missing; name,
				// icon and text are filled only when it exists.
				PassiveSkillParam skillParam = parameterManager.GetPassiveSkillParam( element.skillId );

				// スキルパラメータがあったら.
				if( skillParam != null )
				{
					element.skillName = skillParam.name;
					element.skillIconId = skillParam.icon_id;
					element.skillText = skillParam.text;
				}
			}

			// ステータス計算機の登録です.
			element.calculator = calculator;

			// 配列にキャラクター要素を追加.
			this.m_elementArray[ i ] = element;
		}


		// アイコンの生成を始めます.
		this.m_genIconRoutine = this._GenerateObjectRoutine();
	}

	/// <summary>
	/// 2Dと3Dの切り替えです.
	/// </summary>
	/// <param name="element">キャラクター要素です.</param>
	public void _Update2D3D( CharaMenuDefines.HERO_ELEMENT element )
	{
		// コルーチンマネージャーを取得しておきます.
		CoroutineManager cm = GameManager.GetInstance().GetCoroutineManager();

		// キャラモデルの各コンポーネントを削除.
		foreach( HeroModel heroModel in this.m_3dCharaModel.GetComponents<HeroModel>() )
		{
			// Every HeroModel component is removed and a new one added, so each call builds the
			// model fresh instead of reusing the previous one.
			NGUITools.Destroy( heroModel );
		}

		// 子要素を削除しておきます.
		NGUITools.DestroyChildren( m_3dCharaModel.transform );

		// キャラコンポーネントを再度つけます.
		this.m_heroModel = this.m_3dCharaModel.AddComponent<HeroModel>();

		// ヒーローモデル情報.
		HeroModelInfo heroModelInfo = new HeroModelInfo();
		// Collects the element's model and texture ids into the info that HeroModel.Initialize
		// builds the 3D character from.
		heroModelInfo.heroId = element.heroId;
		// 頭防具IDが存在しているかどうか.
		if( element.isHeadArmorHidden == true )
		{
			// 非表示の場合は頭防具IDを空文字に.
			heroModelInfo.headArmorModelId = string.Empty;
			// Hidden head armor is passed as empty ids, and the hair hidden flag stays at its
			// default so the hair is shown.
			heroModelInfo.headArmorTextureId = string.Empty;
		}
		else
		{
			// そのまま代入.
			heroModelInfo.headArmorModelId = element.headArmorModelId;
			heroModelInfo.headArmorTextureId = element.headArmorTextureId;
			heroModelInfo.hairHiddenFlag = element.hairHiddenFlag;
		}

		heroModelInfo.bodyArmorModelId = element.bodyArmorModelId;
		heroModelInfo.bodyArmorTextureId = element.bodyArmorTextureId;
		heroModelInfo.attachArmorModelId = element.attachArmorModelId;
		heroModelInfo.attachArmorTextureId = element.attachArmorTextureId;
		heroModelInfo.attachJoint = element.attachJoint;
		heroModelInfo.weaponModelId = element.weaponModelId;
		heroModelInfo.weaponTextureId = element.weaponTextureId;
		// The hidden flag is passed on as well, even though the head ids above are already empty
		// in that case.
		heroModelInfo.isHeadArmorHidden = element.isHeadArmorHidden;

		// 初期化を行います.
		this.m_heroModel.Initialize( heroModelInfo, false, null, "Character" );

		// 回転を元に戻しておきます.
		this.m_3dCharaModel.transform.localRotation = Quaternion.identity;


		// スタンドのテクスチャの取得.
		MahotobiUtility.GetHeroStandTexture( element.heroId , ( UnityEngine.Object obj ) => {
			// The 2D stand image is loaded by hero id and set in its callback, whatever mode is
			// currently shown.
			this.m_2dCharaImage.GetComponent<UITexture>().mainTexture = obj as UnityEngine.Texture;
		} );

		// 0.5秒後にコールバック
		cm.ExecuteCoroutineAction( () => {
			// The idle animation starts half a second after the model is rebuilt, through the
			// coroutine manager.
			this.InitAnimator();
		}, 0.5f );

		{
			cm.ExecuteCoroutineAction( () => {
				// BGM再設定
				this._ResetBGM();
			}, 0f );
		}

		// レスポンス良くするためにメモリ開放
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// アニメーターを初期化します.
	/// </summary>
	private void InitAnimator()
	{
		// アイドルを再生します.
		this.m_heroModel.PlayAnime( "MenuIdle" );
	}

	/// <summary>
	/// BGMを再設定します.
	/// </summary>
	private void _ResetBGM()
	{
	}
	
	/// <summary>
	/// キャラを選択します.
	/// </summary>
	/// <param name="handle">ハンドル番号です.</param>
	public void Select( int handle )
	{
		// 同じハンドルならば処理を行わない.
		if ( this.m_selectHandle == handle )
		{
			// Selecting the hero already selected does nothing, so no voice replays and no panel
			// reloads.
			return;
		}

		// 選択中ハンドルを切り替えます.
		this.m_selectHandle = handle;

		// ボタンの表示切り替え.
		this.m_btnStory.SetActive( this.IsHaveStory() );

		// もしも、エピソードのときに、所有エピソードがなければ、詳細のキャラ情報に切り替えです.
		if( this.m_detailContents == CharaMenuDefines.DETAIL_CONTENTS.DETAIL_CONTENTS_STORY && this.IsHaveStory() == false )
		{
			// If the story panel is open and the new hero owns no story, the view falls back to
			// the info panel; this path skips the equip scroll reset.
			this.OnChangeCharaInfo( true );
			this.ReloadView();
			// Searches all descendants, so every list item updates its selected look for the new
			// handle.
			foreach( CharaListItemComponent component in this.GetComponentsInChildren<CharaListItemComponent>() )
			{
				component.SetSelect( this.m_selectHandle );
			}
			_ReloadIsHeadAromorLabel();
			return;
		}

		// 詳細の更新を行います.
		this.ReloadDetail();
		// 表示の更新も行います.
		this.ReloadView();

		// リストの更新ですね.
		foreach( CharaListItemComponent component in this.GetComponentsInChildren<CharaListItemComponent>() )
		{
			// Each list item gets the new handle and decides its own selected look from it.
			component.SetSelect( this.m_selectHandle );
		}

		// スクロールビューの位置をリセットしておきます.
		this.m_contentsEquip.GetScrollView().ResetPosition();

		// 頭防具表示非表示を更新
		_ReloadIsHeadAromorLabel();
	}
	// ハンドルから情報を取得します.
	public CharaMenuDefines.HERO_ELEMENT GetElement( int handle )
	{
		// Linear search by handle; with handles 0…n-1, handle 2 is the third element.
		foreach( CharaMenuDefines.HERO_ELEMENT element in this.m_elementArray )
		{
			if( element.handle == handle )
			{
				return element;
			}
		}

		// An unknown handle gives the NULL element, not null or an exception.
		return CharaMenuDefines.HERO_ELEMENT.GetNULL();
	}
	/// <summary>
	/// ユーザーキャラ配列から情報を取得します.
	/// </summary>
	/// <returns>キャラクター情報を返します.</returns>
	public CharaMenuDefines.HERO_ELEMENT GetElementByUserHeroId( int userHeroId )
	{
		// Searches by user hero id instead of by handle; the first match is returned.
		foreach( CharaMenuDefines.HERO_ELEMENT element in this.m_elementArray )
		{
			if( element.userHeroId == userHeroId )
			{
				return element;
			}
		}
		
		return CharaMenuDefines.HERO_ELEMENT.GetNULL();
	}
	/// <summary>
	/// 配列内の情報の書き換えを行います.
	/// </summary>
	/// <param name="handle">キャラクターハンドルです.</param>
	/// <param name="newEle">新しいキャラです.</param>
	public void UpdateElement( int handle, CharaMenuDefines.HERO_ELEMENT newEle )
	{
		// 新しいキャラで更新しておきます.
		for( int i=0; i<this.m_elementArray.Length; i++ )
		{
			// Handles from BuildHeroData are unique, so this replaces at most one entry; an
			// unknown handle changes nothing.
			if( this.m_elementArray[ i ].handle == handle )
			{
				this.m_elementArray[ i ] = newEle;
			}
		}
	}
	
	/// <summary>
	/// 現在表示しているキャラ要素情報を取得します.
	/// </summary>
	/// <returns>現在表示しているキャラです.</returns>
	public CharaMenuDefines.HERO_ELEMENT GetCurrentElement()
	{
		// Depends on m_selectHandle, which Select updates and Initialize resets to 0.
		return this.GetElement( this.m_selectHandle );
	}
	
	/// <summary>
	/// ユーザーのキャラ所持エピソードを返します.
	/// </summary>
	/// <returns>ユーザーのキャラ所持エピソードを返します.</returns>
	public List<UserHeroStoryParam> GetUserHeroStoryList()
	{
		// Returns the stored list itself, so changes by a caller affect IsHaveStory and the
		// panels.
		return this.m_userHeroStoryParamList;
	}
	
	/// <summary>
	/// ユーザーの使用している武器リストを返します.
	/// </summary>
	/// <returns>ユーザーの使用している武器リストを返します.</returns>
	public List<UserWeaponParam> GetUserWeaponParamList()
	{
		return this.m_userWeaponParamList;
	}
	
	/// <summary>
	/// ユーザーのキャラクターパラメータを返します.
	/// </summary>
	/// <returns>ユーザーのキャラクターパラメータを返します.</returns>
	public UserHeroParam GetUserHeroParam( int id )
	{
		// Returns null when no user hero has the id.
		return this.m_userHeroParamList.Find( x => x.id == id );
	}
	
	/// <summary>
	/// ユーザーの装備武器パラメータを返します.
	/// </summary>
	/// <returns>ユーザーの使用している武器パラメータを返します.</returns>
	public UserWeaponParam GetUserWeaponParam( int id )
	{
		// Returns null when no owned weapon has the id.
		return this.m_userWeaponParamList.Find( x => x.id == id );
	}


	/// <summary>
	/// 武器を装備しているかどうかをチェックします.
	/// </summary>
	/// <returns>武器を装備していたら<c>true</c>, していないなら<c>false</c>.</returns>
	/// <param name="weaponId">武器ID.</param>
	public bool IsHeroEquipWeapon( int weaponId )
	{
		// ヒーローが持っている武器をチェックします.
		foreach( CharaMenuDefines.HERO_ELEMENT item in this.m_elementArray )
		{
			// Compared with the user weapon id on each hero element, so weaponId has to be a user
			// weapon id, not a master weapon id.
			if( item.userWeaponId == weaponId )
			{
				return true;
			}
		}
		// ユーザーサポート装備した武器をチェックします.
		if( this.m_userSupportWeaponParam != null )
		{
			// The thirty support weapon slots are checked in turn; a weapon in any slot counts as
			// equipped.
			if( m_userSupportWeaponParam.support_weapon_id_1 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_2 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_3 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_4 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_5 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_6 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_7 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_8 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_9 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_10 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_11 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_12 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_13 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_14 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_15 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_16 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_17 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_18 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_19 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_20 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_21 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_22 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_23 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_24 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_25 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_26 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_27 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_28 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_29 == weaponId
				|| m_userSupportWeaponParam.support_weapon_id_30 == weaponId )
			{
				return true;
			}
		}

		// False when no hero carries the weapon and no support slot holds it, including when the
		// support parameter is null.
		return false;
	}

	/// <summary>
	/// 防具を装備しているかどうかをチェックします.
	/// </summary>
	/// <returns>防具を装備していたら<c>true</c>, していないなら<c>false</c>.</returns>
	/// <param name="armorId">防具ID.</param>
	public bool IsHeroEquipArmor( int armorId )
	{
		// ヒーローが持っている防具をチェックします.
		foreach( CharaMenuDefines.HERO_ELEMENT item in this.m_elementArray )
		{
			// Any of a hero's four armor slots (head, body, accessory, attachment) matching the id
			// counts as equipped.
			if( item.userHeadArmorId == armorId || item.userBodyArmorId == armorId || item.userAcceArmorId == armorId || item.userAttachArmorId == armorId )
			{
				return true;
			}
		}
		
		// ユーザーサポート装備した防具をチェックします.
		if( this.m_userSupportHeadArmorParam != null )
		{
			// Each support category has thirty slots, and each non-null category is checked in
			// turn.
			if( m_userSupportHeadArmorParam.support_head_armor_id_1 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_2 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_3 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_4 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_5 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_6 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_7 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_8 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_9 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_10 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_11 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_12 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_13 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_14 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_15 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_16 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_17 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_18 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_19 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_20 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_21 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_22 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_23 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_24 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_25 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_26 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_27 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_28 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_29 == armorId
			   || m_userSupportHeadArmorParam.support_head_armor_id_30 == armorId )
			{
				return true;
			}
		}
		
		if( this.m_userSupportBodyArmorParam != null )
		{
			// Same check over the thirty support body armor slots.
			if( m_userSupportBodyArmorParam.support_body_armor_id_1 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_2 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_3 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_4 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_5 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_6 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_7 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_8 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_9 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_10 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_11 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_12 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_13 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_14 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_15 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_16 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_17 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_18 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_19 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_20 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_21 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_22 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_23 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_24 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_25 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_26 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_27 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_28 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_29 == armorId
			   || m_userSupportBodyArmorParam.support_body_armor_id_30 == armorId )
			{
				return true;
			}
		}

		if( this.m_userSupportAccessoryParam != null )
		{
			// Same check over the thirty support accessory slots.
			if( m_userSupportAccessoryParam.support_accessory_id_1 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_2 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_3 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_4 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_5 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_6 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_7 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_8 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_9 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_10 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_11 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_12 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_13 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_14 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_15 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_16 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_17 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_18 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_19 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_20 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_21 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_22 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_23 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_24 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_25 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_26 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_27 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_28 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_29 == armorId
			   || m_userSupportAccessoryParam.support_accessory_id_30 == armorId )
			{
				return true;
			}
		}
		
		if( this.m_userSupportAttachParam != null )
		{
			// Same check over the thirty support attachment slots.
			if( m_userSupportAttachParam.support_attachment_id_1 == armorId
			   || m_userSupportAttachParam.support_attachment_id_2 == armorId
			   || m_userSupportAttachParam.support_attachment_id_3 == armorId
			   || m_userSupportAttachParam.support_attachment_id_4 == armorId
			   || m_userSupportAttachParam.support_attachment_id_5 == armorId
			   || m_userSupportAttachParam.support_attachment_id_6 == armorId
			   || m_userSupportAttachParam.support_attachment_id_7 == armorId
			   || m_userSupportAttachParam.support_attachment_id_8 == armorId
			   || m_userSupportAttachParam.support_attachment_id_9 == armorId
			   || m_userSupportAttachParam.support_attachment_id_10 == armorId
			   || m_userSupportAttachParam.support_attachment_id_11 == armorId
			   || m_userSupportAttachParam.support_attachment_id_12 == armorId
			   || m_userSupportAttachParam.support_attachment_id_13 == armorId
			   || m_userSupportAttachParam.support_attachment_id_14 == armorId
			   || m_userSupportAttachParam.support_attachment_id_15 == armorId
			   || m_userSupportAttachParam.support_attachment_id_16 == armorId
			   || m_userSupportAttachParam.support_attachment_id_17 == armorId
			   || m_userSupportAttachParam.support_attachment_id_18 == armorId
			   || m_userSupportAttachParam.support_attachment_id_19 == armorId
			   || m_userSupportAttachParam.support_attachment_id_20 == armorId
			   || m_userSupportAttachParam.support_attachment_id_21 == armorId
			   || m_userSupportAttachParam.support_attachment_id_22 == armorId
			   || m_userSupportAttachParam.support_attachment_id_23 == armorId
			   || m_userSupportAttachParam.support_attachment_id_24 == armorId
			   || m_userSupportAttachParam.support_attachment_id_25 == armorId
			   || m_userSupportAttachParam.support_attachment_id_26 == armorId
			   || m_userSupportAttachParam.support_attachment_id_27 == armorId
			   || m_userSupportAttachParam.support_attachment_id_28 == armorId
			   || m_userSupportAttachParam.support_attachment_id_29 == armorId
			   || m_userSupportAttachParam.support_attachment_id_30 == armorId )
			{
				return true;
			}
		}
		
		// False when the id is in no hero slot and no support slot.
		return false;
	}

	/// <summary>
	/// ユーザーの使用している防具リストを返します.
	/// </summary>
	/// <returns>ユーザーの使用している防具リストを返します.</returns>
	public List<UserArmorParam> GetUserArmorParamList()
	{
		// Returns the stored list itself, not a copy.
		return this.m_userArmorParamList;
	}
	
	/// <summary>
	/// ユーザーの装備防具パラメータを返します.
	/// </summary>
	/// <returns>ユーザーの使用している防具パラメータを返します.</returns>
	public UserArmorParam GetUserArmorParam( int id )
	{
		// Returns null when no owned armor has the id.
		return this.m_userArmorParamList.Find( x => x.id == id );
	}

	/// <summary>
	/// ユーザーの使用しているアイテムリストを返します.
	/// </summary>
	/// <returns>ユーザーの使用しているアイテムリストを返します.</returns>
	public List<UserItemParam> GetUserItemParamList()
	{
		// Returns the stored list itself, not a copy.
		return this.m_userItemParamList;
	}

	
	/// <summary>
	/// 頭装備を見えなくするかどうかを押したときの挙動です.
	/// </summary>
	private void OnClickIsHeadArmorView()
	{
		// 音のマネージャーを取得です.
		SoundManager sm = GameManager.GetInstance().GetSoundManager();
		// 効果音の生成です.
		sm.GenerateSE( 221 );

		// Only sends the request; the label and model change when the reply reaches ReloadByJson.
		this._RequestChangeHeadArmorHidden();
	}
	
	/// <summary>
	/// 頭装備表示切替のリクエストを送ります.
	/// </summary>
	private void _RequestChangeHeadArmorHidden()
	{
		// ゲームネットワークを取得.
		GameManager gm = GameManager.GetInstance();
		// Builds the head armor visibility request for the selected hero, holding the inverse of
		// its current flag.
		GameNetwork gameNetwork = gm.GetNetwork();
		
		// システムデータ取得.
		GameSystemData systemData = gm.GetGameDataManager().GetSystemData();

		// 装備を取得しておきます.
		CharaMenuDefines.HERO_ELEMENT element = this.GetCurrentElement();

		// 装備中の装備表示を逆にします.
		bool isHeadArmorHidden = !element.isHeadArmorHidden;

		// 送るデータを入れておくフォーム.
		WWWForm rankingForm = new WWWForm();

		// ここでフォームに値を入れていく.
		rankingForm.AddField( "session_id", systemData.GetSessionId() );
		// The session and master version fields are sent the same way as in the initial hero info
		// request.
		rankingForm.AddField( "master_version", systemData.GetMasterVersion() );
		rankingForm.AddField( "user_hero_id", element.userHeroId );
		// The flag goes as the string "1" for hidden and "0" for shown.
		rankingForm.AddField( "is_hidden", ( isHeadArmorHidden == true ) ? "1" : "0" );
		
		// リクエストを送る
		gameNetwork.RequestConnection( "api/user_equipment/change_head_armor_hidden", rankingForm, this.ReloadByJson );
	}

	/// <summary>
	/// 指定したキーに入っている文字列を取得します.
	/// </summary>
	/// <param name="key">キーです.</param>
	/// <returns>指定したキーに入っている文字列を返します.</returns>
	private string GetLabelText( string key )
	{
		// パラメータマネージャーがあるかどうか.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		// Without a parameter manager the text becomes an empty string, so callers never receive
		// null from this path.
		if( pm != null )
		{
			// メッセージを取得して返します.
			return pm.GetMessage( key );
		}

		return string.Empty;
	}

	/// <summary>
	/// メニューが破棄される時のコールバックです.
	/// </summary>
	public override void OnDestroyMenu()
	{
		// 背景のフィルタを非表示にします.
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( false );

		// The 3D model was moved under the main menu header in Initialize, so it is destroyed
		// explicitly here instead of going down with this menu.
		NGUITools.Destroy( m_3dCharaModel );
		
		// The main character is shown again only after the base teardown has run.
		base.OnDestroyMenu();

		// メインメニューのキャラクターモデルを表示します.
		this._SetVisibleMainCharacter( true );
	}

	/// <summary>
	/// 選択中の武器の要素を手に入れます.
	/// </summary>
	public BelongingsElementData GetCurrentWeaponElement( BelongingsElementData oldElement )
	{
		// Builds a weapon entry for the user weapon id in oldElement. When no owned weapon
		// matches, the result is a fresh BelongingsElementData with nothing filled in.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		BelongingsElementData weapon = new BelongingsElementData();

		UserWeaponParam userParam = this.m_userWeaponParamList.Find( x => x.id == oldElement.userWeaponId );

		if( userParam != null )
		{
			WeaponParam param = pm.GetWeaponParam( userParam.weapon_id );

			weapon.category = BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;

			weapon.weaponId = userParam.weapon_id;
			weapon.userWeaponId = userParam.id;
			weapon.skillFrameCount = userParam.skill_frame_num;
			// Four skill slots are filled from action_skill_id_1…4 and their use values.
			weapon.skillInfoArray = new BelongingsMenuDefines.BELONGINGS_SKILL_INFO[ 4 ];
			weapon.skillInfoArray[ 0 ].skillId = userParam.action_skill_id_1;
			weapon.skillInfoArray[ 1 ].skillId = userParam.action_skill_id_2;
			weapon.skillInfoArray[ 2 ].skillId = userParam.action_skill_id_3;
			weapon.skillInfoArray[ 3 ].skillId = userParam.action_skill_id_4;
			weapon.skillInfoArray[ 0 ].skillIdUse = userParam.action_skill_id_1_use;
			weapon.skillInfoArray[ 1 ].skillIdUse = userParam.action_skill_id_2_use;
			weapon.skillInfoArray[ 2 ].skillIdUse = userParam.action_skill_id_3_use;
			weapon.skillInfoArray[ 3 ].skillIdUse = userParam.action_skill_id_4_use;

			for( int i=0; i<weapon.skillInfoArray.Length; i++ )
			{
				// A skill id of 0 marks an empty slot, so no skill parameter is looked up for it.
				if( weapon.skillInfoArray[ i ].skillId != 0 )
				{
					// スキルパラメータを取得してデータを入れます.
					ActionSkillParam skillParam = pm.GetActionSkillParam( weapon.skillInfoArray[ i ].skillId );

					// Name, icon and text are filled only when the skill parameter exists;
					// otherwise the slot keeps only its id.
					if( skillParam != null )
					{
						weapon.skillInfoArray[ i ].name = skillParam.name;
						weapon.skillInfoArray[ i ].iconId = skillParam.icon_id;
						weapon.skillInfoArray[ i ].text = skillParam.text;
					}
				}
			}

			// The weapon type comes from the master weapon parameter of userParam.weapon_id.
			weapon.weapon_type = (WEAPON_TYPE)param.weapon_type;
		}

		return weapon;
	}
	/// <summary>
	/// いろいろ拾えるやつのリストを返します.
	/// </summary>
	/// <returns>いろいろ拾えるやつのリストです.</returns>
	public List<BelongingsElementData> GetItemElementArray()
	{
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		// Builds one entry per owned item, in the order of the user item list.
		List<BelongingsElementData> array = new List<BelongingsElementData>();

		foreach( UserItemParam item in this.m_userItemParamList )
		{
			ItemParam param = pm.GetItemParam( item.item_id );

			BelongingsElementData element = new BelongingsElementData();
			// Each entry is created even when the master item parameter is missing, with only its
			// ids set.
			element.category = BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT;
			element.itemId = item.item_id;
			element.userItemId = item.id;

			if( param != null )
			{
				element.itemCategory = (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)param.item_type;
				element.name = param.name;
				// The master text holds a literal backslash followed by n, which is turned into a
				// real newline, so "a\\nb" shows on two lines.
				element.description = param.text.Replace( "\\n", "\n" );

				element.weapon_type = (WEAPON_TYPE)param.weapon_type;
			}
			
			array.Add( element );
		}

		return array;
	}

	/// <summary>
	/// メインメニューのキャラクターを操作します.
	/// </summary>
	/// <param name="isVisible">表示中かどうかです.</param>
	private void _SetVisibleMainCharacter( bool isVisible )
	{
		// メインメニューが取得できているかどうか.
		MainMenuScene scene = SubMenuBase.GetMainMenu();
		
		// Does nothing when the main menu scene is absent.
		if( scene != null )
		{
			// 表示非表示を切り替えます.
			scene.SetVisibleCharacter( isVisible, true );
		}
	}
	/// <summary>
	/// サブメニューを閉じた後のコールバックです.
	/// </summary>
	public override void OnClosedWindow()
	{
		// 背景のフィルタを表示します.
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( true );

		// The background filter is turned on again before the base handling; _OnClickSupportEquip
		// turns it off when opening the support menu.
		base.OnClosedWindow();
	}

	/// <summary>
	/// ヒーローのアイコンマップを返します.
	/// </summary>
	/// <returns>ヒーローのアイコンマップ.</returns>
	public Dictionary<int, MenuItemWrapper> GetHeroWrapMap()
	{
		// Returns the map itself, keyed by hero_id.
		return this.m_heroIconMap;
	}
	/// <summary>
	/// 武器のアイコンを返します.
	/// </summary>
	/// <returns>武器のアイコン.</returns>
	/// <param name="id">武器のID</param>
	public MenuItemWrapper GetWeaponWrap( int id )
	{
		// Uses the indexer, so an id not in the map throws KeyNotFoundException.
		return this.m_weaponIconMap[ id ];
	}
	/// <summary>
	/// 防具のアイコンを返します.
	/// </summary>
	/// <returns>防具のアイコン.</returns>
	/// <param name="id">防具のID</param>
	public MenuItemWrapper GetArmorWrap( int id )
	{
		// ヒーローの防具だったらnull
		if (this.m_armorIconMap.ContainsKey (id)) {
			// Unlike GetWeaponWrap, this returns null for an id not in the map instead of
			// throwing.
			return this.m_armorIconMap[ id ];
		} else {
			return null;
		}
	}

	/// <summary>
	/// 生成を段階的に行うIEnumeratorです.
	/// </summary>
	/// <returns>コルーチン用列挙子です.</returns>
	private IEnumerator _GenerateObjectRoutine()
	{
		// Each pass finds at most one wrapper with no generated item and generates it, then yields
		// for a frame. The priority is the hero list, then the equip panel's grid, then the weapon
		// map, then the armor map.
		while( true )
		{
			bool isGen = false;

			// キャラの一覧の生成.
			foreach( MenuItemWrapper wrap in this.m_charaList.transform.GetComponentsInChildren<MenuItemWrapper>() )
			{
				// Takes the first ungenerated wrapper in child order and stops the loop, so each
				// frame generates at most one icon.
				if( wrap.itemObj == null )
				{
					wrap.ExecuteGen();
					isGen = true;
					
					// 一応生成が終わった確定時にイベントを登録しておきます.
					CharaListItemComponent comp = wrap.GetComponentInParent<CharaListItemComponent>();
					
					if( comp != null )
					{
						// Event objects are attached again after generation, so the newly created
						// item also gets the list's events.
						comp.SetEventObject();
					}
					
					break;
				}
			}
			
			// 生成している時は1フレーム待つ.
			if( isGen == true )
			{
				// Yields and restarts the search, so the hero list is completed before any equip
				// grid icon is started.
				yield return null;
				continue;
			}

			// 持ち物のリストの生成.
			foreach( Transform child in this.m_contentsEquip.GetBelongingsGrid().GetChildList() )
			{
				MenuItemWrapper wrap = child.GetComponent<MenuItemWrapper>();

				// Grid children with no MenuItemWrapper are skipped.
				if( wrap != null && wrap.itemObj == null )
				{
					wrap.ExecuteGen();
					isGen = true;
					
					break;
				}
			}
			
			// 生成している時は1フレーム待つ.
			if( isGen == true )
			{
				yield return null;
				continue;
			}

			// 武器の生成.
			MenuItemWrapper weaponWrap = this.m_weaponIconMap.Values.ToList().Find( x => x.itemObj == null );

			// Weapon wrappers are handled one per frame, only after the list and the grid have
			// nothing pending.
			if( weaponWrap != null )
			{
				weaponWrap.ExecuteGen();
				
				yield return null;
				continue;
			}
			
			// 防具の生成.
			MenuItemWrapper armorWrap = this.m_armorIconMap.Values.ToList().Find( x => x.itemObj == null );
			
			if( armorWrap != null )
			{
				// Armor wrappers come last, after all weapon wrappers have items.
				armorWrap.ExecuteGen();
				
				yield return null;
				continue;
			}

			// ここまで来ちゃったら全部生成されているということで処理を終わります.
			break;
		}

		// Reached when no wrapper anywhere is pending; MoveNext on the finished generator returns
		// false from then on.
		yield break;
	}

	/// <summary>
	/// スクロールビューの取得を行います.
	/// </summary>
	/// <returns>スクロールビューを返します.</returns>
	public UIScrollView GetScrollView()
	{
		// Only returned to callers; this class reads no state from it.
		return this.m_scroll;
	}

	/// <summary>
	/// デフォルトを除いているエピソードがあるかどうかを返します.
	/// </summary>
	/// <returns>エピソードが存在しているかどうか.</returns>
	public bool IsHaveStory()
	{
		// Reads the master story list for the selected hero's master id and checks it against the
		// user's owned stories.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		// エピソードのオブジェクトが存在しているかどうかを判定しておきます.
		List<HeroStoryParam> storyDtataArray = pm.GetHeroStoryParamListByHeroId( this.GetCurrentElement().heroId );
		// ソートしておいて.
		storyDtataArray.Sort( ( HeroStoryParam a, HeroStoryParam b ) => {
			// Sorts by hero_index in ascending order (a difference of 3 − 5 = −2 puts index 3
			// first); the result does not depend on this order.
			return a.hero_index - b.hero_index;
		} );

		// こいつのIDが持っているかどうか判定しておきます.
		List<UserHeroStoryParam> userStoryList = this.GetUserHeroStoryList();

		// リストにエピソードIDがあるかどうか判定します.
		for( int i=0; i<storyDtataArray.Count; i++ )
		{
			// IDを取得しておきます.
			HeroStoryParam storyParam = storyDtataArray[ i ];

			// ここにあったら有効です.
			UserHeroStoryParam userParam = userStoryList.Find ( ( param ) => {
				return param.story_id == storyParam.id;
			} );

			// 一つでも有効だったら有効状態です.
			if( userParam != null )
			{
				// Returns true as soon as any story for this hero is owned; an empty master list
				// gives false.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// サポート装備を描画します.
	/// </summary>
	public void _OnClickSupportEquip()
	{
		// メインメニューの背景のフィルタを非表示にして.
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( false );

		// 音のマネージャーを取得です.
		SoundManager sm = GameManager.GetInstance().GetSoundManager();
		// 効果音の生成です.
		sm.GenerateSE( 221 );

		// サポート装備をします.
		SupportEquipMenuComponent com = SupportEquipMenuComponent.Show();
		// The opened support menu gets this component so it can work with the equipment data held
		// here.
		com.Initialize( this );
	}

	/// <summary>
	/// 頭防具表示非表示を更新を行います.
	/// </summary>
	private void _ReloadIsHeadAromorLabel()
	{
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		// The label follows the selected element's flag, so it has to be reloaded after each
		// selection change and after each server reply.
		if (GetCurrentElement().isHeadArmorHidden == true) {
			m_isHeadArmorLabel.text = pm.GetMessage( "IDC_TEXT_0000248" );
		} else {
			m_isHeadArmorLabel.text = pm.GetMessage( "IDC_TEXT_0001104" );
		}
	}
}
