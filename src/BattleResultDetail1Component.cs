/*
 * Keeps a static reference to the latest instance and lets callers ask for its object's removal,
 * which the next Update carries out. OnDestroy clears the reference only when it still points to
 * this instance, so a newer instance's reference stays.
 */
using UnityEngine;

/// <summary>
/// リザルト詳細1(チームごとのポイント一覧)
/// BattleResultDetailLineComponent の親。RequestDelete で次の Update に破棄する
/// </summary>
public class BattleResultDetail1Component : MonoBehaviour
{
	private static BattleResultDetail1Component _instance = null;

	private bool m_isDelete = false;

	public static BattleResultDetail1Component GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		if (m_isDelete == true)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			m_isDelete = false;
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void RequestDelete()
	{
		m_isDelete = true;
	}
}
