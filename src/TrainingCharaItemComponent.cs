using System;
using UnityEngine;

public class TrainingCharaItemComponent : MonoBehaviour
{
	[SerializeField]
	private UILabel m_level;

	private TrainingSettingWindow	m_settingWindow;
	private UserHeroParam			m_userHero;
	private MenuItemComponent		m_menuItemComp;

	private WEAPON_TYPE		m_sort_weapon_type;
	private int				m_sort_level;
	private int				m_sort_date;

	public static TrainingCharaItemComponent Generate()
	{
		var obj = ResourceUtility.InstantiatePrefab ("Scene/Training/TrainingCharaItem");
		var comp = obj.GetComponent<TrainingCharaItemComponent> ();
		return comp;
	}

	public void Initialize( UserHeroParam userHero, TrainingSettingWindow settingWindow )
	{
		m_userHero = userHero;
		m_menuItemComp = MenuItemComponent.GenerateByHeroId (userHero.hero_id, false);
		m_settingWindow = settingWindow;

		m_menuItemComp.SetCallback (_OnClickChara);
		m_menuItemComp.SetParent (this.gameObject);

		m_level.text = "Lv" + userHero.level;
	}

	public UserHeroParam GetUserHero()
	{
		return m_userHero;
	}

	private void _OnClickChara()
	{
		m_settingWindow.OnClickChar (m_userHero, this);
	}

	public void SetSelectCharaFlag( bool isSelect )
	{
		m_menuItemComp.ToggleSelect (isSelect);
	}

	public void SetSortData( WEAPON_TYPE weapon_type, int level, string date )
	{
		m_sort_weapon_type = weapon_type;
		m_sort_level = level;


		//日付はタイムスタンプに変更して保持
		var baseDate = new DateTime(1970,01,01,0,0,0,DateTimeKind.Utc);
		var target	 = DateTime.Parse( date );
		var ts       = target - baseDate;
		m_sort_date  = (int)ts.TotalSeconds;
	}

	public WEAPON_TYPE GetSortWeaponType()
	{
		return m_sort_weapon_type;
	}

	public int GetSortLevel()
	{
		return m_sort_level;
	}

	public int GetSortDate()
	{
		return m_sort_date;
	}

}
