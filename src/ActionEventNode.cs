using System.Collections.Generic;

/**
 * @class ActionEventNode
 * @brief Actionイベントの情報の元となるクラスです。
 **/
public class ActionEventNode
{
	/// <summary>
	/// Set once in Initialize and read by every subclass through GetOwner, so Initialize must run
	/// before any event method.
	/// </summary>
	private CharacterCtrl m_owner;
	private Dictionary<string, object> m_info;

	private float m_beginTime;
	private float m_endTime;

	private bool m_hasBegin;
	private bool m_hasEnd;

	public ActionEventNode()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="owner">持ち主</param>
	/// <param name="info">アニメーションイベント情報</param>
	public virtual void Initialize(CharacterCtrl owner, Dictionary<string, object> info)
	{
		m_owner = owner;
		m_info = info;

		// -1 marks a time that the info does not give; a key frame built from this node carries
		// that value unchanged.
		m_beginTime = -1.0f;
		if (m_info.ContainsKey("begin"))
		{
			// The value is read through ToString and float.Parse, so a non-numeric entry throws
			// here instead of falling back to -1.
			m_beginTime = float.Parse(m_info["begin"].ToString());
		}

		m_endTime = -1.0f;
		if (info.ContainsKey("end"))
		{
			m_endTime = float.Parse(m_info["end"].ToString());
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public virtual void EventBegin()
	{
	}

	/// <summary>
	/// 終了イベント
	/// </summary>
	public virtual void EventEnd()
	{
	}

	/// <summary>
	/// 開始フレーム数の取得。
	/// </summary>
	/// <returns></returns>
	public virtual float GetBeginTime()
	{
		return m_beginTime;
	}

	public virtual float GetEndTime()
	{
		return m_endTime;
	}

	/// <summary>
	/// The base node reports ACTION_TYPE_NULL; each subclass returns its own type so key frames can
	/// be told apart.
	/// </summary>
	public virtual ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_NULL;
	}



	/// <summary>
	/// 持ち主の取得
	/// </summary>
	/// <returns></returns>
	protected CharacterCtrl GetOwner()
	{
		return m_owner;
	}

	/// <summary>
	/// 設定JSONの取得
	/// </summary>
	/// <returns></returns>
	protected Dictionary<string, object> GetInfo()
	{
		return m_info;
	}
};
