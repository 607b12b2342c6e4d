/*
 * Plays the post-alchemy presentation as one coroutine: an intro banner, the alchemy sprite
 * animation, and optionally a second banner followed by four skill slots the player works through.
 * Show instantiates the window, starts _UpdateEffect and turns off the home button effect.
 * StartEffect stops any sequence already running, so one window runs one sequence at a time.
 * _UpdateEffect steps each stage by calling MoveNext itself and yielding once per step, so a stage
 * finishes before the next one begins. At the end it restores the main icon list and the home
 * button effect, closes itself, and passes the info and the retry state to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EffectUtilitys;
using UIUtilities;

public class AlchemyEffectComponent : SubMenuWindow
{
    [SerializeField]
    private UISprite m_barSprite;

    [SerializeField]
    private GameObject m_skillRoot;

    [SerializeField]
    private List<AlchemySkillSlotComponent> m_slotList = new List<AlchemySkillSlotComponent>();

    /// <summary>
    /// Handle of the running _UpdateEffect, kept so StartEffect can stop it; it is set back to null
    /// when the sequence finishes.
    /// </summary>
    private IEnumerator m_coroutine;
	/// <summary>
	/// Only SetVisiblePremium and IsVisiblePremium read or write this flag.
	/// </summary>
	private bool m_isVisiblePremium = false;

    public static AlchemyEffectComponent Show(AlchemyEffectInfo info)
    {
        var path = "Scene/Alchemy/AlchemyEffectComponent";
        var newWindow = ShowWindow(path);
        AlchemyEffectComponent window = (AlchemyEffectComponent)newWindow.GetComponent<AlchemyEffectComponent>();
		window.StartEffect(info);
		// Switched off while the effect plays; _UpdateEffect switches it back on just before
		// closing.
		SubMenuBase.GetMainMenu().SetHomeBtnEffectPar(false);

        return window;

    }

    public override void Awake()
    {
        base.Awake();
    }

	public void SetVisiblePremium(bool isVisible)
    {
		m_isVisiblePremium = isVisible;
    }

    public bool IsVisiblePremium()
    {
		return m_isVisiblePremium;
    }

    public void StartEffect(AlchemyEffectInfo info)
    {
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }

        m_coroutine = _UpdateEffect(info);
        StartCoroutine(m_coroutine);
    }

    /// <summary>
    /// Runs one banner: hidden at zero scale and alpha, text set, a 1 s wait, a sound, a 0.2 s
    /// scale-up, a 1.5 s hold, then a 0.3 s fade, about three seconds in all.
    /// </summary>
    private IEnumerator _UpdateIntro(string labelId)
    {
        m_barSprite.transform.localScale = Vector3.zero;
        m_barSprite.alpha = 0;

        var label = m_barSprite.transform.FindChild("Label").GetComponent<MhtbLabel>();
        if (label != null)
        {
            label.SetText(labelId);
        }

        // 開始待機
        float duration = 1f;
        // tm grows by deltaTime/duration each frame, so at 60 fps a 1 s wait ends after about 60
        // frames; a non-positive duration starts tm at 1 and skips the wait.
        float tm = duration <= 0 ? 1 : 0;
        while (tm < 1)
        {
            tm += Time.deltaTime / duration;
            if (tm >= 1)
            {
                break;
            }
            yield return null;
        }

        SoundManager.GetInstance().GenerateSE(237);

        m_barSprite.alpha = 1;

        // The timer is stepped by hand, one MoveNext per frame, with each value f applied as the
        // bar's scale.
        var co = EffectUtility.SmoothTimer((f) =>
        {
            m_barSprite.transform.localScale = Vector3.one * f;
        }, 0.2f);
        while (co.MoveNext())
        {
            yield return null;
        }

        // 継続待機
        duration = 1.5f;
        tm = duration <= 0 ? 1 : 0;
        while (tm < 1)
        {
            tm += Time.deltaTime / duration;
            if (tm >= 1)
            {
                break;
            }
            yield return null;
        }

        // フェード
        co = EffectUtility.SmoothTimer((f) =>
        {
            m_barSprite.alpha = 1 - f;
        }, 0.3f);
        while (co.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Plays the alchemy animation once and waits for its end notification; the Stopper prefab and
    /// AlchemyAnimWindow created alongside it are destroyed when playback ends.
    /// </summary>
    private IEnumerator _UpdateAlchemyAnim(AlchemyResultInfo resultInfo)
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();
        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        HeroPictureParam heroPicture = paramMgr.GetHeroPictureParam(userData.user.hero_picture_id);
        HeroParam heroParam = null;
        if (heroPicture != null)
        {
            heroParam = paramMgr.GetHeroParam(heroPicture.hero_id);
        }
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

		var prefabStopper = ResourceUtility.InstantiatePrefab("Scene/Common/Stopper");

        // 錬金アニメーション待機
        bool animEnd = true;
        // animEnd starts true, so if the asset does not load as a GameObject the wait loop below
        // is skipped.
        GameObject alchemyAnim = Instantiate(AssetBundleUtility.LoadAsset<Object>("alchemyss"), Vector3.zero, Quaternion.identity) as GameObject;
        var alchemyAnimWindow = ResourceUtility.InstantiatePrefab("Scene/Alchemy/AlchemyAnimWindow");
        // The main icon list is hidden here; _UpdateEffect restores the value it recorded before
        // this stage.
        GetMainMenu().SetActiveMainIconList(false);
        if (alchemyAnim != null)
        {
            animEnd = false;
            Script_SpriteStudio_PartsRoot root = alchemyAnim.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
            // One play only, so FunctionPlayEnd fires once and the wait below ends.
            root.PlayTimes = 1;
            // 武器の品質に合わせた背景Texture
            int texIndex = 0;
            // The background follows the quality index of the weapon, or else of the armor.
            // Indexes 1 to 4 pick an alternate texture and any other index keeps the default one.
            if (resultInfo.userWeapon != null)
            {
                // 武器の品質による背景テクスチャ変更
                texIndex = MenuItemUtility.GetQualityIndex(resultInfo.userWeapon.correction_value);
            }
            else if (resultInfo.userArmor != null)
            {
                texIndex = MenuItemUtility.GetQualityIndex(resultInfo.userArmor.correction_value);
            }

            string texName = "renkin_maru_01";
            switch (texIndex)
            {
                case 1: texName = "renkin_maru_02"; break;
                case 2: texName = "renkin_maru_03"; break;
                case 3: texName = "renkin_maru_04"; break;
                case 4: texName = "renkin_maru_05"; break;
            }
            root.TextureChange(2, Resources.Load<Texture2D>("SpriteStudio/Texture/" + texName));

            // 再生の終了通知
            root.FunctionPlayEnd += (obj) =>
            {
                // The end callback destroys the three spawned objects and sets animEnd, which
                // releases the wait loop.
                if (alchemyAnim != null)
                {
                    Destroy(alchemyAnim);
                }
				if (prefabStopper != null)
				{
					Destroy(prefabStopper);
				}
                if (alchemyAnimWindow != null)
                {
                    NGUITools.Destroy(alchemyAnimWindow);
                }

                animEnd = true;
                return true;
            };

            //プレイヤーボイス再生
            if (heroParam != null)
            {
                soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.ALCHEMY_START);
            }

            // 待機
            while (!animEnd)
            {
                // Checked once per game frame during the wait, so these sounds follow the
                // animation's own frame counter rather than elapsed time.
                if (root.FrameNoNow == 30)
                {
                    soundManager.GenerateSE(238);
                }
                if (root.FrameNoNow == 135)
                {
                    soundManager.GenerateSE(261);
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Builds four skill slots, then waits until the first frameNum of them report completion.
    /// </summary>
    private IEnumerator _UpdateCreateSkillSlot(AlchemyEffectInfo info, int frameNum)
    {
        var obj = m_skillRoot.gameObject;
        obj.SetActive(true);

        m_slotList.Clear();

        //　スロットを生成
        // ※スキルスロットの数を４として、スロット生成位置もこれに即した配置にしています。

        float posY = 390.0f;
        // Slots are stacked downward from y = 390 in steps of 260, giving 390, 130, -130 and -390.
        for (int i = 0; i < 4; i++)
        {
            var prefab = ResourceUtility.InstantiatePrefab("Scene/Alchemy/SlotObject");
            var slot = prefab.GetComponent<AlchemySkillSlotComponent>();
            prefab.transform.parent = m_skillRoot.transform;
            prefab.transform.localPosition = new Vector3(0, posY, 0);
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.transform.localScale = Vector3.one;

            // Each slot gets its index, which its completion callback hands back to mark that slot
            // done.
            slot.Initialize(this, i, info);

            m_slotList.Add(slot);

            posY -= 260.0f;// 四つ表示できる間隔
        }

        //ボタンリロード
        ReloadButton();

        // スキルIDのリストをシャッフル
        info.resultInfo.skillIdList = info.resultInfo.skillIdList.OrderBy(x => FSRandom.Range(0F, 1F)).ToList();

        // どこかのスロットで決定（予定）が押されるまで待機
        var isEnd = new bool[4];
        // Slots at index frameNum or above are marked done at once and only show a title. For
        // frameNum 2, slots 0 and 1 animate and slots 2 and 3 show titles. The skill list was
        // shuffled just above, so the slots receive skills in random order.
        for (int i = 0; i < 4; i++)
        {
            if ((frameNum - 1) < i)
            {
                isEnd[i] = true;
                m_slotList[i].SetTitle(i);
            }
            else
            {
                isEnd[i] = false;
                m_slotList[i].StartEffect(info.resultInfo, o =>
                {
                    isEnd[o.GetSlotIndex()] = true;
                });
            }
        }

        // 待機
        while (true)
        {
            // Polls once per frame and ends only when every entry in isEnd is true.
            var end = true;
            for (int i = 0; i < isEnd.Length; i++)
            {
                if (!isEnd[i])
                {
                    end = false;
                    break;
                }
            }

            if (end)
            {
                break;
            }

            yield return null;
        }

        // スキル確認ウィンドウを消す
        float duration = 0.5f;
        // A half-second pause, after which an open skill detail window is destroyed.
        float tm = duration <= 0 ? 1 : 0;
        while (tm < 1)
        {
            tm += Time.deltaTime / duration;
            if (tm >= 1)
            {
                break;
            }
            yield return null;
        }

        var skillWindow = BelongingsSkillDetailWindow.GetInstance();
        if (skillWindow != null)
        {
            skillWindow.Destroy();
        }
    }

    private IEnumerator _UpdateEffect(AlchemyEffectInfo info)
    {
        m_skillRoot.gameObject.SetActive(false);
        // Recorded before the animation stage hides the icon list, so it can be restored
        // afterward.
        var orgIsActiveIcon = GetMainMenu().IsActiveMainIconList();

        IEnumerator co = null;
        if (info.alchemyEffect)
        {
            // 錬金開始
            co = _UpdateIntro("IDC_TEXT_0000227");
            while (co.MoveNext())
            {
                yield return null;
            }

            co = _UpdateAlchemyAnim(info.resultInfo);
            while (co.MoveNext())
            {
                yield return null;
            }
        }

        if (info.skillEffect)
        {
            // スキル引継ぎ
            int frameNum = 0;
            // The slot count comes from the weapon's skill_frame_num; armor always gets one slot,
            // and zero logs an error and skips the skill stage.
            if (info.resultInfo.userWeapon != null)
            {
                frameNum = info.resultInfo.userWeapon.skill_frame_num;
            }
            else if (info.resultInfo.userArmor != null)
            {
                frameNum = 1;
            }

            if (frameNum > 0)
            {
                // スキル引継ぎ開始
                co = _UpdateIntro("IDC_TEXT_0000229");
                while (co.MoveNext())
                {
                    yield return null;
                }

                // 武器ならスキルスロット生成
                co = _UpdateCreateSkillSlot(info, frameNum);
                while (co.MoveNext())
                {
                    yield return null;
                }
            }
            else
            {
                DebugLog.LogError("スキル枠数がないアイテムではスキルスロットは行えません。");
            }
        }
		// The retry state is read before CloseSelf and becomes the callback's second argument.
		var isRetry = IsReTry();
        SubMenuBase.GetMainMenu().SetActiveMainIconList(orgIsActiveIcon);
        SubMenuBase.GetMainMenu().SetHomeBtnEffectPar(true);
        // Cleared before closing, so a later StartEffect does not try to stop a coroutine that has
        // already ended.
        m_coroutine = null;
        CloseSelf();

        if (info.callback != null)
        {
            info.callback(info, isRetry);
        }

        // Runs after the callback, once the spawned animation objects have been destroyed.
        Resources.UnloadUnusedAssets();
    }

    public void ReloadButton()
    {
        // Calls ChangeBtn on every slot currently in the list.
        if (m_slotList.Count >= 0)
        {
            for (int i = 0; i < m_slotList.Count; i++)
            {
                m_slotList[i].ChangeBtn();
            }
        }
    }

    public bool IsReTry()
    {
        bool isRetry = false;
        // Returns true as soon as any slot reports a retry, and false when the list is empty.
        if (m_slotList.Count >= 0)
        {
            for (int i = 0; i < m_slotList.Count; i++)
            {
                if (m_slotList[i].IsRetry())
                {
                    isRetry = true;
                    break;
                }
            }
        }
		return isRetry;
    }
}

/// <summary>
/// Built by the confirm window and passed to Show. alchemyEffect gates the intro and the animation,
/// skillEffect gates the skill stage, and callback receives this info with the retry flag.
/// </summary>
public class AlchemyEffectInfo
{
    public AlchemyResultInfo resultInfo { get; set; }
    public bool alchemyEffect { get; set; }
    public bool skillEffect { get; set; }
    public bool startSelect { get; set; }
    public List<UserItemParam> userItemParamList { get; set; }
    public string jsonData { get; set; }
    public System.Action<AlchemyEffectInfo, bool> callback { get; set; }
	public List<int> premiumList { get; set; }
	public List<int> expectationList { get; set; }
}
