/*
 * Shows a popup after a shop purchase. Show loads the window, stores the purchased GameShopData,
 * runs Initialize and then records the parent shop menu. Initialize hooks the OK button to
 * CloseSelf, builds an icon that matches the item type and centres it in the item panel, then
 * calls InitDisplay. InitDisplay fills in the name, the counts and a description that it looks up
 * in the parameter manager. On close, the parent reloads its recipe, black market and shop market
 * views before the base close runs.
 */
using UnityEngine;

public class ShopPurchaseCompleteWindow : SubMenuWindow
{
    [SerializeField]
    private UILabel m_lblMessage;

    [SerializeField]
    private UILabel m_lblProductName;

    [SerializeField]
    private UILabel m_lblCount;

    [SerializeField]
    private GameObject m_btnOK;

    [SerializeField]
    private GameObject m_itemPanel;

    [SerializeField]
    private UILabel m_lblDescription;

    [SerializeField]
    private GameObject m_lblInventoryCount;

    public GameShopData m_gameShopData;
    public ShopMenuComponent m_parent;

    public static ShopPurchaseCompleteWindow Show(ShopMenuComponent parent, GameShopData shopData)
    {
        // ウィンドウの表示
        string path = "Scene/Shop/ShopPurchaseCompleteWindow";
        var window = ShowWindow(path);

        // 変換して返す
        var shopWindow = window.GetComponent<ShopPurchaseCompleteWindow>();
        // The shop data must be assigned before Initialize, because both Initialize and
        // InitDisplay read it at once.
        shopWindow.m_gameShopData = shopData;
        shopWindow.Initialize();
        // The parent is set only after Initialize has run. Initialize does not read it, but
        // CloseSelf does, so it must be in place before the OK button can be pressed.
        shopWindow.m_parent = parent;

        return shopWindow;
    }

    public override void Awake()
    {
        base.Awake();
        // Clears the description so that it stays empty whenever InitDisplay finds no text for the
        // item, for example a missing weapon or armor param or a missing recipe.
        m_lblDescription.text = null;
    }

    public override void CloseSelf()
    {
        // The purchased data is passed to the recipe reload, while the two market reloads take no
        // arguments.
        m_parent.ReloadRecipe(m_gameShopData);
        m_parent.ReloadBlackMarket();
        m_parent.ReloadShopMarket();


        base.CloseSelf();
    }

    public void Initialize()
    {
        UIUtilities.UIUtility.SetButtonActionInChildren(m_btnOK, CloseSelf);

        MenuItemComponent menu = null;
        // The raw item_type is cast to SHOP_ITEM_TYPE. Any value without a case leaves menu null,
        // so no icon is added. GOLD shares the item-id path with ITEM, and a RECIPE icon is built
        // from the recipe's own item_id.
        switch ((SHOP_ITEM_TYPE)m_gameShopData.shopData.item_type)
        {
            case SHOP_ITEM_TYPE.ARMOR:
                menu = MenuItemComponent.GenerateByArmorId(m_gameShopData.shopData.armor_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
                break;
            case SHOP_ITEM_TYPE.WEAPON:
                menu = MenuItemComponent.GenerateByWeaponId(m_gameShopData.shopData.weapon_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
                break;
            case SHOP_ITEM_TYPE.ITEM:
            case SHOP_ITEM_TYPE.GOLD:
                menu = MenuItemComponent.GenerateByItemId(m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
                break;
            case SHOP_ITEM_TYPE.RECIPE:
                menu = MenuItemComponent.GenerateByItemId(m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
                break;
            case SHOP_ITEM_TYPE.PICTURE:
                menu = MenuItemComponent.GenerateByPictureId(m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
                break;
        }

        if (menu != null)
        {
            menu.SetParent(m_itemPanel);
            // Enlarges the icon to 1.2 times and centres it inside m_itemPanel.
            menu.transform.localScale = Vector3.one * 1.2f;
            menu.transform.localPosition = Vector3.zero;
        }

        InitDisplay();
    }

    void InitDisplay()
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();
        var param = m_gameShopData.shopData;

        m_lblProductName.text = param.name;
        // The count goes through AddComma. The inventory number goes through FiveDeigitConvert and
        // is written to a label found under m_lblInventoryCount, which is a GameObject rather than
        // a UILabel.
        m_lblCount.text = NumberUtility.AddComma(m_gameShopData.count);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblInventoryCount, NumberUtility.FiveDeigitConvert(m_gameShopData.inventoryNumber));

        switch ((SHOP_ITEM_TYPE)param.item_type)
        {
            case SHOP_ITEM_TYPE.RECIPE: // レシピ
                {
                    // A recipe's description is not its own. It comes from the item the recipe
                    // produces, looked up through result_id.
                    var recipeParam = paramMgr.GetRecipeParam(param.item_id);
                    if (recipeParam == null)
                    {
                        DebugLog.LogError(string.Format("ID [{0}] のレシピは存在しません。", param.item_id));
                    }
                    else
                    {
                        var itemParam = paramMgr.GetItemParam(recipeParam.result_id);
                        m_lblDescription.text = (itemParam == null) ? string.Empty : itemParam.text;
                    }
                }
                break;

            case SHOP_ITEM_TYPE.ITEM:
            case SHOP_ITEM_TYPE.GOLD:

                // ITEM and GOLD both read their description from the item param. A missing entry
                // is logged and the label stays empty.
                var itemParam2 = paramMgr.GetItemParam(param.item_id);
                if (itemParam2 == null)
                {
                    DebugLog.LogError(string.Format("ID [{0}] のアイテムは存在しません。", param.item_id));
                }
                else
                {
                    m_lblDescription.text = (itemParam2 == null) ? string.Empty : itemParam2.text;
                }
                break;

            case SHOP_ITEM_TYPE.WEAPON:
                // A missing weapon or armor param is not logged; the description just stays empty.
                var weaponParam = paramMgr.GetWeaponParam(param.weapon_id);
                if (weaponParam != null)
                {
                    m_lblDescription.text = weaponParam.text;
                }
                break;
            case SHOP_ITEM_TYPE.ARMOR:
                var armorParam = paramMgr.GetArmorParam(param.armor_id);
                if (armorParam != null)
                {
                    m_lblDescription.text = armorParam.text;
                }
                break;
            case SHOP_ITEM_TYPE.PICTURE:
                {
                    var pictureParam = paramMgr.GetHeroPictureParam(param.item_id);
                    if (pictureParam == null)
                    {
                        DebugLog.LogError(string.Format("ID [{0}] の立ち絵は存在しません。", param.item_id));
                        // Returning here ends InitDisplay. PICTURE is the last case, so this has
                        // the same effect as breaking out of the switch.
                        return;
                    }

                    // The picture's description is a message template from the parameter manager,
                    // filled in with the picture's name.
                    m_lblDescription.text = paramMgr.GetMessage("IDC_TEXT_0000233", pictureParam.name);
                }
                break;
        }
    }
}
