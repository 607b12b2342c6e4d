/*
 * Shows the portrait panel for the currently active character: icon, weapon-type icon, level,
 * rarity stars, name, player-number sprite and a coloured frame and background. Awake hides the
 * panel by setting its alpha to 0. The first SetCharacterCtrl call makes it visible again, and
 * m_isHideSelf records which state it is in. Each SetCharacterCtrl call first clears the previous
 * character through Reset. It then fills either the enemy branch or the hero branch, depending on
 * whether the character has enemy parameters. SetupFrame finally picks the frame and background
 * sprites from the player type.
 */
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

public class DungeonActiveCharaView : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_lblLevel;

	[SerializeField]
	private GameObject m_lblPlayerNo;

	[SerializeField]
	private UISprite m_sprtCharaIcon;

	[SerializeField]
	private UISprite m_sprtWeaponTypeIcon;

	[SerializeField]
	private UIGrid m_gridRarity;

	[SerializeField]
	private UILabel m_charaName;
	
	[SerializeField]
	private UISprite m_sprtFrame;
	
	[SerializeField]
	private UISprite m_sprtBackground;

	[SerializeField]
	private UISprite m_sprtPlayerNo;

	/// <summary>
	/// Set to true by HideSelf and back to false by ShowSelf, so SetCharacterCtrl restores the
	/// alpha only when the panel is actually hidden.
	/// </summary>
	private bool m_isHideSelf = false;

	#region Method

	public override void Awake()
	{
		base.Awake();		// カスタムMonoBehaviour機能を呼び出す場合にはこの記述が必要です
		// Clears the level label so no placeholder text shows while the panel waits for its first
		// character.
		this.m_lblLevel.SetLabelInChildren(null);
		this.HideSelf();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Both the character and the enemy icon atlases are released here, because the icon sprite
		// may have used either one.
		MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR.GetVariable());
		MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ENEMY.GetVariable());
		ResourceManager.GetInstance().UnLoad ();
	}
	
	/// <summary>
	/// Releases the icon atlases and unused assets only when the icon sprite already has an atlas,
	/// that is, after an earlier character was shown. It then blanks the labels and sprites and
	/// hides the rarity grid, which the hero branch switches back on.
	/// </summary>
	private void Reset()
	{
		if(m_sprtCharaIcon.atlas != null) 
		{
			MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR.GetVariable());
			MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ENEMY.GetVariable());
			ResourceManager.GetInstance().UnLoad();
			Resources.UnloadUnusedAssets();
		}
		
		m_lblPlayerNo.SetLabelInChildren(null);
		m_lblLevel.SetLabelInChildren(null);
		m_sprtCharaIcon.spriteName = null;
		m_sprtWeaponTypeIcon.spriteName = null;
		m_gridRarity.gameObject.SetActive(false);
	}

	/// <summary>
	/// キャラクタ情報を設定
	/// </summary>
	public void SetCharacterCtrl(CharacterCtrl chara)
	{
		//味方が操作対象に設定された場合
		if(this.m_isHideSelf == true)
		{
			this.ShowSelf();
		}

		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		EnemyParam enemyParam = chara.GetEnemyParam();
		HeroCtrl heroCtrl = chara as HeroCtrl;

		// A character counts as an enemy exactly when GetEnemyParam returns non-null; every other
		// character takes the hero branch.
		bool is_enemy = (enemyParam != null);

		// Reset runs before any new icon is set up, so the previous character's atlas is released
		// before the new one is requested.
		this.Reset();

		if(is_enemy == true)
		{
			MahotobiUtility.SetupEnemyIcon(m_sprtCharaIcon, enemyParam.icon_id);
			m_sprtWeaponTypeIcon.gameObject.SetActive(false);
			// Enemies have no level, so the level message is formatted with "--" in place of a
			// number.
			string str_level = paramMgr.GetMessage("IDC_TEXT_0001948", new object[] { "--" });

			m_lblLevel.SetLabelInChildren(str_level);
			List<Transform> childList = m_gridRarity.GetChildList();
			// Each star under the grid is hidden individually, even though Reset has already
			// deactivated the grid itself.
			for(int i = 0; i < childList.Count; i++)
			{
				childList[i].gameObject.SetActive(false);
			}
			m_charaName.text = enemyParam.name;

			MahotobiUtility.SetupPlayerNoSprite(m_sprtPlayerNo, chara.GetPlayerType());
		}
		else
		{
			HeroParam param      = paramMgr.GetHeroParam(chara.GetHeroId());
			HeroParam baseHeroParam = paramMgr.GetHeroParam(chara.GetHeroId());
			MahotobiUtility.SetupHeroIcon(m_sprtCharaIcon, baseHeroParam.hero_icon_id);
			
			m_sprtWeaponTypeIcon.gameObject.SetActive(true);
			MahotobiUtility.SetupWeaponTypeIcon(m_sprtWeaponTypeIcon, (WEAPON_TYPE)baseHeroParam.weapon_type);
			MahotobiUtility.SetupPlayerNoSprite(m_sprtPlayerNo, chara.GetPlayerType());
			// The hero's level comes from heroCtrl, the `as HeroCtrl` cast of the same character.
			string str_level = paramMgr.GetMessage("IDC_TEXT_0001948", new object[] { heroCtrl.GetLevel() });
			
			m_lblLevel.SetLabelInChildren(str_level);
			m_gridRarity.gameObject.SetActive(true);
			List<Transform> childList = m_gridRarity.GetChildList();
			// Shows the first `rarity` stars. Example: with rarity 3 and five children, children
			// 0–2 become active and children 3–4 inactive.
			for(int i = 0; i < childList.Count; i++)
			{
				childList[i].gameObject.SetActive(i < baseHeroParam.rarity);
			}
			m_charaName.text = param.name;
			
			DungeonScene scene = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
			// The player-number label is filled only outside a DungeonScene; inside one it stays
			// empty from Reset.
			if(scene == null)
			{
				string str_player_type = paramMgr.GetMessage("IDC_TEXT_0002007", new object[] { (int)chara.GetPlayerType() });
				m_lblPlayerNo.SetLabelInChildren(str_player_type);
			}
		}
		SetupFrame (chara);
	}

	private void HideSelf()
	{
		// Hides the panel by making its children fully transparent rather than deactivating the
		// GameObject.
		this.gameObject.SetAlphaInChildren(0f);
		this.m_isHideSelf = true;
	}

	private void ShowSelf()
	{
		this.gameObject.SetAlphaInChildren(1f);
		this.m_isHideSelf = false;
	}

	private void SetupFrame( CharacterCtrl chara )
	{
		ParameterManager paramMgr       = ParameterManager.GetInstance();
		CharacterDefine.PLAYER_TYPE playerType = chara.GetPlayerType();
		
		GameBattleData battleData = GameDataManager.GetInstance().GetBattleData();
		// The battle type only changes how PLAYER_1 is drawn; every other player type uses fixed
		// colours.
		bool isDungeon = battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON;
		
		switch(playerType)
		{
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY:
			this.m_sprtFrame.spriteName      = "icon_ch_red";
			this.m_sprtBackground.spriteName = "icon_ch_base_red";
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			// In a dungeon, PLAYER_1 gets the plain frame and a background chosen by weapon type.
			// Outside a dungeon, it uses the same red pair as enemies.
			this.m_sprtFrame.spriteName      = (isDungeon ? "icon_ch" : "icon_ch_red");
			if(isDungeon)
			{
				HeroParam baseHeroParam = paramMgr.GetHeroParam(chara.GetHeroId());
				if(baseHeroParam != null)
				{
					switch((WEAPON_TYPE)baseHeroParam.weapon_type)
					{
					case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
						this.m_sprtBackground.spriteName = "icon_ch_base_hammer";
						break;
					case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
						this.m_sprtBackground.spriteName = "icon_ch_base_scythe";
						break;
					case WEAPON_TYPE.WEAPON_TYPE_SWORD:
						this.m_sprtBackground.spriteName = "icon_ch_base_sword";
						break;
					case WEAPON_TYPE.WEAPON_TYPE_WAND:
						this.m_sprtBackground.spriteName = "icon_ch_base_wand";
						break;
					case WEAPON_TYPE.WEAPON_TYPE_LANCE:
						this.m_sprtBackground.spriteName = "icon_ch_base_spear";
						break;
					// An unlisted weapon type leaves the background sprite name as it was before
					// this call.
					default:
						break;
					}
				}
				else
				{
					// With no hero parameters found, the background uses the red frame sprite
					// name.
					this.m_sprtBackground.spriteName = "icon_ch_red";
				}
			}
			else
			{
				this.m_sprtBackground.spriteName = "icon_ch_base_red";
			}
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			this.m_sprtFrame.spriteName      = "icon_ch_yellow";
			this.m_sprtBackground.spriteName = "icon_ch_base_yellow";
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			this.m_sprtFrame.spriteName      = "icon_ch_green";
			this.m_sprtBackground.spriteName = "icon_ch_base_green";
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			this.m_sprtFrame.spriteName      = "icon_ch_blue";
			this.m_sprtBackground.spriteName = "icon_ch_base_blue";
			break;
		// Unlisted player types leave both the frame and the background unchanged.
		default:
			break;
		}
	}

	#endregion
}
