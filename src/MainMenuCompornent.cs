/*
 * Drives the main menu header and banner carousel. UpdateUserDataLabels fills the name, currency
 * and rating labels from the game data and parameter managers. SetBannerData rebuilds the banners
 * under the wrap content and one active/normal pager dot pair per banner parameter. It then defers
 * the table and scroll layout by a frame. Update advances to the next banner every five seconds
 * unless scrolling is disabled. SetNextBanner and SetBeforeBanner share m_nowBanner, m_time and
 * the pager lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UIUtilities;

public class MainMenuCompornent : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_playerName;
	[SerializeField]
	private UISprite m_ratingTabNormal;
	[SerializeField]
	private UILabel m_ratingTabLabelNormal;
	[SerializeField]
	private UILabel m_ratingNormal;
	[SerializeField]
	private UISprite m_ratingTabAi;
	[SerializeField]
	private UILabel m_ratingTabLabelAi;
	[SerializeField]
	private UILabel m_ratingAi;
	[SerializeField]
	private GameObject m_title;
	[SerializeField]
	private GameObject m_gold;
	[SerializeField]
	private GameObject m_gem;
	[SerializeField]
	private GameObject m_subGold;
	[SerializeField]
	private GameObject m_subGem;
	[SerializeField]
	private GameObject m_subWindowGold;
	[SerializeField]
	private GameObject m_subWindowGem;
	[SerializeField]
	private UIWrapContent m_wrapContent;
	[SerializeField]
	private GameObject m_subMenuCurrencyInfo;
	[SerializeField]
	private GameObject m_subWindowCurrencyInfo;
	[SerializeField]
	private UISprite m_btnHome;
	[SerializeField]
	private UISprite m_btnSubHome;
	[SerializeField]
	private UILabel m_lblTitle;
	[SerializeField]
	private UILabel m_lblAiTitle;
	[SerializeField]
	private GameObject m_achieved;				// 実績に未達成かどうか
	[SerializeField]
	private GameObject m_pointExist;			// ポイント交換で未会得のものがあるかどうか
	[SerializeField]
	private GameObject m_multiBattleLock;		// 対人戦ボタンのロック
	[SerializeField]
	private HintButtonComponent m_hintBtn;

	[SerializeField]
	private GameObject m_multiBattleDisable;
	
	
	
	/// <summary>
	/// 表示内容と同じかどうか
	/// </summary>
	/// <value><c>true</c> if is active menu currency info; otherwise, <c>false</c>.</value>
	public bool isActiveMenuCurrencyInfo
	{
		set
		{
			m_subMenuCurrencyInfo.SetActive( value );
		}
		get
		{
			// activeSelf reads only this object's own flag, so it can be true while a parent is
			// hidden.
			return m_subMenuCurrencyInfo.activeSelf;
		}
	}
	
	/// <summary>
	/// 表示内容と同じかどうか
	/// </summary>
	/// <value><c>true</c> if is active window currency info; otherwise, <c>false</c>.</value>
	public bool isActiveWindowCurrencyInfo
	{
		set
		{
			m_subWindowCurrencyInfo.SetActive( value );
		}
		get
		{
			return m_subWindowCurrencyInfo.activeSelf;
		}
	}
	
	
	public bool isEnableWindowCurrencyInfo
	{
		set
		{
			// The purchase button is looked up by name on every get and set, and the first
			// MhtbButton found beneath it is the one read or changed.
			GameObject obj = m_subWindowCurrencyInfo.FindDeep("BtnSubWindowPurchase");
			obj.GetComponentInChildren<MhtbButton>().isEnabled = value;
		}
		get
		{
			GameObject obj = m_subWindowCurrencyInfo.FindDeep("BtnSubWindowPurchase");
			return obj.GetComponentInChildren<MhtbButton>().isEnabled;
		}
	}
	
	public override void Start ()
	{
		base.Start ();
		UpdateUserDataLabels();
	}
	
	public void UpdateUserDataLabels()
	{
		ParameterManager paraM = GameManager.GetInstance().GetParamManager();
		GameDataManager dataM = GameManager.GetInstance().GetGameDataManager();
		GameBattleData battleData = dataM.GetBattleData();
		GameUserData userData = dataM.GetUserData();
		
		m_playerName.SetLabelInChildren( battleData.GetUserName() );

		// Tab sprites and gradient colours follow the ratings even while a mode is locked; only
		// the texts below are blanked.
		m_ratingTabNormal.spriteName = RatingUtility.GetTabSprite(userData.rating);
		m_ratingTabLabelNormal.gradientBottom = RatingUtility.GetTabColor(userData.rating);
		m_ratingTabAi.spriteName = RatingUtility.GetTabSprite(userData.aiRating);
		m_ratingTabLabelAi.gradientBottom = RatingUtility.GetTabColor(userData.aiRating);

		// A null title shows an empty label rather than failing.
		m_title.SetLabelInChildren( (userData.title != null) ? userData.title.name : string.Empty );
		m_gold.SetLabelInChildren( NumberUtility.AddComma(userData.money) );
		m_subGold.SetLabelInChildren( NumberUtility.AddComma(userData.money) );
		m_gem.SetLabelInChildren( NumberUtility.AddComma(userData.totalMagicStone) );
		m_subGem.SetLabelInChildren( NumberUtility.AddComma(userData.totalMagicStone) );
		m_subWindowGem.SetLabelInChildren( NumberUtility.AddComma(userData.totalMagicStone) );
		m_gold.SetLabelInChildren( NumberUtility.AddComma(userData.money) );
		m_subGold.SetLabelInChildren( NumberUtility.AddComma(userData.money) );
		m_subWindowGold.SetLabelInChildren( NumberUtility.AddComma(userData.money) );

		m_lblAiTitle.gradientBottom = RatingUtility.GetTitleColor(userData.aiRating);
		m_lblTitle.gradientBottom = RatingUtility.GetTitleColor(userData.rating);

		// While auto battle is locked, the AI title is blank and the rating shows "-  ". Otherwise
		// the title is looked up in the parameter table by the AI rating.
		if ( false == userData.isUnlockedAutoBattle )
		{
			m_lblAiTitle.text = string.Empty;
			m_ratingAi.text = "-  ";
		}
		else
		{
			m_lblAiTitle.text = paraM.GetTitleRating( userData.aiRating ).name;
			m_ratingAi.text = NumberUtility.AddComma(userData.aiRating);
		}

		// The normal rating follows the same rule, keyed on the multi battle unlock and
		// userData.rating.
		if ( false == userData.isUnlockedMultiBattle )
		{
			m_lblTitle.text = string.Empty;
			m_ratingNormal.text = "-  ";
		}
		else
		{
			m_lblTitle.text = paraM.GetTitleRating( userData.rating ).name;
			m_ratingNormal.text = NumberUtility.AddComma(userData.rating);
		}
	}
	
	/// <summary>
	/// m_nowBanner indexes m_bannerTransformList. The pager lists hold one dot per banner parameter
	/// and can be shorter than the banner list, so pager indexes are always taken modulo their
	/// count.
	/// </summary>
	private int m_nowBanner;
	private List<Transform> m_bannerTransformList = new List<Transform>();
	private List<GameObject> m_pagerActiveList = new List<GameObject>();
	private List<GameObject> m_pagerNormalList = new List<GameObject>();
	public override void Update ()
	{
		if( m_isEnabledScrollBanner )
		{
			m_time += Time.deltaTime;
			// With one or no banner, SetNextBanner returns before zeroing m_time, so it is called
			// again on every frame after the first five seconds.
			if( m_time > 5 )
			{
				SetNextBanner();
			}	
		}	
	}
	
	
	/// <summary>
	/// When false, Update stops adding time, so the timer keeps its value and resumes from it when
	/// re-enabled.
	/// </summary>
	private bool m_isEnabledScrollBanner = true;
	
	public void SetEnabledBannerScroll( bool isEnabled )
	{
		m_isEnabledScrollBanner = isEnabled;
	}

	public void SetAchieved( bool isAchieved )
	{
		m_achieved.SetActive( isAchieved );
	}

	public void SetPointExist( bool isPointExist )
	{
		m_pointExist.SetActive( isPointExist );
	}
	
	public void SetHintBtnType( MenuDefine.HINT_TYPE hintType )
	{
		if ( null != m_hintBtn )
		{
			m_hintBtn.SetHintType( hintType );
		}
	}
	
	/**
	 * @brief バナー用のデータをリセット
	 **/
	private void ResetBannerData()
	{
		// Destroys every pager dot and banner from a previous SetBannerData, so a new call
		// replaces the set instead of appending. m_nowBanner returns to 0 to match the first dot
		// being active.
		m_pagerActiveList.ForEach(x => {
			NGUITools.Destroy(x);
		});
		m_pagerActiveList.Clear();
		
		m_pagerNormalList.ForEach(x => {
			NGUITools.Destroy(x);
		});
		m_pagerNormalList.Clear();
		
		m_bannerTransformList.ForEach(x =>{
			NGUITools.Destroy(x);
		});
		m_bannerTransformList.Clear();
		m_nowBanner = 0;
	}
	
	public void SetBannerData(List<BannerParam> paramList)
	{
		//一度初期化
		ResetBannerData();
		
		//バナーデータなしなら処理を終了する。
		if(m_wrapContent == null)
		{
			// The reset has already run, so an early return here leaves the carousel empty.
			return ;
		}
		
		UITable table = m_wrapContent.GetComponent<UITable>();
		
		//バナー土台作成
		GameObject tmpObj = this.FindDeep("BannarRadioButtonsNormal",false);
		// Both pager grids must be found by name, or no banners are built.
		if (null == tmpObj)
		{
			return;
		}
		UIGrid nomalGrid = tmpObj.GetComponent<UIGrid>();
		
		tmpObj = this.FindDeep("BannarRadioButtonsActive",false);
		if (null == tmpObj)
		{
			return;
		}
		UIGrid activeGrid = tmpObj.GetComponent<UIGrid>();
		
		// Each parameter yields one banner parented to the wrap content, plus one active and one
		// normal dot, both created hidden.
		foreach(var item in paramList)
		{
			BannerListItemCompornent banner = BannerListItemCompornent.CreateInstance( item );
			banner.transform.parent = m_wrapContent.transform;
			banner.transform.localScale = Vector3.one;
			banner.transform.localPosition = m_wrapContent.transform.localPosition;
			m_bannerTransformList.Add(banner.transform);
			
			GameObject activeObj = ResourceUtility.InstantiatePrefab("Scene/MainMenu/cmn_pager.active");
			GameObject noramlObj = ResourceUtility.InstantiatePrefab("Scene/MainMenu/cmn_pager.normal");
			
			//親を設定
			activeGrid.AddChild(activeObj.transform);
			nomalGrid.AddChild(noramlObj.transform);
			
			activeObj.transform.localPosition = Vector3.zero;
			activeObj.transform.localScale = Vector3.one;
			noramlObj.transform.localPosition = Vector3.zero;
			noramlObj.transform.localScale = Vector3.one;
			
			//最初は非表示にしておく
			activeObj.SetActive(false);
			noramlObj.SetActive(false);
			
			//リストに登録
			m_pagerActiveList.Add(activeObj);
			m_pagerNormalList.Add(noramlObj);
			
			//1番目は表示
			if(m_pagerActiveList.Count == 1)
			{
				m_pagerActiveList[0].SetActive(true);
				m_pagerNormalList[0].SetActive(false);
			}
			else
			{
				m_pagerActiveList[m_pagerActiveList.Count-1].SetActive(false);
				m_pagerNormalList[m_pagerNormalList.Count-1].SetActive(true);
			}
		}
		
		//候補が2つしかない場合は、
		//ラップする範囲設定が正しく機能しないので
		//3にする。
		//ただしボタンは表示されない
		if(m_bannerTransformList.Count == 2)
		{
			foreach(var item in paramList)
			{
				BannerListItemCompornent banner = BannerListItemCompornent.CreateInstance( item );
				banner.transform.parent = m_wrapContent.transform;
				banner.transform.localScale = Vector3.one;
				banner.transform.localPosition = m_wrapContent.transform.localPosition;
				m_bannerTransformList.Add(banner.transform);
			}
		}
		
		//候補が2つより少なかったらボタン非表示 ※ちなみに1個も非表示だよ☆
		if(paramList.Count < 2)
		{
			GameObject rightBtn = this.FindDeep("BannarRightBtn",false);
			GameObject leftBtn = this.FindDeep("BannarLeftBtn",false);
			
			if (null != rightBtn && null != leftBtn)
			{
				rightBtn.SetActive(false);
				leftBtn.SetActive(false);
			}
		}
		
		activeGrid.Reposition();
		nomalGrid.Reposition();
		
		// One column per banner lays all the banners out in a single row.
		table.columns = m_bannerTransformList.Count;
		
		StartCoroutine(_updateReposition(table));
	}
	
	private IEnumerator _updateReposition(UITable table)
	{
		// Waits one frame, then stops if the wrap content, its parent scroll view or the table no
		// longer exists.
		yield return null;
		
		if ( null == m_wrapContent || null == m_wrapContent.GetComponentInParent<UIScrollView>() || null == table ) { yield break; }

		// スクロール領域を再計算
		m_wrapContent.SortBasedOnScrollMovement();
		table.Reposition();

		// ドラッグ操作が出来開始する前に再計算
		m_wrapContent.GetComponentInParent<UIScrollView>().enabled = true;
		m_wrapContent.GetComponentInParent<UIScrollView>().ResetPosition();
	}
	
	//次の候補にいく
	public void SetNextBanner()
	{
		//候補が1つ以下ならいかない
		if(m_bannerTransformList.Count <= 1)
		{
			return ;
		}
		
		int before = m_nowBanner;
		
		m_nowBanner ++;
		
		// Wraps forward; with four banners, index 3 goes to 0.
		if(m_nowBanner >= m_bannerTransformList.Count)
		{
			m_nowBanner = 0;
		}
		
		//見え方をいきなり切り替える。
		m_wrapContent.GetComponent<UICenterOnChild>().CenterOn(m_bannerTransformList[m_nowBanner]);
		
		//ページャー
		m_pagerActiveList[before%m_pagerActiveList.Count].SetActive(false);
		m_pagerNormalList[before%m_pagerNormalList.Count].SetActive(true);
		m_pagerActiveList[m_nowBanner%m_pagerActiveList.Count].SetActive(true);
		m_pagerNormalList[m_nowBanner%m_pagerNormalList.Count].SetActive(false);
		
		
		// Zeroing the timer means a manual move also delays the next automatic one by a full five
		// seconds.
		m_time = 0;
	}
	
	//以前の候補に戻る
	public void SetBeforeBanner()
	{
		//候補が1つ以下ならいかない
		if(m_bannerTransformList.Count <= 1)
		{
			return ;
		}
		
		int before = m_nowBanner;
		
		m_nowBanner --;
		
		if(m_nowBanner < 0)
		{
			// Wraps backward; with four banners, index 0 goes to 3.
			m_nowBanner = m_bannerTransformList.Count-1;
		}
		
		//見え方をいきなり切り替える。
		m_wrapContent.GetComponent<UICenterOnChild>().CenterOn(m_bannerTransformList[m_nowBanner]);
		
		//ページャー
		m_pagerActiveList[before%m_pagerActiveList.Count].SetActive(false);
		m_pagerNormalList[before%m_pagerNormalList.Count].SetActive(true);
		m_pagerActiveList[m_nowBanner%m_pagerActiveList.Count].SetActive(true);
		m_pagerNormalList[m_nowBanner%m_pagerNormalList.Count].SetActive(false);
		
		
		//秒数リセット。
		m_time = 0;
	}
	
	/// <summary>
	/// Seconds accumulated in Update since the last banner change.
	/// </summary>
	private float m_time = 0;
	
	public bool IsVisibleHome()
	{
		// True when either home sprite is enabled and its object is active in the hierarchy.
		return ( true == m_btnHome.enabled && true == m_btnHome.gameObject.activeInHierarchy ) || ( true == m_btnSubHome.enabled && true == m_btnSubHome.gameObject.activeInHierarchy );
	}

	public void SetActiveMultiBattleLock(bool active)
	{
		// The lock and the disable overlay always switch together.
		m_multiBattleLock.SetActive(active);
		m_multiBattleDisable.SetActive(active);
	}
}
