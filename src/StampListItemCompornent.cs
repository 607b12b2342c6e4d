/*
 * Displays one stamp slot. CreateInstance instantiates the prefab, stores a reward record and an
 * achieved flag, then _Initialize shows the stamp mark when achieved and, when a reward exists,
 * its item icon and a count label. Awake, which Unity runs when an active object is instantiated,
 * clears the mark, icon and label, so a slot without reward stays blank.
 */
using UnityEngine;
using UIUtilities;

public class StampListItemCompornent : BaseMonoBehaviour
{
    [SerializeField] private GameObject m_stamp;
    [SerializeField] private GameObject m_itemIcon;
    [SerializeField] private GameObject m_itemCount;

    private StampCountRewardParam m_stampCountReward;
    private bool		          m_isAchieved;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    public static StampListItemCompornent CreateInstance(
        StampCountRewardParam stampCountReward,
        bool isAchieved
        )
    {
        GameObject prefab = ResourceUtility.InstantiatePrefab("Scene/Stamp/StampListItem");
        StampListItemCompornent component =
            prefab.SafeGetComponent<StampListItemCompornent>();

        component.m_stampCountReward = stampCountReward;
        component.m_isAchieved = isAchieved;

        component._Initialize();
        return component;
    }


    /// <summary>
    /// Awake
    /// </summary>
    public override void Awake()
    {
        // Outside play mode both the base Awake and the reset are skipped.
        if (!Application.isPlaying)
        {
            return;
        }
        
        base.Awake();

        GameObjectUtility.SetActive(m_stamp, false);
        m_itemIcon.SetTextureInChildren(null);
        m_itemCount.SetLabelInChildren(null);

    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void _Initialize()
    {
        GameObjectUtility.SetActive(m_stamp, m_isAchieved);

        // 報酬アイテム
        if (m_stampCountReward != null)
        {
            ParameterManager paraMgr = GameManager.GetInstance().GetParamManager();
            ItemParam item = paraMgr.GetItemParam(m_stampCountReward.item_id);

            // An unknown item_id leaves the icon empty while the count is still shown.
            if (item != null)
            {
                Texture itemIconTexture = MahotobiUtility.GetItemIconTexture(item.icon_id);
                m_itemIcon.SetTextureInChildren(itemIconTexture);
            }

            // A count of 3 gives "×3".
            m_itemCount.SetLabelInChildren(string.Format("×{0}", m_stampCountReward.count));
        }
    }

}
