/*
 * Shows a confirmation window for an alchemy recipe. When the player confirms, it posts the
 * request to the server and hands the reply to the effect sequence. Show loads the window prefab,
 * stores the user's item list, the chosen recipe entry and an optional key material, then calls
 * Initialize. Initialize fills the result icon, the cost, up to five material slots and the
 * key-material block from those fields. The confirm button calls _RequestAlchemyExecution, whose
 * reply goes to OnPostRequest. OnPostRequest parses the JSON into an AlchemyResultInfo, updates
 * the user on the main menu scene, closes this window and opens AlchemyEffectComponent, whose
 * callback then shows AlchemyResultWindow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class AlchemyConfirmWindow : SubMenuWindow
{
	[SerializeField]
	private UIPanel m_itemPanel;

	// 素材の名前
	[SerializeField]
	private UILabel m_lblElementName;

	// 素材
	[SerializeField]
	private GameObject[] m_spriteMaterialArray;

	// 素材後の名前
	[SerializeField]
	private UILabel[] m_lblMaterialArray;

	// 所持中の必要ゴールド
	[SerializeField]
	private UILabel m_lblCostValue;

	// 必要となるキーのタイトル
	[SerializeField]
	private UILabel m_texKeyTitle;

	// 必要となるキー
	[SerializeField]
	private GameObject m_texKeyMaterial;

	// 必要となるキーの名前
	[SerializeField]
	private UILabel m_lblKeyMaterialName;

	// 所持しているキーの数
	[SerializeField]
	private UILabel m_lblKeyMaterialCount;

	[SerializeField]
	private MhtbButton m_btnConfirm;

	/// <summary>
	/// Snapshot of owned items passed in by Show; every owned-count lookup in this window searches
	/// it, so it must be set before Initialize runs.
	/// </summary>
	private List<UserItemParam> m_userItemList;
	private RecipeListItemCompornent m_recipeItem;
	/// <summary>
	/// NONE means the recipe needs no key item; any other value, cast to int, serves as the key
	/// item's id for the count lookup, the name lookup and the key_item_id request field.
	/// </summary>
	private AlchemyMenuDefine.KeyMaterial m_keyMaterial;

	/// <summary>
	/// The three fields are assigned before Initialize because Initialize reads all of them;
	/// leaving keyMaterial at its NONE default hides the key block.
	/// </summary>
	public static AlchemyConfirmWindow Show(List<UserItemParam> userItemParam, RecipeListItemCompornent item, AlchemyMenuDefine.KeyMaterial keyMaterial = AlchemyMenuDefine.KeyMaterial.NONE)
	{
		var path = "Scene/Alchemy/AlchemyConfirmWindow";
		var newWindow = ShowWindow(path);
		AlchemyConfirmWindow window = newWindow.GetComponent<AlchemyConfirmWindow>();
		window.m_userItemList = userItemParam;
		window.m_recipeItem = item;
		window.m_keyMaterial = keyMaterial;
		window.Initialize();
		return window;
	}

	// Use this for initialization
	public void Initialize()
	{
		var manager = GameManager.GetInstance().GetParamManager();

		// NOTE : アイポチ防止
		NGUITools.DestroyChildren(m_itemPanel.transform);

		//-- 対象のロゴをロード
		var menuItem = MenuItemComponent.GenerateByRecipeParam(m_recipeItem.recipeData);
		// The old children of m_itemPanel were destroyed just above, so calling Initialize again
		// replaces the result icon instead of stacking a second one.
		menuItem.SetParent(m_itemPanel.gameObject);

		// アイテム名
		m_lblElementName.text = m_recipeItem.recipeResult.label;

		// ゴールドの代入
		m_lblCostValue.text = NumberUtility.AddComma(m_recipeItem.recipeData.price);

		// 素材を代入
		SetNeedMaterials();

		// キー素材があった場合
		if (m_keyMaterial != AlchemyMenuDefine.KeyMaterial.NONE)
		{
			// An item missing from the list counts as 0, so owning none shows "0/1"; the required
			// amount of a key item is fixed at one.
			var userItem = m_userItemList.Find(x => x.item_id == (int)m_keyMaterial);
			int count = userItem == null ? 0 : userItem.count;
			m_lblKeyMaterialCount.text = MahotobiUtility.FormatInventoryCount("{0}/1", count);

			// The name falls back to an empty string when the master params have no entry for this
			// id.
			ItemParam material = GameManager.GetInstance().GetParamManager().GetItemParam((int)m_keyMaterial);
			m_lblKeyMaterialName.text = material == null ? string.Empty : material.name;

			var keyItem = MenuItemComponent.GenerateByItemId(material.id);
			keyItem.SetParent(m_texKeyMaterial);
			keyItem.HideCategory();
			// Shrinks the generated icon to 0.375 of its prefab scale, the same factor the
			// material slots use, so it fits the small key slot.
			keyItem.transform.localScale *= 0.375f;
		}
		else
		{
			// Without a key material the whole key block (title, icon, name and count) is hidden.
			m_texKeyTitle.gameObject.SetActive(false);
			m_texKeyMaterial.gameObject.SetActive(false);
			m_lblKeyMaterialName.gameObject.SetActive(false);
			m_lblKeyMaterialCount.gameObject.SetActive(false);
		}

		m_btnConfirm.SetAction(OnClickConfirm);
	}

	public override void Start()
	{
		// Unity calls Start after Show has already run Initialize, so this table sort sees the
		// final active state of the key labels.
		base.Start();
		// 必要素材のテーブルをソート
		UIUtilities.UIUtility.TableSortInParent(m_lblKeyMaterialCount.gameObject, UITable.Direction.Down);
	}

	// 必要素材を設定
	private void SetNeedMaterials()
	{
		// A recipe has five fixed id/count pairs, mapped to slot indices 0 to 4, so both
		// serialized arrays need at least five entries.
		var recipeParam = m_recipeItem.recipeData;
		AddNeedMaterial(0, recipeParam.item_id_1, recipeParam.item_num_1);
		AddNeedMaterial(1, recipeParam.item_id_2, recipeParam.item_num_2);
		AddNeedMaterial(2, recipeParam.item_id_3, recipeParam.item_num_3);
		AddNeedMaterial(3, recipeParam.item_id_4, recipeParam.item_num_4);
		AddNeedMaterial(4, recipeParam.item_id_5, recipeParam.item_num_5);
	}

	private void AddNeedMaterial(int index, int itemId, int count)
	{
		// An id of 0 or less marks an unused pair; its slot is hidden rather than removed, which
		// keeps the index mapping intact.
		if (itemId > 0)
		{
			m_spriteMaterialArray[index].SetActive(true);
			m_lblMaterialArray[index].gameObject.SetActive(true);

			ItemParam material = GameManager.GetInstance().GetParamManager().GetItemParam(itemId);

			MenuItemComponent item = MenuItemComponent.GenerateByItemId(itemId);
			item.SetParent(m_spriteMaterialArray[index]);
			item.HideCategory();
			item.transform.localScale *= 0.375f;


			// Logic
			var userItem = m_userItemList.Find(x => x.item_id == material.id);
			int userItemCount = userItem == null ? 0 : userItem.count;
			// Shows owned over required. For example, owning 3 of an item the recipe needs 5 of
			// gives "3/5", with each number passed through FormatInventoryCount.
			m_lblMaterialArray[index].text = string.Format("{0}/{1}", MahotobiUtility.FormatInventoryCount(userItemCount), MahotobiUtility.FormatInventoryCount(count));
		}
		else
		{
			m_spriteMaterialArray[index].SetActive(false);
			m_lblMaterialArray[index].gameObject.SetActive(false);
		}

		// Runs for shown and hidden slots alike, so the parent grid is re-laid out after every
		// slot change.
		UIUtilities.UIUtility.GridSortInParent(m_spriteMaterialArray[index]);
	}

	private void OnClickConfirm()
	{
		_RequestAlchemyExecution();
	}

	// 錬金実行申請
	private void _RequestAlchemyExecution()
	{
		// The request carries the session, the master version, the recipe id and the key item id;
		// with no key material the value sent is NONE cast to int.
		var network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm query = new WWWForm();
		query.AddField("session_id", systemData.GetSessionId());
		query.AddField("master_version", systemData.GetMasterVersion());
		query.AddField("recipe_id", m_recipeItem.recipeData.id);
		query.AddField("key_item_id", (int)m_keyMaterial);

		// The reply is handled later in OnPostRequest; this window stays open until the reply
		// arrives.
		network.RequestConnection("api/recipe/Alchemy", query, json => OnPostRequest(json));
	}

	void OnPostRequest(string json)
	{
		var manager = GameManager.GetInstance().GetParamManager();
		AlchemyResultInfo result = new AlchemyResultInfo();

		Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(json);

		// user
		var ud = dict.Get("user") as IDictionary;
		UserParam up = manager.LoadParamByJSON<UserParam>(ud);

		//-- 音声チェックのために、主人公ピクチャーを更新
		MainMenuScene mainMenuScene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		// The parsed user is pushed to the main menu scene before any effect starts.
		mainMenuScene.UpdateUserParam(up, null, null);

		// ランク
		result.rarity = dict.Get("rarity").ToIntOrZero();

		// 武器のID
		int resultId = dict.Get("id").ToIntOrZero();
		// user_item
		var uil = dict.Get("user_item_list") as IList;
		var user_item_list = manager.LoadParamListByJSON<UserItemParam>(uil);
		// The single reply id is matched against the item, weapon and armor lists, and the weapon
		// and armor matches decide which effect branch runs at the end.
		result.userItem = user_item_list.Find(x => x.id == resultId);

        // user_weapon
        var uwl = dict.Get("user_weapon_list") as IList;
        var user_weapon_list = manager.LoadParamListByJSON<UserWeaponParam>(uwl);
        result.userWeapon = user_weapon_list.Find(x => x.id == resultId);

		// Defaults to an empty list, so result.skillIdList is set even when target_skill_id_list
		// is absent; step_up is read only when that key exists.
		List<int> targetSkillList = new List<int>();
		//もし対象スキルが存在していたらターゲットリスト作成
		if (dict.ContainsKey("target_skill_id_list"))
		{	
			// 対象スキルの取得
			targetSkillList = new List<int>();
			var targetSkill = dict["target_skill_id_list"];
			var skilllist = targetSkill as List<object>;
			if (skilllist != null)
			{
				foreach (var childDict in skilllist)
				{
					// Each element is parsed through its string form, so an integral JSON number
					// such as 1024 becomes the int 1024.
					targetSkillList.Add(int.Parse(childDict.ToString()));
				}
			}

			// ステップアップ対応
			if (dict.ContainsKey("step_up"))
			{
				result.stepup = int.Parse(dict.Get("step_up").ToString());
			}
		}

		result.skillIdList = targetSkillList;
		
		// 割増プレミアム取得
		var premiumList = new List<int>();
		// Premium and expectation values are parsed the same way and stay empty when their key is
		// missing or is not a list.
		if (dict.ContainsKey("premium"))
		{
			var targetPremium = dict["premium"];
			var plist = targetPremium as List<object>;
			if (plist != null)
			{
				foreach (var childDict in plist)
				{
					premiumList.Add(int.Parse(childDict.ToString()));
				}
			}
		}

		// ランクアップ見込み取得
		var expectationList = new List<int>();
		if (dict.ContainsKey("expectation"))
		{
			var list = dict["expectation"];
			var elist = list as List<object>;
			if (elist != null)
			{
				foreach (var childDict in elist)
				{
					expectationList.Add(int.Parse(childDict.ToString()));
				}
			}
		}

        // user_armor
        var ual = dict.Get("user_armor_list") as IList;
        var user_armor_list = manager.LoadParamListByJSON<UserArmorParam>(ual);
        result.userArmor = user_armor_list.Find(x => x.id == resultId);

		// レシピ
		result.recipe = this.m_recipeItem.recipeData;

		//-- 現在のヒーロー番号をリザルトにセット
		HeroPictureParam hero_picture = manager.GetHeroPictureParam(up.hero_picture_id);
		// hero_id keeps its default when the user's picture id has no entry.
		if (hero_picture != null)
		{
			result.hero_id = hero_picture.hero_id;
		}

		// The skill stage runs for a created weapon, or for armor with a passive skill; otherwise
		// only the intro and the animation play. Both branches close this window first and open
		// AlchemyResultWindow from the effect callback. Only the skill branch also passes the
		// refreshed item list.
		if(result.userWeapon != null || (result.userArmor != null && result.userArmor.passive_skill_id > 0)) {
			CloseSelf();

			AlchemyEffectInfo effInfo = new AlchemyEffectInfo();
			effInfo.resultInfo = result;
			effInfo.alchemyEffect = true;
			effInfo.skillEffect = true;
			effInfo.startSelect = false;
			effInfo.userItemParamList = user_item_list;
			effInfo.callback = ((o,b) =>{
				AlchemyResultWindow.Show(result, true);
			});
			effInfo.premiumList = premiumList;
			effInfo.expectationList = expectationList;
			AlchemyEffectComponent.Show(effInfo);
		} else {
			CloseSelf();

			AlchemyEffectInfo effInfo = new AlchemyEffectInfo();
			effInfo.resultInfo = result;
			effInfo.alchemyEffect = true;
			effInfo.skillEffect = false;
			effInfo.callback = ((o,b) =>{
				AlchemyResultWindow.Show(result, true);						
			});
			effInfo.premiumList = premiumList;
			effInfo.expectationList = expectationList;
			AlchemyEffectComponent.Show(effInfo);
		}
		
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
