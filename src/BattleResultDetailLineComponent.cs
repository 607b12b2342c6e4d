/*
 * Fills one row of a battle result detail list for one player. Initialize stores the parent and
 * player type, looks up that player's hero and two buddy heroes through the character manager, and
 * then sets the player sprite, the user name and the face icons. The number widgets are set up at
 * the end of Initialize, so SetNum and SetNumVisible rely on it having run first. GetPlayerType
 * and GetParent return the values Initialize stored.
 */
using UnityEngine;

/// <summary>
/// 大連決戦(バトル詳細データ・行)コンポーネント.
/// </summary>
public class BattleResultDetailLineComponent : MonoBehaviour
{
	/// <summary>
	/// プレイヤー.
	/// </summary>
	[SerializeField]
	private UISprite m_player = null;

	/// <summary>
	/// プレイヤー名.
	/// </summary>
	[SerializeField]
	private UILabel m_playerName = null;

	/// <summary>
	/// アイコン(プレイヤー).
	/// </summary>
	[SerializeField]
	private UITexture m_iconPlayer = null;

	/// <summary>
	/// アイコン(男マリ).
	/// </summary>
	[SerializeField]
	private UITexture m_iconBuddy1 = null;

	/// <summary>
	/// アイコン(女マリ).
	/// </summary>
	[SerializeField]
	private UITexture m_iconBuddy2 = null;

    [SerializeField]
    private ResultNumberObjUtility[] m_numList;

	// 親.
	private BattleResultDetail1Component	m_parent	= null;
	private CharacterDefine.PLAYER_TYPE		m_playerType;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(BattleResultDetail1Component parent, CharacterDefine.PLAYER_TYPE playerType, bool isTop)
	{
		m_parent = parent;
		m_playerType = playerType;

        CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager();
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        // Heroes are fetched by player type and hero slot; only the two buddy results are checked
        // for null below.
        HeroCtrl heroCtrl = charMgr.GetDeadOrAliveHero(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        HeroCtrl buddyCtrl1 = charMgr.GetDeadOrAliveHero(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
        HeroCtrl buddyCtrl2 = charMgr.GetDeadOrAliveHero(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2);
        battleData.GetBattlePoint(playerType);

        if (m_player != null)
        {
            // The sprite name is the player type's integer value followed by "p"; a type whose
            // value is 2 gives "2p".
            m_player.spriteName = "" + (int)playerType + "p";
        }
        if (m_playerName != null)
        {
            m_playerName.text = battleData.GetUserName(playerType);
        }
        if (m_iconPlayer != null)
        {
            // The resource path is "FaceIcon/hero" plus the hero id, so id 12 loads
            // "FaceIcon/hero12"; the `as Texture` cast yields null if the asset is missing or is
            // not a texture, which leaves the icon empty.
            Texture mainTexture = Resources.Load("FaceIcon/hero" + heroCtrl.GetHeroParam().id) as Texture;
            m_iconPlayer.mainTexture = mainTexture;
        }
        if (m_iconBuddy1 != null && buddyCtrl1 != null)
        {
            Texture mainTexture = Resources.Load("FaceIcon/hero" + buddyCtrl1.GetHeroParam().id) as Texture;
            m_iconBuddy1.mainTexture = mainTexture; 
        }
        else if (m_iconBuddy1 != null)
        {
            // A slot with no buddy hero has its texture cleared, so it shows nothing rather than a
            // texture assigned earlier.
            m_iconBuddy1.mainTexture = null;
        }

        if (m_iconBuddy2 != null && buddyCtrl2 != null)
        {
            Texture mainTexture = Resources.Load("FaceIcon/hero" + buddyCtrl2.GetHeroParam().id) as Texture;
            m_iconBuddy2.mainTexture = mainTexture; 
        }
        else if (m_iconBuddy2 != null)
        {
            m_iconBuddy2.mainTexture = null;
        }

        // 数値の初期化
        if (m_numList != null)
        {
            foreach (ResultNumberObjUtility num in m_numList)
            {
                // Every number widget gets the same setup; only isTop comes from the caller.
                num.Initialize(isTop, 4, 50.0f, ResultNumberObjUtility.ALIGNMENT.RIGHT);
            }
        }
    }

    /// <summary>
    ///  数値の設定
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="num">数値</param>
    public void SetNum(int index, int num)
    {
        if (m_numList != null)
        {
            // index must be a valid position in m_numList, otherwise the array access throws.
            m_numList[index].SetNumber(num);
        }
    }

    /// <summary>
    ///  プレイヤータイプの取得
    /// </summary>
    /// <returns>プレイヤータイプ</returns>
    public CharacterDefine.PLAYER_TYPE GetPlayerType()
    {
        return m_playerType;
    }

    /// <summary>
    ///  表示する数値の指定
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="isVisible">表示：true 非表示：false</param>
    public void SetNumVisible(int index, bool isVisible)
    {
        if (m_numList != null)
        {
            // Visibility is switched on the widget's whole GameObject, not on a single sprite.
            m_numList[index].transform.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// リストを見る.
    /// </summary>
    public void ViewDetail()
    {
    }

	/// <summary>
	/// 親を返す.
	/// </summary>
	public BattleResultDetail1Component GetParent()
	{
		return m_parent;
	}
}
