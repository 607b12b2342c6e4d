/*
 * Wraps one entry of an inventory list created from a prefab, exposing its icon texture, an
 * arbitrary param object and a click callback. Clicks on child buttons go through OnClickSelf,
 * which passes this item to onClick.
 */
using System;
using UnityEngine;
using UIUtilities;

/// <summary>
/// 所持リスト要素
/// </summary>
public class InventoryListItem : BaseMonoBehaviour
{
	[SerializeField]
	private UITexture m_texIcon;
	
	// properties --------------------------------------
	public Texture icon
	{
		get{ return m_texIcon.mainTexture; }
		set{ m_texIcon.mainTexture = value; }
	}
	
	public object	param		{get; set;}
	public System.Action<InventoryListItem>	onClick	{private get; set;}
	
	public int paramId
	{
		get
		{
			var ret = 0;
			// Yields the id when param is a user weapon or user armor record; a null or any other
			// param gives 0.
			if(ret == 0 && param is UserWeaponParam) ret = (param as UserWeaponParam).id;
			if(ret == 0 && param is UserArmorParam) ret = (param as UserArmorParam).id;
			return ret;
		}
	}
	
	public bool IsEnabled
	{
		set {
			// Only the first MhtbButton found among the children is switched.
			GetComponentInChildren<MhtbButton>().isEnabled = value;
		}
	}

    // methods -----------------------------------------
    /// <summary>
    /// 武器データかを
    /// </summary>
    public bool isWeaponParam()
    {
        return this.param is WeaponParam;
    }

    /// <summary>
	/// インスタンス生成
	/// </summary>
	public static InventoryListItem CreateInstance()
	{
		// Callers use this factory because Initialize, which wires the click handler, is private.
		GameObject prefab = ResourceUtility.InstantiatePrefab("Scene/SupportEquip/InventoryListItem");
		InventoryListItem component = prefab.SafeGetComponent<InventoryListItem>();
		
		// initialize
		component.Initialize();
		
		return component;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		// イベント登録
		gameObject.SetButtonActionInChildren(OnClickSelf);
	}
	
	/// <summary>
	/// 自分がクリックされた
	/// </summary>
	private void OnClickSelf()
	{
		ActionUtility.Call(onClick, this);
	}
}
