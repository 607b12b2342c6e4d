/*
 * Runs a two-phase hero pick. The first phase chooses one hero from row 0 of HERO_LIST and the
 * second phase one from row 1. After a confirmation dialog, both IDs are posted to the tutorial
 * select-hero API. Show instantiates the prefab and stores the callbacks, and Start then wires the
 * buttons and builds the icon row through _ReloadList. m_state picks the row used by _ReloadList,
 * _ChangeCallback and _OnOK, while m_selectHeroIndex keeps the chosen column per phase so either
 * phase reopens on its stored pick. Each toggle change refreshes the labels, the enlarged icon and
 * the 3D model, and OnDestroy fires the end callback whichever Destroy call closes the menu.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MiniJSON;

public class CharaSelectMenuComponent : BaseMonoBehaviour
{
    // プレハブのPath
    public const string PATH_PREFAB = "Scene/Character/CharaSelectMenu";

    /// <summary>
    /// Parent of the per-hero icons; _ReloadList clears and refills it on every rebuild.
    /// </summary>
    [SerializeField]
    private UITable m_iconTable;
    /// <summary>
    /// Holds one MhtbToggle per icon, added in column order, so its checked index is the column in
    /// the current HERO_LIST row.
    /// </summary>
    [SerializeField]
    private MhtbToggleGroup m_toggleGroup;
    [SerializeField]
    private UILabel m_lblCharaName;
    [SerializeField]
    private UILabel m_lblCharaDesc;
    [SerializeField]
    private UILabel m_lblDex;
    [SerializeField]
    private UILabel m_lblStr;
    [SerializeField]
    private UILabel m_lblInt;
    [SerializeField]
    private UILabel m_lblVit;
    [SerializeField]
    private UILabel m_lblAgi;
    [SerializeField]
    private UILabel m_lblHp;
    [SerializeField]
    private UILabel m_lblPassiveSkill;
    [SerializeField]
    private UILabel m_lblHeroSkill;
    /// <summary>
    /// Shown only while m_passiveButton is held; _PassiveOn and _PassiveOff switch it.
    /// </summary>
    [SerializeField]
    private UISprite m_passiveWindow;
    [SerializeField]
    private UILabel m_passiveName;
    [SerializeField]
    private UILabel m_passiveInfo;
    [SerializeField]
    private HoldPressBtn m_passiveButton;
    /// <summary>
    /// Shown only while m_heroSkillButton is held, through the delegates set in _Initialize.
    /// </summary>
    [SerializeField]
    private UISprite m_heroSkillWindow;
    [SerializeField]
    private UILabel m_heroSkillName;
    [SerializeField]
    private UILabel m_heroSkillInfo;
    [SerializeField]
    private HoldPressBtn m_heroSkillButton;
    [SerializeField]
    private UILabel m_lblNoteInfo;
    /// <summary>
    /// Container for the 3D preview; _UpdateModel removes its HeroModel components and children
    /// before adding a new HeroModel.
    /// </summary>
    [SerializeField]
    private GameObject m_3dCharaModel;
    [SerializeField]
    private UIButton m_btnOk;
    [SerializeField]
    private UIButton m_btnBack;
    /// <summary>
    /// Shown in place of the back button, so exactly one of the two is visible after each toggle
    /// change.
    /// </summary>
    [SerializeField]
    private GameObject m_btnDisable;
    /// <summary>
    /// Parent of the enlarged icon for the hero checked in the current phase.
    /// </summary>
    [SerializeField]
    private Transform m_selectHeroIconRoot;
    /// <summary>
    /// Visible only in phase 1, as set at the end of _ReloadList.
    /// </summary>
    [SerializeField]
    private GameObject m_starObject;

    /// <summary>
    /// キャラクターモデル.
    /// </summary>
    private HeroModel m_heroModel;

    /// <summary>
    /// 選択キャラ一覧.
    /// </summary>
    private readonly int[,] HERO_LIST = new int[,]
    {
        {
            1000000,
            1000100,
            1000200,
            1000300,
            1000400,
            1000500,
            1000600
        },
        {
            1000800,
            1000900,
            1001000,
            1001100,
            1001200,
            1001300,
            1001400
        }
    };

    /// <summary>
    /// Note message key per phase, indexed by (int)m_state and shown in m_lblNoteInfo on each
    /// toggle change.
    /// </summary>
    private readonly string[] NOTES_MSG = new string[]
    {
        "TUTORIAL_MSG_018", "TUTORIAL_MSG_019"
    };

    /// <summary>
    /// The numeric value doubles as the HERO_LIST row and the NOTES_MSG index, and it is the int
    /// passed to m_changeCallback, so PHASE1 must stay 0 and PHASE2 1.
    /// </summary>
    private enum STATE
    {
        PHASE1,
        PHASE2,
    }

    /// <summary>
    /// Kept parallel to the toggle group, so m_iconList[i] is the icon for toggle index i.
    /// </summary>
    private List<MenuItemComponent> m_iconList = new List<MenuItemComponent>();
    private STATE m_state;
    /// <summary>
    /// Chosen column per phase: element 0 indexes row 0 and element 1 indexes row 1.
    /// </summary>
    private int[] m_selectHeroIndex = new int[2];

    private Action<int> m_changeCallback;
    private Action m_endCallback;

    /// <summary>
    /// Enlarged icon of the checked hero, created once by _ReloadList and afterwards only reloaded
    /// with a new hero ID.
    /// </summary>
    private MenuItemComponent m_selectHero;
    /// <summary>
    /// True only while _ReloadList sets the initial check, so a change raised during the rebuild
    /// plays no selection sound.
    /// </summary>
    private bool m_initSelect;

    /// <summary>
    /// Returns the menu's component; change later receives the phase number (0 or 1) at start and
    /// on each phase switch, and end runs when the object is destroyed.
    /// </summary>
    public static CharaSelectMenuComponent Show(Action<int> change = null, Action end = null)
    {
        GameObject gameObj = ResourceUtility.InstantiatePrefab(PATH_PREFAB, true);

        CharaSelectMenuComponent result = gameObj.GetComponent<CharaSelectMenuComponent>();
        result._SetCallback(change, end);

        return result;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Skill texts start as placeholders with their info buttons and windows hidden; _Reload
        // fills them and shows a button only when the hero has that skill.
        m_lblPassiveSkill.text = "-";
        m_passiveName.text = "-";
        m_passiveInfo.text = string.Empty;
        m_passiveButton.gameObject.SetActive(false);
        m_passiveWindow.gameObject.SetActive(false);

        m_lblHeroSkill.text = "-";
        m_heroSkillName.text = "-";
        m_heroSkillInfo.text = string.Empty;
        m_heroSkillButton.gameObject.SetActive(false);
        m_heroSkillWindow.gameObject.SetActive(false);
    }

    public override void Start()
    {
        base.Start();
        // Initialization waits for Start, by which point Show has stored the change callback that
        // _Initialize invokes at its end.
        _Initialize();
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        // The end callback runs here, so the caller is notified whether the menu closes from the
        // request callback or from the other delegate given to RequestConnection.
        if (m_endCallback != null)
        {
            m_endCallback();
        }

        // Each HeroModel is torn down with its own Destroy before the component and then the
        // container object are removed.
        if (m_3dCharaModel != null)
        {
            foreach (HeroModel heroModel in m_3dCharaModel.GetComponents<HeroModel>())
            {
                heroModel.Destroy();
                NGUITools.Destroy(heroModel);
            }
            NGUITools.Destroy(m_3dCharaModel);
        }
        if (m_heroModel != null)
        {
            m_heroModel.Destroy();
            NGUITools.Destroy(m_heroModel);
            m_heroModel = null;
        }

        // All references are cleared after cleanup, so nothing may call into this component once
        // it is destroyed.
        m_iconTable = null;
        m_toggleGroup = null;
        m_lblCharaName = null;
        m_lblCharaDesc = null;
        m_lblDex = null;
        m_lblStr = null;
        m_lblInt = null;
        m_lblVit = null;
        m_lblAgi = null;
        m_lblHp = null;
        m_lblPassiveSkill = null;
        m_lblHeroSkill = null;
        m_passiveWindow = null;
        m_passiveName = null;
        m_passiveInfo = null;
        m_passiveButton = null;
        m_heroSkillWindow = null;
        m_heroSkillName = null;
        m_heroSkillInfo = null;
        m_heroSkillButton = null;
        m_lblNoteInfo = null;
        m_3dCharaModel = null;
        m_btnOk = null;
        m_btnBack = null;
        m_btnDisable = null;
        m_selectHeroIconRoot = null;
        m_starObject = null;

        m_iconList = null;
        m_selectHeroIndex = null;
        m_changeCallback = null;
        m_endCallback = null;

        m_selectHero = null;
    }

    private void _SetCallback(Action<int> change, Action end)
    {
        m_changeCallback = change;
        m_endCallback = end;
    }

    private void _Initialize()
    {
        // Home button effects are switched off while the menu is open; _TutorialSelectHeroCallback
        // turns the common one back on after the pick is saved.
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        MainMenuScene mainMenuScene = sceneManager.GetScene() as MainMenuScene;
        if (mainMenuScene != null)
        {
            mainMenuScene.SetHomeBtnEffect(false);
            mainMenuScene.SetHomeBtnEffectCommons(false);
        }

        // Both phases start on column 0, so each opens with the first hero of its row checked.
        m_selectHeroIndex[0] = 0;
        m_selectHeroIndex[1] = 0;

        // The passive window stays visible only for as long as the button is held down.
        m_passiveButton.SetActionHoldPress(_PassiveOn);
        m_passiveButton.SetActionFree(_PassiveOff);

        m_heroSkillButton.SetActionHoldPress(delegate ()
        {
            m_heroSkillWindow.gameObject.SetActive(true);
        });
        m_heroSkillButton.SetActionFree(delegate ()
        {
            m_heroSkillWindow.gameObject.SetActive(false);
        });

        // Back is hidden in phase 1 and m_btnDisable is shown in its place; _ChangeCallback swaps
        // them once phase 2 is reached.
        EventDelegate.Add(m_btnBack.onClick, _OnBack);
        EventDelegate.Add(m_btnOk.onClick, _OnOK);
        m_btnBack.gameObject.SetActive(false);
        m_btnDisable.SetActive(true);

        // m_state is still its default PHASE1 here, so the first build uses row 0.
        _ReloadList();

        // Reports the starting phase, 0, to the caller.
        if (m_changeCallback != null)
        {
            m_changeCallback((int)m_state);
        }
    }

    /// <summary>
    /// もう１度選択.
    /// </summary>
    private void _OnBack()
    {
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE(204, 0f, false);

        // m_selectHeroIndex is left as it is, so phase 1 reopens with the first pick checked.
        m_state = STATE.PHASE1;
        _ReloadList();

        if (m_changeCallback != null)
        {
            m_changeCallback((int)m_state);
        }
    }

    /// <summary>
    /// 決定.
    /// </summary>
    private void _OnOK()
    {
        // The checked toggle index is the column within the row of the current phase.
        int checkedNo = m_toggleGroup.GetCheckIndex();

        switch (m_state)
        {
            case STATE.PHASE1:
                // Stores the first pick, then rebuilds the list from row 1 and reports phase 1 to
                // the caller.
                m_selectHeroIndex[0] = checkedNo;

                m_state = STATE.PHASE2;
                _ReloadList();

                if (m_changeCallback != null)
                {
                    m_changeCallback((int)m_state);
                }
                break;
            case STATE.PHASE2:
                // Stores the second pick. For example, columns 2 and 5 resolve to HERO_LIST[0,2]
                // and HERO_LIST[1,5]; a hero without params contributes an empty name.
                m_selectHeroIndex[1] = checkedNo;

                ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

                string heroName1 = string.Empty;
                HeroParam parP1 = paramManager.GetHeroParam(HERO_LIST[0, m_selectHeroIndex[0]]);
                if (parP1 != null)
                {
                    heroName1 = parP1.name;
                }
                string heroName2 = string.Empty;
                HeroParam parP2 = paramManager.GetHeroParam(HERO_LIST[1, m_selectHeroIndex[1]]);
                if (parP2 != null)
                {
                    heroName2 = parP2.name;
                }

                GUIManager guiManger = GameManager.GetInstance().GetGUIManager();
                // Nothing is sent yet; the answer goes to _OnMsgCallback, and both hero names are
                // passed along with the message keys.
                guiManger.GenerateConfirmWindow(
                    "TUTORIAL_MSG_020",
                    _OnMsgCallback,
                    "IDC_TEXT_0000209",
                    "TUTORIAL_MSG_021",
                    false, heroName1, heroName2
                );
                break;
        }
    }

    /// <summary>
    /// ポップアップのコールバック.
    /// </summary>
    /// <param name="isOk">はい(true）いいえ(false).</param>
    private void _OnMsgCallback(bool isOk)
    {
        // A no leaves the menu in phase 2, so the second pick can be changed or Back pressed.
        if (isOk)
        {
            _RequestTutorialSelectHero();
        }
    }

    /// <summary>
    /// キャラ情報データを更新.
    /// </summary>
    /// <param name="heroId"></param>
    private void _Reload(int heroId)
    {
        // Fills the detail labels from the hero params and from the stat sums and default HP
        // computed by HeroStatusCalculator.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        HeroParam heroParam = paramManager.GetHeroParam(heroId);

        HeroStatusCalculator calc = new HeroStatusCalculator();
        calc.Build(heroParam);

        // With no params for heroId, the labels keep the values of the previously shown hero.
        if (heroParam == null)
            return;

        m_lblCharaName.SetText(heroParam.name);
        m_lblCharaDesc.SetText(heroParam.text);
        m_lblDex.SetText(calc.GetDexPointSum());
        m_lblStr.SetText(calc.GetStrPointSum());
        m_lblInt.SetText(calc.GetIntPointSum());
        m_lblVit.SetText(calc.GetVitPointSum());
        m_lblAgi.SetText(calc.GetAgiPointSum());
        m_lblHp.SetText(calc.GetDefaultHp());

        // persive skill
        PassiveSkillParam passiveParam = paramManager.GetPassiveSkillParam(heroParam.passive_skill_id);

        // The passive info button becomes visible only when a passive skill param exists for the
        // hero.
        if (passiveParam != null)
        {
            m_lblPassiveSkill.SetText(passiveParam.name);
            m_passiveName.SetText(passiveParam.name);
            m_passiveInfo.SetText(passiveParam.text);

            m_passiveButton.gameObject.SetActive(true);
        }

        // activ skill
        ActionSkillParam actionSkillPram = paramManager.GetActionSkillParam(heroParam.action_skill_id_sp);
        // The hero skill shown here is looked up through action_skill_id_sp.
        if (actionSkillPram != null)
        {
            m_lblHeroSkill.SetText(actionSkillPram.name);
            m_heroSkillName.SetText(actionSkillPram.name);
            m_heroSkillInfo.SetText(actionSkillPram.text);

            m_heroSkillButton.gameObject.SetActive(true);
        }

        // Keeps the enlarged icon in step with the checked hero.
        if (m_selectHero != null)
        {
            m_selectHero.ReloadByHeroId(heroId);
        }
    }

    private void _PassiveOn()
    {
        m_passiveWindow.gameObject.SetActive(true);
    }

    private void _PassiveOff()
    {
        m_passiveWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 3Dモデル初期化.
    /// </summary>
    /// <param name="heroId"></param>
    public void _UpdateModel(int heroId)
    {
        // Rebuilds the preview by removing the old HeroModel components and children, adding a new
        // HeroModel for heroId and resetting its rotation. The idle animation starts 0.5 seconds
        // later; an unknown heroId leaves the previous model in place.
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        HeroParam heroParam = paramManager.GetHeroParam(heroId);
        if (heroParam == null)
            return;

        foreach (HeroModel heroModel in m_3dCharaModel.GetComponents<HeroModel>())
        {
            heroModel.Destroy();
            NGUITools.Destroy(heroModel);
        }
        NGUITools.DestroyChildren(m_3dCharaModel.transform);

        // m_heroModel always points to the most recently added model.
        m_heroModel = m_3dCharaModel.AddComponent<HeroModel>();
        HeroModelInfo heroModelInfo = new HeroModelInfo();
        heroModelInfo.heroId = heroId;
        m_heroModel.Initialize(heroModelInfo, false, null, "Character");
        m_3dCharaModel.transform.localRotation = Quaternion.identity;

        // _InitAnimator reads m_heroModel when it runs, so if another selection replaces the model
        // within the 0.5 seconds, the newest model is the one animated.
        coroutineManager.ExecuteCoroutineAction(delegate ()
        {
            _InitAnimator();
        }, 0.5f);
    }

    private void _InitAnimator()
    {
        m_heroModel.PlayAnime("MenuIdle");
    }
    #region ==================================================
    /// <summary>
    /// Rebuilds the icon row for the current phase. It clears the list, table and toggle group,
    /// refreshes the enlarged icon for the stored pick, creates one icon and toggle per HERO_LIST
    /// column, checks the stored column, then repositions the table.
    /// </summary>
    private void _ReloadList()
    {
        m_iconList.Clear();
        m_iconTable.Clear();
        m_toggleGroup.Clear();

        if (m_selectHero == null)
        {
            // The row is (int)m_state and the column is that phase's stored pick; for example, in
            // phase 2 with a stored pick of 3 this is HERO_LIST[1,3].
            m_selectHero = MenuItemComponent.GenerateByHeroId(HERO_LIST[(int)m_state, m_selectHeroIndex[(int)m_state]], false);
            m_selectHero.SetParent(m_selectHeroIconRoot.gameObject);
            m_selectHero.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        else
        {
            m_selectHero.ReloadByHeroId(HERO_LIST[(int)m_state, m_selectHeroIndex[(int)m_state]]);
        }

        // Icons are added in column order, so toggle index i, m_iconList[i] and HERO_LIST[row, i]
        // all refer to the same hero.
        for (int i = 0; i < HERO_LIST.GetLength(1); ++i)
        {
            MenuItemComponent item = MenuItemComponent.GenerateByHeroId(HERO_LIST[(int)m_state, i], false);
            item.SetParent(m_iconTable.gameObject);
            item.transform.localScale = new Vector3(0.93f, 0.93f, 1.0f);

            // EventDelegate
            MhtbToggle t = item.gameObject.AddComponent<MhtbToggle>();
            // Leaves _ChangeCallback as the only change handler on the new toggle.
            t.onChange.Clear();
            EventDelegate.Add(t.onChange, _ChangeCallback);

            m_toggleGroup.Add(t);
            m_iconList.Add(item);
        }

        // Marks the programmatic check that follows, and is reset right after repositioning.
        m_initSelect = true;

        m_toggleGroup.SetCheckIndex(m_selectHeroIndex[(int)m_state]);
        m_starObject.SetActive(m_state == STATE.PHASE1);

        m_iconTable.Reposition();

        m_initSelect = false;
    }

    private void _ChangeCallback()
    {
        // The selection sound plays only for user changes, and unused assets are unloaded once the
        // sound reports its callback.
        if (!m_initSelect)
        {
            SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
            SoundCtrl sound = soundManager.GenerateSE(221, 0f, false);
            sound.SetCallback(delegate ()
            {
                // メモリ開放
                Resources.UnloadUnusedAssets();
            });
        }

        // Only the icon at the checked index is marked as selected; all the others are unmarked.
        int checkedNo = m_toggleGroup.GetCheckIndex();

        for (int i = 0; i < m_iconList.Count; i++)
        {
            m_iconList[i].ToggleSelect(i == checkedNo);
        }

        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        m_lblNoteInfo.text = paramManager.GetMessage(NOTES_MSG[(int)m_state]);

        // Labels and model are both driven by HERO_LIST[row, checked], using the same row and
        // column as _OnOK.
        _Reload(HERO_LIST[(int)m_state, checkedNo]);
        _UpdateModel(HERO_LIST[(int)m_state, checkedNo]);

        // Back is usable only in phase 2; in phase 1 the disabled placeholder shows instead.
        m_btnBack.gameObject.SetActive(m_state == STATE.PHASE2);
        m_btnDisable.SetActive(m_state != STATE.PHASE2);
    }
    #endregion
    #region ==================================================
    /// <summary>
    /// チュートリアルでのヒーロー選択.
    /// </summary>
    private void _RequestTutorialSelectHero()
    {
        // Posts the session, the master version and the two chosen hero IDs to
        // api/tutorial/select_hero.
        GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());

        // ヒーローリスト
        int[] heroIdList = new int[]
        {
            HERO_LIST[0, m_selectHeroIndex[0]],
            HERO_LIST[1, m_selectHeroIndex[1]]
        };

        // The IDs are serialized as one JSON array in phase order, the row 0 pick first and then
        // the row 1 pick, and sent as a single form field.
        string heroListJson = Json.Serialize(heroIdList);
        form.AddField("hero_id_list", heroListJson);

        // Success goes to _TutorialSelectHeroCallback; the other delegate also destroys the menu,
        // and either way OnDestroy fires the end callback.
        gameNetwork.RequestConnection("api/tutorial/select_hero", form, _TutorialSelectHeroCallback, delegate ()
        {
            Destroy(gameObject);
        }, true, null, false);
    }

    /// <summary>
    /// チュートリアルでのヒーロー選択のコールバック.
    /// </summary>
    /// <param name="json">Json.</param>
    private void _TutorialSelectHeroCallback(string json)
    {
        // Turns only the common home effect back on, then closes the menu.
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        MainMenuScene mainMenuScene = sceneManager.GetScene() as MainMenuScene;
        if (mainMenuScene != null)
        {
            // ホームのエフェクト
            mainMenuScene.SetHomeBtnEffectCommons(true);
        }

        Destroy(gameObject);
    }
    #endregion
}
