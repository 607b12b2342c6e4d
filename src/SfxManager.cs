/*
 * Keeps every live sound-effect controller in a list, gives each one a numeric handle for later
 * lookup, and drives them all from its own Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class SfxManager  {

	/// <summary>
	/// Next handle to hand out; it starts at 0 and grows by one for each GenerateSfx call.
	/// </summary>
	int m_handle = 0;

	List<SfxCtrl> m_sfxList = new List<SfxCtrl>();

	public SfxManager()
	{
		
	}

	public static SfxManager GetInstance()
	{
		return GameManager.GetInstance().GetSfxManager();
	}

	public void Initialize()
	{
		
	}

	public void PauseSfx()
	{
		foreach (SfxCtrl sfx in m_sfxList) {
			sfx.PauseSfx ();
		}
	}

	public void PlaySfx()
	{
		foreach (SfxCtrl sfx in m_sfxList) {
			sfx.PlaySfx ();
		}
	}

	public void Update()
	{
		// 更新
		foreach (var sfx in m_sfxList) {
			sfx.Update ();
		}

		// 削除リクエストチェック
		for (int i = 0; i < m_sfxList.Count; i++) {
			// Destroy requests are handled after the update pass; i steps back after RemoveAt so
			// the entry shifted into slot i is still checked.
			SfxCtrl sfx = m_sfxList [i];
			if (sfx.IsRequestDestroy ()) {
				// 破棄
				sfx.Destroy ();
				m_sfxList [i] = null;
				m_sfxList.RemoveAt (i);
				i--;
			}
		}

	}

    public SfxCtrl GetSfxCtrlByHandle(int handle)
    {
        foreach (var sfx in m_sfxList)
        {
            if (sfx.GetHandle() != handle) continue;
            return sfx;

        }

        return null;
    }

	public SfxCtrl GenerateSfx(SfxDefines.SFX_INIT_PARAM initParam, System.Action<SfxCtrl> onEndAction = null, System.Action<SfxCtrl, GameObject> onGenerated = null)
	{
		// The handle goes into initParam before Initialize so that the controller receives it.
		initParam.handle = m_handle;

		SfxCtrl newSfx = new SfxCtrl();
		if (newSfx != null) {
			newSfx.Initialize (initParam, onEndAction, onGenerated);

			m_handle++;

			m_sfxList.Add (newSfx);
		}
		return newSfx;
	}

	public void DestroyAll()
	{
		// すべて破棄
		for (int i = 0; i < m_sfxList.Count; i++) {
			SfxCtrl sfx = m_sfxList [i];
			if (sfx != null) {
				sfx.Destroy ();
				m_sfxList [i] = null;
				m_sfxList.RemoveAt (i);
				i--;
			}
		}
	}

}
