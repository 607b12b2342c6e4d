/*
 * Lets the player spend a hero's level-up points across five stats and sends the result to the
 * server. Initialize wires the two buttons and finds the five Indecrement steppers. After that,
 * Reload fills the labels from a HERO_ELEMENT and resets the steppers, and each stepper change
 * flows through OnAssignedStatusPoint, which shrinks or grows the remaining pool held in
 * m_assignableStatusPoint. The fix button opens CharaPointConfirmWindow, whose OK calls back into
 * AssignmentConfirmCallback to post the per-stat deltas. The reset button runs a chain of item
 * check, reset request and commit request, and each server reply reloads the parent menu.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UIUtilities;

public class CharaPointAssignmentComponent : BaseMonoBehaviour {

    /// <summary>
    /// Owning menu, set in Initialize; Reload does nothing until it is set, and the request and
    /// reset paths read the current hero from it.
    /// </summary>
    private CharaMenuComponent m_parent;

    [SerializeField]
    GameObject m_btnResetStatus;
    
    [SerializeField]
    GameObject m_btnFixPointAssignment;

    private UILabel m_lblAssignableStatusPoint;

    /// <summary>
    /// Steppers for the five stats, looked up by path in Initialize; after Reload their min is 0,
    /// so value minus min is the points added in this session.
    /// </summary>
    public Indecrement m_strIndecrement;
    public Indecrement m_vitIndecrement;
    public Indecrement m_intIndecrement;
    public Indecrement m_agiIndecrement;
    public Indecrement m_dexIndecrement;
        
    /// <summary>
    /// Points still left to spend; UpdateAssignableStatusPoint rejects negative values, and the
    /// steppers' maxCondition lambdas read this field live.
    /// </summary>
    private int m_assignableStatusPoint;
        
    private bool m_isChangeAssignableStatusPoint = false;       // 割り振れるポイントが変更された時のみ
        
    public override void Start () {
        base.Start();
    }

    /// <summary>
    /// Must run before Reload, since Reload, the button handlers and the requests all depend on
    /// what it stores.
    /// </summary>
    public void Initialize( CharaMenuComponent parent )
    {
        m_parent = parent;

        UIUtility.SetButtonAction(gameObject, "m_btnFixPointAssignment/Button", OnClickFixPointAssignmentButton);
        UIUtility.SetButtonAction(gameObject, "m_btnResetStatus/Button", OnClickResetStatusButton);

        m_strIndecrement        = this.FindPathComponent<Indecrement>("StatusPointAssignment/params/str/assigning_val", true);
        m_vitIndecrement        = this.FindPathComponent<Indecrement>("StatusPointAssignment/params/vit/assigning_val", true);
        m_intIndecrement        = this.FindPathComponent<Indecrement>("StatusPointAssignment/params/int/assigning_val", true);
        m_agiIndecrement        = this.FindPathComponent<Indecrement>("StatusPointAssignment/params/agi/assigning_val", true);
        m_dexIndecrement        = this.FindPathComponent<Indecrement>("StatusPointAssignment/params/dex/assigning_val", true);
        m_lblAssignableStatusPoint = this.FindPathComponent<UILabel>("m_lblAssignableStatusPoint", true);
    }

    // 表示更新
    public void Reload(CharaMenuDefines.HERO_ELEMENT element) {

        if (m_parent == null) return;

        // Left column shows each stat's current total, while the assigning_val labels are reset to
        // +0 for a fresh session.
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/str/current_val", element.strPointSum);
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/vit/current_val", element.vitPointSum);
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/int/current_val", element.intPointSum);
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/agi/current_val", element.agiPointSum);
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/dex/current_val", element.dexPointSum);

        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/str/assigning_val/value", "+0");
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/vit/assigning_val/value", "+0");
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/int/assigning_val/value", "+0");
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/agi/assigning_val/value", "+0");
        UIUtility.SetLabel (gameObject, "StatusPointAssignment/params/dex/assigning_val/value", "+0");

        // Every stepper's floor is 0, which makes value - min in GetAssignedPoint and in the
        // request equal to the raw value.
        m_strIndecrement.min = 0;
        m_vitIndecrement.min = 0;
        m_intIndecrement.min = 0;
        m_agiIndecrement.min = 0;
        m_dexIndecrement.min = 0;

        // Pool starts from the hero's levelupPoint; a negative value would leave the previous pool
        // in place.
        UpdateAssignableStatusPoint(element.levelupPoint);
        // Every Indecrement below this object, inactive ones included, gets the same hooks:
        // maxCondition reports true once the pool is 0, and changes go to OnAssignedStatusPoint.
        foreach ( var compoent in GetComponentsInChildren<Indecrement>(true) ) {
            compoent.maxCondition = ()=> { return m_assignableStatusPoint == 0; };
            compoent.onChangeAction = OnAssignedStatusPoint;
            compoent.isEnabled = true;
        }
        // Flag is dropped while the steppers are zeroed so that any change events raised by
        // SetValue don't alter the pool just set, then raised again for player input.
        m_isChangeAssignableStatusPoint = false;
        m_strIndecrement.SetValue(0);
        m_vitIndecrement.SetValue(0);
        m_intIndecrement.SetValue(0);
        m_agiIndecrement.SetValue(0);
        m_dexIndecrement.SetValue(0);
        m_isChangeAssignableStatusPoint = true;

        // After a reload the reset button is usable but the fix button is disabled, since nothing
        // is assigned yet; OnAssignedStatusPoint enables it again.
        UIUtility.SetButtonEnabledInChildren(m_btnResetStatus,true);
        var mhtbIndecrement = m_btnFixPointAssignment.transform.FindChild("Button").GetComponent<MhtbButton>();
        if( mhtbIndecrement != null )
        {
            mhtbIndecrement.SetEnabled(false);
        }
    }
    
    /// 割り振りステータスが変更された時に呼ばれます.
    private void OnAssignedStatusPoint(Indecrement component, Indecrement.EventArgs args) {
        if( m_isChangeAssignableStatusPoint )
        {
            // Pool moves by the opposite of the change: with 5 left, a step of +1 gives 4; if the
            // result would be negative, e.g. 0 - 1, the pool stays at 0.
            UpdateAssignableStatusPoint(m_assignableStatusPoint - args.changeValue);
            // maxCondition is set again and UpdateButton called on every stepper so their buttons
            // reflect the new pool.
            foreach ( var compoent in GetComponentsInChildren<Indecrement>(true) ) {
                compoent.maxCondition = ()=> { return m_assignableStatusPoint == 0; };
                compoent.UpdateButton();

            }
            var mhtbIndecrement = m_btnFixPointAssignment.transform.FindChild("Button").GetComponent<MhtbButton>();
            if( mhtbIndecrement != null )
            {
                // Fix button is enabled only while at least one point is assigned across all
                // steppers.
                mhtbIndecrement.SetEnabled( IsAssignedPoint() );
            }
        }
    }

    /// 残ステータスポイントの更新
    private void UpdateAssignableStatusPoint(int newPoint) {

    // Negative values are ignored entirely, leaving both the field and the label unchanged.
    if (newPoint < 0) {
            return;
        }

        m_assignableStatusPoint = newPoint;
        m_lblAssignableStatusPoint.text = newPoint.ToString();
    }

    // パラメタ振り分け確定ボタン
    private void OnClickFixPointAssignmentButton() {
        //　フィックスポイントとステータスポイントを渡してCharaPointConfirmWindowを呼ぶだけ
        //今のキャラの能力値
        HeroStatusCalculator calc1 = m_parent.GetCurrentElement().calculator;
        // Raw stepper values equal the added points because Reload set every min to 0; the window
        // calls AssignmentConfirmCallback if the player accepts.
        CharaPointConfirmWindow.Show(this, calc1, m_strIndecrement.value, m_vitIndecrement.value, m_intIndecrement.value, m_agiIndecrement.value, m_dexIndecrement.value);
    }

    /// <summary>
    /// Entry point used by the confirm window's OK button.
    /// </summary>
    public void AssignmentConfirmCallback()
    {
        _RequestChangeCharacterStatus();
    }
    // 能力振り分け
    private void _RequestChangeCharacterStatus() {
        
        GameNetwork gameNet = GameManager.GetInstance().GetNetwork();
        GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm form = new WWWForm();
        form.AddField("session_id", gameSystemData.GetSessionId());
        form.AddField("master_version", gameSystemData.GetMasterVersion());
        
        CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

        form.AddField("user_hero_id", element.userHeroId);
        // Each stat is sent as the points added this session, e.g. str value 3 with min 0 sends
        // "3".
        form.AddField("str_point", (m_strIndecrement.value - m_strIndecrement.min).ToString());
        form.AddField("vit_point", (m_vitIndecrement.value - m_vitIndecrement.min).ToString());
        form.AddField("int_point", (m_intIndecrement.value - m_intIndecrement.min).ToString());
        form.AddField("agi_point", (m_agiIndecrement.value - m_agiIndecrement.min).ToString());
        form.AddField("dex_point", (m_dexIndecrement.value - m_dexIndecrement.min).ToString());
        
        // Reply goes to _ChangeCharacterStatusCallback, which hands the JSON to the parent to
        // redraw.
        gameNet.RequestConnection("api/character_status/change_character_status", form, _ChangeCharacterStatusCallback);
    }
    
    private void _ChangeCharacterStatusCallback(string json) {
        m_parent.ReloadByJson (json); // 値変更完了後の再表示
    }

    // ステータスポイントリセット
    private void OnClickResetStatusButton() {
        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
        ParameterManager param = GameManager.GetInstance().GetParamManager();

        //　てばすけ getitem_id 化対応.
        var itemParam = param.GetItemParam(10050);

        // Held items come from the parent and are matched by the id of the item parameter fetched
        // above.
        var userItemParamList = m_parent.GetUserItemParamList();

        //てばすけが足りているかどうかを調べます.
        UserItemParam userItemParam = userItemParamList.Find(x => x.item_id == itemParam.id);
        // A reset needs at least one of that item: with one or more, a confirm window shows its
        // name and held count and routes the answer to RequestResetCharacterStatus; otherwise only
        // an alert naming the item is shown and no request is made.
        if (userItemParam != null && userItemParam.count > 0) {
            var messageList = new object[] {itemParam.name, MahotobiUtility.FormatInventoryCount(userItemParam.count) };
            guiManager.GenerateConfirmWindow("IDC_TEXT_0001141", RequestResetCharacterStatus, "IDC_TEXT_0000010", "IDC_TEXT_0000206", false, messageList);
        }
        else {
            var messageList = new object[] {itemParam.name };
            guiManager.GenerateAlertWindow("IDC_TEXT_0001143", "IDC_TEXT_0000010", messageList);
        }

    }

    private void RequestResetCharacterStatus(bool isOK) {
        // Declining the confirm window sends nothing.
        if (!isOK)
        {
            return;
        }

        GameNetwork gameNet = GameManager.GetInstance().GetNetwork();
        GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        
        WWWForm form = new WWWForm();
        form.AddField("session_id", gameSystemData.GetSessionId());
        form.AddField("master_version", gameSystemData.GetMasterVersion());
        form.AddField("user_hero_id", m_parent.GetCurrentElement().userHeroId);
        
        // Reply continues the chain in _ResetCharacterStatusCallback, which asks for a second
        // confirmation before committing.
        gameNet.RequestConnection("api/character_status/reset_character_status", form, _ResetCharacterStatusCallback);
    }

    private void _ResetCharacterStatusCallback(string json) {
        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();

        m_parent.ReloadByJson (json); // 値変更完了後の再表示

        // 留保中のポイント表示
        var response = (Dictionary<string, object>)Json.Deserialize(json);
        // Both counts default to 0 when their key is missing from the reply; a present value goes
        // through int.Parse, which throws if it isn't an integer string.
        int assignLevelupPoint = 0;
        int assignReLevelupPoint = 0;
        if (response.ContainsKey("levelup_point")) {
            assignLevelupPoint = int.Parse(response.Get("levelup_point").ToString());
        }
        if (response.ContainsKey("re_levelup_point")) {
            assignReLevelupPoint = int.Parse(response.Get("re_levelup_point").ToString());
        }
        var messageList = new object[] { assignLevelupPoint, assignReLevelupPoint };
        // Accepting this confirm sends the commit request; declining leaves it unsent.
        guiManager.GenerateConfirmWindow("IDC_TEXT_0000244", CommitCharacterStatus, "IDC_TEXT_0000004", "IDC_TEXT_0000206", false, messageList);
    }

    private void CommitCharacterStatus(bool isOK) {

        if (!isOK) {
            return;
        }

        GameNetwork gameNet = GameManager.GetInstance().GetNetwork();
        GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm form = new WWWForm();
        form.AddField("session_id", gameSystemData.GetSessionId());
        form.AddField("master_version", gameSystemData.GetMasterVersion());
        form.AddField("user_hero_id", m_parent.GetCurrentElement().userHeroId);
        // is_confirm is always sent as 1 from here.
        form.AddField("is_confirm", "1");
        gameNet.RequestConnection("api/character_status/commit_character_status", form, _CommitCharacterStatusCallback);
    }

    private void _CommitCharacterStatusCallback(string json) {

        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();

        // Parent is reloaded from the commit reply before the completion alert is shown.
        m_parent.ReloadByJson(json);

        guiManager.GenerateAlertWindow("IDC_TEXT_0001144", "IDC_TEXT_0000010");
    }

    private bool IsAssignedPoint() {
        return GetAssignedPoint() > 0;
    }

    /// <summary>
    /// Sums value minus min over all child steppers, inactive ones included; with str at 2 and dex
    /// at 1 the result is 3.
    /// </summary>
    private int GetAssignedPoint() {
        int sum = 0;
        foreach ( var compoent in GetComponentsInChildren<Indecrement>(true) ) {
            sum += compoent.value - compoent.min;
        }
        return sum;
    }

    /// <summary>
    /// Adds the five per-stat assignment values of the given element.
    /// </summary>
    private int GetPreAssignPoint(CharaMenuDefines.HERO_ELEMENT element) {
        return element.strPointAssign + element.vitPointAssign + element.intPointAssign + element.agiPointAssign + element.dexPointAssign;
    }
}
