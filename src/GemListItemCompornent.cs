/*
 * One row of the gem shop grid: shows name, yen price, icon and an optional remaining-time label,
 * and opens the confirm window when its buy button is pressed. Initialize stores the list's
 * callback and the item data, enables the buy button from isCanpurchase, and makes the icon open
 * an announcement when the item has a resource. The callback is passed unchanged to
 * GemConfirmWindowCompornent.Initialize, so the list that built the row gets the purchase
 * response.
 */
using UnityEngine;
using System;

public class GemListItemCompornent : BaseMonoBehaviour
{
    [SerializeField]
    UILabel m_lblName;
    [SerializeField]
    UILabel m_lblPrice;
    [SerializeField]
    UISprite m_texIcon;
    [SerializeField]
    UILabel m_lblDate;

    // ジェムの情報.
    public GameDefines.GEM_DATA_INFO gemData { get; private set;}

    Action<string> m_callback;

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="data">押された宝石.</param>
    /// <param name="callback">通信のコールバック.</param>
    public void Initialize(Action<string> callback, GameDefines.GEM_DATA_INFO data)
    {
        m_callback = callback;
        this.gemData = data;
        AddClickAction("BuyBtn", OnClickBuyGem);
        // The button stays visible but disabled for items the list marked not buyable.
        SetMhtbButtonEnabled("BuyBtn", data.isCanpurchase);

        // resourceが入っていればアナウンスボタンが押せ るように.
        if (!string.IsNullOrEmpty(gemData.resource))
        {
            var buttonHandler = m_texIcon.GetComponent<ButtonHandler>();
            buttonHandler.SetClickAction(() => {
                AnnouncementDefine.AnnouncementData announcementData = new AnnouncementDefine.AnnouncementData();
                announcementData.param = new AnnouncementDefine.AnnouncementParam();
                announcementData.param.resource = this.gemData.resource;
                // The finish date and the server time are attached only when the item has a finish
                // date.
                if (!string.IsNullOrEmpty(this.gemData.finishDate))
                {
                    // finish_dateがどこから来るか分からんので、いったん要素を作る.
                    announcementData.finish = new AnnouncementDefine.FinishDate();
                    announcementData.finish.finish_date = this.gemData.finishDate;
                    announcementData.nowDate = this.gemData.nowDate;
                }
                AnnouncementWindow.Show(announcementData, false);
            });
        }

        _InitDisplay();
    }

    void _InitDisplay()
    {
        // 残り時間が表示できるときは計算して設定.
        m_lblDate.text = string.Empty;
        // Both times come from the item data and are parsed with an exact format and invariant
        // culture; ParseExact throws FormatException if either string does not match. For example,
        // 2 days 5 hours left shows the day count followed by a day message, 0 days 3 hours 7
        // minutes shows "3:07", and a finish time already past leaves the label empty.
        if (!string.IsNullOrEmpty(gemData.finishDate))
        {
            System.DateTime nowDate = System.DateTime.ParseExact(gemData.nowDate, "yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            System.DateTime finistDate = System.DateTime.ParseExact(gemData.finishDate, "yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            if (finistDate >= nowDate)
            {
                ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
                
                string dateStr = parameterManager.GetMessage("IDC_TEXT_0000370"); // 残り：
                var time = finistDate - nowDate;
                if (time.Days > 0)
                {
                    dateStr += time.Days.ToString(); // ◯日
                    dateStr += parameterManager.GetMessage("IDC_TEXT_0000369");
                }
                else
                {
                    dateStr += time.Hours.ToString() + ":" + time.Minutes.ToString("D2"); // ◯時◯分
                }
                
                m_lblDate.text = dateStr;
            }
        }

        m_lblName.text = gemData.name;
        // The price is shown with a yen sign and comma grouping.
        m_lblPrice.text = "￥" + NumberUtility.AddComma(gemData.price);
        m_texIcon.atlas = MahotobiUtility.GetIconAtlas(EnumExtensions.GetVariable(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON));
        m_texIcon.spriteName = "gem" + NumberUtility.PadZero(gemData.icon_id, 7);
    }

    void OnClickBuyGem()
    {
        // Opens a confirm window for this row's data and callback.
        SoundManager.GetInstance().GenerateSE(221, 0f, false);
        var window = GemConfirmWindowCompornent.Show();
        window.Initialize(m_callback, gemData);
    }
}
