/*
 * Fills one character's row on the battle result panel from a character handle and the kill,
 * damage and alive figures. Initialize finds the HeroCtrl through the global managers and spawns
 * its menu icon under m_menuItem. It shows the leader mark only for the player hero and picks the
 * backdrop sprite from the hero's weapon type.
 */
using UnityEngine;

public class ResultCharaPanelComponent : MonoBehaviour
{
	[SerializeField]
	private UISprite m_back;

	[SerializeField]
	private UILabel m_level;

	[SerializeField]
	private UILabel m_name;

	[SerializeField]
	private UILabel m_killCount;

	[SerializeField]
	private UILabel m_damageCount;

	[SerializeField]
	private UILabel m_alive;

	[SerializeField]
	private UIPanel m_menuItem;

	[SerializeField]
	private UISprite m_leader;

	public void Initialize(int charaHandle, int kill, int damage, bool alive)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		// The handle must resolve to a HeroCtrl; otherwise the cast yields null and the calls
		// below throw.
		HeroCtrl heroCtrl = characterManager.GetCharacterByHandle(charaHandle) as HeroCtrl;
		MenuItemComponent menuItemComponent = null;
		menuItemComponent = MenuItemComponent.GenerateByHeroId(heroCtrl.GetHeroId(), false);
		menuItemComponent.SetParent(m_menuItem.gameObject);
		if (heroCtrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
		{
			m_leader.gameObject.SetActive(true);
		}
		else
		{
			m_leader.gameObject.SetActive(false);
		}
		m_killCount.text = kill.ToString();
		m_damageCount.text = damage.ToString();
		if (alive)
		{
			m_alive.text = "○";
		}
		else
		{
			m_alive.text = "×";
		}
		string text = heroCtrl.GetName();
		m_name.text = text;
		// The hero's level is passed as an argument to the message looked up by this key.
		string text2 = paramManager.GetMessage("IDC_TEXT_0001948", heroCtrl.GetLevel());
		m_level.text = text2;
		HeroParam heroParam = paramManager.GetHeroParam(heroCtrl.GetHeroId());
		// A weapon type outside these cases leaves spriteName unchanged.
		switch ((WEAPON_TYPE)heroParam.weapon_type)
		{
		case WEAPON_TYPE.WEAPON_TYPE_NONE:
			m_back.spriteName = "window_result_online_hammer";
			break;
		case WEAPON_TYPE.WEAPON_TYPE_SWORD:
			m_back.spriteName = "window_result_online_sword";
			break;
		case WEAPON_TYPE.WEAPON_TYPE_LANCE:
			m_back.spriteName = "window_result_online_rance";
			break;
		case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
			m_back.spriteName = "window_result_online_scythe";
			break;
		case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
			m_back.spriteName = "window_result_online_hammer";
			break;
		case WEAPON_TYPE.WEAPON_TYPE_WAND:
			m_back.spriteName = "window_result_online_wand";
			break;
		}
	}
}
