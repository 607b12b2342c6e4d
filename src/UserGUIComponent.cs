/*
 * Drives the battle HUD for one user. Awake hides its windows. Initialize subscribes to battle,
 * hero and surprise-roulette events, wires the ultimate, auto-play, camera and option buttons, and
 * records the three hero icon slots. Each turn, OnCharaBeginTurn rebuilds the behaviour button row
 * for the acting character and decides whether this user sees it. Button taps go through
 * _SelectBehaviour, which moves m_battleUiState between selection states; a repeated tap or a
 * repeated map position goes to _FixBehaviour, which requests the move, skill or item. Update
 * redraws hero gauges and condition icons every frame and sends finished states back to behaviour
 * selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ユーザーインターフェース管理コンポーネント
/// シーン内のユーザーインターフェースを管理するコンポーネント
/// </summary>
public class UserGUIComponent : BaseMonoBehaviour
{
    // ゲームウィンドウカメラ
    [SerializeField]
    private Camera m_camera;

    // スキルウィンドウオブジェクト
    [SerializeField]
    protected GameObject m_skillWindowObj;

    // スキル名ラベル
    [SerializeField]
    protected UILabel m_lblSkillName;

    // スキル説明ラベル
    [SerializeField]
    protected UILabel m_lblSkillText;

    // スキル属性ラベル
    [SerializeField]
    protected UILabel m_lblSkillType;

    //  オプションボタン
    [SerializeField]
    protected GameObject m_btnOption;

    // ボタン配置グリッド
    [SerializeField]
    private UIGrid m_gridBehaviourButtons;

    // 操作中キャラクター状態ビュー
    [SerializeField]
    protected DungeonActiveCharaView m_activeCharaView;

    // オートプレイトグル
    [SerializeField]
    protected GameObject m_toggleAuto;

    // サプライズウィンドウ
    [SerializeField]
    private GameObject m_surpriseWindow;

    // サプライズウィンドウタイトル
    [SerializeField]
    private GameObject m_lblSurpriseTitle;

    // サプライズウィンドウ説明文
    [SerializeField]
    private GameObject m_lblSurpriseDescription;

    // サプライズトリガーメッセージ
    [SerializeField]
    private GameObject m_lblSurpriseTriggerMessage;

    // サプライズトリガーカウント
    [SerializeField]
    private GameObject m_lblSurpriseTriggerCount;

    // サプライズ表示アイコン
    [SerializeField]
    private UISprite m_surpriseIcon;

    // 奥義アイコン
    [SerializeField]
    private GameObject m_ultimateSkil;

    // 奥義アイコンボタン
    [SerializeField]
    private UltimateButton m_btnUltimate;

    // 奥義アイコンゲージ
    [SerializeField]
    private UISlider m_ultimateGuage;

    // 死亡キャラ切り替えウィンドウオブジェクト
    [SerializeField]
    protected GameObject m_endConditionWindow;

    // 選択中の死亡キャラ種別
    private CharacterDefine.HERO_TYPE m_selectDeadHeroType;

    // 行動ボタン選択状態情報
    protected BattleUIDefine.BEHAVIOUR_TYPE m_selectBehaviourType;

    // ヒーロー情報
    private HERO_INFO[] m_heroInfoList = new HERO_INFO[3];

    // 行動ボタン情報
    protected struct SELECT_BEHAVIOUR_INFO
    {
        /// <summary>
        /// Texture taken from the button's children when the button is created.
        /// _CreateBehaviourButton and _CreateSkillButton each append one entry per button they
        /// build.
        /// </summary>
        public UITexture texture;
        public BattleUIDefine.BEHAVIOUR_TYPE behaviourType;
    }

    // ヒーロー情報
    private struct HERO_INFO
    {
        /// <summary>
        /// One slot per hero icon: index 0 is the main hero, 1 and 2 are the buddies. HERO_INFO is
        /// a struct, so reading m_heroInfoList[index] gives a copy. condInfoList is a List
        /// reference, though, so icons added through a copy still land in the array entry's list.
        /// </summary>
        public CharacterDefine.HERO_TYPE heroType;
        public UITexture faceTexture;
        public UILabel levelLabel;
        public UILabel nameLabel;
        public UITexture hpGuageTexture;
        /// <summary>
        /// Width of the HP gauge as laid out in the scene, read once in Initialize.
        /// UpdateBattleMenu always scales from this value, so a full HP bar returns to exactly this
        /// width.
        /// </summary>
        public float initHpGuageWidth;
        public UITexture spGuageTexture;
        public float initSpGuageWidth;
        /// <summary>
        /// Object named Condition under the hero icon. Icons made by _AddCondition are parented
        /// here, and UpdateBattleMenu positions them.
        /// </summary>
        public GameObject parrentCondition;
        public ButtonHandler btnHandle;
        /// <summary>
        /// Active condition icons for this hero. The list stays null in slots that Initialize
        /// skips, and UpdateBattleMenu then skips condition handling for those slots.
        /// </summary>
        public List<CONDITION_INFO> condInfoList;

        /// <summary>
        /// Copies each argument into the matching field. Initialize fills slots by assigning fields
        /// on new HERO_INFO() instead.
        /// </summary>
        public HERO_INFO(
            CharacterDefine.HERO_TYPE heroType, 
            UITexture faceTexture, 
            UILabel levelLabel,
            UILabel nameLabel,
            UITexture hpGuageTexture,
            float initHpGuageWidth,
            UITexture spGuageTexture,
            float initSpGuageWidth,
            GameObject parrentCondition,
            ButtonHandler btnHandle,
            List<CONDITION_INFO> condInfoList)
        {
            this.heroType = heroType;
            this.faceTexture = faceTexture;
            this.levelLabel = levelLabel;
            this.nameLabel = nameLabel;
            this.hpGuageTexture = hpGuageTexture;
            this.initHpGuageWidth = initHpGuageWidth;
            this.spGuageTexture = spGuageTexture;
            this.initSpGuageWidth = initSpGuageWidth;
            this.parrentCondition = parrentCondition;
            this.btnHandle = btnHandle;
            this.condInfoList = condInfoList;
        }
    }

    // 死亡ヒーロー情報
    private struct DEAD_HERO_INFO
    {
        public GameObject heroIconBtn;
        public UITexture iconBtnTexture;
        public CharacterDefine.HERO_TYPE heroType;
        public ButtonHandler btnHandle;

        public DEAD_HERO_INFO(
            GameObject heroIconBtn, 
            UITexture iconBtnTexture,  
            CharacterDefine.HERO_TYPE heroType,
            ButtonHandler btnHandle)
        {
            this.heroIconBtn = heroIconBtn;
            this.iconBtnTexture = iconBtnTexture;
            this.heroType = heroType;
            this.btnHandle = btnHandle;
        }
    }

    // 状態異常アイコン情報
    private struct CONDITION_INFO
    {
        /// <summary>
        /// Pairs a condition type with the icon object instantiated for it. UpdateBattleMenu
        /// matches on type to decide whether an icon must be added or destroyed.
        /// </summary>
        public ConditionDefine.CONDITION_TYPE type;
        public GameObject conditionObj;
    }

    // メニュー表示情報
    protected struct SELECT_MENU_INFO
    {
        /// <summary>
        /// Object whose menu entry this is. Initialize adds a single entry that points at the
        /// behaviour button grid.
        /// </summary>
        public GameObject parrent;
        /// <summary>
        /// UI states in which the parent counts as enabled. Update compares each of them with
        /// m_battleUiState while the main hero is alive.
        /// </summary>
        public List<BattleUIDefine.BATTLE_UI_STATE> stateList;
    }

    // 行動ボタン情報リスト
    protected List<SELECT_MENU_INFO> m_menuInfoList = new List<SELECT_MENU_INFO>();

    // プレイヤーインデックス
    protected CharacterDefine.PLAYER_TYPE m_playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;

    //バトル中のUI状態
    protected BattleUIDefine.BATTLE_UI_STATE m_battleUiState = DEFAULT_BATTLE_UI_STATE;

    // 直前のバトル中のUI状態
    private BattleUIDefine.BATTLE_UI_STATE m_lastBattleUiState;

    // 行動ボタンリスト
    protected List<SELECT_BEHAVIOUR_INFO> m_selectBehaviourList = new List<SELECT_BEHAVIOUR_INFO>();

    /// <summary>
    /// Set in OnBeginTurn from the next character; OnCharaBeginTurn runs before it and reads the
    /// previous one's.
    /// </summary>
    protected CharacterDefine.PLAYER_TYPE m_currentPlayer;
    /// <summary>
    /// Origin player of the character whose turn began, stored in OnBeginTurn alongside
    /// m_currentPlayer.
    /// </summary>
    protected CharacterDefine.PLAYER_TYPE m_currentOriginPlayer;
    /// <summary>
    /// Hero type stored in OnBeginTurn. Both branches of the visibility check in OnCharaBeginTurn
    /// compare against it.
    /// </summary>
    protected CharacterDefine.HERO_TYPE m_currentHeroType;

    /// <summary>
    /// Starting value of m_battleUiState. _UpdateBehaviourMenu treats NONE like ACTION and calls
    /// BeginState, so the first Update moves the UI into behaviour selection.
    /// </summary>
    private static readonly BattleUIDefine.BATTLE_UI_STATE DEFAULT_BATTLE_UI_STATE = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_NONE;

    #region シーン遷移処理

    /// <summary>
    /// Hides the surprise, ultimate, end-condition and skill windows and empties the button grid,
    /// so nothing shows before Initialize and the first turn. SetVisibleUI(false) then hides the
    /// root panel, the button effects and the tarot display.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        GameObjectUtility.SetActive(m_surpriseWindow, false);
        GameObjectUtility.SetActive(m_ultimateSkil, false);
        GameObjectUtility.SetActive(m_endConditionWindow, false);
        // スキルウィンドウオブジェクト
        GameObjectUtility.SetActive(m_skillWindowObj, false);
        
        // The gauge starts empty; _BuildBehaviourButtons later sets it from the acting character's
        // SP.
        m_ultimateGuage.value = 0.0f;

        m_gridBehaviourButtons.Clear();

        // 挙動ボタンを非表示にします
        SetVisibleUI(false);
    }

    /// <summary>
    /// Removes the event-manager subscriptions that Initialize made, so the manager stops calling
    /// into this destroyed component. It then requests release of the common and surprise icon
    /// atlases and clears every serialized reference and list.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        EventManager manager = GameManager.GetInstance().GetEventManager();
        manager.onTarotSelect.Remove(this._OnTarotSelect);
        manager.onTarotPick.Remove(this._OnTarotPick);

        manager.onBeginTurn.Remove(this.OnBeginTurn);
        manager.onCharaBeginTurn.Remove(OnCharaBeginTurn);
        manager.onPostBeginTurn.Remove(OnBeginYourTurn);
        manager.onCharaBeginAction.Remove(this._OnCharaBeginAction);
        manager.onOccurredCondition.Remove(this._OnOccurredCondition);
        manager.onPostPlayerTurnStart.Remove(this._OnPostPlayerTurnStart);
        manager.onPlayerTurnStart.Remove(this._OnPlayerTurnStart);
        manager.onGameOver.Remove(this._OnGameOver);
        manager.onGameSet.Remove(this._OnGameSet);
        manager.onStageClear.Remove(this._OnStageClear);
        manager.onPostBattleStart.Remove(this._OnBattleStart);
        manager.onCharaStart.Remove(this._OnCharaStart);
        manager.onPlayStory.Remove(this._OnPlayStory);
        manager.onMultiKill.Remove(this._OnMultiKill);
        manager.onPostMultiKill.Remove(this._OnPostMultiKill);

        MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON.GetVariable());
        MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SURPRISE.GetVariable());

        m_btnUltimate = null;
        m_camera             = null;
        m_skillWindowObj     = null;
        m_lblSkillName       = null;
        m_lblSkillText       = null;
        m_lblSkillType       = null;
        m_btnOption          = null;
        m_gridBehaviourButtons  = null;
        m_activeCharaView    = null;
        m_toggleAuto         = null;
        m_surpriseWindow     = null;
        m_lblSurpriseTitle   = null;
        m_lblSurpriseDescription    = null;
        m_lblSurpriseTriggerMessage = null;
        m_lblSurpriseTriggerCount   = null;
        m_surpriseIcon              = null;
        m_ultimateSkil           = null;
        m_ultimateGuage             = null;
        m_endConditionWindow = null;
        m_heroInfoList       = null;
        m_menuInfoList       = null;
        m_selectBehaviourList = null;
    }

    /// <summary>
    /// Must run once the battle characters and the active map exist, because it reads the main
    /// hero, every hero and the map's surprise controller. It subscribes to events, wires the
    /// buttons, fills the three hero slots and calls Refresh last. The closures it registers
    /// capture chrManager and activeMap as they are during this call.
    /// </summary>
    public virtual void Initialize()
    {
        // マネージャー取得
        CharacterManager chrManager             = GameManager.GetInstance().GetCharacterManager();
        GameDataManager gameDataMgr             = GameManager.GetInstance().GetGameDataManager();
        GameBattleData gdBattleData             = gameDataMgr.GetBattleData();
        DungeonMapCtrl activeMap                = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        // player and the SP skill below are resolved with whatever m_playerType holds on entry.
        // The login player type is stored in m_playerType only after the event and button wiring
        // further down.
        HeroCtrl player = GameManager.GetInstance().GetCharacterManager().GetDeadOrAliveHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        EventManager manager = GameManager.GetInstance().GetEventManager();
        manager.onTarotSelect.Add(this._OnTarotSelect);
        manager.onTarotPick.Add(this._OnTarotPick);

        manager.onBeginTurn.Add(this.OnBeginTurn);
        manager.onAddTurn.Add(this.OnAddTurn);
        manager.onCharaBeginTurn.Add(OnCharaBeginTurn);
        manager.onPostBeginTurn.Add(OnBeginYourTurn);
        manager.onCharaBeginAction.Add(this._OnCharaBeginAction);
        manager.onOccurredCondition.Add(this._OnOccurredCondition);
        manager.onPostPlayerTurnStart.Add(this._OnPostPlayerTurnStart);
        manager.onPlayerTurnStart.Add(this._OnPlayerTurnStart);
        manager.onGameOver.Add(this._OnGameOver);
        manager.onGameSet.Add(this._OnGameSet);
        manager.onStageClear.Add(this._OnStageClear);
        manager.onPostBattleStart.Add(this._OnBattleStart);
        manager.onCharaStart.Add(this._OnCharaStart);
        manager.onPlayStory.Add(this._OnPlayStory);
        manager.onMultiKill.Add(this._OnMultiKill);
        manager.onPostMultiKill.Add(this._OnPostMultiKill);

        // 必ず上3つの処理より後に
        ActionSkillParam ultimateSkillParam = (player != null) ? player.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP) : null;
        m_btnUltimate.SetClickAction(_SelectSkillSp);
        // A long tap fills the shared skill window with the skill name, text and effect-type text.
        // Update hides the window on the first frame with no touch, so it stays up only while the
        // finger is held down.
        m_btnUltimate.SetLongTapAction(() =>
        {
            if (ultimateSkillParam == null)
            {
                return;
            }
            m_lblSkillName.text = ultimateSkillParam.name;
            m_lblSkillText.text = ultimateSkillParam.text;
            m_lblSkillType.text = ((CharacterDefine.SKILL_EFFECT_TYPE)ultimateSkillParam.type).GetText();
            GameObjectUtility.SetActive(m_skillWindowObj, true);
        });
        // The release action is empty; Update's touch check is what closes the skill window.
        m_btnUltimate.SetReleaseLongTapAction(() =>
        {
        });

        // 全ヒーローのイベント登録
        List<CharacterCtrl> allHeroList = chrManager.GetAllHeroList();
        // Each hero whose state controller is a HeroStateCtrl reports the end of its actions to
        // OnHeroActionEnd, an empty virtual hook here. Heroes with any other state controller are
        // skipped.
        foreach (CharacterCtrl charaCtrl in allHeroList)
        {
            CharacterActionCtrl actionCtrl = charaCtrl.GetActionCtrl();
            ChrStateCtrl stateCtrl = actionCtrl.GetStateCtrl();
            HeroStateCtrl heroStateCtrl = stateCtrl as HeroStateCtrl;
            if (heroStateCtrl == null)
            {
                continue;
            }

            heroStateCtrl.onEndAction.Add(OnHeroActionEnd);
        }

        // サプライズイベント登録
        SurpriseRouletteCtrl surpriseCtrl = activeMap.GetSurpriseRouletteCtrl();
        // Surprise roulette wiring: _OnFixSurprise opens the window, _OnUpdateSurpriseTurn
        // animates the countdown and _OnEffectSurprise closes the window.
        surpriseCtrl.onFixSurprise.Add(this._OnFixSurprise);
        surpriseCtrl.onEffectedSurprise.Add(this._OnEffectSurprise);
        surpriseCtrl.onUpdateSurpriseTurn.Add(this._OnUpdateSurpriseTurn);

        CharacterDefine.PLAYER_TYPE loginPlayerType = gdBattleData.GetPlayerType();

        // プレイヤーのタイプを格納
        m_playerType = loginPlayerType;

        // Auto-play toggle. It acts only when the new toggle value differs from the hero's
        // autoplay flag, so setting the same value again only plays the sound. Before switching,
        // it clears the manipulator's and this component's selection and stops map flashing, so no
        // half-made choice carries over into autoplay.
        UIUtilities.UIUtility.SetToggleActionInChildren(m_toggleAuto, (isChecked) =>
        {
            SoundManager.GetInstance().GenerateSE(221);

            HeroCtrl hero = chrManager.GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
            if (hero == null)
            {
                return;
            }
            
            ChrActionProperties prop = hero.GetActionProperties();
            if (isChecked != prop.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY))
            {
                CharacterOperator oper = hero.GetOperator();
                ChrUIManipurator manipurator = oper.GetManipurator() as ChrUIManipurator;
                if (manipurator != null)
                {
                    manipurator.ClearSelect();
                }
                _ClearSelect();

                activeMap.StopPointFlashing();
                hero.ToggleAutoPlay(isChecked);
                LogWindow.Close();
            }
        });

        // カメラBtn
        GameObject obj = base.gameObject.FindDeep("camera_1");
        if (obj != null)
        {
            ButtonHandler handle = obj.GetComponent<ButtonHandler>();
            handle.SetClickAction(_Camera1Btn);
            _Camera1Btn();
        }

        GameObject obj2 = base.gameObject.FindDeep("camera_2");
        if (obj2 != null)
        {
            ButtonHandler handle = obj2.GetComponent<ButtonHandler>();
            handle.SetClickAction(_Camera2Btn);
        }

        // 前衛 / 後衛メニュー構築
        {
            // The only menu entry is the button grid, which is enabled while a behaviour is being
            // chosen.
            SELECT_MENU_INFO info = new SELECT_MENU_INFO();
            info.parrent = m_gridBehaviourButtons.gameObject;
            info.stateList = new List<BattleUIDefine.BATTLE_UI_STATE>();
            info.stateList.Add(BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR);
            
            m_menuInfoList.Add(info);
        }

        // ヒーロー情報構築
        int count = 0;
        // Fills slots 0 to 2 from the icon objects HeroIcon_1 to HeroIcon_3. A slot keeps its
        // default value, with null textures and a null condition list, when its icon object is
        // missing or there is no main hero.
        for (int index = 0; index < 3; ++index)
        {
            string name = string.Empty;
            CharacterDefine.HERO_TYPE heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_NONE;

            switch (index)
            {
            case 0:
                name = "HeroIcon_1";
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
                break;
            case 1:
                name = "HeroIcon_2";
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1;
                break;
            case 2:
                name = "HeroIcon_3";
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2;
                break;
            }

            GameObject heroIconBtn = base.gameObject.FindDeep(name);
            if (heroIconBtn == null)
            {
                continue;
            }

            HERO_INFO tInfo = new HERO_INFO();
            tInfo.heroType = heroType;
            loginPlayerType = (loginPlayerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1) ? CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2 : loginPlayerType;

            if (player == null)
            {
                continue;
            }

            ++count;

            tInfo.faceTexture = heroIconBtn.GetComponent<UITexture>();
            GameObject   levelWindow = heroIconBtn.FindDeep("LevelNum");
            tInfo.levelLabel = levelWindow.GetComponent<UILabel>();
            tInfo.levelLabel.text = "1";
            GameObject nameLabelObj = heroIconBtn.FindDeep("HeroName");
            tInfo.nameLabel = nameLabelObj.GetComponent<UILabel>();
            // The name comes from the hero in this slot's role for the main hero's player. When
            // that role has no hero, the label is set to an empty string.
            HeroCtrl slotHero = chrManager.GetDeadOrAliveHero(player.GetPlayerType(), heroType);
            tInfo.nameLabel.text = (slotHero != null) ? slotHero.GetName() : string.Empty;
            GameObject hpGuageObj = heroIconBtn.FindDeep("HpGauge");
            tInfo.hpGuageTexture = hpGuageObj.GetComponent<UITexture>();
            tInfo.initHpGuageWidth = tInfo.hpGuageTexture.width;
            GameObject spGuageObj = heroIconBtn.FindDeep("SpGauge");
            tInfo.spGuageTexture = spGuageObj.GetComponent<UITexture>();
            tInfo.initSpGuageWidth = tInfo.spGuageTexture.width;

            tInfo.condInfoList = new List<CONDITION_INFO>();
            tInfo.parrentCondition = heroIconBtn.FindDeep("Condition");
            
            // Each slot is stored at its fixed index, so array positions always match the hero
            // roles even when earlier slots were skipped.
            m_heroInfoList[index] = tInfo;
        }

        // OPTIONボタン
        UIUtilities.UIUtility.SetButtonActionInChildren(m_btnOption, OnClickOptionButton);
        // Refresh is an empty virtual hook here. It runs last, so an override sees the slots and
        // menus already built.
        Refresh();
    }

    /// <summary>
    /// The base option handler only plays two sound effects; subclasses may override it.
    /// </summary>
    protected virtual void OnClickOptionButton()
    {
        SoundManager.GetInstance().GenerateSE(221);
        SoundManager.GetInstance().GenerateSE(222);
    }
    #endregion

    // ボタンを構築します
    protected void _BuildBehaviourButtons(CharacterCtrl chara)
    {
        // Rebuilds the row for the acting character each turn. The grid is cleared, then three
        // skill buttons and three behaviour buttons are created in display order. Every button
        // starts disabled until SetEnabledButtons turns it on.
        m_gridBehaviourButtons.Clear();
        // 通常攻撃
        _CreateSkillButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK, _SelectNormalAttack, CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);
        // スキル1
        _CreateSkillButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1, _SelectSkill1, CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
        // スキル2
        _CreateSkillButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2, _SelectSkill2, CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);

        // 移動
        _CreateBehaviourButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE, _SelectMove);
        // 仲魔指示
        _CreateBehaviourButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION, _SelectBudyInstruction);
        // 待機
        _CreateBehaviourButton(chara, BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT, _SelectWait);

        // The ultimate long tap now shows this character's SP skill, replacing the one set in
        // Initialize.
        ActionSkillParam ultimateSkillParam = chara.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP);
        m_btnUltimate.SetLongTapAction(() =>
        {
            if (ultimateSkillParam == null)
            {
                return;
            }
            m_lblSkillName.text = ultimateSkillParam.name;
            m_lblSkillText.text = ultimateSkillParam.text;
            m_lblSkillType.text = ((CharacterDefine.SKILL_EFFECT_TYPE)ultimateSkillParam.type).GetText();
            GameObjectUtility.SetActive(m_skillWindowObj, true);
        });

        // Non-enemies show the ultimate button and gauge. The button is marked ready at 100 SP or
        // more, and the gauge shows SP / 100. For example, 50 SP gives a gauge of 0.5 and a button
        // that is not ready, while 100 SP gives 1.0 and a ready button. Enemies hide both, and
        // both are reset.
        if (!(chara is EnemyCtrl))
        {
            (m_btnUltimate as Component).gameObject.SetActive(true);
            (m_ultimateGuage as Component).gameObject.SetActive(true);
            ChrStatus     status = chara.GetStatus();
            m_btnUltimate.SetUltimate(status.GetSpValue() >= 100);
            m_ultimateGuage.value = (float)status.GetSpValue() / 100.0f;
        }
        else
        {
            (m_btnUltimate as Component).gameObject.SetActive(false);
            (m_ultimateGuage as Component).gameObject.SetActive(false);
            m_btnUltimate.SetUltimate(false);
            m_ultimateGuage.value = 0.0f;
        }

        // Reposition lays out the new children now. repositionNow asks the grid to lay them out
        // again on its next update.
        m_gridBehaviourButtons.Reposition();
        m_gridBehaviourButtons.repositionNow = true;
    }

    // 行動ボタン情報を作成します
    private DungeonBehavourButton _CreateBehaviourButton(CharacterCtrl chara, BattleUIDefine.BEHAVIOUR_TYPE behaviourType, Action clickAction)
    {
        // Creates a non-skill button of the given type, binds its click and records it in
        // m_selectBehaviourList. It then parents the button to the grid and resets its local scale
        // to one, so the prefab's own scale does not carry over.
        DungeonBehavourButton btn = DungeonBehavourButton.CreateInstance(behaviourType) as DungeonBehavourButton;

        btn.SetClickAction(clickAction);
        btn.SetEnabled(false);

        SELECT_BEHAVIOUR_INFO info = new SELECT_BEHAVIOUR_INFO();
        info.behaviourType = behaviourType;
        info.texture = (btn as Component).GetComponentInChildren<UITexture>();

        m_selectBehaviourList.Add(info);

        (btn as Component).transform.parent = m_gridBehaviourButtons.transform;
        (btn as Component).transform.localScale = Vector3.one;

        return btn;
    }
    
    // スキルボタンを作成します
    private void _CreateSkillButton(CharacterCtrl chara, BattleUIDefine.BEHAVIOUR_TYPE behaviourType, Action clickAction, CharacterDefine.SKILL_TYPE skillType)
    {
        // The skill parameters are null for an empty skill slot. The button then holds a null
        // actionSkill, its long tap does nothing, and SetEnabledButtons leaves it disabled.
        ActionSkillParam param = chara.GetSkillParam(skillType);
        DungeonBehavourButton btn = DungeonBehavourButton.CreateInstance(behaviourType, skillType, param) as DungeonBehavourButton;
        btn.SetClickAction(clickAction);
        btn.SetLongTapAction(() =>
        {
            if (btn.actionSkill == null)
            {
                return;
            }
            m_lblSkillName.text = btn.actionSkill.name;
            m_lblSkillText.text = btn.actionSkill.text;
            m_lblSkillType.text = ((CharacterDefine.SKILL_EFFECT_TYPE)btn.actionSkill.type).GetText();
            GameObjectUtility.SetActive(m_skillWindowObj, true);
        });
        btn.SetReleaseLongTapAction(() =>
        {
        });

        btn.SetEnabled(false);

        SELECT_BEHAVIOUR_INFO info = new SELECT_BEHAVIOUR_INFO();
        info.behaviourType = behaviourType;
        info.texture = (btn as Component).GetComponentInChildren<UITexture>();

        m_selectBehaviourList.Add(info);
        
        (btn as Component).transform.parent = m_gridBehaviourButtons.transform;
        (btn as Component).transform.localScale = Vector3.one;
    }
    
    #region フレーム処理
    public override void Update()
    {
        // Runs every frame. It hides the skill window once no touch is down, walks the menu
        // entries, redraws hero gauges and icons through UpdateBattleMenu, and then advances the
        // state machine in _UpdateBehaviourMenu.
        base.Update();

        SceneManager            sceneManager    = GameManager.GetInstance().GetSceneManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        HeroCtrl hero = chrManager.GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);

        TouchType touch = FsInput.GetTouch(0);
        if(touch == TouchType.None)
        {
            GameObjectUtility.SetActive(m_skillWindowObj, false);
        }
        
        foreach (SELECT_MENU_INFO info in m_menuInfoList)
        {
            bool isEnable = false;

            foreach (BattleUIDefine.BATTLE_UI_STATE state in info.stateList)
            {
                if (state == m_battleUiState && hero != null && !hero.IsDead())
                {
                    isEnable = true;
                }
            }
        }

        UpdateBattleMenu();
        _UpdateBehaviourMenu();
    }

    public void ResetSelectButton()
    {
        // Deselects every behaviour button in the grid; children without a DungeonBehavourButton
        // are skipped.
        foreach (Transform trans in m_gridBehaviourButtons.GetChildList())
        {
            DungeonBehavourButton button = trans.GetComponentInChildren<DungeonBehavourButton>();
            if (button != null)
            {
                button.Deselect();
            }
        }
    }

    private void _OnTarotSelect()
    {
        // Tarot selection shows a basic log message taken from the parameter table; _OnTarotPick
        // closes it again.
        string msg = GameManager.GetInstance().GetParamManager().GetMessage("IDC_TEXT_0001016");
        LogWindow.Show(msg, LogWindow.MODE.BASIC);
    }

    private void _OnTarotPick()
    {
        LogWindow.Close();
    }

    /// <summary>
    /// リフレッシュ
    /// </summary>
    public virtual void Refresh()
    {

    }

    // 挙動ボタン状態を更新
    private void _UpdateBehaviourMenu()
    {
        // One state-machine step, run every frame. NONE and ACTION return to behaviour selection
        // through BeginState, so a confirmed action leaves ACTION on the next frame. The item and
        // skill states switch to their dead-hero target states when the manipulator's current
        // skill targets a dead friend.
        HeroCtrl hero = GameManager.GetInstance().GetCharacterManager().GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);

        // バトルメニューステートを更新
        if (m_lastBattleUiState != m_battleUiState)
        {
            m_lastBattleUiState = m_battleUiState;
        }

        switch (m_battleUiState)
        {
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_NONE:
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION:
            BeginState();
            break;

        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR:
            break;

        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ITEM_SELECT:
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM:
            if (hero != null)
            {
                // While an item state lasts, every frame clears all button highlights.
                ResetSelectButton();

                // 使用アイテム計算
                CharacterOperator chraOpe = hero.GetOperator();
                ChrUIManipurator chrManip = chraOpe.GetManipurator() as ChrUIManipurator;
                // ITEM_SELECT and USE_ITEM both lead to ITEM_DEAD_HERO_SELECT, which _FixBehaviour
                // resolves with RequestUseItem.
                if (chrManip != null && chrManip.GetSkillTargetType() == CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_DEAD_FRIEND)
                {
                    m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ITEM_DEAD_HERO_SELECT;
                }
            }
            break;

        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL:
            if (hero != null)
            {
                // 使用アイテム計算
                CharacterOperator chraOpe = hero.GetOperator();
                ChrUIManipurator chrManip = chraOpe.GetManipurator() as ChrUIManipurator;
                if (chrManip != null && chrManip.GetSkillTargetType() == CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_DEAD_FRIEND)
                {
                    // The skill path uses DEAD_HERO_SELECT instead, which _FixBehaviour resolves
                    // with RequestSkill.
                    m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_DEAD_HERO_SELECT;
                }
            }
            break;
        
        default:
            break;
        }
    }

    // バトル画面の表示状態を更新
    protected virtual void UpdateBattleMenu()
    {
        // Redraws all three hero slots every frame from the live characters. Slot indexes map to
        // hero roles in the same way as in Initialize.
        GameDataManager gdDataMgr = GameManager.GetInstance().GetGameDataManager();
        GameBattleData  gdBattle  = gdDataMgr.GetBattleData();
        CharacterManager    chrManager  = GameManager.GetInstance().GetCharacterManager();

        // ヒーロー表示を更新
        for (int index = 0; index < 3; ++index)
        {
            HERO_INFO info = m_heroInfoList[index];

            CharacterDefine.HERO_TYPE heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_NONE;
            switch (index)
            {
            case 0:      heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER; break;
            case 1:      heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1; break;
            case 2:      heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2; break;
            }

            // Heroes are looked up for PLAYER_2 when the login player is PLAYER_1, and for the
            // login player otherwise.
            CharacterDefine.PLAYER_TYPE playerType = gdBattle.GetPlayerType();
            playerType = (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1) ? CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2 : playerType;

            HeroCtrl chara = chrManager.GetHero(playerType, heroType);

            // A missing character gives a rate of 0, and its gauge is left untouched. Example: an
            // initial width of 200 with 30 of 120 HP gives a rate of 0.25, a width of 50 and a UV
            // rect 0.25 wide, so the texture is cropped rather than squashed. At 0 HP the width
            // becomes 0, and the UV rect keeps its last value.
            float hpRate = 1.0f;
            if (chara != null)
            {
                ChrStatus charaStat = chara.GetStatus();
                hpRate = (float)charaStat.GetHpValue() / (float)charaStat.GetMaxHpValue();
            }
            else
            {
                hpRate = 0.0f;
            }

            // HPゲージ表示更新
            if (chara != null &&
                null != info.hpGuageTexture)
            {
                if (hpRate > 0.0f)
                {
                    info.hpGuageTexture.width = Mathf.RoundToInt(info.initHpGuageWidth * hpRate);
                    info.hpGuageTexture.uvRect = new Rect(0.0f, 0.0f, hpRate, 1.0f);
                }
                else
                {
                    info.hpGuageTexture.width = 0;
                }
            }

            // 状態異常アイコン更新
            if (chara != null)
            {
                ChrConditionCtrl ccCtrl = chara.GetActionCtrl().GetConditionCtrl();

                // Walks every index from 0 up to the number of CONDITION_TYPE names and casts it
                // to the enum, so the enum values must run 0 to n-1. For each condition, it adds
                // an icon when the condition is on and none exists, and removes icons when the
                // condition is off but an icon exists.
                for (int cond = 0; cond < Enum.GetNames(typeof(ConditionDefine.CONDITION_TYPE)).Length; cond++)
                {
                    bool isSame = false;

                    if(info.condInfoList == null)
                    {
                        continue;
                    }

                    foreach (CONDITION_INFO condition in info.condInfoList)
                    {
                        if ((int)condition.type == cond)
                        {
                            isSame = true;
                        }
                    }

                    if (ccCtrl.IsCondition((ConditionDefine.CONDITION_TYPE)cond) && !isSame)
                    {
                        // info is a copy of the slot, but _AddCondition appends to the same List
                        // instance the array entry holds, so the new icon is kept.
                        _AddCondition((ConditionDefine.CONDITION_TYPE)cond, ref info, ccCtrl.GetConditionIconFileName((ConditionDefine.CONDITION_TYPE)cond));
                    }
                    else if (!ccCtrl.IsCondition((ConditionDefine.CONDITION_TYPE)cond) && isSame)
                    {
                        // Removes every entry of this type. After each RemoveAt, i steps back so
                        // the element shifted into slot i is checked too. Each icon object is
                        // destroyed before its entry is dropped.
                        for (int i = 0; i < m_heroInfoList[index].condInfoList.Count; i++)
                        {
                            CONDITION_INFO cInfo = m_heroInfoList[index].condInfoList[i];

                            if(cond == (int)cInfo.type)
                            {
                                Destroy(m_heroInfoList[index].condInfoList[i].conditionObj);
                                m_heroInfoList[index].condInfoList.RemoveAt(i);
                                i -= 1;
                            }
                        }
                    }
                }

                if(m_heroInfoList[index].condInfoList != null)
                {
                    for (int i = 0; i < m_heroInfoList[index].condInfoList.Count; i++)
                    {
                        CONDITION_INFO cInfo = m_heroInfoList[index].condInfoList[i];
                        // Stacks icons downward, 50 units apart, at x = 100: entry 0 sits at y 50,
                        // entry 1 at y 0 and entry 2 at y -50. Positions are reassigned every
                        // frame, so removals close the gaps.
                        cInfo.conditionObj.transform.localPosition = new Vector3(100, -50 * i - (-50), 0);
                    }
                }
            }
        }
    }

    private void _AddCondition(ConditionDefine.CONDITION_TYPE type, ref HERO_INFO heroInfo ,string condIconFileName)
    {
        // No icon is made for a condition that has no icon file name. Such a condition never gets
        // a matching entry, so every frame sends it back here and returns again.
        if (string.IsNullOrEmpty(condIconFileName))
        {
            return;
        }

        GameObject mark = null;
        // The ConditionIcon prefab is loaded from Resources on every call, and an error is logged
        // if it is absent.
        UnityEngine.Object load = Resources.Load("ConditionIcon");
        if (load == null)
        {
            DebugLog.LogError("状態異常アイコンが見つからない");
            return;
        }
        mark = Instantiate(load, Vector3.zero, Quaternion.identity) as GameObject;

        UISprite sprite = mark.GetComponent<UISprite>();
        if (sprite != null)
        {
            // The sprite comes from the common icon atlas at a fixed size of 45 by 45.
            sprite.atlas = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON.GetVariable());
            sprite.spriteName = condIconFileName;
            sprite.width  = 45;
            sprite.height = 45;
        }

        // The icon is parented under the slot's Condition object with a zeroed local transform;
        // UpdateBattleMenu sets its final position.
        mark.transform.parent = heroInfo.parrentCondition.transform;
        mark.transform.localPosition = Vector3.zero;
        mark.transform.rotation = Quaternion.identity;
        mark.transform.localScale = Vector3.one;

        CONDITION_INFO cInfo = new CONDITION_INFO();
        cInfo.type = type;
        cInfo.conditionObj = mark;

        heroInfo.condInfoList.Add(cInfo);
    }

    // 移動ボタンが押された
    private void _SelectMove()
    {
        // Move is refused while the main hero has the immobility condition, and the state falls
        // back to behaviour selection. This handler plays no click sound of its own.
        HeroCtrl chara = GameManager.GetInstance().GetCharacterManager().GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        ChrConditionCtrl ccCtrl = chara.GetActionCtrl().GetConditionCtrl();

        if (!ccCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_IMMOBILITY))
        {
            _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE);
        }
        else
        {
            m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR;
        }
    }

    // 仲魔指示
    private void _SelectBudyInstruction()
    {
        // Each of these click handlers plays sound 221 and passes its behaviour type to
        // _SelectBehaviour.
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION);
    }

    // 待機ボタンが押された
    private void _SelectWait()
    {
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT);
    }

    // 通常攻撃ボタンが押された
    private void _SelectNormalAttack()
    {
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);
    }

    // スキル１ボタンが押された
    private void _SelectSkill1()
    {
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1);
    }

    // スキル２ボタンが押された
    private void _SelectSkill2()
    {
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2);
    }

    // 奥義技ボタンが押された
    private void _SelectSkillSp()
    {
        // Bound to the ultimate button in Initialize. _BuildBehaviourButtons puts no SKILL_SP
        // button in the grid, so the grid highlight steps in _SelectBehaviour find nothing for it.
        SoundManager.GetInstance().GenerateSE(221);
        _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_SP);
    }

    // 挙動ボタンを選択する
    protected void _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE type)
    {
        // 現在選択中のキャラを取得
        HeroCtrl hero = GameManager.GetInstance().GetCharacterManager().GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        // Does nothing without a live main hero, or while the hero already has a reserved action.
        if (hero == null)
        {
            return;
        }

        // 予約中の挙動があったら何もしない
        if (hero.HasReservedAction())
        {
            return;
        }

        // キャラクターの選択情報を破棄
        CharacterOperator chraOpe = hero.GetOperator();
        ChrUIManipurator chrManip = chraOpe.GetManipurator() as ChrUIManipurator;
        // Manipulator state is cleared only when switching to a different behaviour. A repeated
        // tap returns before ClearSelect, so the chosen target survives.
        if (chrManip != null)
        {
            // 同じボタンを選択してて方向が未選択ならオペレーションしない
            if (m_selectBehaviourType == type && chrManip.GetTargetPos() == null)
            {
                return;
            }
            // 同じボタンを選択して方向が選択済みなら実行する
            else if (m_selectBehaviourType == type && chrManip.GetTargetPos() != null)
            {
                _FixBehaviour();
                return;
            }
            // 同じキャラでも操作を破棄
            chrManip.ClearSelect();
        }
        // 同じキャラでもマップの操作を破棄
        DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        map.StopPointFlashing();

        // 指定されたボタンしかオンにしない
        if (m_selectBehaviourType != BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE)
        {
            DungeonBehavourButton preButton = FindBehaviourButton(m_selectBehaviourType);
            if (preButton != null)
            {
                preButton.Deselect();
            }
        }

        // The type is recorded before the state switch, so the next tap on the same button is
        // treated as a confirmation.
        m_selectBehaviourType = type;

        DungeonBehavourButton curButton = FindBehaviourButton(type);
        if (curButton != null)
        {
            curButton.Select();
        }

        // 他キャラの選択情報を破棄
        _ClearSelect();

        // キャラクターのタッチ可否を非表示に
        CharacterManager.GetInstance().HideAllTouchSprite();

        // Each behaviour chooses the UI state that _FixBehaviour will act on. The turn HUD over
        // the hero is shown for move, instruction and wait, and hidden for attacks and skills.
        // SKILL_3 and SKILL_4 share the skill path, though this class builds no buttons for them.
        // A type not listed here leaves the state unchanged.
        switch (type)
        {
        // 移動
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE:
            m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE;
            hero.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(true);
            break;

        // 仲魔総指示
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION:
            m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_INSTRUCTION;
            hero.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(true);
            break;

        // 通常攻撃
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK:
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1:
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2:
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_3:
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_4:
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_SP:
            m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL;
            hero.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(false);
            break;

        // 待機
        case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT:
            m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_WAIT;
            hero.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(true);
            break;
        }

        // Listeners to onTapBehaviourButton hear about each selection that gets this far, after
        // the state and highlights are updated.
        ActionUtility.Calls(EventManager.GetInstance().onTapBehaviourButton, type);
    }

    protected DungeonBehavourButton FindBehaviourButton(BattleUIDefine.BEHAVIOUR_TYPE behaviourType)
    {
        // Linear search over the grid's direct children. It returns the first button that reports
        // the given type, or null if none does.
        for (int index = 0; index < m_gridBehaviourButtons.transform.childCount; ++index)
        {
            Transform trans = m_gridBehaviourButtons.transform.GetChild(index);
            DungeonBehavourButton button = trans.GetComponentInChildren<DungeonBehavourButton>();
            if (button.GetBehaviourType() == behaviourType)
            {
                return button;
            }
        }
        return null;
    }

    // 色変換
    private Color ColorConvert(Color color)
    {
        // Scales each channel, alpha included, from a 0 to 255 range to 0 to 1. For example, 255
        // becomes 1.0 and 128 becomes about 0.502.
        Color color2 = color;

        color2.r = (float)color.r / 255.0f;
        color2.g = (float)color.g / 255.0f;
        color2.b = (float)color.b / 255.0f;
        color2.a = (float)color.a / 255.0f;

        return color2;
    }

    // 主人公を選択する
    private void _SelectPlayerHero()
    {
        // Centres the dungeon camera on the main hero and drops any swipe offset. A dead hero
        // leaves the camera alone, and other camera types are ignored.
        HeroCtrl hero = GameManager.GetInstance().GetCharacterManager().GetDeadOrAliveHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        if (hero.IsDead())
        {
            return;
        }

        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();

        CameraCtrl actCamera = cameraManager.GetActiveCamera();
        if (actCamera is DungeonCamera)
        {
            DungeonCamera dCamera = actCamera as DungeonCamera;
            dCamera.SetTarget(hero.GetTargetCtrl());
            dCamera.SetSwaipPos(Vector3.zero);
        }
    }

    private bool _IsObjectEvent()
    {
        // Checks only the first pending event. Index 0 must exist; _FixBehaviour guarantees this
        // by testing Count first.
        BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
        
        List<EventNode> eventNodeList = battleStateManager.GetEventList();

        return eventNodeList[0] is EventNode_ObjectUse;
    }
    
    // 挙動を決定する
    private void _FixBehaviour()
    {
        // Confirms the current selection. It works on a local copy of m_battleUiState and writes
        // it back once at the end, so a failed request leaves the state as it was. Any pending
        // battle event blocks confirmation unless the first one is an object-use event.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

        HeroCtrl              hero          = chrManager.GetHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        BattleUIDefine.BATTLE_UI_STATE state = m_battleUiState;
        CharacterOperator     chraOpe       = hero.GetOperator();
        ChrUIManipurator      chrManip      = chraOpe.GetManipurator() as ChrUIManipurator;
        if (battleStateManager.GetEventList().Count > 0 && !_IsObjectEvent())
        {
            return;
        }
        // 挙動ボタンを押してから次へ進むことを許可
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        // The confirm sound plays once the event check passes, even if the request below then
        // fails.
        soundManager.GenerateSE(201);

        switch (state)
        {
        // 通常時
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR:
            // From plain selection no request is made. The manipulator selection is cleared, and
            // the state jumps to move or skill targeting according to the chosen behaviour; other
            // behaviours keep the state.
            if (hero != null && chrManip != null)
            {
                chrManip.ClearSelect();
            }

            switch (m_selectBehaviourType)
            {
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE:
                state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE;
                break;
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK:
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1:
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2:
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_3:
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_4:
            case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_SP:
                state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL;
                break;
            }
            break;

        // アイテム使用
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM:
            // A successful request switches the state to ACTION. On the next frame,
            // _UpdateBehaviourMenu returns to selection through BeginState.
            if (hero != null && chrManip != null && chrManip.RequestUseItem())
            {
                state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION;
            }
            break;

        // スキル使用
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL:
            if (hero != null && chrManip != null && chrManip.RequestSkill())
            {
                state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION;
                // Firing the SP skill turns off the ultimate button's ready state until
                // _BuildBehaviourButtons recomputes it from SP on a later turn.
                if (m_selectBehaviourType == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_SP)
                {
                    m_btnUltimate.SetUltimate(false);
                }
            }
            break;

        // 死亡キャラ選択
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_DEAD_HERO_SELECT:
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ITEM_DEAD_HERO_SELECT:
            // Needs a chosen dead hero; _ClearSelect resets m_selectDeadHeroType to NONE. The
            // target is set first. The item or skill path is then picked from m_battleUiState,
            // which equals state at this point.
            if (hero != null && m_selectDeadHeroType != CharacterDefine.HERO_TYPE.HERO_TYPE_NONE && chrManip != null)
            {
                HeroCtrl deadHero = GameManager.GetInstance().GetCharacterManager().GetDeadOrAliveHero(m_playerType, m_selectDeadHeroType);
                chrManip.SetTargetCharacter(deadHero);

                if(m_battleUiState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ITEM_DEAD_HERO_SELECT)
                {
                    if (chrManip.RequestUseItem())
                    {
                        state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION;
                    }
                }
                else
                {
                    if (chrManip.RequestSkill())
                    {
                        state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION;
                    }
                }
            }
            break;

        // オブジェクト使用
        case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_OBJECT:
            // Object use makes no request here and keeps the current state.
            break;
        }

        // キャラクターのタッチ可否を非表示に
        CharacterManager.GetInstance().HideAllTouchSprite();

        m_battleUiState = state;
    }
    
    // 選択情報を破棄
    protected void _ClearSelect()
    {
        // Resets the dungeon camera's swipe offset when a player character exists, and forgets the
        // chosen dead hero. Other camera types are left alone.
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();

        CameraCtrl actCamera = cameraManager.GetActiveCamera();
        if (actCamera is DungeonCamera)
        {
            CharacterCtrl player = GameManager.GetInstance().GetCharacterManager().GetPlayer();
            DungeonCamera dCamera = actCamera as DungeonCamera;

            if (player != null)
            {
                dCamera.SetSwaipPos(Vector3.zero);
            }
        }
        
        m_selectDeadHeroType = CharacterDefine.HERO_TYPE.HERO_TYPE_NONE;
    }
    #endregion

    #region アクセッサ
    public virtual BattleUIDefine.BEHAVIOUR_TYPE GetBehaviourType()
    {
        return m_selectBehaviourType;
    }

    public virtual BattleUIDefine.BATTLE_UI_STATE GetBattleUIState()
    {
        return m_battleUiState;
    }
    #endregion

    #region オペレーション後の状態通知
    
    /// <summary>
    /// ターン開始時に呼ばれます。
    /// </summary>
    public virtual void BeginState()
    {
        // Also called by _UpdateBehaviourMenu whenever the state is NONE or ACTION.
        _ClearSelect();
        m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR;
    }

    public virtual void SetBattleUIState(BattleUIDefine.BATTLE_UI_STATE state)
    {
        // Overwrites the state directly; the next Update runs the matching branch of
        // _UpdateBehaviourMenu.
        m_battleUiState = state;
    }

    // 自分のターン開始をプレイヤーに通知する
    public virtual void FlashInYourTurn()
    {
        // Collects the active ButtonHandlers under this object and stops their flashing at once.
        // Through the coroutine manager, it then brightens them with no delay, and after 0.5
        // seconds restarts their flashing and reloads them. Both delayed actions capture the same
        // list, so handlers activated later are not included.
        CoroutineManager    coManager   = GameManager.GetInstance().GetCoroutineManager();
        List<ButtonHandler> handlerList = new List<ButtonHandler>();
        ButtonHandler[]     children    = GetComponentsInChildren<ButtonHandler>(false);
        foreach (ButtonHandler handler in children)
        {
            if ((handler as Component).transform.gameObject.activeSelf)
            {
                handlerList.Add(handler);
            }
        }

        foreach (ButtonHandler handler in handlerList)
        {
            handler.OnFlashStop();

        }

        coManager.ExecuteCoroutineAction(()=>
        {
            foreach (ButtonHandler handler in handlerList)
            {
                handler.OnBrightSprite(0.5f, 0.0f);
            }
        }, 0.0f);

        coManager.ExecuteCoroutineAction(() =>
        {
            foreach (ButtonHandler handler in handlerList)
            {
                handler.OnFlashStart();
                handler.Reload();
            }
        }, 0.5f);
    }

    private void _Camera1Btn()
    {
        // Ignored while the active camera is locked. Otherwise it switches to the normal camera,
        // tweens camera_1's colour forward and tweens camera_2's in reverse. _Camera2Btn does the
        // mirror image for the look-down camera, so the pair behaves like two exclusive tabs. Both
        // objects must exist under this component for the tween lookups.
        CameraManager camMgr = GameManager.GetInstance().GetCameraManager();
        CameraCtrl actCamera = camMgr.GetActiveCamera();
        if (actCamera.IsLockCamera())
        {
            return;
        }
        actCamera.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL, false);

        GameObject camera2Obj = gameObject.FindDeep("camera_2");
        TweenColor tweenColor = camera2Obj.GetComponent<TweenColor>();
        GameObject camera1Obj = gameObject.FindDeep("camera_1");
        TweenColor tweenColor2 = camera1Obj.GetComponent<TweenColor>();

        tweenColor.PlayReverse();
        tweenColor2.PlayForward();
    }

    private void _Camera2Btn()
    {
        // Mirror of _Camera1Btn for the look-down camera.
        CameraManager camMgr = GameManager.GetInstance().GetCameraManager();
        CameraCtrl actCamera = camMgr.GetActiveCamera();
        if (actCamera.IsLockCamera())
        {
            return;
        }
        actCamera.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_LOOK_DOWN, false);


        GameObject camera2Obj = gameObject.FindDeep("camera_2");
        TweenColor tweenColor = camera2Obj.GetComponent<TweenColor>();

        GameObject camera1Obj = gameObject.FindDeep("camera_1");
        TweenColor tweenColor2 = camera1Obj.GetComponent<TweenColor>();
        
        tweenColor.PlayForward();
        
        tweenColor2.PlayReverse();
    }

    public void ClearCameraBtn()
    {
    }

    // 座標指定後のボタン処理
    public virtual void OnSelectPos(int[] oldPos, int[] newPos)
    {
        // 連続押下判定
        if (FsArrayUtility.IntEquals(oldPos, newPos))
        {
            // Tapping the same map position twice confirms the behaviour; a different position
            // does nothing here.
            _FixBehaviour();
        }
    }
    
    // スキルボタンの使用可能ターンを更新
    private void _ReloadSkillButton()
    {
        // Copies each skill's remaining cooldown count from the main hero's status onto its grid
        // button. _BuildBehaviourButtons creates no SKILL_3 or SKILL_4 button, so for those two
        // the lambda finds no button and returns.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chr = chrManager.GetDeadOrAliveHero(m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        ChrStatus chrStatus = chr.GetStatus();
        Action<CharacterDefine.SKILL_TYPE> update = (CharacterDefine.SKILL_TYPE skillType) =>
        {
            // スキル使用ターンを取得
            int skillCtId = chrStatus.GetSkillCtCount(skillType);
            // 対応するボタンを取得
            DungeonBehavourButton skillButton = _GetSkillButton(skillType);
            // 使用ターンを更新
            if (skillButton == null)
            {
                return;
            }

            skillButton.SetCoolTurn(skillCtId);
        };

        update(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
        update(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);
        update(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3);
        update(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4);
    }

    protected virtual void SetEnabledButtons(bool enabled)
    {
        // Auto battles force every button off, whatever value is passed in. Skill buttons without
        // skill parameters are skipped and keep the disabled state they were created with. The
        // buddy instruction button is disabled once every buddy has an instruction. The ultimate
        // button sits outside the grid and receives the plain flag.
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO)
        {
            enabled = false;
        }

        foreach (Transform trans in m_gridBehaviourButtons.GetChildList())
        {
            DungeonBehavourButton button = trans.GetComponentInChildren<DungeonBehavourButton>();

            if (button == null)
            {
                continue;
            }
            if (button.actionSkill == null && (
                    button.skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1 ||
                    button.skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2 || 
                    button.skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3 || 
                    button.skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4 || 
                    button.skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP))
            {
                continue;
            }

            BattleUIDefine.BEHAVIOUR_TYPE bType = button.GetBehaviourType();
            if (bType == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION)
            {
                CharacterManager chrManager = CharacterManager.GetInstance();
                if (chrManager.HasInstructionAllBuddy(m_playerType))
                {
                    button.SetEnabled(false);
                    continue;
                }
            }
        
            button.SetEnabled(enabled);
        }
        
        // 奥義は仲魔のボタンなので単体設置
        m_btnUltimate.SetEnabled(enabled);
    }
    
    // スキルタイプからボタンを取得
    private DungeonBehavourButton _GetSkillButton(CharacterDefine.SKILL_TYPE skillType)
    {
        // Returns the first grid child whose button's skillType matches, or null;
        // _ReloadSkillButton depends on that null for skills without a button.
        foreach (Transform trans in m_gridBehaviourButtons.GetChildList())
        {
            DungeonBehavourButton button = trans.GetComponentInChildren<DungeonBehavourButton>();
            if (button.skillType == skillType)
            {
                return button;
            }
        }
        return null;
    }
    #endregion
    #region 開始処理
    
    /// <summary>
    /// キャラのターンが始まったタイミングで呼ばれます
    /// </summary>
    public virtual void OnBeginYourTurn(int charaHandle)
    {
        // Registered on onPostBeginTurn. It acts only for this user's main hero and refreshes the
        // skill cooldown counts for the new turn.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        CharacterCtrl chara = chrManager.GetCharacterByHandle(charaHandle);

        if(chara.GetPlayerType() != m_playerType || chara.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
        {
            return;
        }

        if(!(chara is HeroCtrl))
        {
            return;
        }

        _ReloadSkillButton();
    }
    
    public virtual void OnBeginChrAction(CharacterCtrl chara)
    {
    }
    #endregion

    // サプライズウィンドウのクリクの挙動
    private void _OnFixSurprise(SurpriseRouletteCtrl ctrl)
    {
        // Fills and opens the surprise window when a roulette result is fixed: icon and title from
        // the surprise parameters, the description, a fixed trigger message and the number of
        // turns until the surprise triggers. If the map manager, active map or roulette controller
        // is missing, it returns without showing anything.
        GameManager gameMgr = GameManager.GetInstance();
        ParameterManager paramMgr = gameMgr.GetParamManager();
        SurpriseParam curParam = paramMgr.GetSurpriseParam(ctrl.GetSurpriseId());
        if(gameMgr.GetDungeonMapManager() == null)
        { return; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap() == null)
        { return; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl() == null)
        { return; }

        SurpriseRouletteCtrl surpriseCtrl = gameMgr.GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl();
        string message = paramMgr.GetMessage("IDC_TEXT_0000231");

        GameObjectUtility.SetActive(m_surpriseWindow, true);
        MahotobiUtility.SetupSurpriseIcon(m_surpriseIcon, curParam.id);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseTitle, curParam.name);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseDescription, curParam.message);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseTriggerMessage, message);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseTriggerCount, surpriseCtrl.GetTriggerWaitTurn().ToString());
    }

    // サプライズのトリガーターン更新時の挙動
    private void _OnUpdateSurpriseTurn(SurpriseRouletteCtrl ctrl)
    {
        // Refreshes the trigger message and starts the count's pop animation through the coroutine
        // manager. The same null chain as in _OnFixSurprise guards it.
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
        CoroutineManager corManager = GameManager.GetInstance().GetCoroutineManager();

        GameManager gameMgr = GameManager.GetInstance();
        if(gameMgr.GetDungeonMapManager() == null)
        { return; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap() == null)
        { return; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl() == null)
        { return; }

        string message = paramMgr.GetMessage("IDC_TEXT_0000231");
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseTriggerMessage, message);
        corManager.Coroutine(_ChangeSurpriseTriggerCount(), null);
    }

    /// <summary>
    /// サプライズ・トリガーの変更の処理
    /// </summary>
    private IEnumerator _ChangeSurpriseTriggerCount()
    {
        
        // Writes the new count, then scales the label from 1 to 4 over 0.1 seconds and back to 1
        // over another 0.1 seconds. The map chain is checked again before the label is touched.
        GameManager gameMgr = GameManager.GetInstance();
        if(gameMgr.GetDungeonMapManager() == null)
        { yield break; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap() == null)
        { yield break; }
        if(gameMgr.GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl() == null)
        { yield break; }

        SurpriseRouletteCtrl surpriseCtrl = gameMgr.GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl();
        UIUtilities.UIUtility.SetLabelInChildren(m_lblSurpriseTriggerCount, surpriseCtrl.GetTriggerWaitTurn().ToString());

        // val grows by deltaTime / duration each frame. At 60 frames per second each step is about
        // 0.167, so each half of the animation takes about six frames. A duration of 0 or less
        // would start val at 1 and skip the loop.
        for (float duration = 0.1f, val = duration <= 0.0f ? 1.0f : 0.0f; val < 1.0f; )
        {
            val += Time.deltaTime / duration;

            float scale = Mathf.Lerp(1.0f, 4.0f, val);

            m_lblSurpriseTriggerCount.transform.localScale = new Vector3(scale, scale, scale);

            if (val >= 1)
            {
                break;
            }
            yield return null;
        }

        for (float duration = 0.1f, val = duration <= 0.0f ? 1.0f : 0.0f; val < 1.0f; )
        {
            val += Time.deltaTime / duration;

            float scale = Mathf.Lerp(4.0f, 1.0f, val);

            m_lblSurpriseTriggerCount.transform.localScale = new Vector3(scale, scale, scale);

            if (val >= 1)
            {
                break;
            }
            yield return null;
        }

        m_lblSurpriseTriggerCount.transform.localScale = Vector3.one;
        
        yield break;
    }

    private void _OnEffectSurprise(SurpriseRouletteCtrl ctrl)
    {
        // Closes the surprise window once the surprise takes effect.
        GameObjectUtility.SetActive(m_surpriseWindow, false);
    }

    protected virtual void OnHeroActionEnd(HeroStateCtrl heroStateCtrl)
    {
    }

    protected virtual void OnBeginTurn(int preChrHandle, int nextChrHandle)
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = chrManager.GetCharacterByHandle(nextChrHandle);

        // The current player, origin player and hero type are stored here. The battle raises
        // onCharaBeginTurn before onBeginTurn, so OnCharaBeginTurn reads the hero type stored for
        // the turn before.
        m_currentPlayer = charaCtrl.GetPlayerType();
        m_currentOriginPlayer = charaCtrl.GetOriginPlayerType();
        m_currentHeroType = charaCtrl.GetHeroType();

        // Turns the team symbol on for heroes of the player whose turn it is, and off for every
        // other hero.
        foreach (var chr in chrManager.GetAllHeroList())
        {
            ChrHpConditionCtrl hp = chr.GetActionCtrl().GetHpConditionCtrl();
            hp.SwitchAlphaTeamSymbol(chr.GetPlayerType() == m_currentPlayer);
        }
    }

    protected virtual void OnAddTurn()
    {
    }

    protected virtual void OnCharaBeginTurn(CharacterCtrl charaCtrl)
    {
        // Runs at each character's turn. It stops map flashing, points the status view at the
        // character, rebuilds the button row, and shows the ultimate, option and end-condition
        // objects. Outside auto battles, it then hides the whole UI when the character is not
        // judged to be this user's.
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        activeMap.StopPointFlashing();

        m_activeCharaView.SetCharacterCtrl(charaCtrl);
        _BuildBehaviourButtons(charaCtrl);

        ShowUI();

        if (!BattleStateManager.GetInstance().IsAutoBattle())
        {
            bool isOurUser = true;
            if (BattleStateManager.GetInstance().IsDungeon())
            {
                // In dungeons, a character from another origin player is hidden unless its hero
                // type equals m_currentHeroType.
                if (m_playerType != charaCtrl.GetOriginPlayerType())
                {
                    isOurUser = false;
                }
                if (m_currentHeroType == charaCtrl.GetHeroType() && !isOurUser)
                {
                    isOurUser = true;
                }
            }
            else if (BattleStateManager.GetInstance().IsNormalBattle() && charaCtrl.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
            {
                // In normal battles a non-enemy character is hidden when its origin player
                // is not this user's, or when the current hero type is an enemy.
                if (m_playerType != charaCtrl.GetOriginPlayerType() || m_currentHeroType == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
                {
                    isOurUser = false;
                }

            }

            // This code only hides the UI. Showing it again comes from listeners such as
            // _OnPostPlayerTurnStart and _OnPostMultiKill.
            if (!isOurUser)
            {
                SetVisibleUI(false);
            }
        }
    }

    protected virtual void ShowUI()
    {
        // Activates these objects only; it does not undo SetVisibleUI(false) on the root panel.
        GameObjectUtility.SetActive(m_ultimateSkil, true);
        GameObjectUtility.SetActive(m_btnOption, true);
        GameObjectUtility.SetActive(m_endConditionWindow, true);
    }

    public Camera GetCamera()
    {
        return m_camera;
    }

    private void _OnCharaBeginAction(ChrStateCtrl chrStateCtrl)
    {
        // Once a character starts acting, the selected behaviour is forgotten and all buttons are
        // disabled.
        m_selectBehaviourType = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE;
        SetEnabledButtons(false);
    }

    private void _OnPostPlayerTurnStart()
    {
        SetVisibleUI(true);
    }

    private void _OnOccurredCondition(CharacterCtrl chara, ConditionsParam condition)
    {
        // Shows a toast with the condition's name for the affected character.
        LogWindow.Show(condition.name, LogWindow.MODE.TOAST, chara);
    }

    private string _SetSurprseTitle(string name)
    {
        // Breaks a name into lines of 7 characters; names of 7 characters or fewer are returned
        // unchanged. For a 16-character name, the first 7 are kept, the first pass appends a line
        // break and characters 7 to 13, and the second pass appends the last 2, giving lines of 7,
        // 7 and 2.
        string _name = name;
        if (name.Length > 7)
        {
            _name = name.Substring(0, 7);
            for (int i = 0; i < name.Length / 7; i++)
            {
                if (name.Length > _name.Length + 7)
                {
                    _name = _name + "\n" + name.Substring(7 * (i + 1), 7);
                }
                else if ((i + 1) * 7 != name.Length)
                {
                    _name = _name + "\n" + name.Substring(7 * (i + 1), (name.Length - ((i + 1) * 7)));
                }
            }
        }

        return _name;
    }
    #region 開始イベントリスナー
    
    public void gridBehaviourButtonsReposition()
    {
        // Public entry point to lay out the button grid again on demand.
        m_gridBehaviourButtons.Reposition();
    }
    
    private void _OnPlayerTurnStart()
    {
        // Hides the UI when the player turn starts; _OnPostPlayerTurnStart shows it again on
        // onPostPlayerTurnStart.
        SetVisibleUI(false);
    }

    private void _OnGameOver()
    {
        // Game over, game set and stage clear each hide the UI.
        SetVisibleUI(false);
    }

    private void _OnGameSet()
    {
        SetVisibleUI(false);
    }

    private void _OnStageClear()
    {
        SetVisibleUI(false);
    }

    private void _OnPlayStory()
    {
        // Story playback turns off only the button effects and leaves the panel visible.
        SetVisibleButtonSfx(false);
    }

    private void _OnMultiKill()
    {
        // A multi-kill hides the UI for its sequence, and _OnPostMultiKill shows it again.
        SetVisibleUI(false);
    }

    private void _OnPostMultiKill()
    {
        SetVisibleUI(true);
    }

    private void _OnBattleStart()
    {
        // Only auto battles show the UI at battle start; otherwise it stays hidden until a turn
        // event shows it.
        if (BattleStateManager.GetInstance().IsAutoBattle())
        {
            SetVisibleUI(true);
        }
    }

    // キャラをスタートした
    private void _OnCharaStart(ChrStateCtrl ctrl)
    {
        // When the current character is this user's main hero, Move is preselected, which puts the
        // UI in PLAYER_MOVE, and the buttons are enabled. For any other character the buttons are
        // disabled.
        CharacterCtrl charaCtrl = BattleStateManager.GetInstance().GetCurrentCharacter();
        bool flag = charaCtrl.GetOriginPlayerType() == m_playerType && charaCtrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
        if (flag)
        {
            _SelectBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE);
        }
        SetEnabledButtons(flag);
    }
    #endregion

    #region バトルUIの表示非表示を切り替える
    
    public void SetVisibleUI(bool visible)
    {
        // Switches the root panel with no transition time, the effects of every grid button and,
        // if a tarot component exists, its tarot display.
        this.SetVisiblityRootPanel(visible, 0.0f);
        SetVisibleButtonSfx(visible);

        TarotComponent tcomponent = TarotComponent.GetInstance();
        if (tcomponent != null)
        {
            tcomponent.SetActiveTarot(visible);
        }
    }

    private void SetVisibleButtonSfx(bool visible)
    {
        // ボタンの描画を切り替えます
        foreach (Transform trans in m_gridBehaviourButtons.GetChildList())
        {
            // Children without a DungeonBehavourButton are skipped.
            DungeonBehavourButton button = trans.GetComponentInChildren<DungeonBehavourButton>();
            if (button == null)
            {
                continue;
            }
            
            button.SetVisibleSfx(visible);
        }
    }
    #endregion
}
