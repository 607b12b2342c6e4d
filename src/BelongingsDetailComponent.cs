/*
 * Shows the detail panel for one selected inventory entry, which can be an item, weapon, armour,
 * accessory or attachment, and starts the follow-up actions on it. Initialize takes the owning
 * menu and the entry, shows the label group for its category, rebuilds up to four skill slot icons
 * for weapons, rebuilds the item icon, and fills the name, quality and stat labels, looking up the
 * owned weapon or armour in the parent's response lists. Buttons open an upgrade window or a
 * per-slot skill window, or send a correction-value re-roll or skill-list request; each response
 * is handed to the parent to reload and then plays an alchemy effect and a result window.
 * m_upUpgradeBtnFlag is cleared when an effect is shown and set again when its result window
 * closes or the selection is cancelled, and while it is false _OnClickPowerup does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BelongingsDetailComponent : BaseMonoBehaviour
{
	// 親
	BelongingsMenuComponent m_parent;

	// 装備品データ
	BelongingsElementData m_element;

	// 装備品詳細プレハブ
	[SerializeField]
	GameObject m_equipRoot;

	//スキル枠プレハブ
	[SerializeField]
	GameObject m_skillRoot;
	/// <summary>
	/// Upgrade button: Initialize attaches its click action only for weapons, and
	/// IsEnableEquipUpgradeBtn sets its enabled state from IsUpgrade.
	/// </summary>
	[SerializeField]
	GameObject m_equipUpgradeBtn;

	// 装備品名
	[SerializeField]
	UILabel m_equipName;

	// 装備品説明
	[SerializeField]
	UILabel m_itemText;

	// パラメータ
	[SerializeField]
	UILabel m_lblPhyAtkValue;
	[SerializeField]
	UILabel m_lblPhyDefValue;
	[SerializeField]
	UILabel m_lblMagAtkValue;
	[SerializeField]
	UILabel m_lblMagDefValue;
	[SerializeField]
	UILabel m_lblCriValue;
	[SerializeField]
	UILabel m_lblAvoidValue;
	[SerializeField]
	UILabel m_lblDexValue;
	[SerializeField]
	UILabel m_lblHpValue;
	[SerializeField]
	UILabel m_lblCount;

	[SerializeField]
	private GameObject m_iconPanel;

	// 装備品枠
	[SerializeField]
	GameObject m_equipLabelGroup;
	[SerializeField]
	GameObject m_itemLabelGroup;
	[SerializeField]
	GameObject m_accLabelGroup;
	[SerializeField]
	GameObject m_equipBtnGroup;

	/// <summary>
	/// Parent objects for the skill icons; Initialize indexes slots 0 to 3 for weapons, so at least
	/// four entries are needed.
	/// </summary>
	[SerializeField]
	GameObject[] m_skillObjectList;

	[SerializeField]
	private UILabel m_lblAccStrValue;
	[SerializeField]
	private UILabel m_lblAccDexValue;
	[SerializeField]
	private UILabel m_lblAccIntValue;
	[SerializeField]
	private UILabel m_lblAccAgiValue;
	[SerializeField]
	private UILabel m_lblAccVitValue;

	[SerializeField]
	private UILabel m_lblQuality;
	[SerializeField]
	private UILabel m_lblAccQuality;
	[SerializeField]
	private MhtbButton m_redrillingBtn;
	[SerializeField]
	private MhtbButton m_relotteryBtn;

	MenuItemComponent m_itemComponent;
	/// <summary>
	/// Skill icons built for the current weapon, one per slot; Initialize destroys and nulls these
	/// before building new ones, so repeated calls do not stack icons.
	/// </summary>
	MenuSkillComponent[] m_menuSkillComponentList = new MenuSkillComponent[4];

	/// <summary>
	/// Gate read by _OnClickPowerup; it is false while an alchemy effect or result window from a
	/// re-roll is open.
	/// </summary>
	bool m_upUpgradeBtnFlag = true;

	/** <summary> 初期化 </summary> */
	public override void Awake()
	{
		base.Awake();
		// The panel starts empty and hidden until Initialize receives a non-null element.
		m_equipName.text = null;
		m_itemText.text = null;
		m_equipRoot.SetActive(false);

		GameObjectUtility.SetActive(m_relotteryBtn, true);
		GameObjectUtility.SetActive(m_redrillingBtn, true);
	}

	/** <summary> 初期化 </summary> */
	public void Initialize(BelongingsMenuComponent parent, BelongingsElementData element)
	{
		m_parent = parent;
		m_element = element;

		// Initialize can be called again for a new selection, so every group is hidden first and
		// only the one for the new category is shown again.
		m_equipLabelGroup.SetActive(false);
		m_itemLabelGroup.SetActive(false);
		m_accLabelGroup.SetActive(false);
		m_equipBtnGroup.SetActive(false);

		m_equipRoot.SetActive(true);

		m_redrillingBtn.SetAction(OnClickCorrectionValueChange);
		m_relotteryBtn.SetAction(_OnClickRelottery);

		// This runs before the null check, so clearing the selection also removes the old skill
		// icons.
		for (int i = 0; i < m_menuSkillComponentList.Length; i++)
		{
			// スキルアイコン削除
			if (m_menuSkillComponentList[i] != null)
			{
				NGUITools.Destroy(m_menuSkillComponentList[i].gameObject);
				m_menuSkillComponentList[i] = null;
			}
		}

		// A null element hides the whole panel at the else branch, and the labels keep their
		// previous text.
		if (element != null)
		{
			// パネル
			if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT)
			{
				m_itemLabelGroup.SetActive(true);
			}
			else if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE)
			{
				// アクセサリはステータスの列を変える
				m_accLabelGroup.SetActive(true);
				m_lblAccStrValue.text = "" + element.strArmor;
				m_lblAccDexValue.text = "" + element.dexArmor;
				m_lblAccIntValue.text = "" + element.intArmor;
				m_lblAccVitValue.text = "" + element.vitArmor;
				m_lblAccAgiValue.text = "" + element.agiArmor;
				
			}
			else
			{
				// Weapons, armour and attachments take this branch; the button group turned on
				// here is turned off again below for anything that is not a weapon.
				m_equipBtnGroup.SetActive(true);
				m_equipLabelGroup.SetActive(true);

				// 武器の時だけスキル1~4個付け足す
				if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
				{
					m_skillRoot.SetActive(true);
					// Always four slots. Example: with skillFrameCount 2, slots 0 and 1 get a
					// skill icon or an empty one plus a callback, and slots 2 and 3 get an empty
					// icon marked unavailable with no callback.
					int itemCount = 4;
					for (int i = 0; i < itemCount; ++i)
					{
						// Copy of the loop variable captured by the lambda below, so each slot's
						// callback receives its own index instead of the loop's final value of 4.
						int index = i;
						// Removes any action left on the slot object by a previous Initialize.
						UIUtilities.UIUtility.ClearButtonAction(m_skillObjectList[index]);
						MenuSkillComponent skill = null;
					
						if (i < element.skillFrameCount)
						{
							// スキルは買っている
							m_skillObjectList[i].SetActive(true);
							// A skillId of 0 or less means the frame is owned but holds no skill.
							if (element.skillInfoArray[i].skillId > 0)
							{
								skill = MenuSkillComponent.GenerateByActionSkillId(element.skillInfoArray[i].skillId);
								if(skill != null)
								{
									skill.ToggleUsed(element.skillInfoArray[i].skillIdUse);
								}
							}
							else
							{
								skill = MenuSkillComponent.GenerateEmpty();
							}
							// Generation by id can return null; falling back to an empty icon
							// keeps SetCallback and SetParent below from running on null.
							if (skill == null)
							{
								skill = MenuSkillComponent.GenerateEmpty();
							}

							// コールバックはindexが格納される
							skill.SetCallback(() => { _CallbackRelottery(index); });

						}
						else
						{
							// スキルは買ってない
							skill = MenuSkillComponent.GenerateEmpty();
							// Locked slots get no callback, so tapping them does not reach
							// _CallbackRelottery.
							skill.ToggleAvailable(false);
						}

						skill.SetParent(m_skillObjectList[i]);
						skill.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

						m_menuSkillComponentList[i] = skill;
					}

					// The upgrade button gets its click action only here, for weapons.
					UIUtilities.UIUtility.SetButtonAction(m_equipUpgradeBtn, _OnClickPowerup);
				}
				else
				{
					// 装備品じゃなければスキルは表示しない
					m_equipBtnGroup.SetActive(false);
				}
			}

			// Runs for every category, so the button state follows IsUpgrade even when its group
			// is hidden.
			IsEnableEquipUpgradeBtn();

			// 説明文
			m_itemText.text = element.description;

			// パラメータ
			m_lblPhyAtkValue.text = element.phyAtk.ToString();
			m_lblPhyDefValue.text = element.phyDef.ToString();
			m_lblMagAtkValue.text = element.magAtk.ToString();
			m_lblMagDefValue.text = element.magDef.ToString();
			m_lblCriValue.text = element.critical.ToString();
			m_lblAvoidValue.text = element.avoid.ToString();
			m_lblDexValue.text = element.dex.ToString();
			m_lblHpValue.text = element.hp.ToString();
			m_lblCount.text = MahotobiUtility.FormatInventoryCount(element.count);

			// The previous icon is destroyed before a new one is generated for this element.
			if (m_itemComponent != null)
			{
				// アイコンを削除
				NGUITools.Destroy(m_itemComponent.gameObject);
			}
			m_itemComponent = null;

			ParameterManager paramMan = GameManager.GetInstance().GetParamManager();
			switch (element.category)
			{
				case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT:
					m_itemComponent = MenuItemComponent.GenerateByItemId(element.itemId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					m_equipName.text = element.name;
					break;

				case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
					// Finds the owned weapon by userWeaponId in the parent's last response; the
					// name and quality come from this instance, while the icon comes from the
					// master weaponId.
					UserWeaponParam weapon = m_parent.response.userWeaponList.Find(x => x.id == element.userWeaponId);
					m_equipName.text = MahotobiUtility.GetFormatWeaponName(weapon, -1);
					_SetLabelColor(m_equipName, element.rarity);

					m_itemComponent = MenuItemComponent.GenerateByWeaponId(element.weaponId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);

					m_lblQuality.text = paramMan.GetMessage(MenuItemUtility.GetQualityText(weapon.correction_value));
					m_lblQuality.color = MenuItemUtility.GetQualityColor(weapon.correction_value);

					break;

				case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
					UserArmorParam armor = m_parent.response.userArmorList.Find(x => x.id == element.userArmorId);
					m_equipName.text = MahotobiUtility.GetFormatArmorName(armor, -1);
					_SetLabelColor(m_equipName, element.rarity);

					m_itemComponent = MenuItemComponent.GenerateByArmorId(element.armorId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);

					m_lblQuality.text = paramMan.GetMessage(MenuItemUtility.GetQualityText(armor.correction_value));
					m_lblQuality.color = MenuItemUtility.GetQualityColor(armor.correction_value);

					break;
				// Accessories and attachments are both looked up in the armour list. The quality
				// is written to both the accessory and the equipment labels, because accessories
				// show the accessory group and attachments show the equipment group.
				case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
				case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:

					UserArmorParam acce = m_parent.response.userArmorList.Find(x => x.id == element.userArmorId);
					m_equipName.text = MahotobiUtility.GetFormatAcceName(acce, -1);
					_SetLabelColor(m_equipName, element.rarity);

					m_itemComponent = MenuItemComponent.GenerateByArmorId(element.armorId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);

					m_lblAccQuality.text = paramMan.GetMessage(MenuItemUtility.GetQualityText(acce.correction_value));
					m_lblAccQuality.color = MenuItemUtility.GetQualityColor(acce.correction_value);
					m_lblQuality.text = paramMan.GetMessage(MenuItemUtility.GetQualityText(acce.correction_value));
					m_lblQuality.color = MenuItemUtility.GetQualityColor(acce.correction_value);
					break;
			}

			// アイコン
			if (m_itemComponent != null)
			{
				m_itemComponent.SetParent(m_iconPanel);

				// Centres the icon in the panel after it is reparented.
				m_itemComponent.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			m_equipRoot.SetActive(false);
		}
	}

	/** <summary> 値の設定 </summary> */
	private void _SetValue(string name, int value)
	{
		// Finds a descendant by name, then its child named "Value", and writes the number to that
		// child's UILabel if it has one.
		GameObject paramRoot = ComponentExtensions.FindDeep(this, name, true);

		GameObject valueObj = ComponentExtensions.FindDeep(paramRoot.transform, "Value", true);
		UILabel valueText = valueObj.GetComponent<UILabel>();
		if (valueText != null)
		{
			valueText.text = value.ToString();
		}
	}

	/** <summary> 能力上昇 </summary> */
	void _OnClickPowerup()
	{
		//すでに武器強化処理中ならボタン押しても反応しない
		if (!m_upUpgradeBtnFlag)
			return;

		// This sound plays on every accepted click; the second sound and the window follow only
		// when IsUpgrade is true.
		SoundManager.GetInstance().GenerateSE(221);
		if (IsUpgrade())
		{
			SoundManager sm = GameManager.GetInstance().GetSoundManager();
			sm.GenerateSE(222);

			BelongingsUpgradeWindow window = BelongingsUpgradeWindow.Show();
			window.Initialize(m_parent, m_element);
		
			// When the upgrade window closes, the parent recomputes whether selling is enabled.
			window.onClose = delegate()
			{
				m_parent.UpdateSellEnabled();
			};
			window.transform.localScale *= 540;
		}
	}

	/** <summary> アップグレードが可能か </summary> */
	public bool IsUpgrade()
	{
		// Only weapons can pass every check. The next level (strengthening + 1) must exist in the
		// strengthening table for the group, the master weapon must exist, and the current level
		// must be below max_strengthening. Example: with max 5 and level 4, level 5 is looked up
		// and 5 <= 4 fails, so it returns true. Armour, accessories and attachments return false,
		// a null element returns false, and any other category falls through to true.
		ParameterManager paramMan = GameManager.GetInstance().GetParamManager();

		if (m_element == null)
		{
			return false;
		}
		if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			// A missing next level logs an error and blocks the upgrade.
			WeaponStrengtheningParam weaponStrengtheningParam = paramMan.SearchWeaponStrengtheningParam(m_element.strengtheningGroupId, (m_element.strengthening + 1));
			if (weaponStrengtheningParam == null)
			{
				DebugLog.LogError(String.Format("weaponId=[{0}], strengthening=[{1}]はweapon_strengtheningに定義されてません。", m_element.weaponId, (m_element.strengthening + 1)));
				return false;
			}

			WeaponParam weaponParam = paramMan.GetWeaponParam(m_element.weaponId);
			if (weaponParam == null)
			{
				DebugLog.LogError("不正なデータです。[weapon_id]=" + m_element.weaponId);
				return false;
			}

			if (weaponParam.max_strengthening <= m_element.strengthening)
			{
				return false;
			}
		}
		else if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR)
		{
			return false;
		}
		else if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE ||
			m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH)
		{
			return false;
		}

		return true;
	}

	/** <summary> ラベルの色のセット </summary> */
	void _SetLabelColor(UILabel label, int rarity)
	{
		// Rarity 0 to 3 each map to a fixed name colour; any other value gives white.
		switch (rarity)
		{
			case 0:
				label.color = new Color(1f, 0.8f, 0f);
				break;
			case 1:
				label.color = new Color(0f, 1f, 0.5f);
				break;
			case 2:
				label.color = new Color(0f, 0.75f, 1f);
				break;
			case 3:
				label.color = new Color(1f, 0.5f, 0.5f);
				break;
			default:
				label.color = Color.white;
				break;
		}
	}

	/** <summary> スキルフレーム数をウィンドウで変更する </summary> */
	void _OnClickSkillFrameChange()
	{
		// Opens the skill frame change window; when it closes, the sell state and the upgrade
		// button are refreshed, because the element may have changed.
		SoundManager sm = GameManager.GetInstance().GetSoundManager();
		sm.GenerateSE(222);

		BelongingsSkillFrameChangeWindow window = BelongingsSkillFrameChangeWindow.Show();
		window.Initialize(m_parent, m_element);

		window.onClose = delegate ()
		{
			m_parent.UpdateSellEnabled();
			IsEnableEquipUpgradeBtn();
		};
		window.transform.localScale *= 540;
	}

	/** <summary> 再抽選ボタンCallback </summary> */
	void _CallbackRelottery(int skillIndex)
	{
		// Opens the skill window for the tapped slot only when the current scene is a
		// MainMenuScene; otherwise the tap does nothing.
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		MainMenuScene scene = sceneManager.GetScene() as MainMenuScene;
		if (scene != null)
		{
			BelongingsSkillDetailWindow window = BelongingsSkillDetailWindow.Show();

			window.Initialize(m_parent, m_element, skillIndex);

			window.onClose = delegate ()
			{
				m_parent.UpdateSellEnabled();
				IsEnableEquipUpgradeBtn();
			};
		}
	}

	/** <summary> 補正値ボタンValid </summary> */
	public void IsEnableEquipUpgradeBtn()
	{
		// Call this after anything that can change the element's strengthening, so that the button
		// matches IsUpgrade.
		UIUtilities.UIUtility.SetButtonEnabled(m_equipUpgradeBtn, IsUpgrade());
	}

	/** <summary> 補正値ボタンを押した時 </summary> */
	void OnClickCorrectionValueChange()
	{
		SoundManager.GetInstance().GenerateSE(221);
		GUIManager guiMan = GameManager.GetInstance().GetGUIManager();
		ParameterManager paramMan = GameManager.GetInstance().GetParamManager();
		// The same item id is used for the master record, which supplies the name, and for the
		// user's held count.
		ItemParam itemParam = paramMan.GetItemParam(10060);
		UserItemParam userItem = m_parent.SearchUserItemParam(10060);
		string strItem = itemParam.name;
		int changeCount = 1;
		// With no stock an alert is shown; otherwise a confirm window shows the item name, one
		// item per change and the held count, and its answer is passed to
		// _RequestCorrectionValueChange.
		if (userItem == null || userItem.count <= 0)
		{
			// 補正アイテムを持っていない場合はメッセージで表示
			object[] args = { itemParam.name };
			guiMan.GenerateAlertWindow("IDC_TEXT_0000218", "IDC_TEXT_0000010", args);
		}
		else
		{
			int itemHoldingNum = userItem.count;
			object[] args = { strItem, changeCount, itemHoldingNum };
			guiMan.GenerateConfirmWindow("IDC_TEXT_0000217", _RequestCorrectionValueChange, args);
		}
	}

	/** <summary> 補正値リクエスト再抽選要求応答 </summary> */
	void _RequestCorrectionValueChange(bool isPositive)
	{
		// If the user declines, no request is sent.
		if (!isPositive)
		{
			return;
		}
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData sysData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm postData = new WWWForm();
		postData.AddField("session_id", sysData.GetSessionId());
		postData.AddField("master_version", sysData.GetMasterVersion());

		// Category 1 for weapons and 2 for everything else; the id is the owned instance id,
		// whereas _RequestGetSkillList sends master ids.
		int category = (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON) ? 1 : 2;
		postData.AddField("category", category);

		int id = (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON) ? m_element.userWeaponId : m_element.userArmorId;
		postData.AddField("id", id);

		network.RequestConnection("api/user_equipment/change_correction_value", postData, _CorrectionValueChangeCallback, null);
	}

	/** <summary> 補正値再抽選応答 </summary> */
	void _CorrectionValueChangeCallback(string json)
	{
		// 武器リストを更新（親に任せる）
		m_parent.ReloadByJson(json);

		// Built after the parent has reloaded from the response, so the weapon and armour lookups
		// below see the new correction value.
		AlchemyResultInfo resultInfo = new AlchemyResultInfo();
		// Only the side that matches the category is filled in.
		resultInfo.recipe = new RecipeParam();
		// recipe_type 2 with the weapon id, or 3 with the armour id, the same pairs
		// _GetSkillListCallback uses.
		if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			resultInfo.userWeapon = m_parent.GetUserWeaponParam(m_element.userWeaponId);
			resultInfo.recipe.recipe_type = 2;
			resultInfo.recipe.result_id = m_element.weaponId;
		}
		else
		{
			resultInfo.userArmor = m_parent.response.userArmorList.Find(x => x.id == m_element.userArmorId);
			resultInfo.recipe.recipe_type = 3;
			resultInfo.recipe.result_id = m_element.armorId;
		}

		// Plays the alchemy effect only, with no skill effect and no selection. Its callback opens
		// the result window and then reloads the parent with no JSON.
		AlchemyEffectComponent.Show(new AlchemyEffectInfo{
			resultInfo=resultInfo,
			alchemyEffect=true,
			skillEffect=false,
			startSelect=false,
			userItemParamList=null,
			callback=(o,b)=>{
			// 錬金結果ウィンドウ
			AlchemyResultWindow wnd = AlchemyResultWindow.Show(resultInfo, true);
			// Closing the result window re-enables the power-up button handler.
			wnd.onClose = () =>
			{
				m_upUpgradeBtnFlag = true;
			};

			// 情報更新と詳細再構築
			m_parent.Reload(null);}});

		//錬金開始前にボタンの反応を無効化する
		m_upUpgradeBtnFlag = false;

	}

	//再抽選ボタンにコールバックとして登録するメソッド
	void _OnClickRelottery()
	{
		// Plays the click sound and then requests the candidate skill list directly, with no
		// confirmation step.
		SoundManager.GetInstance().GenerateSE(221);
		_RequestGetSkillList();
	}

	/** <summary> 再抽選リクエスト再抽選要求応答 </summary> */
	void _RequestGetSkillList()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData sysData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm postData = new WWWForm();
		postData.AddField("session_id", sysData.GetSessionId());
		postData.AddField("master_version", sysData.GetMasterVersion());

		int category = (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON) ? 1 : 2;
		postData.AddField("category", category);

		// Sends the master weaponId or armorId, not the owned instance id as the correction
		// request does.
		int id = (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON) ? m_element.weaponId : m_element.armorId;
		postData.AddField("id", id);

		network.RequestConnection("api/user_equipment/get_skill_list", postData, _GetSkillListCallback, null);
	}

	/** <summary> 再抽選スキルリスト要求応答 </summary> */
	public virtual void _GetSkillListCallback(string json)
	{
		// The response is expected to be a JSON object; only its target_skill_id_list is read.
		Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		// 錬金結果の受け渡し情報を作る
		AlchemyResultInfo resultInfo = new AlchemyResultInfo();
		// Categories other than weapon or armour log an error and return before any effect is
		// shown, and the button gate is left unchanged.
		int recipe_type = 1;
		int result_id = 0;
		if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			result_id = m_element.weaponId;
			recipe_type = 2;
		}
		else if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR)
		{
			result_id = m_element.armorId;
			recipe_type = 3;
		}
		else
		{
			DebugLog.LogError("武器・防具以外を再抽選しようとしました。");
			return;
		}

		resultInfo.recipe = new RecipeParam();
		resultInfo.recipe.recipe_type = recipe_type;
		resultInfo.recipe.result_id = result_id;

		List<int> skillIdList = new List<int>();
		// A missing key or a value that is not a list leaves skillIdList empty; each entry is
		// converted through its string form with int.Parse.
		if (dic.ContainsKey("target_skill_id_list"))
		{
			object target_skill_id_list = dic["target_skill_id_list"];
			List<object> target_skill_id_list_list = target_skill_id_list as List<object>;
			if (target_skill_id_list_list != null)
			{
				foreach (object target_skill_id in target_skill_id_list_list)
				{
					skillIdList.Add(int.Parse(target_skill_id.ToString()));
				}
			}
		}
		resultInfo.skillIdList = skillIdList;

		AlchemyEffectInfo info = new AlchemyEffectInfo();

		if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			resultInfo.userWeapon = m_parent.response.userWeaponList.Find(x => x.id == m_element.userWeaponId);
		}

		if (m_element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR)
		{
			resultInfo.userArmor = m_parent.response.userArmorList.Find(x => x.id == m_element.userArmorId);
		}

		info.resultInfo = resultInfo;
		// Unlike the correction path, this one shows the skill effect, starts in selection mode
		// and passes the user's items.
		info.alchemyEffect = false;
		info.skillEffect = true;
		info.startSelect = true;
		info.userItemParamList = m_parent.response.userItemList;
		// If the selection is confirmed, a result window opens and closing it re-enables the gate;
		// if cancelled, the gate is re-enabled at once. In both cases the common sub-windows of a
		// MainMenuScene are shown again and the parent reloads from the effect's JSON.
		info.callback = (o, b) =>
		{
			if (b)
			{
				// 錬金結果ウィンドウ
				AlchemyResultWindow wnd = AlchemyResultWindow.Show(resultInfo, false);
				wnd.onClose = () =>
				{
					m_upUpgradeBtnFlag = true;
				};
			}
			else
			{
				//やめるにしても有効に戻す
				m_upUpgradeBtnFlag = true;
			}
			SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
			MainMenuScene scene = sceneManager.GetScene() as MainMenuScene;
			if (scene != null)
			{
				scene.SetVisibleSubWindowCommons(true);
			}
			m_parent.Reload(o.jsonData);
		};

		AlchemyEffectComponent.Show(info);

		//錬成開始前にボタンの反応を無効化する
		m_upUpgradeBtnFlag = false;
	}
}
