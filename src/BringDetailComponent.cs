/*
 * Fills a detail panel for one carried item, or hides it. Start hides all six parts. Initialize
 * shows them and fills the icon, category, name, description and count for a given item, and hides
 * them again when given null.
 */
using UnityEngine;

public class BringDetailComponent : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_itemPanel;

	[SerializeField]
	private UISprite m_cateogryIcon;

	[SerializeField]
	private UILabel m_cateogryName;

	[SerializeField]
	private UILabel m_itemName;

	[SerializeField]
	private UILabel m_description;

	[SerializeField]
	private UILabel m_count;

	[SerializeField]
	private UITable m_itemLine;

	public void Start()
	{
		this.m_itemPanel.gameObject.SetActive(false);
		this.m_cateogryIcon.gameObject.SetActive(false);
		this.m_cateogryName.gameObject.SetActive(false);
		this.m_itemName.gameObject.SetActive(false);
		this.m_description.gameObject.SetActive(false);
		this.m_count.gameObject.SetActive(false);
	}

	public void Initialize(UserItemParam userItemParam, BelongingsMenuDefines.BRING_PLACE_TYPE type, int remineCount)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		if (userItemParam != null)
		{
			ItemParam itemParam = paramManager.GetItemParam(userItemParam.item_id);
			this.m_itemPanel.gameObject.SetActive(true);
			this.m_cateogryIcon.gameObject.SetActive(true);
			this.m_cateogryName.gameObject.SetActive(true);
			this.m_itemName.gameObject.SetActive(true);
			this.m_description.gameObject.SetActive(true);
			this.m_count.gameObject.SetActive(true);
			// Old icons are cleared before the new one is made, so repeated Initialize calls leave
			// a single icon.
			NGUITools.DestroyChildren(this.m_itemPanel.transform);
			MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByItemId(userItemParam.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			menuItemComponent.SetParent(this.m_itemPanel.gameObject);
			BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY itemCategory = (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)itemParam.item_type;
			// A category without a case keeps whatever sprite name the icon already had.
			switch (itemCategory)
			{
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_RECOVER:
				this.m_cateogryIcon.spriteName = "cmn_icon_type_heal";
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ATTACK:
				this.m_cateogryIcon.spriteName = "cmn_icon_type_attack";
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_SUB:
				this.m_cateogryIcon.spriteName = "cmn_icon_type_support";
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ELEMENT:
				this.m_cateogryIcon.spriteName = "cmn_icon_type_material";
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_OTHER:
				this.m_cateogryIcon.spriteName = "cmn_icon_type_other";
				break;
			}
			this.m_cateogryName.text = EnumExtensions.GetText(itemCategory);
			this.m_itemName.text = itemParam.name;
			this.m_description.text = itemParam.text;
			// The count is shown only for the belongings place type: the message text followed by
			// remineCount as formatted by FiveDeigitConvert. Other types get an empty label.
			if (type == BelongingsMenuDefines.BRING_PLACE_TYPE.BRING_PLACE_TYPE_BELONGINGS)
			{
				this.m_count.text = paramManager.GetMessage("IDC_TEXT_0001273", new object[0]) + NumberUtility.FiveDeigitConvert(remineCount);
			}
			else
			{
				this.m_count.text = string.Empty;
			}
			// Reposition lays out the table again after the label texts change.
			this.m_itemLine.Reposition();
		}
		else
		{
			// Null input hides the same six objects that Start hides.
			this.m_itemPanel.gameObject.SetActive(false);
			this.m_cateogryIcon.gameObject.SetActive(false);
			this.m_cateogryName.gameObject.SetActive(false);
			this.m_itemName.gameObject.SetActive(false);
			this.m_description.gameObject.SetActive(false);
			this.m_count.gameObject.SetActive(false);
		}
	}
}
