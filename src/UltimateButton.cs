/*
 * A special-skill button whose label, frame, background sprite and colour reflect its state. Awake
 * sets the label from a message ID, loads the skill icon atlas, and calls SetUltimate(false) so
 * the button starts untappable. OnDestroy requests release of that same atlas. SetUltimate
 * switches the frame, background sprite and tapping. SetEnabled only tints, and the three setters
 * hand callbacks straight to m_btnHandler.
 */
using UnityEngine;
using MenuDefine;

public class UltimateButton : BaseMonoBehaviour
{

    /*===============================================
     * 定数定義
     ===============================================*/
    private const string SPRITE_NAME_OFF = "hissatu_gray";
    private const string SPRITE_NAME_ON = "hissatu_off";

    // UI
    #region SERIALIZE_FIELD
    [SerializeField]
    private GameObject m_lblName;
    [SerializeField]
    private GameObject m_sprtBackground;
    [SerializeField]
    private GameObject m_sprtFrame;
    [SerializeField]
    private ButtonHandler m_btnHandler;
    [SerializeField]
    private UISprite m_spIcon;
    #endregion

    /*===============================================
     * UnityEvent
     ===============================================*/
    public override void Awake()
    {
        base.Awake();

		ParameterManager parameterManager = ParameterManager.GetInstance();
		string textName = parameterManager.GetMessage("IDC_TEXT_0002015");

    	UIUtilities.UIUtility.SetLabelInChildren(m_lblName, textName);
        // The atlas loaded here is paired with the destroy request in OnDestroy for the same atlas
        // type.
        m_spIcon.atlas = MahotobiUtility.GetIconAtlas(ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable());
        m_spIcon.spriteName = "sk_special";

        SetUltimate(false);
    }

    /*===============================================
     * 関数
	 ===============================================*/
    public void SetUltimate(bool enabled)
    {
        // The label is shown in both states; only the frame and background differ.
        UIUtilities.UIUtility.SetActive(m_lblName, true);
        UIUtilities.UIUtility.SetActive(m_sprtFrame, enabled);
        // enabled picks SPRITE_NAME_ON, otherwise SPRITE_NAME_OFF, as the background sprite.
        UIUtilities.UIUtility.SetSpriteName(m_sprtBackground, enabled ? SPRITE_NAME_ON : SPRITE_NAME_OFF);
        m_btnHandler.SetTapEnabled(enabled);
    }

    public void SetEnabled(bool enabled)
    {
        // Changes only colours: tapping stays as SetUltimate last set it, so a gray button can
        // still be tappable.
        Color color = enabled ? Color.white : Color.gray;
        UIUtilities.UIUtility.SetLabelColor(m_lblName, color);
        UIUtilities.UIUtility.SetColorInChildren(m_sprtBackground.gameObject, color);
        UIUtilities.UIUtility.SetColorInChildren(m_sprtFrame.gameObject, color);
        UIUtilities.UIUtility.SetColorInChildren(m_spIcon.gameObject, color);
        
    }

    /// <summary>
    /// These setters forward to m_btnHandler, which keeps and runs the callbacks.
    /// </summary>
    public void SetClickAction(System.Action callback)
    {
        m_btnHandler.SetClickAction(callback);
    }
    public void SetLongTapAction(System.Action callback)
    {
        m_btnHandler.SetLongTapAction(callback);
    }

    public void SetReleaseLongTapAction(System.Action callback)
    {
        m_btnHandler.SetReleaseLongTapAction(callback);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        MahotobiUtility.RequestIconAtlasDestroy(ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable());
    }

}
