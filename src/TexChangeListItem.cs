/*
 * One selectable row in the background or character image list. CreateInstance instantiates the
 * row prefab, fills hero, heroPicture and selectType, then calls _Initialize to set the name label
 * and icon for that type; Awake, which Unity runs when an active object is instantiated, clears
 * the selection frame first. Pressing the row's button passes the row to onSelect,
 * SetSelectionFrame marks the chosen row, and OnDestroy requests release of the icon atlas
 * matching selectType.
 */
using System;
using UIUtilities;
using UnityEngine;

public class TexChangeListItem : BaseMonoBehaviour
{
    [SerializeField]
    private GameObject m_lblName;
    [SerializeField]
    private GameObject m_btnSelect;
    [SerializeField]
    private GameObject m_texIcon;
    [SerializeField]
    private UISprite   m_iconSprite;
    [SerializeField]
    private GameObject m_texSelectionFrame;

    public TexChangeWindowDefine.SELECT_TYPE selectType;

    // キャラ画像の場合のみ
    public HeroPictureParam heroPicture;
    /// <summary>
    /// Read for BACKGROUND rows; heroPicture is read for CHARACTER rows.
    /// </summary>
    public HeroParam hero;

    public System.Action<TexChangeListItem> onSelect;

    public static TexChangeListItem CreateInstance(TexChangeWindowDefine.SELECT_TYPE selectType, HeroParam hero = null)
    {
        // Forwards with a null picture, so it fits BACKGROUND rows, which read only hero.
        return CreateInstance(selectType, null, hero);
    }

    // 公開用クリエイトメソッド
    public static TexChangeListItem CreateInstance(TexChangeWindowDefine.SELECT_TYPE selectType, HeroPictureParam picture = null, HeroParam hero = null)
    {
        GameObject obj = ResourceUtility.InstantiatePrefab("Scene/Option/TexChangeItem");
        TexChangeListItem item = obj.SafeGetComponent<TexChangeListItem>();

        // 初期設定
        item.heroPicture = picture;
        item.hero = hero;
        item.selectType = selectType;
        // Called after the fields are set because the switch in _Initialize reads them.
        item._Initialize();
        return item;
    }

    public override void Awake()
    {
        base.Awake();
        SetSelectionFrame(false);
    }

    public void SetSelectionFrame(bool isActive)
    {
        GameObjectUtility.SetActive(m_texSelectionFrame, isActive);
        m_btnSelect.SetLabelInChildrenById(isActive ? "IDC_TEXT_0000142" : "IDC_TEXT_0000153");

        bool isEnable = !isActive;
        m_btnSelect.SetButtonEnabledInChildren(isEnable);
        MhtbButton button = m_btnSelect.GetComponentInChildren<MhtbButton>();
        // While selected the button is disabled and its disabled sprite is swapped for the pressed
        // one, so the row looks pressed.
        if (!isEnable)
            button.disabledSprite = button.pressedSprite;
    }

    // UI表示
    void _Initialize()
    {
        m_btnSelect.SetButtonActionInChildren(_OnClickSelect);

        // Any other selectType leaves the label and icon as the prefab has them.
        switch (selectType)
        {
            case TexChangeWindowDefine.SELECT_TYPE.BACKGROUND:

                m_lblName.SetLabelInChildren(hero.wallpaper_name);

                UIAtlas atlasBg = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BG.GetVariable());
                m_iconSprite.atlas = atlasBg;
                // The id is zero-padded to seven digits, e.g. wallpaper_icon_id 42 gives
                // "BGIC0000042".
                m_iconSprite.spriteName = "BGIC" + hero.wallpaper_icon_id.ToString("D7");
                
                break;
            case TexChangeWindowDefine.SELECT_TYPE.CHARACTER:

                m_lblName.SetLabelInChildren(heroPicture.name);

                UIAtlas atlasChr = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND.GetVariable());
                m_iconSprite.atlas = atlasChr;
                m_iconSprite.spriteName = "ChrThIC" + heroPicture.icon_id.ToString("D7");

                break;
        }
    }
    // 選択された
    void _OnClickSelect()
    {
        ActionUtility.Call(onSelect, this);
    }

    void OnDestroy()
    {
        // Releases the same atlas _Initialize fetched for this row's type.
        switch (selectType)
        {
            case TexChangeWindowDefine.SELECT_TYPE.BACKGROUND:
                MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BG.GetVariable());
                break;
            case TexChangeWindowDefine.SELECT_TYPE.CHARACTER:
                MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND.GetVariable());
                break;
        }
    }
}
