/*
 * Holds one sort option: its sort type and a weapon-type subfilter, with a label and a toggle.
 * Initialize sets the values and shows the entry. Desiabled resets both values to NONE and hides
 * it. IsSelect and Select read and set the MhtbToggle on the same object.
 */
using UnityEngine;

// ソート選択パーツ
public class BelongingsSortItemComponent : MonoBehaviour
{
	/////////////////////////////////////////////////////////////////
	// ソートに用いる変数
	private BelongingsMenuDefines.BELONGINGS_SORT m_sortType    = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE;
	private WEAPON_TYPE m_weaponType = WEAPON_TYPE.WEAPON_TYPE_NONE;
	
	/////////////////////////////////////////////////////////////////
	// 初期化
    public void Initialize(string label, BelongingsMenuDefines.BELONGINGS_SORT sortType, WEAPON_TYPE weaponType)
    {
        // ラベルの値を自身が持つラベルに設定する
		UIUtilities.UIUtility.SetLabelInChildren(gameObject, label);
        // ソートの基準を設定
        m_sortType    = sortType;
		// Both values stay as set until Desiabled or the next Initialize.
		m_weaponType = weaponType;

		// 表示を有効にする
		transform.gameObject.SetActive(true);
    }

	// 表示を無効化する
	public void Desiabled()
	{
		m_sortType    = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE;
		// A hidden entry reports NONE from both getters.
		m_weaponType = WEAPON_TYPE.WEAPON_TYPE_NONE;
		
		// 表示を切る
		transform.gameObject.SetActive(false);
	}

	// ソート基準を取得する
	public BelongingsMenuDefines.BELONGINGS_SORT GetSort()
	{
		return m_sortType;
	}

	// サブフィルターの基準を取得する
	public WEAPON_TYPE GetSubFilter()
	{
		return m_weaponType;
	}

	// セレクトされているかどうか
	public bool IsSelect()
	{
		// パーツのトグル状態の取得
		MhtbToggle toggle = transform.GetComponent<MhtbToggle>();
		// The toggle state is the selection; MhtbToggle must be on this same object.
		return toggle.value;
	}

	// 手動で選択する
	public void Select()
	{
		MhtbToggle toggle = transform.GetComponent<MhtbToggle>();
		// Setting value selects the entry from code, as a click would.
		toggle.value = true;
	}
}
