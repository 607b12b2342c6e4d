/*
 * Plays a result-screen cut-in loaded from Resources and hands control back through a callback.
 * StartCutIn calls the callback at once if the prefab, its instance or the component is missing;
 * otherwise the instance stores it. Move flags deletion and fires the callback, and Update
 * destroys the object on a later frame.
 */
using UnityEngine;

public class BattleResultChangeTapComponent : MonoBehaviour
{
	private static BattleResultChangeTapComponent _instance;

	private System.Action m_callback;

	private bool m_isDelete;

	public static void StartCutIn(System.Action act)
	{
		Object original = Resources.Load("Cutin/BattleResultDetail/BattleResultChangeTap");
		if (original == null)
		{
			if (act != null)
			{
				act();
			}
		}
		else
		{
			GameObject gameObject = Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
			if (gameObject == null)
			{
				if (act != null)
				{
					act();
				}
			}
			else
			{
				// Overwritten on every successful instantiate, so GetInstance returns the latest
				// instance, or null if the component was absent.
				_instance = gameObject.GetComponent<BattleResultChangeTapComponent>();
				if (_instance == null)
				{
					if (act != null)
					{
						act();
					}
				}
				else
				{
					_instance.SetEndCallback(act);
				}
			}
		}
	}

	public static BattleResultChangeTapComponent GetInstance()
	{
		return _instance;
	}

	public void SetEndCallback(System.Action act)
	{
		m_callback = act;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (m_isDelete)
		{
			Object.Destroy(base.gameObject);
			m_isDelete = false;
		}
	}

	public void Move()
	{
		m_isDelete = true;
		if (m_callback != null)
		{
			m_callback();
		}
	}

	public void RequestDelete()
	{
		m_isDelete = true;
	}
}
