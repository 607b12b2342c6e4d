/*
 * One row of the post list. CreateInstance resolves a user post to its master PostParam,
 * instantiates the row prefab and fills it through _Initialize, which sets the dates, the title
 * and the attachment's icon, name and count. Hero, weapon, armor, item, recipe and hero picture
 * attachments are looked up in the matching list of the attach info passed in, while money and
 * magic stone read their count from the user post itself. A receive click plays a sound and
 * forwards this row to onClickReceive once per initialization.
 */
using System;
using UnityEngine;
using UIUtilities;

public class PostListItemCompornent : BaseMonoBehaviour
{
	[SerializeField] UILabel			m_lblExpirationDate;    
	[SerializeField] UILabel			m_lblAcquisitionDate;
	[SerializeField] UILabel			m_lblAttachItemCount;
	[SerializeField] UILabel			m_lblAttachItemName;
	[SerializeField] UILabel			m_lblTitle;
	[SerializeField] GameObject			m_Icon;
	[SerializeField] GameObject			m_BtnReceive;

	/// <summary>
	/// Receives this row when OnClickReceive fires.
	/// </summary>
	public Action<PostListItemCompornent> onClickReceive;

	/// <summary>
	/// Set by the first receive click and cleared at the end of _Initialize, so later clicks are
	/// ignored until the row is initialized again.
	/// </summary>
	private bool						m_isClick;

	private	PostMenuDefine.PostAttachInfo	m_attachInfo;

	public	PostParam			data{ get; set; }
	public	UserPostParam		userData{ get; set; }

    // =============================================
	public static PostListItemCompornent CreateInstance(UserPostParam itemData, PostMenuDefine.PostAttachInfo attachInfo)
	{
		// Each failed step (a null record, an unknown post_id or a failed prefab load) yields null
		// and no row.
		if (itemData == null)
        {
			return null;
		}

		PostParam param = GameManager.GetInstance().GetParamManager().GetPostParam(itemData.post_id);
		if (param == null)
        {
			return null;
		}

		GameObject go = ResourceUtility.InstantiatePrefab("Scene/Post/PostListItem");
		if (go == null)
        {
			return null;
		}

		PostListItemCompornent comp = go.SafeGetComponent<PostListItemCompornent>();

		// All three must be assigned before _Initialize, because it reads userData, data and
		// m_attachInfo.
		comp.userData = itemData;
		comp.data = param;
		comp.m_attachInfo = attachInfo;
		comp._Initialize();

		return comp;
	}

	public void _Initialize()
    {
		// Labels are cleared first so that any attachment text the switch below leaves unset stays
		// empty.
		this.m_lblTitle.text			= null;
		this.m_lblAttachItemName.text	= null;
		this.m_lblAttachItemCount.text	= null;
		this.m_lblAcquisitionDate.text	= null;
		this.m_lblExpirationDate.text	= null;
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		// 取得日のチェック
		string dateYMD					= DateUtility.Format ("yyyy/MM/dd", this.userData.recived_at);
		this.m_lblAcquisitionDate.text	= string.Format(parameterManager.GetMessage("IDC_TEXT_0000277"), dateYMD);
		// The acquisition label is hidden when the received date formats to an empty string.
		this.m_lblAcquisitionDate.gameObject.SetActive(!string.IsNullOrEmpty (dateYMD));

		// 受取期日のチェック
		this.m_lblExpirationDate.text	= string.Format(parameterManager.GetMessage("IDC_TEXT_0001346"), DateUtility.Format ("yyyy/MM/dd", this.userData.end_time));
		// The expiry label is shown only when expiry_type is false.
		this.m_lblExpirationDate.gameObject.SetActive (this.userData.expiry_type == false);

		// 受取ボタンの有効化状態の取得
		this.m_BtnReceive.SetButtonActionInChildren (new EventDelegate.Callback (OnClickReceive), true);
		this.m_BtnReceive.SetButtonEnabledInChildren(string.IsNullOrEmpty (dateYMD));

		// 受取個数の表示
		this.m_lblAttachItemCount.text	= $"×{1}";
		string message					= (data != null)? data.title: string.Empty; 
		// When post_embed is set, the title acts as a format string, so a title "Reward {0}" with
		// post_embed "A" shows "Reward A".
		this.m_lblTitle.text			= ((string.IsNullOrEmpty (this.userData.post_embed))? message: string.Format(message, this.userData.post_embed));

		// 表示アイテム情報取得
		ParameterManager paramMgr		= GameManager.GetInstance().GetParamManager();
		// Values not listed in the switch add no icon and leave the name empty.
		switch ((APPENDED_ITEM_TYPE)this.userData.appended_item_type)
        {
			// 添付なしの場合
			case APPENDED_ITEM_TYPE.NO_ATTACHMENT:
				break;

			case APPENDED_ITEM_TYPE.HERO:
                // An attachment record matches by user_post_id against this post's id when its
                // user_post_id is nonzero, and otherwise by post_admin_id. Find returns the first
                // match, and each list below uses the same rule.
                UserPostHeroParam hero = this.m_attachInfo.userPostHeroList.Find((UserPostHeroParam x) =>
                {
                    return (x.user_post_id != 0)? (x.user_post_id == this.userData.id): (x.post_admin_id == this.userData.post_admin_id);
                });
                // With no matching record, the error is logged and the row keeps an empty name and
                // the "×1" count.
                if (hero == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                HeroParam h_param = paramMgr.GetHeroParam (hero.hero_id);
				// An unknown master id is skipped without logging, leaving no icon.
				if (h_param != null)
				{
					MenuItemComponent item = MenuItemComponent.GenerateByHeroId (h_param.id, false);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= h_param.name;
				}
				break;

			case APPENDED_ITEM_TYPE.WEAPON:
                UserPostWeaponParam weapon = this.m_attachInfo.userPostWeaponList.Find((UserPostWeaponParam x) =>
                {
                    return (x.user_post_id != 0) ? (x.user_post_id == this.userData.id) : (x.post_admin_id == this.userData.post_admin_id);
                });
                if (weapon == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                WeaponParam w_param = paramMgr.GetWeaponParam (weapon.weapon_id);
				if (w_param != null)
				{
					MenuItemComponent item = MenuItemComponent.GenerateByWeaponId (w_param.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= w_param.name;
				}
				break;

			case APPENDED_ITEM_TYPE.ARMOR:
                UserPostArmorParam armor = this.m_attachInfo.userPostArmorList.Find((UserPostArmorParam x) =>
                {
                    return (x.user_post_id != 0) ? (x.user_post_id == this.userData.id) : (x.post_admin_id == this.userData.post_admin_id);
                });
                if (armor == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                ArmorParam a_param = paramMgr.GetArmorParam (armor.armor_id);
				if (a_param != null)
				{
					MenuItemComponent item = MenuItemComponent.GenerateByArmorId (a_param.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= a_param.name;
				}
				break;

			case APPENDED_ITEM_TYPE.ITEM:
                UserPostItemParam itm = this.m_attachInfo.userPostItemList.Find((UserPostItemParam x) =>
                {
                    return (x.user_post_id != 0) ? (x.user_post_id == this.userData.id) : (x.post_admin_id == this.userData.post_admin_id);
                });
                if (itm == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                ItemParam i_param = paramMgr.GetItemParam (itm.item_id);
				if (i_param != null)
				{
					MenuItemComponent item = MenuItemComponent.GenerateByItemId (i_param.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= i_param.name;
					// Only items carry their own count; hero, weapon, armor, recipe and hero
					// picture rows keep "×1".
					this.m_lblAttachItemCount.text	= $"×{itm.count}";
				}
				break;

			case APPENDED_ITEM_TYPE.MONEY:
				MenuItemComponent money = MenuItemComponent.GenerateGameMoney ();
				money.SetParent(m_Icon);
				// Money and magic stone need no attachment record. The amount comes from
				// userData.count and fills both the formatted name and the count label.
				this.m_lblAttachItemName.text	= string.Format(paramMgr.GetMessage("IDC_TEXT_0000078"), this.userData.count);
				this.m_lblAttachItemCount.text 	= $"×{this.userData.count}";
				break;

			case APPENDED_ITEM_TYPE.MAGIC_STONE:
				MenuItemComponent magic = MenuItemComponent.GenerateMagicStone ();
				magic.SetParent(m_Icon);
				this.m_lblAttachItemName.text	= string.Format(paramMgr.GetMessage("IDC_TEXT_0000439"), this.userData.count);
				this.m_lblAttachItemCount.text 	= $"×{this.userData.count}";
				break;

			case APPENDED_ITEM_TYPE.RECIPE:
                UserPostRecipeParam recipe = this.m_attachInfo.userPostRecipeList.Find((UserPostRecipeParam x) =>
                {
                    return (x.user_post_id != 0) ? (x.user_post_id == this.userData.id) : (x.post_admin_id == this.userData.post_admin_id);
                });
                if (recipe == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                RecipeParam r_param = paramMgr.GetRecipeParam (recipe.recipe_id);
				if (r_param != null)
				{
					MenuItemComponent item = MenuItemComponent.GenerateByRecipeParam (r_param);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= RecipeUtility.GetRecipeName (r_param);
				}
				break;

			case APPENDED_ITEM_TYPE.HERO_PICTURE:
                UserPostHeroPictureParam hp = this.m_attachInfo.userPostHeroPictureList.Find((UserPostHeroPictureParam x) =>
                {
                    return (x.user_post_id != 0) ? (x.user_post_id == this.userData.id) : (x.post_admin_id == this.userData.post_admin_id);
                });
                if (hp == null)
                {
                    DebugLog.LogError($"ID [{userData.id}] の添付データは存在しません。");
                    break;
                }

                HeroPictureParam hp_param = paramMgr.GetHeroPictureParam (hp.hero_picture_id);
				if (hp_param != null)
				{
					// A hero picture shows the icon of the hero it belongs to, found through
					// hero_id, together with the picture's own name.
					MenuItemComponent item = MenuItemComponent.GenerateByHeroId (hp_param.hero_id, false);
					item.SetParent(m_Icon);
					this.m_lblAttachItemName.text	= hp_param.name;
				}
				break;
		}
		this.m_isClick = false;
    }

    // =============================================
	private void _InitDisplay() {
	}
	
	public void OnClickReceive()
    {
		// The flag is set before the sound and the callback, so a second press during the callback
		// is ignored.
		if (this.m_isClick == false)
        {
			this.m_isClick = true;
			SoundManager soundMgr = GameManager.GetInstance ().GetSoundManager ();
			soundMgr.GenerateSE(259);

			ActionUtility.Call(this.onClickReceive, this);
		}
	}
}
