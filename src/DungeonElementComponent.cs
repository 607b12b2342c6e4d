/*
 * Displays one dungeon entry in the selection list: a banner, a title, an optional number label
 * and a New or Clear badge. A click on its frame is forwarded to the parent menu's SelectDungeon
 * with this dungeon's id. The thumbnail atlas is assigned in Awake, and its release is requested
 * in OnDestroy, which also asks the resource manager to unload.
 */
using UnityEngine;

using UIUtilities;
using GameDefines;
using MenuDefine;

public class DungeonElementComponent : BaseMonoBehaviour 
{
#region SerializeFields

	[SerializeField] private UISprite m_texture;
	[SerializeField] private UILabel m_dungeonNumLabel;

#endregion // SerializeFields

#region variables

	DungeonSelectMenuComponent m_parent;
	DungeonParam	m_param;
	
#endregion // variables

	//-------------------------------------------------------------------------
	// onAwake.
	//-------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		// The atlas is set here, before Initialize assigns spriteName, so the banner name is
		// looked up in this atlas.
		m_texture.atlas = MahotobiUtility.GetIconAtlas(ATLAS_TYPE.ATLAS_TYPE_ICON_DUNGEON_THUM.GetVariable());
	}

	//-------------------------------------------------------------------------
	// デストラクタ.
	//-------------------------------------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();

		// Pairs with the atlas fetch in Awake.
		MahotobiUtility.RequestIconAtlasDestroy(ATLAS_TYPE.ATLAS_TYPE_ICON_DUNGEON_THUM.GetVariable());

		// リソースのアンロードをかけずに移動した場合があったので
		ResourceManager.GetInstance().UnLoad();
	}
#region public methods

	//-------------------------------------------------------------------------
	/// @brief	初期化
	//-------------------------------------------------------------------------
	public void Initialize(DungeonSelectMenuComponent parent, DungeonParam param, DungeonSelectMenuDefines.USER_STAGE_STATUS status)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		m_parent = parent;
		m_param = param;

		// Clear and New each show only their own badge; any other status shows neither.
		switch (status) {
			case (DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_CLEAR): {
				UIUtility.SetActive(this.gameObject, "New", false);
				UIUtility.SetActive(this.gameObject, "Clear", true);
				break;
			}

			case (DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NEW): {
				UIUtility.SetActive(this.gameObject, "New", true);
				UIUtility.SetActive(this.gameObject, "Clear", false);
				break;
			}

			default: {
				UIUtility.SetActive(this.gameObject, "New", false);
				UIUtility.SetActive(this.gameObject, "Clear", false);
				break;
			}
		}

		// The banner id is zero-padded to six digits, so banner_id 42 gives "background_000042".
		m_texture.spriteName = string.Format("background_{0:D6}", param.banner_id);
		UIUtility.SetLabel(this.gameObject, "Title", param.name);
		UIUtility.SetLabel(this.gameObject, "SubTitle", string.Empty);
		// Only dungeon_type 1 gets a number: the message text followed by dungeon_order, so order
		// 3 appends "3". Other types get an empty label.
		m_dungeonNumLabel.text = param.dungeon_type == 1 ? paramManager.GetMessage("IDC_TEXT_0000110") + param.dungeon_order : string.Empty;

		UIUtility.SetButtonAction(this.gameObject, "Frame", OnClick);
	}

	public void OnClick()
	{
		// Relies on Initialize having stored both the parent and the param.
		m_parent.SelectDungeon(m_param.id);
	}

	public DungeonParam GetParam()
	{
		return m_param;
	}
#endregion // public methods
}
