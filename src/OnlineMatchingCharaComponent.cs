/*
 * Builds one character panel for the online matching screen from a hero status: stat labels, a
 * weapon category icon, four skill icons and a 3D hero model dressed in the hero's equipment.
 * Generate instantiates the panel prefab. Initialize takes the owning matching component and the
 * status, fills everything in and sends skill presses back to that component's OnPressSkill. The
 * button plays the model's Emotion animation. OnDestroy destroys the model and clears every cached
 * reference, and m_heroModel is assigned only in Initialize.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OnlineMatchingCharaComponent : BaseMonoBehaviour
{
	[SerializeField] private UILabel m_nameLv;
	[SerializeField] private UILabel m_phyAtk;
	[SerializeField] private UILabel m_phyDef;
	[SerializeField] private UILabel m_critical;
	[SerializeField] private UILabel m_magAtk;
	[SerializeField] private UILabel m_magDef;
	[SerializeField] private UILabel m_eva;
	[SerializeField] private UILabel m_hp;
	[SerializeField] private UILabel m_acc;
	[SerializeField] private UILabel m_str;
	[SerializeField] private UILabel m_vit;
	[SerializeField] private UILabel m_int;
	[SerializeField] private UILabel m_agi;
	[SerializeField] private UILabel m_dex;
	[SerializeField] private UISprite m_category;
	[SerializeField] private UIPanel[] m_skillPanelArray;
	[SerializeField] private GameObject m_3dCharaModel;
	[SerializeField] private MhtbButton m_button;

	//キャッシュデータ
	private OnlineMatchingComponent m_menu;
	/// <summary>
	/// The HeroModel component that Initialize adds to m_3dCharaModel. _Emotion searches under it
	/// for the Animator.
	/// </summary>
	private HeroModel m_heroModel;

	public static OnlineMatchingCharaComponent Generate()
	{
		GameObject prefab = ResourceUtility.InstantiatePrefab("UI/Matching/OnlineMatchingChrInfo");
		OnlineMatchingCharaComponent component = prefab.GetComponent<OnlineMatchingCharaComponent>();
		return component;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// The model is torn down through its own Destroy before its component is destroyed.
		m_heroModel.Destroy();
		NGUITools.Destroy(m_heroModel);

		m_nameLv = null;
		m_phyAtk = null;
		m_phyDef = null;
		m_critical = null;
		m_magAtk = null;
		m_magDef = null;
		m_eva = null;
		m_hp = null;
		m_acc = null;
		m_str = null;
		m_vit = null;
		m_int = null;
		m_agi = null;
		m_dex = null;
		m_category = null;
		m_skillPanelArray = null;
		m_3dCharaModel  = null;
		m_button = null;
		m_menu = null;
		m_heroModel = null;
	}

	public void Initialize(OnlineMatchingComponent menu,HeroStatusCalculator status)
	{
		//-----------------------------------------
		m_menu = menu;
		HeroParam heroParam = status.GetHeroParam();
		UserHeroParam userHeroParam = status.GetUserHeroParam();
		ArmorParam bodyParam = status.GetArmorBodyParam();
		ArmorParam headParam = status.GetArmorHeadParam();
		ArmorParam attachParam = status.GetArmorAttachParam();
		WeaponParam weaponParam = status.GetWeaponParam();

		m_nameLv.text = status.GetHeroParam().name + "　Lv" + status.GetUserHeroParam().level;
		m_phyAtk.text = status.GetPhysicalAtk().ToString();
		m_phyDef.text = status.GetPhysicalDef().ToString();
		m_critical.text = status.GetCritical().ToString();
		m_magAtk.text = status.GetMagicAtk().ToString();
		m_magDef.text = status.GetMagicDef().ToString();
		m_eva.text = status.GetAvoid().ToString();
		m_hp.text = status.GetHp().ToString();
		m_acc.text = status.GetHit().ToString();
		m_str.text = status.GetStrPointSum().ToString();
		m_vit.text = status.GetVitPointSum().ToString();
		m_int.text = status.GetIntPointSum().ToString();
		m_agi.text = status.GetAgiPointSum().ToString();
		m_dex.text = status.GetDexPointSum().ToString();

		//スキル
		m_skillPanelArray.ToList().ForEach(p => NGUITools.DestroyChildren(p.transform));
		// The category icon comes from the hero's weapon_type, cast to WEAPON_TYPE.
		m_category.spriteName = MenuItemUtility.GetCategorySpriteName((WEAPON_TYPE)heroParam.weapon_type);
		var userWeaponParam = status.GetUserWeaponParam();
		// The panels were emptied just above, so no earlier icons remain. The first four generated
		// icons are then placed one per panel, which needs at least four icons and four panels.
		List<MenuSkillComponent> skillComponents = MenuSkillComponent.GenerateListByUserWeapon(userWeaponParam);
		skillComponents[0].SetParent(m_skillPanelArray[0].gameObject);
		skillComponents[1].SetParent(m_skillPanelArray[1].gameObject);
		skillComponents[2].SetParent(m_skillPanelArray[2].gameObject);
		skillComponents[3].SetParent(m_skillPanelArray[3].gameObject);
		skillComponents.ForEach(c => c.SetOnPress(m_menu.OnPressSkill));

		//モデル
		m_heroModel = m_3dCharaModel.AddComponent<HeroModel>();
		HeroModelInfo heroModelInfo = new HeroModelInfo();
		heroModelInfo.heroId = heroParam.id;
		// If the player hides head armor, both head IDs stay empty. Otherwise equipped head armor
		// is used, with the hero's initial head model and texture as the fallback. hairHiddenFlag
		// is set only from equipped armor.
		if (status.GetUserHeroParam().head_armor_hidden_flag)
		{
			//head_armor_hidden_flagがtrueなら非表示
			heroModelInfo.headArmorModelId = string.Empty;
			heroModelInfo.headArmorTextureId = string.Empty;
		}
		else
		{
			if (headParam != null)
			{
				//アーマー着せてるなら着せる
				heroModelInfo.headArmorModelId = headParam.model_id;
				heroModelInfo.headArmorTextureId = headParam.texture_id;
				heroModelInfo.hairHiddenFlag = headParam.hair_hidden_flag;
			}
			else
			{
				//着せてないなら初期装備
				heroModelInfo.headArmorModelId = heroParam.initial_head_model;
				heroModelInfo.headArmorTextureId = heroParam.initial_head_texture;
			}
		}

        if (bodyParam != null)
        {
            //アーマー着せてるなら着せる
			heroModelInfo.bodyArmorModelId = bodyParam.model_id;
            // Heroes with is_guri use the armor's guri texture instead of its normal texture.
            heroModelInfo.bodyArmorTextureId = heroParam.is_guri ? bodyParam.guri_texture_id : bodyParam.texture_id;
        }
        else
        {
            //着せてないなら初期装備
            heroModelInfo.bodyArmorModelId = heroParam.initial_body_model;
            heroModelInfo.bodyArmorTextureId = heroParam.initial_body_texture;
        }
		// Attach armor is optional. When none is equipped, its model, texture and joint stay at
		// their defaults.
		if (attachParam != null)
		{
			heroModelInfo.attachArmorModelId = attachParam.model_id;
			heroModelInfo.attachArmorTextureId = attachParam.texture_id;
			heroModelInfo.attachJoint = attachParam.joint_name;
		}
		heroModelInfo.weaponModelId = weaponParam.model_id;
		heroModelInfo.weaponTextureId = weaponParam.texture_id;
		heroModelInfo.isHeadArmorHidden = userHeroParam.head_armor_hidden_flag;

		// The model is built from the assembled info first. Only then is its transform set to a
		// fixed position, a fixed rotation and a uniform scale of 345 for this panel.
		m_heroModel.Initialize(heroModelInfo, false, null, "CommonWindow");
		m_heroModel.transform.localPosition = new Vector3(-38.6f, -554f, -500f);
		m_heroModel.transform.localRotation = Quaternion.Euler(-16, -41.6999f, 13.80022f);
		m_heroModel.transform.localScale	= new Vector3(345,345,345);

		//ボタン
		m_button.SetAction(_Emotion);
	}

	/// <summary>
	/// Plays the "Emotion" state on the first Animator found under the model. It does nothing if
	/// the model was never created or has no Animator.
	/// </summary>
	private void _Emotion()
	{
		if (null == m_heroModel)
		{
			return;
		}

		Animator animator = m_heroModel.GetComponentInChildren<Animator>();
		if (null == animator)
		{
			return;
		}

		animator.Play("Emotion");
	}
}
