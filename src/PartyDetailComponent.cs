using UnityEngine;


/// <summary>
/// パーティ詳細コンポーネント
/// </summary>
public class PartyDetailComponent : BaseMonoBehaviour
{
	/// <summary>
	/// レベル
	/// </summary>
	[SerializeField]
	UILabel m_lv;
	/// <summary>
	/// 名前
	/// </summary>
	[SerializeField]
	UILabel m_name;
	/// <summary>
	/// 武器
	/// </summary>
	[SerializeField]
	UISprite m_weapon;

	/// <summary>
	/// すべて情報の更新。nullは空を表示する。
	/// </summary>
	/// <param name="userHeroParam"></param>
	public void UpdateInfo(UserHeroParam userHeroParam)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		// 指定のキャラクターを表示させる
		if (userHeroParam != null) {
			var heroParam = paramManager.GetHeroParam(userHeroParam.hero_id);

			this.gameObject.SetActive(true);

			// Shows the level as "Lv " followed by the number, for example level 12 gives "Lv 12".
			this.m_lv.text = "Lv " + userHeroParam.level.ToString();
			this.m_name.text = heroParam.name;
			this.m_weapon.spriteName = MenuItemUtility.GetCategorySpriteName((WEAPON_TYPE)heroParam.weapon_type);
		}
		// 指定のキャラクターを表示させない
		else {
			this.gameObject.SetActive(false);
		}
	}
}
