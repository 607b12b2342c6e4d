/*
 * Builds and refreshes one NGUI icon tile for menus, showing an item, picture, weapon, armor,
 * hero, enemy, currency or blank slot. Each static Generate method looks up parameters by id,
 * works out an atlas, sprite name, icon type and rarity, and passes them to _Generate, which
 * instantiates the shared prefab and calls Initialize. The Reload methods rerun Initialize on an
 * existing tile. Initialize loads the icon atlas and keeps its path in m_resourcePath; that atlas
 * is released when a tile loads a different one and again in OnDestroy. Later setters change
 * selection, equip marks, lock, plus-value labels and the detail popup.
 */
using UnityEngine;
using System;

using MenuDefine;
using EquipDefine;

public class MenuItemComponent : MonoBehaviour
{
    /// <summary>
    /// Opaque number for callers to tag the tile; it is only stored and returned, never read here.
    /// </summary>
    private int m_handle;

    [SerializeField] BoxCollider m_collider;
    [SerializeField] UISprite m_itemIcon;
    [SerializeField] UISprite m_categoryIcon;
    [SerializeField] UISprite m_background;
    [SerializeField] UISprite m_frame;
    [SerializeField] UISprite m_select;
    [SerializeField] GameObject m_equip;
    [SerializeField] GameObject m_subEquip;
    /// <summary>
    /// Rarity stars: Initialize turns on the first rarity entries for equipment and material types
    /// and hides them all otherwise.
    /// </summary>
    [SerializeField] UISprite[] m_starArray;
    [SerializeField] GameObject m_empty;
    [SerializeField] GameObject m_lock;
    [SerializeField] UILabel m_subEquipParamLabel_01;
    [SerializeField] UILabel m_subEquipParamLabel_02;

    [SerializeField] GameObject m_eventObject;

    [SerializeField] UITexture m_itemTexture;

    /// <summary>
    /// Path of the icon atlas this tile currently holds; Initialize releases the old path before
    /// loading a new one, and OnDestroy releases it.
    /// </summary>
    private string m_resourcePath;

    [SerializeField] GameObject m_detailObject;

    [SerializeField] GameObject m_detailWindow;
    [SerializeField] GameObject m_detailArrow;

    [SerializeField] UILabel m_titleLabel;
    [SerializeField] UILabel m_textLabel;

    /// <summary>
    /// Filled only by GenerateByHeroId and ReloadByHeroId; the other Reload methods leave it as it
    /// was, so GetHeroParam can still return an earlier hero.
    /// </summary>
    private HeroParam m_heroParam;
    /// <summary>
    /// Filled only by GenerateByEnemyId and returned by GetEnemyParam.
    /// </summary>
    private EnemyParam m_enemyParam;

    /*
     * generator
     */

    static public MenuItemComponent GenerateByItemId(int itemId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE) {
        // An unknown item id gives a blank tile through GenerateEmpty rather than a tile with the
        // fallback iconType.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ItemParam itemParam = paramManager.GetItemParam(itemId);

        // 見つかんないからブランクを生成
        if (itemParam == null) {
            return MenuItemComponent.GenerateEmpty();
        }

        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ITEM;
        // "D7" zero-pads the id to seven digits, so icon_id 42 becomes "0000042"; Initialize then
        // puts the atlas prefix in front, giving "IC0000042".
        string spriteName = itemParam != null ? itemParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = itemParam != null ? MenuItemUtility.GetItemIconType((BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)itemParam.item_type) : iconType;
        int rarity = itemParam != null ? itemParam.rarity : 0;
        string name = itemParam != null ? itemParam.name : string.Empty;
        string text = itemParam != null ? itemParam.text : string.Empty;

        // Only this generator and GenerateByPictureId pass a name and text, which Initialize
        // writes into the title and text labels when those exist.
        return MenuItemComponent._Generate(atlasType, spriteName, type, rarity, false, name, text);
    }

    static public MenuItemComponent GenerateByPictureId(int itemId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE){
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        HeroPictureParam pictureParam = paramManager.GetHeroPictureParam(itemId);

        // 見つかんないからブランクを生成
        if (pictureParam == null) {
            return MenuItemComponent.GenerateEmpty();
        }

        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND;
        string spriteName = pictureParam != null ? pictureParam.icon_id.ToString("D7") : string.Empty;
        // A fixed type and rarity: USABLE is not a star-showing type, so the rarity of 4 only
        // picks the frame and background sprites.
        MenuDefine.MENU_ITEM_ICON_TYPE type = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_USABLE;
        int rarity = 4;
        string name = pictureParam != null ? pictureParam.name : string.Empty;
        string text = string.Empty;

        return MenuItemComponent._Generate( atlasType,spriteName, type, rarity, false, name, text );
    }

    static public MenuItemComponent GenerateByWeaponId(int weaponId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE) {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        WeaponParam weaponParam = paramManager.GetWeaponParam(weaponId);

        // There is no early return here: an unknown weapon id still builds a tile, with an empty
        // sprite name (so the empty marker shows), the caller's fallback iconType and rarity 0.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_WEP;
        string spriteName = weaponParam != null ? weaponParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = weaponParam != null ? MenuItemUtility.GetItemIconType((WEAPON_TYPE)weaponParam.weapon_type) : iconType;
        int rarity = weaponParam != null ? weaponParam.rarity : 0;

        return MenuItemComponent._Generate(atlasType, spriteName, type, rarity, false);
    }

    static public MenuItemComponent GenerateByArmorId(int armorId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE) {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ArmorParam armorParam = paramManager.GetArmorParam(armorId);

        // Head, body, attach and accessory each have their own atlas. An unknown armor type keeps
        // ATLAS_TYPE_NONE, whose name prefix is empty, and a missing armor id also keeps the
        // fallback iconType.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_NONE;
        if (armorParam != null) {
            switch (armorParam.armor_type) {
                case (int)ARMOR_TYPE.ARMOR_TYPE_HEAD:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_HEAD;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_BODY:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BODY;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_ATTACH:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ATACH;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_ACCESSORY:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ACCE;
                    break;
            }
        }

        string spriteName = armorParam != null ? armorParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = armorParam != null ? MenuItemUtility.GetItemIconType((ARMOR_TYPE)armorParam.armor_type) : iconType;
        int rarity = armorParam != null ? armorParam.rarity : 0;

        return MenuItemComponent._Generate(atlasType, spriteName, type, rarity, false);
    }

    static public MenuItemComponent GenerateByRecipeParam(RecipeParam param) {
        // A null recipe or a recipe type outside these three cases falls through to a blank tile.
        if (param != null) {
            switch ((RECIPE_TYPE)param.recipe_type) {
                case RECIPE_TYPE.ARMOR:
                    return MenuItemComponent.GenerateByArmorId(param.result_id);
                case RECIPE_TYPE.WEAPON:
                    return MenuItemComponent.GenerateByWeaponId(param.result_id);
                case RECIPE_TYPE.ITEM:
                    return MenuItemComponent.GenerateByItemId(param.result_id);
            }
        }
        return MenuItemComponent.GenerateEmpty();
    }

    /// <summary>
    /// isOnResource makes Initialize show a hero texture loaded by number instead of an atlas
    /// sprite.
    /// </summary>
    static public MenuItemComponent GenerateByHeroId(int heroId, bool isOnResource = false) {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        HeroParam heroParam = paramManager.GetHeroParam(heroId);

        // 見つかんないからブランクを生成
        if (heroParam == null) {
            return MenuItemComponent.GenerateEmpty();
        }

        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR;
        // The zero-padded id stays parseable as a number, which the texture path relies on:
        // hero_icon_id 12 gives "0000012", and int.Parse turns it back into 12.
        string spriteName = heroParam.hero_icon_id.ToString("D7");
        MenuDefine.MENU_ITEM_ICON_TYPE type = MenuItemUtility.GetItemIconType((WEAPON_TYPE)heroParam.weapon_type);
        int rarity = heroParam.rarity;

        MenuItemComponent component = MenuItemComponent._Generate(atlasType, spriteName, type, rarity, isOnResource);
        // The param is stored after Initialize so GetHeroParam can give the hero back to whoever
        // handles the tile.
        component.m_heroParam = heroParam;

        return component;
    }

    static public MenuItemComponent GenerateByEnemyId(int enemyId)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        EnemyParam param = paramManager.GetEnemyParam(enemyId);

        // 見つかんないからブランクを生成
        if (param == null)
        {
            return MenuItemComponent.GenerateEmpty();
        }

        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ENEMY;
        // Enemy names are built in full here and are not zero-padded. ATLAS_TYPE_ICON_ENEMY has no
        // prefix in _GetIconNameFormat, so icon_id 5 gives the final sprite name "EnmIC5".
        string spriteName = "EnmIC" + param.icon_id;
        MenuDefine.MENU_ITEM_ICON_TYPE type = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ENEMY;
        // ENEMY is not a star-showing type, so rarity 1 only picks the frame and background.
        int rarity = 1;

        MenuItemComponent component = MenuItemComponent._Generate(atlasType, spriteName, type, rarity);
        component.m_enemyParam = param;

        return component;
    }

    static public MenuItemComponent GenerateByBelongings(BelongingsElementData ele) {
        // Armor, accessory and attach belongings all go to the armor lookup, since the armor's own
        // type chooses the atlas. Any other category gives a blank tile.
        switch(ele.category){
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
            return GenerateByWeaponId( ele.weaponId );
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:
            return GenerateByArmorId(ele.armorId );
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT:
            return GenerateByItemId( ele.itemId );
        }
        return MenuItemComponent.GenerateEmpty();
    }
    static public MenuItemComponent GenerateEmpty(MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE) {
        // With a null sprite name and the common atlas, whose prefix is empty, the icon's sprite
        // name ends up empty and the empty marker is shown.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON;
        return _Generate(atlasType, null, iconType, 0, false);
    }

    static public MenuItemComponent GenerateMagicStone(){
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON;
        string spriteName = "gem0001400";
        MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_USABLE;
        int rarity = 0;
        // isDirectSpriteName skips the prefix. The common atlas prefix is empty anyway, so the
        // name reaches the sprite unchanged either way.
        return _Generate( atlasType, spriteName, iconType, rarity, false, string.Empty, string.Empty, true);
    }

    static public MenuItemComponent GenerateGameMoney(){
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON;
        string spriteName = "cmn_icon_gold";
        MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_USABLE;
        int rarity = 0;
        // This relies on the common atlas having an empty prefix so that the literal name is used
        // as given.
        return _Generate( atlasType, spriteName, iconType, rarity, false );
    }

    static private MenuItemComponent _Generate(MenuDefine.ATLAS_TYPE atlasType, string spriteName, MenuDefine.MENU_ITEM_ICON_TYPE type, int rarity, bool isOnResource = false, string name = "", string text = "", bool isDirectSpriteName = false) {
        // Every tile is a new instance of the same prefab, which must carry a MenuItemComponent;
        // otherwise GetComponent returns null and the next call throws.
        GameObject menuObject = ResourceUtility.InstantiatePrefab("Scene/Common/MenuItem", true);
        MenuItemComponent component = menuObject.GetComponent<MenuItemComponent>();
        component.Initialize(atlasType, spriteName, type, rarity, name, text, isOnResource, isDirectSpriteName );
        return component;
    }

    /*
     * state
     */
    public void Initialize(MenuDefine.ATLAS_TYPE atlasType, string spriteName, MenuDefine.MENU_ITEM_ICON_TYPE type, int rarity, string name = "", string text = "", bool isOnResource = false, bool isDirectSpriteName = false) {

        // Atlas branch: the sprite comes from an icon atlas. The other branch loads a hero texture
        // and leaves the current atlas and m_resourcePath alone.
        if (!isOnResource) {
            // 二個目以降のはリソース消しておく
            if (!string.IsNullOrEmpty(m_resourcePath)) {
                // On the first call m_resourcePath is still empty, so nothing is released. On a
                // reload the old atlas is released before the new path replaces the only reference
                // to it.
                MahotobiUtility.RequestIconAtlasDestroy(m_resourcePath);
            }

            // The atlas path comes from the atlas type; the same path is later used to release the
            // atlas.
            m_resourcePath = atlasType.GetVariable();
            
            m_itemIcon.atlas = MahotobiUtility.GetIconAtlas(m_resourcePath);

            if (isDirectSpriteName)
            {
                m_itemIcon.spriteName = spriteName;
            }
            else
            {
                // The prefix comes from the atlas type: weapon icon_id 42 gives "WepIC" +
                // "0000042". A null spriteName joins as an empty string, so only the prefix
                // remains.
                m_itemIcon.spriteName = this._GetIconNameFormat(atlasType) + spriteName;
            }

            m_itemIcon.alpha = 1.0f;
            m_itemTexture.alpha = 0.0f;

        } else {
            m_itemIcon.alpha = 0.0f;
            m_itemTexture.alpha = 1.0f;

            // spriteName must be all digits here or int.Parse throws; the hero generators supply
            // the zero-padded id.
            m_itemTexture.mainTexture = MahotobiUtility.GetHeroIconTexture(int.Parse(spriteName));
        }

        // itemが無いならスプライト出さない
        m_empty.SetActive(string.IsNullOrEmpty(spriteName));

        // コンポーネント指定が無いなら非表示
        m_select.alpha = 0.0f;

        // These are set after the branch. The item icon stays hidden on the resource texture path.
        m_itemIcon.alpha = isOnResource ? 0.0f : 1.0f;
        // Category, background and frame are shown again because HideCategory or SetFrameOnly may
        // have hidden them on a reused tile.
        m_categoryIcon.alpha = 1.0f;
        m_background.alpha = 1.0f;
        m_frame.alpha = 1.0f;

        // Title and text labels are optional in the prefab, so they are null-checked. Calls that
        // leave name and text at their defaults clear them to "".
        if (m_titleLabel != null)
        {
            m_titleLabel.text = name;
        }

        if (m_textLabel != null)
        {
            m_textLabel.text = text;
        }

        // Every Initialize clears the equip marks; SetEquipState must be called again afterwards
        // if the tile is equipped.
        m_equip.SetActive(false);
        m_subEquip.SetActive(false);
        m_categoryIcon.spriteName = MenuItemUtility.GetCategorySpriteName(type);
        // Frame and background depend on both type and rarity; the category icon depends on type
        // only.
        m_frame.spriteName = MenuItemUtility.GetFrameSpriteName(type, rarity);
        m_background.spriteName = MenuItemUtility.GetBgSpriteName(type, rarity);

        // タイプに対応して選択枠の色を変える
        if (type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE)
        {
            m_select.spriteName = "cmn_selectmark_02";
        }
        else
        {
            m_select.spriteName = "cmn_selectmark_01";
        }

        if (
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ACCESSORY ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ARMOR ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_BOW ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HAMMER ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HEAD ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_KNIFE ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SICKLE ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SPEAR ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SWORD ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_WAND ||
            type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_MATERIAL
            )
        {
            // Example: with rarity 3 and five star sprites, entries 0, 1 and 2 are shown and 3 and
            // 4 are hidden. Rarity 0 hides all of them.
            for (int i = 0; i < m_starArray.Length; i++)
            {
                if (i + 1 <= rarity)
                {
                    m_starArray[i].gameObject.SetActive(true);
                }
                else
                {
                    m_starArray[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Every other type, including NONE, USABLE and ENEMY, hides all stars whatever its
            // rarity.
            for (int i = 0; i < m_starArray.Length; i++)
            {
                m_starArray[i].gameObject.SetActive(false);
            }
        }
    }

    public void ReloadByHeroId(int heroId)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        HeroParam heroParam = paramManager.GetHeroParam(heroId);

        // An unknown hero leaves the tile unchanged; GenerateByHeroId would have given a blank
        // tile instead.
        if (heroParam == null)
        {
            return;
        }

        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR;
        string spriteName = heroParam.hero_icon_id.ToString("D7");
        MenuDefine.MENU_ITEM_ICON_TYPE type = MenuItemUtility.GetItemIconType((WEAPON_TYPE)heroParam.weapon_type);
        int rarity = heroParam.rarity;

        // Reloads always take the atlas path, never the hero texture path, and they clear the name
        // and text labels.
        Initialize(atlasType, spriteName, type, rarity);

        // Set after Initialize, matching the generator.
        this.m_heroParam = heroParam;
    }

    public void ReloadToEmpty(MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE)
    {
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON;

        // Like GenerateEmpty, but it reuses this tile and releases its previous atlas instead of
        // creating a new object.
        Initialize(atlasType, null, iconType, 0);
    }

    public void ReloadByItemId(int itemId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ItemParam itemParam = paramManager.GetItemParam(itemId);

        // Unlike GenerateByItemId, a missing item does not go blank early: the tile keeps the item
        // atlas, gets an empty sprite name (so the empty marker shows) and uses the fallback
        // iconType with rarity 0.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ITEM;
        string spriteName = itemParam != null ? itemParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = itemParam != null ? MenuItemUtility.GetItemIconType((BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)itemParam.item_type) : iconType;
        int rarity = itemParam != null ? itemParam.rarity : 0;

        this.Initialize(atlasType, spriteName, type, rarity);
    }

    public void ReloadByWeaponId(int weaponId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        WeaponParam weaponParam = paramManager.GetWeaponParam(weaponId);

        // Same lookup as GenerateByWeaponId, but applied to this tile.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_WEP;
        string spriteName = weaponParam != null ? weaponParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = weaponParam != null ? MenuItemUtility.GetItemIconType((WEAPON_TYPE)weaponParam.weapon_type) : iconType;
        int rarity = weaponParam != null ? weaponParam.rarity : 0;

        this.Initialize(atlasType, spriteName, type, rarity);
    }

    public void ReloadByArmorId(int armorId, MenuDefine.MENU_ITEM_ICON_TYPE iconType = MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE) {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ArmorParam armorParam = paramManager.GetArmorParam(armorId);

        // Same atlas choice as GenerateByArmorId; unknown armor types keep ATLAS_TYPE_NONE with an
        // empty prefix.
        MenuDefine.ATLAS_TYPE atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_NONE;
        if (armorParam != null) {
            switch (armorParam.armor_type) {
                case (int)ARMOR_TYPE.ARMOR_TYPE_HEAD:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_HEAD;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_BODY:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BODY;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_ATTACH:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ATACH;
                    break;
                case (int)ARMOR_TYPE.ARMOR_TYPE_ACCESSORY:
                    atlasType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ACCE;
                    break;
            }
        }

        string spriteName = armorParam != null ? armorParam.icon_id.ToString("D7") : string.Empty;
        MenuDefine.MENU_ITEM_ICON_TYPE type = armorParam != null ? MenuItemUtility.GetItemIconType((ARMOR_TYPE)armorParam.armor_type) : iconType;
        int rarity = armorParam != null ? armorParam.rarity : 0;

        this.Initialize(atlasType, spriteName, type, rarity);
    }

    /// <summary>
    /// The sound manager is fetched once here and captured, so each press plays the sound effect
    /// before running the callback.
    /// </summary>
    public void SetCallback(Action callback) {
        SoundManager sound = GameManager.GetInstance().GetSoundManager();
        MhtbButton button = base.GetComponent<MhtbButton>();
        button.SetAction(delegate() {
            sound.GenerateSE(246);
            callback();
        });
    }

    /// <summary>
    /// equipHeroId is used only in the EQUIP case, and callback is attached only to the small hero
    /// tile that case creates.
    /// </summary>
    public void SetEquipState(MENU_ITEM_EQUIP_STATE state, int equipHeroId = -1, Action callback = null) {
        switch (state) {
            case MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_UNEQUIP:
                m_equip.SetActive( false );
                m_subEquip.SetActive( false );
                m_select.spriteName = "cmn_selectmark_01";
                break;
            case MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_EQUIP: {
                // Each EQUIP call creates a new hero tile under m_equip, replacing any earlier one.
                // The tile is not reused across calls.
                foreach (Transform child in m_equip.transform) {
                    // Only MenuItemComponent children are removed, so other objects under m_equip
                    // stay. Unity's Destroy takes effect at the end of the frame, which lets the
                    // loop keep walking the children.
                    if (child.GetComponent<MenuItemComponent>() != null) {
                        Destroy(child.gameObject);
                    }
                }
                // An unknown hero id still yields a tile here, a blank one from GenerateByHeroId.
                MenuItemComponent equipedComponent = MenuItemComponent.GenerateByHeroId(equipHeroId);
                equipedComponent.SetParent(m_equip);
                // Half scale with a raised sprite depth so the hero tile sits small and on top
                // inside this tile.
                equipedComponent.transform.localScale = Vector3.one / 2;
                equipedComponent.HideCategory();
                equipedComponent.IncrementSpriteDepth();
                if (callback != null) {
                    equipedComponent.SetCallback(callback);
                }
                m_equip.SetActive( true );
                m_subEquip.SetActive( false );
                // Equipped and sub-equipped tiles share the third select sprite, and UNEQUIP goes
                // back to the first. Any other state value changes nothing.
                m_select.spriteName = "cmn_selectmark_03";
                break;
            }
            case MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_SUBEQUIP:
                m_equip.SetActive( false );
                m_subEquip.SetActive( true );
                m_select.spriteName = "cmn_selectmark_03";
                break;
        }
    }

    /// <summary>
    /// The tile is re-parented and then passed to ResetTransform, so scale changes must come after
    /// this call, as SetEquipState does.
    /// </summary>
    public void SetParent(GameObject parent) {
        gameObject.transform.SetParent(parent.transform);
        gameObject.ResetTransform();
    }

    /// <summary>
    /// Only the select sprite is swapped here; its visibility is left to ToggleSelect.
    /// </summary>
    public void SetViewCategory(bool isView) {
        if (isView) {
            m_select.spriteName = "cmn_selectmark_02";
        }
        else {
            m_select.spriteName = "cmn_selectmark_01";
        }
    }

    /// <summary>
    /// Selection is shown only through the select sprite's alpha; IsSelected reads the same value
    /// back.
    /// </summary>
    public void ToggleSelect(bool isSelect) {
        if (isSelect) {
            m_select.alpha = 1.0f;
        }
        else {
            m_select.alpha = 0.0f;
        }
    }

    public bool IsSelected() {
        // The exact comparison holds because alpha is only ever set here to exactly 1.0 or 0.0.
        return m_select.alpha == 1.0f ? true :false;
    }

    /// <summary>
    /// Used for the small equipped-hero tile: the category icon goes invisible and the second
    /// select sprite is used.
    /// </summary>
    public void HideCategory() {
        m_select.spriteName = "cmn_selectmark_02";
        m_categoryIcon.alpha = 0.0f;
    }

    /// <summary>
    /// The stars, empty marker and lock are left as they are; only these five sprites go
    /// transparent.
    /// </summary>
    public void SetFrameOnly() {
        m_itemIcon.alpha = 0f;
        m_categoryIcon.alpha = 0f;
        m_background.alpha = 0f;
        m_frame.alpha = 0f;
        m_select.alpha = 0f;
    }

    public int GetHandle() {
        return m_handle;
    }

    /// <summary>
    /// The handle is stored as given, with no check for range or repeats.
    /// </summary>
    public void SetHandle(int handle) {
        m_handle = handle;
    }

    public void SetLock( bool isLock ) {
        m_lock.SetActive( isLock );
    }

    /// <summary>
    /// The lock state is read back from the lock object's own active flag rather than from a
    /// separate field.
    /// </summary>
    public bool IsLock() {
        return m_lock.activeSelf;
    }

    /// <summary>
    /// A non-null array must hold at least two entries, since both labels are filled from indexes 0
    /// and 1. Null clears both labels.
    /// </summary>
    public void SetPlusValues( string[] strings ) {
        if( strings == null ) {
            strings = new string[] { string.Empty, string.Empty };
        }
        m_subEquipParamLabel_01.text = strings[0];
        m_subEquipParamLabel_02.text = strings[1];
    }

    /// <summary>
    /// The offset adds to the labels' current positions, so repeated calls stack: two calls with y
    /// -4 move the labels by y -8.
    /// </summary>
    public void SetPlusValuesOffset( Vector3 offset ) {
        Vector3 localPos01 = m_subEquipParamLabel_01.transform.localPosition + offset;
        Vector3 localPos02 = m_subEquipParamLabel_02.transform.localPosition + offset;
        m_subEquipParamLabel_01.transform.localPosition = localPos01;
        m_subEquipParamLabel_02.transform.localPosition = localPos02;
    }

    /// <summary>
    /// Both labels always get the same font size.
    /// </summary>
    public void SetPlusValuesFontSize( int size ) {
        m_subEquipParamLabel_01.fontSize = size;
        m_subEquipParamLabel_02.fontSize = size;
    }

    /// <summary>
    /// Shows or hides both plus-value labels together; the parameter name is reused from SetLock.
    /// </summary>
    public void SetActivePlusValues( bool isLock ) {
        m_subEquipParamLabel_01.gameObject.SetActive( isLock );
        m_subEquipParamLabel_02.gameObject.SetActive( isLock );
    }

    /// <summary>
    /// NGUI labels are widgets, so these lookups normally find the labels themselves. The right
    /// pivot makes the text grow leftward from its anchor.
    /// </summary>
    public void SetActivePlusRight()
    {
        UIWidget widget1 = m_subEquipParamLabel_01.GetComponent<UIWidget>();
        if (widget1 != null)
        {
            widget1.pivot = UIWidget.Pivot.Right;
        }
        UIWidget widget2 = m_subEquipParamLabel_02.GetComponent<UIWidget>();
        if (widget2 != null)
        {
            widget2.pivot = UIWidget.Pivot.Right;
        }
    }

    /* 
     * privates
     */
    private void OnDestroy()
    {
        // Releases the atlas loaded by the last atlas-path Initialize, then calls the resource
        // manager's general unload.
        MahotobiUtility.RequestIconAtlasDestroy(m_resourcePath);
        ResourceManager.GetInstance().UnLoad();

        // The references are nulled after the release calls above have used them; nothing else in
        // the destroy path reads them afterwards.
        m_collider = null;
        m_itemIcon = null;
        m_categoryIcon = null;
        m_background = null;
        m_frame = null;
        m_select = null;
        m_equip = null;
        m_subEquip = null;
        m_starArray = null;
        m_empty = null;
        m_lock = null;
        m_subEquipParamLabel_01 = null;
        m_subEquipParamLabel_02 = null;
        m_eventObject = null;
        m_itemTexture = null;
        m_detailObject = null;
        m_detailWindow = null;
        m_detailArrow = null;
        m_titleLabel = null;
        m_textLabel = null;
        m_heroParam = null;
        m_enemyParam = null;
    }

    /// <summary>
    /// Gives the prefix that Initialize puts before a zero-padded id. ATLAS_TYPE_NONE,
    /// ATLAS_TYPE_ICON_ENEMY and any unlisted type get an empty prefix, the same as the common
    /// atlas.
    /// </summary>
    private string _GetIconNameFormat(MenuDefine.ATLAS_TYPE type) {
        switch (type) {
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR:
                return "ChrIC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND:
                return "ChrThIC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BG:
                return "BGIC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_WEP:
                return "WepIC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_HEAD:
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BODY:
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ATACH:
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ACCE:
                return "ArIC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL:
                return "sk";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ITEM:
                return "IC";
            case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON:
                return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// The window is placed 8 units above pos, or 8 below with reverse, where the arrow also turns
    /// 180 degrees: pos.y 100 gives 108 or 92.
    /// </summary>
    public void SetDetailWindowPos(Vector3 pos, bool reverse = false) {
        float yoffset = 8f;

        if (reverse) {
            yoffset = -8f;
            // The arrow rotation is only ever set to 180 degrees, never set back, so a later call
            // without reverse keeps the turned arrow.
            _ReverseDetailArrow();
        }

        pos.y += yoffset;
        m_detailWindow.transform.localPosition = pos;
    }

    private void _ReverseDetailArrow() {
        // A fixed absolute angle, so calling this more than once gives the same result.
        Vector3 eurlerAngles = new Vector3(0.0f, 0.0f, 180.0f);
        m_detailArrow.transform.localEulerAngles = eurlerAngles;
    }

    public void OpenDetail() {
        // The detail scale follows the tile's own y scale: at 0.9 it becomes 1.0, at 0.5 it
        // becomes 5, and at 1.0 it becomes zero.
        m_detailObject.transform.localScale = Vector3.one * ((1f - gameObject.transform.localScale.y) * 10f);
        m_detailObject.SetActive(true);
    }

    /// <summary>
    /// Only hides the detail object; its scale and position stay for the next OpenDetail.
    /// </summary>
    public void CloseDetail() {
        m_detailObject.SetActive(false);
    }

    /// <summary>
    /// Adds 5 to four sprites each time it is called, so calling it twice raises them by 10.
    /// Select, stars and labels keep their depth.
    /// </summary>
    public void IncrementSpriteDepth() {
        m_itemIcon.depth += 5;
        m_categoryIcon.depth += 5;
        m_background.depth += 5;
        m_frame.depth += 5;
    }

    /// <summary>
    /// Only switches the event object on or off.
    /// </summary>
    public void SetEventObjectActive(bool isActive)
    {
        m_eventObject.SetActive(isActive);
    }

    /// <summary>
    /// Returns the serialized collider, which OnDestroy sets to null.
    /// </summary>
    public BoxCollider GetCollider() {
        return m_collider;
    }

    /// <summary>
    /// The detail popup copies the given panel's sorting order so it draws in the same order; a
    /// null panel changes nothing.
    /// </summary>
    public void SetParentSortOrder(UIPanel panel) {
        if (panel != null) {
            m_detailObject.GetComponent<UIPanel>().sortingOrder = panel.sortingOrder;
        }
    }

    /// <summary>
    /// Null unless the tile came from GenerateByHeroId or ReloadByHeroId.
    /// </summary>
    public HeroParam GetHeroParam() {
        return m_heroParam;
    }

    /// <summary>
    /// Null unless the tile came from GenerateByEnemyId.
    /// </summary>
    public EnemyParam GetEnemyParam() {
        return m_enemyParam;
    }

    /// <summary>
    /// Hides every star whatever the rarity; the next Initialize sets them again from type and
    /// rarity.
    /// </summary>
    public void SetStarInisible() {
        for (int i = 0; i < m_starArray.Length; i++) {
            m_starArray[i].gameObject.SetActive(false);
        }
    }
}
