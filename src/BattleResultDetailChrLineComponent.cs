/*
 * Shows one hero's row in the points table: name, face icon and a set of number widgets, one per
 * column. Initialize stores the player and hero types, looks up the hero and sets every widget up
 * the same way. SetNum and SetNumVisible then pick a widget by the column index that
 * BattleResultDetail2Component passes in.
 */
using UnityEngine;

public class BattleResultDetailChrLineComponent : MonoBehaviour
{
    // キャラクター名用ラベル
    [SerializeField]
    private UILabel m_chrName = null;

    // キャラクターアイコン
    [SerializeField]
    private UITexture m_icon = null;

    // ポイントの数
    [SerializeField]
    private ResultNumberObjUtility[] m_numList = null;

    private CharacterDefine.PLAYER_TYPE m_playerType;
    private CharacterDefine.HERO_TYPE m_heroType;

    // Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update ()
    {
	}

    public void Initialize(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
    {
        m_playerType = playerType;
        m_heroType = heroType;

        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        // When no hero is returned, the name and icon are cleared so a reused row shows nothing
        // from an earlier setup.
        HeroCtrl chrCtrl = chrManager.GetDeadOrAliveHero(playerType, heroType);

        if (m_chrName != null && chrCtrl != null)
        {
            m_chrName.text = chrCtrl.GetHeroParam().name;
        }
        else if (m_chrName != null)
        {
            m_chrName.text = string.Empty;
        }

        if (m_icon != null && chrCtrl != null)
        {
            // The icon is loaded from the resource path built by appending the hero parameter id
            // to "FaceIcon/hero".
            Texture tex = Resources.Load("FaceIcon/hero" + chrCtrl.GetHeroParam().id) as Texture;
            m_icon.mainTexture = tex;
        }
        else if (m_icon != null)
        {
            m_icon.mainTexture = null;
        }

        if (m_numList != null)
        {
            foreach (var line in m_numList)
            {
                // Every widget gets the same settings (false, 4, 50f, right alignment) before any
                // number is set.
                line.Initialize(false, 4, 50f, ResultNumberObjUtility.ALIGNMENT.RIGHT);
            }
        }
    }

    /// <summary>
    /// index is the column 0 to 2 from _UpdatePoint and selects the m_numList entry directly.
    /// </summary>
    public void SetNum(int index, int num)
    {
        if (m_numList != null)
        {
            m_numList[index].SetNumber(num, null);
        }
    }

    public CharacterDefine.PLAYER_TYPE GetPlayerType()
    {
        return m_playerType;
    }

    public void SetNumVisible(int index, bool isVisible)
    {
        if (m_numList != null)
        {
            m_numList[index].transform.gameObject.SetActive(isVisible);
        }
    }

    public void ViewDetail()
    {
        // 呼ぶ処理を削除 (プロデューサークレームより)
    }

    public CharacterDefine.HERO_TYPE GetHeroType()
    {
        return m_heroType;
    }
}
