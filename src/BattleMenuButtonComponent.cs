/*
 * Sets up one battle-menu button from a dungeon and one of its stages. The dungeon type chooses
 * the background sprite, title gradient and crown, and the stage supplies the title and
 * description. A click forwards the stage id to BattleMenuComponent.Select unless multi battle is
 * still locked. SetCommingSoon turns the button into a placeholder instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UIUtilities;

/// <summary>
/// バトルメニューのボタン
/// </summary>
public class BattleMenuButtonComponent : MonoBehaviour
{
    /// <summary>
	/// ボタンのスプライト.
	/// </summary>
	[SerializeField]
	private UISprite m_sprite;
    
    /// <summary>
	/// タイトル.
	/// </summary>
	[SerializeField]
	private UILabel m_title;
    
    /// <summary>
	/// 説明文.
	/// </summary>
	[SerializeField]
	private UILabel m_text;

	/// <summary>
	/// 準備中ラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_commingSoon;
    
    /// <summary>
	/// 王冠
	/// </summary>
	[SerializeField]
	private UISprite m_crown;
    

    //------------------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parent">バトルメニューコンポーネント</param>
    /// <param name="dungeonParam">ダンジョンパラメータ</param>
    //------------------------------------------------------------------------------
    public void Initialize(BattleMenuComponent parent, DungeonParam dungeonParam, DungeonStageParam dungeonStageParam) {
        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
    
        // Any dungeon type not listed keeps the prefab's sprite, colours and crown. The beginner
        // type sets no crown sprite.
        switch ((DungeonSelectMenuDefines.DUNGEON_TYPE)dungeonParam.dungeon_type)
        {
            case DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_AUTO_BATTLE:
                m_sprite.spriteName = "btl_btn_top01";
                m_title.gradientTop = "#d4f471".ToColor();
                m_title.gradientBottom = "#66d71e".ToColor();
                m_crown.spriteName = RatingUtility.GetCrownSprite(userData.aiRating);
                break;
            case DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_BEGEINNER:
                m_sprite.spriteName = "btl_btn_top01";
                m_title.gradientTop = "#d4f471".ToColor();
                m_title.gradientBottom = "#66d71e".ToColor();
                break;
            case DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_BATTLE:
                m_sprite.spriteName = "btl_btn_top02";
                m_title.gradientTop = "#f6ee6e".ToColor();
                m_title.gradientBottom = "#e1c61e".ToColor();
                m_crown.spriteName = RatingUtility.GetCrownSprite(userData.rating);
                
                // ティアまだ？
                if(!userData.isUnlockedMultiBattle)
                {
                    // While multi battle is locked, every label and sprite under the button is
                    // tinted to 0.3 grey.
                    UIUtilities.UIUtility.SetLabelColorInChildren(gameObject, new Color(0.3f, 0.3f, 0.3f));
                    UIUtilities.UIUtility.SetSpriteColorInChildren(gameObject, new Color(0.3f, 0.3f, 0.3f));
                }
                break;
        }
        
        m_title.text = dungeonStageParam.name;
        m_text.text = dungeonStageParam.detail;
        
        // The lock is checked again from the captured userData when the button is clicked. A
        // locked battle button shows an alert and never calls Select.
        gameObject.SetButtonAction( () => {
            // ティアまだ？
            if (dungeonParam.dungeon_type == (int)DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_BATTLE && !userData.isUnlockedMultiBattle)
            {
                GUIManager.Get().GenerateAlertWindow("IDC_TEXT_0000302", "IDC_TEXT_0000010");
                return;
            }
            
            parent.Select(dungeonStageParam.id);
        });

		// Initialize always hides the coming-soon label, which SetCommingSoon turns back on.
		m_commingSoon.gameObject.SetActive(false);
    }

	//------------------------------------------------------------------------------
	/// <summary>
	/// 準備中表示に変更.
	/// </summary>
	//------------------------------------------------------------------------------
	public void SetCommingSoon() {
		m_sprite.spriteName = "btl_btn_top00";
		m_title.text = string.Empty;
		m_text.text = string.Empty;
		m_commingSoon.gameObject.SetActive( true );
		// Only the crown's sprite component is disabled; its GameObject stays active.
		m_crown.enabled = false;
	}
}
