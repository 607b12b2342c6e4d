using UnityEngine;
using System.Collections.Generic;

public class TrainingBoostWindow : SubMenuWindow 
{
	[SerializeField]
	private UITable m_tblShopList;

	[SerializeField]
	private UIScrollView m_itemScroll;

	private TrainingMenuComponent	m_parent;
	private int						_boostType;

	public static TrainingBoostWindow Show()
	{
		string prefabName = "Scene/Training/TrainingBoostWindow";
        GameObject window = SubMenuBase.ShowWindow(prefabName);
        TrainingBoostWindow comp = window.GetComponent<TrainingBoostWindow>();
        return comp;
	}

	public void Initialize( TrainingMenuComponent parent, bool isBoost )
	{
		m_parent = parent;

		SetTitle ("IDC_TEXT_0001993", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

		SubMenuBase.GetMainMenu ().ToggleSubHome (true);

		m_tblShopList.Clear ();

		TrainingBoostListItemCompornent comp = null;
		List<TrainingBoostParam> boostList = m_parent.GetUserBoostInfoList ();
		
		//---ブーストリストの作成	
		foreach( var boost in boostList )
		{
			comp = TrainingBoostListItemCompornent.Generate();
			comp.Initialize( this, boost, isBoost );
			comp.transform.SetParent( m_tblShopList.transform );
			comp.gameObject.ResetTransform();
		}
		
		m_tblShopList.Reposition();

		//---スクロールビューのリセット
		UIScrollView scrollView = m_tblShopList.GetComponentInParent<UIScrollView>();
		scrollView.ResetPosition();
		
		
		if( scrollView.horizontalScrollBar != null && EventDelegate.IsValid( scrollView.horizontalScrollBar.onChange )) {
			//---ここオーバーロード版の処理を使ってしまうとイベントを消してしまい落ちてしまう
			EventDelegate.Execute( scrollView.horizontalScrollBar.onChange );
		}
	}

	public override void CloseSelf ()
	{
		SubMenuBase.GetMainMenu ().ToggleSubHome (false);
		base.CloseSelf ();
	}

	public void ReSettingMenu( List<UserTrainingParam> userTrainingList )
	{
		m_parent.ReSettingMenu ( userTrainingList );
		CloseSelf ();
	}

	public void SetServerTime( string serverNowTime )
	{
		m_parent.SetServerTime (serverNowTime);
	}

	public void SetUserParam ( UserParam user )
	{
		m_parent.SetUserParam (user);
	}
}
