/*
 * Builds the story list for the parent's current hero from master story params sorted by
 * hero_index, and lists only stories that have a user record. Opened stories get a play button;
 * the rest get a purchase button, which is disabled while the preceding story is recorded but not
 * opened. Initialize must set the parent before Reload does anything. A purchase goes from
 * OnPurchase to a confirmation, then to Purchase, which plays an unlock animation and sends the
 * request when it ends. Play confirms, then opens a StoryWindow with the chosen story followed by
 * each consecutive opened one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UIUtilities;

/// <summary>
/// 相棒ストーリー.
/// </summary>
public class CharaStoryComponent : BaseMonoBehaviour
{
    /// <summary>
    /// Supplies the current hero element, the user story records and the purchase response handler;
    /// it stays null until Initialize.
    /// </summary>
    CharaMenuComponent m_parent;

	/// <summary>
	/// ストーリーリストスクロールビュー.
	/// </summary>
	UIScrollView m_storyList;

    /// <summary>
    /// ストーリーリスト.
    /// </summary>
    UITable m_storyTable;

    /// <summary>
    /// Story chosen in Play, read back by PlayCallback once the dialog is answered.
    /// </summary>
    int m_selectStoryId;

    /// <summary>
    /// Unlock animation currently playing; it is destroyed when its play-end fires.
    /// </summary>
    GameObject m_animeObj;

    public void Initialize(CharaMenuComponent charaMenuComponent)
    {
        m_parent = charaMenuComponent;
    }

	public void Reload()
    {
        // Without a parent there is no hero or user data, so nothing is built.
        if (null == m_parent)
        {
            return;
        }
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

		// Both views are looked up by name on every reload.
		m_storyList = this.FindDeepComponent<UIScrollView>("StoryList", true);
		m_storyTable = this.FindDeepComponent<UITable>("StoryTable", true);
        // 相棒ストーリー
        List<HeroStoryParam> heroStoryList = paramManager.GetHeroStoryParamListByHeroId(element.heroId);
        // Sorts by ascending hero_index, so for example indexes 3, 1, 2 are listed as 1, 2, 3.
        heroStoryList.Sort((HeroStoryParam a, HeroStoryParam b) =>
        {
            return a.hero_index - b.hero_index;
        });
        // ユーザ解放済みストーリー
        List<UserHeroStoryParam> userHeroStoryList = m_parent.GetUserHeroStoryList();

        m_storyTable.Clear();
        
		for (int i = 0; i < heroStoryList.Count; ++i)
		{
			HeroStoryParam storyParam = heroStoryList[i];

            // Stories with no matching user record are not listed at all.
            UserHeroStoryParam userHeroStoryParam = userHeroStoryList.Find(x => {
                return x.story_id == storyParam.id;
            });
            if (userHeroStoryParam != null)
            {
                GameObject storyItem = ResourceUtility.InstantiatePrefab(m_storyTable.gameObject, "Scene/Character/StoryListItem", true);

                // lable
                storyItem.SetLabel("Title", storyParam.title);

                // icon
                UIAtlas atlasIcon = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_STORY_THUM.GetVariable());
                UISprite iconSprite = storyItem.GetSprite("story_tex");
                iconSprite.atlas = atlasIcon;
                // frame
                UISprite frameSprite = storyItem.GetSprite("chara_storyframe");
                // Opened rows show a play button; every other status shows the price and a
                // purchase button.
                if (userHeroStoryParam.status == (int)MenuDefine.OPEN_STATUS.STATUS_OPENED)
                {
                    // The frame sprite name swaps the substring off for on, and the thumbnail
                    // becomes resource_name plus _thum_on.
                    frameSprite.spriteName = frameSprite.spriteName.Replace("off", "on");
                    iconSprite.spriteName = storyParam.resource_name + "_thum_on";

                    storyItem.SetActive("Lock", false);
                    storyItem.SetActive("LockLabel", false);
                    storyItem.SetActive("Money", false);
                    storyItem.SetLabel("Button/Label", paramManager.GetMessage("IDC_TEXT_0001199"));
                    storyItem.SetActive("cmn_btn_01_off", true);
                    storyItem.SetActive("cmn_btn_02_off", false);

                    GameObject backObj = storyItem.transform.FindPath("Background", true);
                    if (backObj != null)
                    {
                        backObj.GetComponent<UISprite>().spriteName = "cmn_listbg";
                    }

                    // storyParam is declared inside the loop, so each button plays its own story.
                    storyItem.SetButtonAction("cmn_btn_01_off", () =>
                    {
                        Play(storyParam.id);
                    });
                }
                else
                {
                    // The locked look reverses the opened one, using on replaced by off and the
                    // _thum_off thumbnail.
                    frameSprite.spriteName = frameSprite.spriteName.Replace("on", "off");
                    iconSprite.spriteName = storyParam.resource_name + "_thum_off";

                    storyItem.SetLabel("Money/MoenyLabel", "×" + NumberUtility.AddComma(storyParam.money_price));
                    storyItem.SetLabel("Button/Label", paramManager.GetMessage("IDC_TEXT_0001202"));
                    storyItem.SetActive("cmn_btn_01_off", false);
                    storyItem.SetActive("cmn_btn_02_off", true);
                    
                    GameObject backObj = storyItem.transform.FindPath("Background", true);
                    if (backObj != null)
                    {
                        backObj.GetComponent<UISprite>().spriteName = "cmn_listbg_neg";
                    }

                    // The row object is passed on so Purchase can hide its lock and attach the
                    // unlock animation to it.
                    storyItem.SetButtonAction("cmn_btn_02_off", () =>
                    {
                        OnPurchase(storyItem, storyParam.id);
                    });

                    // The previous story is taken from the sorted heroStoryList and its user record
                    // is matched by story ID.
                    int preStoyrIndex = i - 1;
                    // The first story has no predecessor and stays purchasable. A later story's
                    // button is disabled only when the previous story has a record that is not
                    // opened; a predecessor without a record leaves it enabled.
                    if (preStoyrIndex >= 0)
                    {
                        int preStoryId = heroStoryList[preStoyrIndex].id;
                        UserHeroStoryParam preStoryParam = userHeroStoryList.Find(x => x.story_id == preStoryId);
                        if (preStoryParam != null && preStoryParam.status != (int)MenuDefine.OPEN_STATUS.STATUS_OPENED)
                        {
                            storyItem.SetButtonEnabledInChildren(false);
                        }
                    }
                }
            }
		}

		// Repositions the table and resets the scroll view only after all rows are added.
		m_storyTable.Reposition();
		m_storyList.ResetPosition();
	}

    private void OnPurchase(GameObject obj, int heroStoryId)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        HeroStoryParam heroStoryParam = paramManager.GetHeroStoryParam(heroStoryId);
        // remainMoney is the money minus the price. For example, 1200 minus 1000 gives 200 and
        // opens the confirmation with price and remainder; 800 minus 1000 gives -200 and shows the
        // alert with price and current money instead.
        long remainMoney = gameUserData.money - heroStoryParam.money_price;
        if (remainMoney >= 0)
        {
            GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
            guiManager.GenerateConfirmWindow(
                "IDC_TEXT_0001216",
                (bool isPositive) =>
                {
                    // Purchase gets the dialog answer together with the row and story ID.
                    Purchase(isPositive, obj, heroStoryId);
                },
                "IDC_TEXT_0001217",
                "IDC_TEXT_0000206",
                false,
                NumberUtility.AddComma(heroStoryParam.money_price), NumberUtility.AddComma(remainMoney));
        }
        else
        {
            GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
            guiManager.GenerateAlertWindow(
                "IDC_TEXT_0001213",
                "IDC_TEXT_0001214",
                NumberUtility.AddComma(heroStoryParam.money_price),
                NumberUtility.AddComma(gameUserData.money)
                );
        }
    }

    public void PlaySePurchase()
    {
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE(217, 0f, false);
    }

    private void Purchase(bool isOK, GameObject lineObj, int heroStoryId)
    {
        // Declining the dialog changes nothing.
        if (!isOK)
        {
            return;
        }

        // アニメ位置調整: ロックが解除されている時間がロックが掛かっている時間より明らかに短いのでタイミングを遅らせる
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        coroutineManager.ExecuteCoroutineAction(
            () =>
            {
                PlaySePurchase();
            },
            0.5f
            );
        // This sound plays immediately, while the purchase sound follows 0.5 seconds later.
        SoundManager.GetInstance().GenerateSE(165, 0f, false);

        // The lock icon is hidden and the unlock animation is attached to the row at a fixed local
        // offset.
        lineObj.SetActive("Lock", false);
        m_animeObj = ResourceUtility.InstantiatePrefab("SpriteStudio/Story/storyLock", true);
        m_animeObj.transform.SetParent(lineObj.transform);
        m_animeObj.transform.localPosition = new Vector3(35f, 125f, 0f);
        m_animeObj.transform.localScale = Vector3.one;

        Script_SpriteStudio_PartsRoot parts_root = m_animeObj.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
        // The request is sent only after the unlock animation reports its end, so the server
        // response always arrives after the animation.
        parts_root.FunctionPlayEnd += delegate (GameObject obj) {
            NGUITools.Destroy(m_animeObj);
            RequestPurchase(heroStoryId); 
            return true;
        };
    }

    private void RequestPurchase(int heroStoryId)
    {
        GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());
        // The story ID is sent as text alongside the fixed purchase_type field.
        form.AddField("hero_story_id", heroStoryId.ToString());
        form.AddField("purchase_type", "1");

        // The response JSON is handed to the parent's ReloadByJson.
        gameNetwork.RequestConnection("api/story/purchase", form, m_parent.ReloadByJson, null, true, null, false);
    }

    /// <summary>
    /// ストーリー再生
    /// </summary>
    /// <param name="heroStoryId"></param>
    private void Play(int heroStoryId)
    {
        // Stored because the confirmation answers later through PlayCallback, which has only the
        // bool.
        m_selectStoryId = heroStoryId;
        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
        guiManager.GenerateConfirmWindow(
            "IDC_TEXT_0001219",
            PlayCallback,
            "IDC_TEXT_0001218",
            "IDC_TEXT_0000206",
			false
        );
    }

    private void PlayCallback(bool isOK)
    {
        if (!isOK)
        {
            return;
        }

        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        List<int> ids = new List<int>();
        // The chosen story is always first in the play list.
        HeroStoryParam storyParam = paramManager.GetHeroStoryParam(m_selectStoryId);
        ids.Add(storyParam.id);

        // ユーザが解放しているストーリを連続再生するために, 再生するストーリーのインデックスを確保する
        List<UserHeroStoryParam> userStoryList = m_parent.GetUserHeroStoryList();
        HeroStoryParam nextStoryParam = storyParam;
        // Follows hero_index upward. For example, from index 2 it looks up 3, then 4, adding each
        // story whose user record is opened, and stops at the first one that is missing or not
        // opened.
        while (nextStoryParam != null)
        {
            nextStoryParam = paramManager.GetHeroStoryParam(nextStoryParam.hero_id, nextStoryParam.hero_index + 1);
            if (nextStoryParam != null)
            {
                if (userStoryList.Exists(userStoryParam => userStoryParam.story_id == nextStoryParam.id && userStoryParam.status == (int)MenuDefine.OPEN_STATUS.STATUS_OPENED))
                {
                    ids.Add(nextStoryParam.id);
                }
                else
                {
                    break;
                }
            }
        }

        // The window receives the parent and the ordered IDs; when it ends, the BGM named here is
        // started again.
        StoryWindow storyWindow = StoryWindow.Show();
        storyWindow.Initialize(m_parent, ids);
        storyWindow.SetEndAction(() => {
            SoundManager.GetInstance().GenerateBGM("bgm_m01.wav", 0f, 0f);
        });
    }
}
