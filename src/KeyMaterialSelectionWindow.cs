/*
 * Lets the player pick one key material for a recipe. Show opens the prefab and stores the recipe
 * item and user items, and Initialize fills the list with one toggle per key item. Selection is
 * kept by hand: a click turns every other toggle off and swaps sprite suffixes. Fix closes the
 * window and opens the alchemy confirmation with the chosen key.
 */
using UnityEngine;
using System.Collections.Generic;
using AlchemyMenuDefine;
using UIUtilities;

public class KeyMaterialSelectionWindow : SubMenuWindow
{
	[SerializeField]
	private UITable m_keyList;
	[SerializeField]
	private MhtbButton m_btnFix;
	[SerializeField]
	private UILabel m_lblSelectionKey;
	[SerializeField]
	private MhtbToggleGroup m_toggleGroup;

	private RecipeListItemCompornent m_item = null;
	private KeyMaterial m_selectionKeyMaterial = default(KeyMaterial);
	private List<UserItemParam> m_userItemList = new List<UserItemParam>();

	public static KeyMaterialSelectionWindow Show(List<UserItemParam> userItemParam, RecipeListItemCompornent item, List<ItemParam> keyItemList)
	{
		string path = "Scene/Alchemy/KeyMaterialSelectionWindow";
		GameObject obj = ShowWindow(path);
		var window = obj.GetComponent<KeyMaterialSelectionWindow>();
		window.m_item = item;
		window.m_userItemList = userItemParam;
		window.Initialize(keyItemList);
		return window;
	}

	void Initialize(List<ItemParam> keyItemList)
	{
		m_btnFix.SetAction(OnClickFix);

		m_keyList.Clear();

		foreach (var item in keyItemList)
		{
			AddListItem(item);
		}
	}

	private void AddListItem(ItemParam item)
	{
		string path = "Scene/Alchemy/KeyMaterialListItem";
		GameObject obj = ResourceUtility.InstantiatePrefab(m_keyList.gameObject, path, true);
		var toggle = obj.GetComponent<MhtbToggle>();
		m_toggleGroup.Add(toggle);
		UIUtility.SetLabelInChildren(obj, item.name);
		UIUtility.SetButtonActionInChildren(obj, ()=>OnClickListItem(toggle, item));
		// While nothing is selected, the new item gets selected, so usually the first listed key
		// starts selected.
		if (m_selectionKeyMaterial == KeyMaterial.NONE)
		{
			OnClickListItem(toggle, item);
		}
		m_keyList.Reposition();
	}

	private void OnClickListItem(MhtbToggle toggle, ItemParam item)
	{
		//全てオフ
		foreach (var t in m_toggleGroup.list)
		{
			// Other toggles are switched off and their sprite names changed from _on to _off.
			if (toggle != t)
			{
				t.value = false;
				var sprite = t.gameObject.GetComponentInChildren<UISprite>();
				sprite.spriteName = sprite.spriteName.Replace("_on", "_off");
			}
		}
		toggle.value = true;
		var obj = toggle.gameObject.GetComponentInChildren<UISprite>();
		obj.spriteName = obj.spriteName.Replace("_off", "_on");

		m_lblSelectionKey.text = item.name;
		// The item id is cast straight to KeyMaterial.
		m_selectionKeyMaterial = (KeyMaterial)item.id;
	}

	private void OnClickFix()
	{
		// This window closes before the confirmation opens, passing on the stored items, recipe
		// and key.
		CloseSelf();

		AlchemyConfirmWindow.Show(m_userItemList, m_item, m_selectionKeyMaterial);
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

}
