/// <summary>
/// Holds session-level info: the ad id and name, whether the half-item ad was watched, whether the
/// announcement and the ad have been shown, whether the first party-selection survey is showing,
/// and a stored matching JSON string; Initialize resets only the three ad fields, while the shown
/// flags and matching JSON keep their values.
/// </summary>
public class GameInfoData
{
	int    m_adId;
	string m_adName;
	bool   m_isAdHalfOk;
	bool   m_isShownAnnounce; // アナウンスをすでに見たか
	bool   m_isShownAd;       // 広告を表示済みか
	bool   m_isShowingFirstEnquete; // 初回配布パーティー選択アンケート表示中か
	
	string m_matchingJson = string.Empty;

	public void Initialize()
	{
		m_adId     = 0;
		m_adName   = null;
		m_isAdHalfOk = false;
	}
	public string GetMatchingJson() { return m_matchingJson; }
	public void SetMatchingJson(string json) { m_matchingJson = json; }

	/*
	* 広告関連
	*/
	public int    GetAdId()             { return m_adId; }
	public void   SetAdId(int adId)     { m_adId = adId; }
	public string GetAdName()           { return m_adName; }
	public void   SetAdName(string adName) { m_adName = adName; }
	
	/*
	* アイテムを半分取る広告を見たかどうか
	*/
	public bool IsAdHalfOk()      { return m_isAdHalfOk; }
	public void SetAdHalfOk(bool flg) { m_isAdHalfOk = flg; }

	/*
	* アナウンスをすでに見たか
	*/
	public bool IsShownAnnounce() { return m_isShownAnnounce; }
	public void SetIsShownAnnounce(bool isShownAnnounce) { m_isShownAnnounce = isShownAnnounce; }
	/*
	* 広告を表示済みか
	*/
	public bool IsShownAd() { return m_isShownAd; }
	public void SetIsShownAd(bool isShownAd) { m_isShownAd = isShownAd; }

	/// <summary>
	/// 初回配布パーティー選択アンケート表示中か
	/// </summary>
	public bool IsShowingFristEnquete(){ return m_isShowingFirstEnquete; }

	public void SetIsShowingFirstEnquete(bool isShowing){ m_isShowingFirstEnquete = isShowing; }
}
