/*
 * Builds one row of the gacha list from a GachaItemInfo: CreateInstance makes the row from a
 * prefab, stores the info and calls _Initialize. _Initialize sets the title, picks frame and
 * colours by gacha_type, shows the period only when both dates are real, sets the banner texture
 * and click, and adds one button per detail entry. Reload refreshes those buttons in place without
 * rebuilding them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaListItemCompornent : BaseMonoBehaviour
{
	[SerializeField]
	private UILabel m_lblName;

	[SerializeField]
	private UISprite m_frame;

	[SerializeField]
	private UILabel m_lblPeriod;

	[SerializeField]
	private UISprite m_lblPeriod_bg;

	[SerializeField]
	private UITexture m_bannar;

	[SerializeField]
	private MhtbButton m_bannarButton;

	[SerializeField]
	private UISprite m_textFrame;

	[SerializeField]
	private UILabel m_text;

	[SerializeField]
	private UIGrid m_buttonsGrid;

	private GachaMenuDefine.GachaItemInfo m_info;

	private List<GachaListItemButtonComponent> m_gachaListItemButtonComponentList = new List<GachaListItemButtonComponent>();

	public static GachaListItemCompornent CreateInstance(GachaMenuDefine.GachaItemInfo info)
	{
		GameObject gameObject = ResourceUtility.InstantiatePrefab("Scene/Gacha/GachaListItem", true);
		GachaListItemCompornent gachaListItemCompornent = GameObjectUtility.SafeGetComponent<GachaListItemCompornent>(gameObject);
		gachaListItemCompornent.m_info = info;
		gachaListItemCompornent._Initialize();
		return gachaListItemCompornent;
	}

	public GachaMenuDefine.GachaItemInfo GetGachaItemInfo()
	{
		return this.m_info;
	}

	private void _Initialize()
	{
		this.m_lblName.text = this.m_info.gacha.title.ToString();
		this.m_textFrame.gameObject.SetActive(false);
		this.m_text.text = null;
		// gacha_type 1 gets the second frame, a white title and no period background. Every other
		// type gets the first frame and a visible period background.
		if (this.m_info.gacha.gacha_type != 1)
		{
			this.m_frame.spriteName = "gacha_frame_01";
			this.m_lblName.color = FSColorUtility.ToColor("#FFF3B3FF");
			this.m_textFrame.gameObject.SetActive(false);
			this.m_lblPeriod_bg.gameObject.SetActive(true);
			// When either raw date is empty, the period label is left as the prefab set it.
			if (!string.IsNullOrEmpty(this.m_info.gacha.start_at) && !string.IsNullOrEmpty(this.m_info.gacha.end_at))
			{
				string begin = DateUtility.Format("yyyy/MM/dd HH:mm", this.m_info.gacha.start_at);
				string end = DateUtility.Format("yyyy/MM/dd HH:mm", this.m_info.gacha.end_at);
				// The label shows only if neither formatted date is empty or the all-zero
				// placeholder; an end of "0000/00/00 00:00" hides it.
				NGUITools.SetActive(this.m_lblPeriod.gameObject, !this._IsPeriodEmpty(begin) && !this._IsPeriodEmpty(end));
				if (NGUITools.GetActive(this.m_lblPeriod.gameObject))
				{
					this.m_lblPeriod.text = string.Format("{0} ～ {1}", begin, end);
				}
			}
		}
		else
		{
			this.m_frame.spriteName = "gacha_frame_02";
			this.m_lblName.color = FSColorUtility.ToColor("#FFFFFFFF");
			this.m_textFrame.gameObject.SetActive(false);
			this.m_lblPeriod_bg.gameObject.SetActive(false);
		}
		this.m_bannar.mainTexture = MahotobiUtility.GetGachaMainTexture(this.m_info.gacha.resource_id);
		this.m_bannarButton.SetAction(new EventDelegate.Callback(this.OnClickBannar));
		// A size of 750x640 centred at (375,-320) places the collider's corner on the banner
		// origin, so it spans x 0..750 and y 0..-640.
		BoxCollider componentSafe = this.m_bannar.GetComponent<BoxCollider>();
		if (componentSafe != null)
		{
			componentSafe.size = new Vector3(750f, 640f, 0f);
			componentSafe.center = new Vector3(375f, -320f, 0f);
		}
		// Clearing first keeps the buttons from doubling if _Initialize runs again.
		this.m_gachaListItemButtonComponentList.Clear();
		this.m_buttonsGrid.Clear();
		for (int i = 0; i < this.m_info.gachaDetailList.Count; i++)
		{
			GachaDetailParam gachaDetailParam = this.m_info.gachaDetailList[i];
			GachaListItemButtonComponent gachaListItemButtonComponent = GachaListItemButtonComponent.Generate();
			// A null detail or a failed Generate is skipped, so there can be fewer buttons than
			// detail entries.
			if (gachaListItemButtonComponent != null && gachaDetailParam != null)
			{
				gachaListItemButtonComponent.Reload(this.m_info, gachaDetailParam);
				gachaListItemButtonComponent.transform.SetParent(this.m_buttonsGrid.transform);
				gachaListItemButtonComponent.gameObject.ResetTransform();
				this.m_gachaListItemButtonComponentList.Add(gachaListItemButtonComponent);
			}
		}
		this.m_buttonsGrid.RefleshPosition();
	}

	private void OnClickBannar()
	{
		GachaDetailWindow.Show(this.m_info.gacha);
	}

	private bool _IsPeriodEmpty(string period)
	{
		return string.IsNullOrEmpty(period) || string.Equals(period, "0000/00/00 00:00");
	}

	/// <summary>
	/// Only re-reads each existing button; a changed detail list is not picked up here.
	/// </summary>
	public void Reload()
	{
		foreach (GachaListItemButtonComponent current in this.m_gachaListItemButtonComponentList)
		{
			current.Reload();
		}
	}
}
