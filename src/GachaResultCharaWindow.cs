/*
 * Shows the result of a character draw. Show closes any other result window, opens this window's
 * prefab, stores the item info and result lists, then calls Initialize and sets onClose. Awake
 * resets the skill labels to "-" and hides the skill buttons, which show their popups only while
 * held. Initialize reads only the first result and fills in name, stats, icon, stars and skills
 * for the three character result types. It then rebuilds the draw-again buttons unless the draw
 * limit is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaResultCharaWindow : GachaResultWindowBase
{
	[SerializeField]
	private UILabel m_lblMessage;

	[SerializeField]
	private GameObject m_itemPanel;

	[SerializeField]
	private UISprite m_new;

	[SerializeField]
	private UILabel m_lblName;

	[SerializeField]
	private UILabel m_text;

	[SerializeField]
	private UILabel m_lblCharaHpValue;

	[SerializeField]
	private UILabel m_lblCharaStrValue;

	[SerializeField]
	private UILabel m_lblCharaIntValue;

	[SerializeField]
	private UILabel m_lblCharaVitValue;

	[SerializeField]
	private UILabel m_lblCharaAgiValue;

	[SerializeField]
	private UILabel m_lblCharaDexValue;

	[SerializeField]
	private UISprite[] m_starArray;

	[SerializeField]
	private UILabel m_lblPassiveSkillTitle;

	[SerializeField]
	private UIGrid m_buttonsGrid;

	[SerializeField]
	private UILabel m_lblHeroSkill;

	[SerializeField]
	private UILabel m_lblPassiveSkillWindowTitle;

	[SerializeField]
	private UILabel m_lblPassiveSkillWindowDescription;

	[SerializeField]
	private UILabel m_lblHeroSkillWindowTitle;

	[SerializeField]
	private UILabel m_lblHeroSkillWindowDescription;

	[SerializeField]
	private GameObject m_passiveSkillWindowObj;

	[SerializeField]
	private GameObject m_heroSkillWindowObj;

	[SerializeField]
	private HoldPressBtn m_btnHeroSKill;

	[SerializeField]
	private HoldPressBtn m_btnPassiveSKill;

	private GachaMenuDefine.GachaItemInfo m_info;

	private List<GachaMenuDefine.GachaResult> m_gachaResultList;

	private List<UserHeroParam> m_userHeroParamList;

	public static GachaResultCharaWindow Show(GachaMenuDefine.GachaItemInfo info, List<GachaMenuDefine.GachaResult> gachaResultList, List<UserHeroParam> userHeroParamList)
	{
		GachaResultWindowBase.CloseOther();
		string path = "Scene/Gacha/GachaResultCharaWindow";
		GameObject gameObject = SubMenuBase.ShowWindow(path, null, true);
		GachaResultCharaWindow component = gameObject.GetComponent<GachaResultCharaWindow>();
		// The fields must be set before Initialize, because it reads m_info and m_gachaResultList.
		component.m_gachaResultList = gachaResultList;
		component.m_userHeroParamList = userHeroParamList;
		component.m_info = info;
		component.Initialize();
		component.onClose = new Action(GachaResultWindowBase.CloseAction);
		return component;
	}

	/// <summary>
	/// These defaults remain whenever Initialize finds no skill, or when the result type is not one
	/// of the character cases.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		this.m_passiveSkillWindowObj.SetActive(false);
		this.m_heroSkillWindowObj.SetActive(false);
		this.m_lblPassiveSkillTitle.text = "-";
		this.m_lblPassiveSkillWindowTitle.text = "-";
		this.m_lblPassiveSkillWindowDescription.text = string.Empty;
		this.m_lblHeroSkill.text = "-";
		this.m_lblHeroSkillWindowTitle.text = "-";
		this.m_lblHeroSkillWindowDescription.text = string.Empty;
		this.m_btnPassiveSKill.gameObject.SetActive(false);
		this.m_btnHeroSKill.gameObject.SetActive(false);
		// Each skill popup is visible only between hold-press and release.
		this.m_btnPassiveSKill.SetActionHoldPress(delegate
		{
			this.m_passiveSkillWindowObj.SetActive(true);
		});
		this.m_btnPassiveSKill.SetActionFree(delegate
		{
			this.m_passiveSkillWindowObj.SetActive(false);
		});
		this.m_btnHeroSKill.SetActionHoldPress(delegate
		{
			this.m_heroSkillWindowObj.SetActive(true);
		});
		this.m_btnHeroSKill.SetActionFree(delegate
		{
			this.m_heroSkillWindowObj.SetActive(false);
		});
	}

	public void Initialize()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		if (paramManager != null)
		{
			this.m_lblMessage.text = paramManager.GetMessage("GAC_RTEXT_2", new object[0]);
		}
		// Only the first result is shown; later entries in the list are ignored.
		GachaMenuDefine.GachaResult first = this.m_gachaResultList.GetFirst<GachaMenuDefine.GachaResult>();
		// Any other result type skips the character display entirely, but the buttons below are
		// still rebuilt.
		switch ((GachaMenuDefine.GachaResultType)first.result_type)
		{
		case GachaMenuDefine.GachaResultType.NEW_CHARA:
		case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
		case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
		{
			HeroParam heroParam = paramManager.GetHeroParam(first.id);
			PassiveSkillParam passiveSkillParam = paramManager.GetPassiveSkillParam(heroParam.passive_skill_id);
			ActionSkillParam actionSkillParam = paramManager.GetActionSkillParam(heroParam.action_skill_id_sp);
			this.m_lblName.text = heroParam.name;
			// For types 3 and 2 the labels show the gained merit points, formatted by
			// NumberUtility.FormatOperator. The remaining character type shows full stat sums
			// instead.
			if (first.result_type == 3 || first.result_type == 2)
			{
				this.m_lblCharaIntValue.SetText(NumberUtility.FormatOperator(first.merit_point_int));
				this.m_lblCharaDexValue.SetText(NumberUtility.FormatOperator(first.merit_point_dex));
				this.m_lblCharaAgiValue.SetText(NumberUtility.FormatOperator(first.merit_point_agi));
				this.m_lblCharaStrValue.SetText(NumberUtility.FormatOperator(first.merit_point_str));
				this.m_lblCharaVitValue.SetText(NumberUtility.FormatOperator(first.merit_point_vit));
				// Only a positive gain is recoloured. A zero or negative value keeps the prefab
				// colour, since the colour is never reset here.
				if (first.merit_point_int > 0)
				{
					this.m_lblCharaIntValue.color = FSColorUtility.ToColor("#89EE54FF");
				}
				if (first.merit_point_dex > 0)
				{
					this.m_lblCharaDexValue.color = FSColorUtility.ToColor("#89EE54FF");
				}
				if (first.merit_point_agi > 0)
				{
					this.m_lblCharaAgiValue.color = FSColorUtility.ToColor("#89EE54FF");
				}
				if (first.merit_point_str > 0)
				{
					this.m_lblCharaStrValue.color = FSColorUtility.ToColor("#89EE54FF");
				}
				if (first.merit_point_vit > 0)
				{
					this.m_lblCharaVitValue.color = FSColorUtility.ToColor("#89EE54FF");
				}
			}
			else
			{
				// The full stat sums come from the hero's base parameters alone.
				HeroStatusCalculator heroStatusCalculator = new HeroStatusCalculator();
				heroStatusCalculator.Build(heroParam);
				this.m_lblCharaIntValue.SetText(heroStatusCalculator.GetIntPointSum());
				this.m_lblCharaDexValue.SetText(heroStatusCalculator.GetDexPointSum());
				this.m_lblCharaAgiValue.SetText(heroStatusCalculator.GetAgiPointSum());
				this.m_lblCharaStrValue.SetText(heroStatusCalculator.GetStrPointSum());
				this.m_lblCharaVitValue.SetText(heroStatusCalculator.GetVitPointSum());
			}
			this.m_lblName.text = heroParam.name;
			this.m_text.text = heroParam.text;
			// Removes any earlier icon before the new one is generated.
			NGUITools.DestroyChildren(this.m_itemPanel.transform);
			MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByHeroId(heroParam.id, false);
			// The icon's own stars are hidden because SetRarity drives the window's separate star
			// row.
			menuItemComponent.SetStarInisible();
			menuItemComponent.SetParent(this.m_itemPanel.gameObject);
			this.SetRarity(heroParam.rarity);
			if (passiveSkillParam != null)
			{
				this.m_lblPassiveSkillTitle.text = passiveSkillParam.name;
				this.m_lblPassiveSkillWindowTitle.text = passiveSkillParam.name;
				this.m_lblPassiveSkillWindowDescription.text = passiveSkillParam.text;
				this.m_btnPassiveSKill.gameObject.SetActive(true);
			}
			if (actionSkillParam != null)
			{
				this.m_lblHeroSkill.text = actionSkillParam.name;
				this.m_lblHeroSkillWindowTitle.text = actionSkillParam.name;
				this.m_lblHeroSkillWindowDescription.text = actionSkillParam.text;
				this.m_btnHeroSKill.gameObject.SetActive(true);
			}
			// Type 1 adds a sprite at a fixed offset on the icon, with depth 10 so it draws above
			// the icon.
			if (first.result_type == 1)
			{
				GameObject gameObject = ResourceUtility.InstantiatePrefab(menuItemComponent.gameObject, "Scene/Gacha/NewSprite", true);
				gameObject.transform.localPosition = new Vector3(-42.8f, 59f, 0f);
				UISprite component = gameObject.GetComponent<UISprite>();
				component.depth = 10;
			}
			// For type 3 the point label reads "+N↑", where N is merit_point_str.
			if (first.result_type == 3)
			{
				GameObject gameObject2 = ResourceUtility.InstantiatePrefab(menuItemComponent.gameObject, "Scene/Gacha/PointLabel", true);
				gameObject2.transform.localPosition = new Vector3(10.5f, -55f, 0f);
				UILabel componentInChildren = gameObject2.GetComponentInChildren<UILabel>();
				if (componentInChildren != null)
				{
					componentInChildren.text = "+" + first.merit_point_str.ToString() + "↑";
				}
			}
			// For type 2 the label reads "+N" without the arrow. If the item is found, the window
			// message is replaced with a formatted one naming it.
			if (first.result_type == 2)
			{
				GameObject gameObject3 = ResourceUtility.InstantiatePrefab(menuItemComponent.gameObject, "Scene/Gacha/PointLabel", true);
				gameObject3.transform.localPosition = new Vector3(10.5f, -55f, 0f);
				UILabel componentInChildren2 = gameObject3.GetComponentInChildren<UILabel>();
				if (componentInChildren2 != null)
				{
					componentInChildren2.text = "+" + first.merit_point_str.ToString();
				}
				ParameterManager paramManager2 = GameManager.GetInstance().GetParamManager();
				ItemParam itemParam = paramManager2.GetItemParam(first.item_id);
				if (itemParam != null)
				{
					this.m_lblMessage.text = string.Format(paramManager.GetMessage("GAC_RTEXT_3", new object[0]), itemParam.name);
				}
			}
			break;
		}
		}
		this.m_buttonsGrid.Clear();
		// Hides the buttons and skips building them when count plus one equals limit_count: for
		// example, limit_count 5 with count 4. Only exact equality hides them.
		if (this.m_info.limit != null && this.m_info.limit.limit_count == this.m_info.limit.count + 1)
		{
			this.m_buttonsGrid.gameObject.SetActive(false);
			return;
		}
		for (int i = 0; i < this.m_info.gachaDetailList.Count; i++)
		{
			GachaDetailParam gachaDetailParam = this.m_info.gachaDetailList[i];
			// These buttons are built the same way as in the list rows, but they are not kept in a
			// list, so nothing reloads them later.
			GachaListItemButtonComponent gachaListItemButtonComponent = GachaListItemButtonComponent.Generate();
			if (gachaListItemButtonComponent != null && gachaDetailParam != null)
			{
				gachaListItemButtonComponent.Reload(this.m_info, gachaDetailParam);
				gachaListItemButtonComponent.transform.SetParent(this.m_buttonsGrid.transform);
				gachaListItemButtonComponent.gameObject.ResetTransform();
			}
		}
		this.m_buttonsGrid.RefleshPosition();
	}

	/// <summary>
	/// Turns on the stars with index below rarity. With five stars, rarity 3 lights 0 to 2 and
	/// hides 3 and 4. A rarity of 0 or less hides every star, and one beyond the array lights them
	/// all.
	/// </summary>
	private void SetRarity(int rarity)
	{
		for (int i = 0; i < this.m_starArray.Length; i++)
		{
			if (i <= rarity - 1)
			{
				this.m_starArray[i].gameObject.SetActive(true);
			}
			else
			{
				this.m_starArray[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first owned hero with a matching hero_id, or null when none
	/// matches.
	/// </summary>
	private UserHeroParam _GetUserHero(int heroId)
	{
		foreach (UserHeroParam current in this.m_userHeroParamList)
		{
			if (current.hero_id == heroId)
			{
				return current;
			}
		}
		return null;
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
