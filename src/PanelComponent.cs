/*
 * Map panel component that shows a direction arrow and a skill-range ring. Initialize stores the
 * panel's point info, hides the arrow with rotation reset to 0 and stops the ring inherited from
 * the base class.
 */
using UnityEngine;

/// <summary>
/// マップパネルのプレハブに付くコンポーネント
/// 行き先の三角（矢印）とスキル範囲のリングを表示する
/// </summary>
public class PanelComponent : MapPanelRingEffectCtrl
{
	[SerializeField]
	private GameObject m_arrowObject = null;		// 行き先の三角

	private DungeonMapDefine.DUNGEON_MAP_POINT_INFO m_pointInfo;

	public void Initialize(DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo)
	{
		m_pointInfo = pointInfo;

		SetVisibleArrow(false, 0.0f);
		StopRing();
	}

	/// <summary>
	/// 行き先の三角の表示。angle は Y 回転（前 0 度、右 90 度）
	/// </summary>
	public void SetVisibleArrow(bool isVisible, float angle)
	{
		if (m_arrowObject == null)
		{
			return;
		}
		m_arrowObject.SetActive(isVisible);
		// The rotation is applied even when hiding, which is how Initialize's call also resets the
		// angle to 0.
		m_arrowObject.transform.localRotation = Quaternion.Euler(0.0f, angle, 0.0f);
	}

	/// <summary>
	/// スキルの範囲に入った。リングを出す
	/// </summary>
	public void OnIncludedInSkillSpecifiedRange(CharacterCtrl owner, CharacterDefine.SKILL_EFFECT_TYPE skillEffectType)
	{
		// Does nothing when no ring object is assigned. The owner and effect type do not change
		// what is shown.
		if (m_ringObject != null)
		{
			m_ringObject.SetActive(true);
		}
	}
}
