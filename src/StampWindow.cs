/*
 * Shows a ten-slot stamp card window. Awake sets the title and calls Initialize, which wires the
 * confirm button and sends a list_info request with the session id and master version. The
 * response JSON is parsed into the user's stamp record and the reward list, and ShowStampList then
 * builds one slot per stamp number and repositions the grid. The confirm button only closes the
 * window.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIUtilities;

public class StampWindow : SubMenuWindow
{
    [SerializeField] private UITable m_backTable;
    [SerializeField] private UIGrid m_Table;
    [SerializeField] private UISprite  m_backStampField_1;
    [SerializeField] private UISprite  m_backStampField_2;
    [SerializeField] private UISprite  m_backStampField_3;
    [SerializeField] private UISprite  m_backStampField_4;
    [SerializeField] private UISprite  m_backStampField_5;
    [SerializeField] private UISprite  m_backStampField_6;
    [SerializeField] private UISprite  m_backStampField_7;
    [SerializeField] private UISprite  m_backStampField_8;
    [SerializeField] private UISprite  m_backStampField_9;
    [SerializeField] private UISprite  m_backStampField_10;
    [SerializeField] private GameObject m_confirmBtn;
    private UserStampParam m_userStampParam;
    private List<StampCountRewardParam> m_stampCountRewardParamList;

    public override void Awake()
    {
        base.Awake();
        SetTitle("IDC_TEXT_0000087");
        
        Initialize();
    }

    public override void Start()
    {
        // Assigned before base.Start so the flag is already set when that call runs.
        isTweenAlpha = true;
        base.Start();
    }

    public void Initialize()
    {
        // 確認ボタンにイベント登録
        m_confirmBtn.SetButtonActionInChildren(OnClickConfirm);
        // リクエスト
        this._RequestListInfo();
        
        base.OnInitialize();
    }


    /// <summary>
    /// APIリクエスト
    /// </summary>
    private void _RequestListInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData sysData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        
		WWWForm form = new WWWForm();
		form.AddField("session_id", sysData.GetSessionId());
		form.AddField("master_version", sysData.GetMasterVersion());
		
		network.RequestConnection(
            "api/stamp/list_info",
			form,
            this._LoadByJSON
		);
    }

    /// <summary>
    /// JSONの内容を反映
    /// </summary>
    private void _LoadByJSON(string json)
    {
        ParameterManager paraMgr = GameManager.GetInstance().GetParamManager();
        // The response root is cast to a dictionary, so it is expected to be a JSON object.
        IDictionary<string, object> dicInfo = (Dictionary<string, object>)Json.Deserialize(json);
        
        IDictionary temp = dicInfo.Get("user_stamp_list") as IDictionary;
        m_userStampParam = paraMgr.LoadParamByJSON<UserStampParam>(temp);
                
        IList tempList = dicInfo.Get("stamp_count_reward_list") as IList;
        m_stampCountRewardParamList = paraMgr.LoadParamListByJSON<StampCountRewardParam>(tempList);

        this.ShowStampList();
    }
    
    /// <summary>
    /// StampListItmeCompornentを生成してTableに追加
    /// </summary>
    private void ShowStampList()
    {
        for (int i = 0; i < 10 ; i++)
        {
            // Slot i stands for stamp number i+1; Find returns null when no reward is defined for
            // that number, and the slot then shows no icon or count.
            StampCountRewardParam stampCountReward = m_stampCountRewardParamList.Find(x => x.stamp_count == i+1);
            // With a count of 4, slots 1 to 4 are marked achieved and 5 to 10 are not.
            bool isAchieved = (i+1) <= m_userStampParam.count;
            this.AddStampListItem(stampCountReward, isAchieved);
        }

	    // リポジション
	    m_Table.Reposition();
    }

    /// <summary>
	/// StampListItem追加
	/// </summary>
	void AddStampListItem(StampCountRewardParam stampCountReward, bool isAchieved)
	{
		StampListItemCompornent stampListItem = StampListItemCompornent.CreateInstance(stampCountReward, isAchieved);
		// Each slot is parented to the grid with its scale reset; layout happens only once, in
		// ShowStampList, after all ten are added.
		stampListItem.transform.parent = m_Table.transform;
		stampListItem.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// 確認
    /// </summary>
    private void OnClickConfirm()
    {
        // ウィンドウ閉じる
        this.CloseSelf();
    }
}
