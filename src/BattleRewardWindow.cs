/*
 * Shows a window listing battle rating rewards for one battle type at a time, with toggles for
 * normal and auto. Show opens the window, and _Initialize requests the reward list and styles both
 * toggles with normal preselected. When the reply arrives, ListInfoCallback stores the list,
 * writes the time left until the reward period ends into both time labels, shows the list and
 * calls OnInitialize. Each toggle handler ignores unchecks and any call before data arrives, then
 * sets m_type and rebuilds the list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleRewardWindow : SubMenuWindow 
{
	[SerializeField] private
	GameObject			m_btnNormal;					// 通常

	[SerializeField] private
	GameObject			m_lblCountNormal;				// 通常が残っている数

	[SerializeField] private
	GameObject			m_btnAuto;						// オート

	[SerializeField] private
	GameObject			m_lblCountAuto;					// オートが残っている数

	[SerializeField] private
	UIScrollView		m_scrollView;					// スクロールビュー
	
    [SerializeField]
    private             UILabel                         m_normalTime;                   //通常の時間表示用
    
    [SerializeField]
    private             UILabel                         m_normalCount;                  //通常のカウント数表示用
    
    [SerializeField]
    private             UILabel                         m_autoTime;                     //オートの時間表示用
    
    [SerializeField]
    private             UILabel                         m_autoCount;                    //オートのカウント数表示用
    //--------------------------------------------------------------------------
	//	パブリック変数
	//--------------------------------------------------------------------------
	public List<BattleRatingRewardParam> m_battleRatingRewardList;

	private int							m_countTotal;

	private int							m_countAuto;

    /// <summary>
    /// The battle type the list is filtered by; Awake starts it at normal.
    /// </summary>
    private GameDefines.BATTLE_TYPE     m_type;

	public static BattleRewardWindow Show()
	{
		GameObject obj = SubMenuBase.ShowWindow("Scene/BattleRecord/BattleRewardWindow" );
		BattleRewardWindow comp = obj.GetComponent<BattleRewardWindow>();
		// _Initialize runs right after the window is created, which sends the request.
		comp._Initialize();
		return comp;
	}

	private void _Initialize()
	{
		_RequestListInfo();
		
		//----------------------------------------
		// ラベル
		//----------------------------------------
		MhtbToggle toggle1 = m_btnNormal.GetComponentInChildren<MhtbToggle>();
		// Both toggles get the same label colors; only the normal toggle is turned on.
		if( toggle1 != null )
		{
			toggle1.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400FF"));
			toggle1.SetPressedLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#7D3500FF"));
			// Selecting normal here is harmless before the data arrives, because _OnChangeNormal
			// returns early while the list is still null.
			toggle1.value = true;
		}
		
		MhtbToggle toggle2 = m_btnAuto.GetComponentInChildren<MhtbToggle>();
		if( toggle2 != null )
		{
			toggle2.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400FF"));
			toggle2.SetPressedLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#7D3500FF"));
		}
	}

	//-------------------------------------------------------------------------
	/**
	 * 起動処理
	 */
	public override void Awake()
	{
		base.Awake();
	
		isTweenAlpha = true;

		// バトル種別はデフォルトは通常
		m_type = GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL;

		// ウインドウタイトル
		SetTitle("IDC_TEXT_0000241");

		// Handlers are registered in Awake, before Show calls _Initialize.
		UIUtilities.UIUtility.SetToggleActionInChildren(m_btnNormal, _OnChangeNormal );
		UIUtilities.UIUtility.SetToggleActionInChildren(m_btnAuto, _OnChangeAuto );
	}

	//-------------------------------------------------------------------------
	/**
	 * 初期化
	 */	
	public override void Start()
	{
		base.Start();
	}
		
	//-------------------------------------------------------------------------
	/**
	 * 通常が選択された
	 */
	private void _OnChangeNormal(bool isChecked )
	{
		// 選択されていない、または報酬情報がなければ処理を終了する
		if( !isChecked || m_battleRatingRewardList == null ) return;
		
		// 選択時SE
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0.0f, false);

        // The type is changed before the list is rebuilt, since _ShowPostList filters by it.
        m_type = GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL;

		_ShowPostList();
	}

	//-------------------------------------------------------------------------
	/**
	 * オートが選択された
	 */
	private void _OnChangeAuto(bool isChecked )
	{
		// 選択されていない、または報酬情報がなければ処理を終了する
		if( !isChecked || m_battleRatingRewardList == null ) return;
		
		// 選択時SE
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0.0f, false);

        m_type = GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO;

		_ShowPostList();
	}

    //-------------------------------------------------------------------------
    /**
    * 一覧表示情報のリクエスト
    */
    private void _RequestListInfo()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", system.GetSessionId());
        form.AddField("master_version", system.GetMasterVersion());

        // ListInfoCallback receives the raw reply string.
        network.RequestConnection("api/online/battle/reward_list_info", form, ListInfoCallback);
    }

	//-------------------------------------------------------------------------
    /**
    * 一覧表示情報のリクエスト完了通知
     * @param json 受け取ったJSON文字列 
    */
    private void ListInfoCallback(string json)
    {
        ParameterManager param_mgr = GameManager.GetInstance().GetParamManager();

        var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

        // 報酬リストを取得する
        var battleRatingRewardList = data.Get("battle_rating_reward_list") as IList;
        // The whole list for every battle type is kept; _ShowPostList filters it on each display.
        m_battleRatingRewardList = param_mgr.LoadParamListByJSON<BattleRatingRewardParam>(battleRatingRewardList);

        // 現在月の情報が必要になるので確保しておく
        DateTime dateTime = DateTime.Now;
        DateTime nextTime;

        // 1日から15日の間
        if( dateTime.Day <= 15 )
        {
            // 15日を指定する
            nextTime = DateUtility.GetHalfOfMonth();
        }else
        {
            // 月末ギリギリを指定する
            nextTime = DateUtility.GetEndOfMonth();
        }

        // 終了までの時間
        TimeSpan span = nextTime - dateTime;

        // 終了までの日数
        m_normalTime.text = param_mgr.GetMessage( "IDC_TEXT_0000156").Replace("{0}", ((int)span.TotalDays).ToString()).Replace("{1}", span.Hours.ToString());
        
        // 終了までの時間
        TimeSpan spanSub = nextTime - dateTime;
        
        // 終了までの日数
        m_autoTime.text = param_mgr.GetMessage( "IDC_TEXT_0000156").Replace("{0}", ((int)spanSub.TotalDays).ToString()).Replace("{1}", spanSub.Hours.ToString());
        // The list for the current m_type is shown before OnInitialize is called.
        _ShowPostList();

		base.OnInitialize();
    }

	//-------------------------------------------------------------------------
    /**
     * 報酬の一覧を表示する
     */
    private void _ShowPostList()
    {
        // UITableを取得後、Clearする
        UITable table = m_scrollView.GetComponentInChildren<UITable>();
        // The table is cleared so rows from the previously selected type are removed.
        table.Clear();

        // Only rewards whose battle_type equals the selected type's integer value are listed.
        var dat = m_battleRatingRewardList.FindAll(x => x.battle_type == (int)m_type );

        foreach ( var obj in dat )
        {
            // 一覧のアイテムを作成する
            BattleRewardItemCompornent item_component = BattleRewardItemCompornent.CreateInstance( obj);
            // Rows that could not be built are skipped rather than stopping the whole list.
            if( item_component == null ) continue;

            // テーブルの子に配置
            item_component.transform.parent = table.transform;
            // The transform is reset after reparenting so each row takes its place from the table,
            // not from where it was created.
            item_component.gameObject.ResetTransform();
        }

        // テーブルの再配置
        table.Reposition();
		
        // スクロールビューの再配置
        m_scrollView.ResetPosition();
    }
}
