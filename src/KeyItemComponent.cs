/*
 * Shows a key item icon with its count; the count label turns red or white on request.
 */
using UnityEngine;

public class KeyItemComponent : BaseMonoBehaviour
{
	[SerializeField]
	private UILabel m_count;

	public override void Awake()
	{
		base.Awake();
		m_count.text = null;
	}

	public void ReloadInfo(int itemId, int count)
	{
		m_count.text = "x" + MahotobiUtility.FormatInventoryCount(count);
		// Each call creates a new icon item under this object.
		MenuItemComponent item = MenuItemComponent.GenerateByItemId(itemId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
		item.SetParent(this.gameObject);
	}

	public void ToRed()
	{
		m_count.color = Color.red;
	}

	public void ToWhite()
	{
		m_count.color = Color.white;
	}
}
