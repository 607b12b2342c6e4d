/*
 * Drops a weapon or armor icon into view for a gacha result. Each start method reloads the icon,
 * hides it and restarts a single coroutine, which shows the icon, slides it down and gives it a
 * short shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaEffectUIComponent : MonoBehaviour
{
    [SerializeField]
    private Camera m_camera = null;

    [SerializeField]
    private UISprite m_sprite = null;

    [SerializeField]
    private MenuItemComponent m_item = null;

	private IEnumerator m_coroutine = null;

    public void StartEffectByWeaponId(int weaponId)
    {
        // Stops an earlier run so that only one coroutine moves the icon.
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }

        m_item.ReloadByWeaponId(weaponId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
        m_item.gameObject.SetActive(false);

        m_coroutine = _UpdateEffect();
        StartCoroutine( m_coroutine );
    }

    public void StartEffectByArmorId(int armorId)
    {
        if( m_coroutine != null )
        {
            StopCoroutine( m_coroutine );
            m_coroutine = null;
        }

        m_item.ReloadByArmorId(armorId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
        m_item.gameObject.SetActive(false);

        m_coroutine = _UpdateEffect();
        StartCoroutine( m_coroutine );
    }

    private IEnumerator _UpdateEffect()
    {
        // Waits five frames with the icon hidden before showing it.
        yield return null;
        yield return null;
		yield return null;
		yield return null;
		yield return null;

		m_item.gameObject.SetActive( true );

		Vector3 endPos = new Vector3( 23.0f, 20.0f, 0.0f );
		m_camera.depth = 110.0f;

        float dpos_y = 850f;

		// time rises by 6 per second, so the slide from y 850 to y 20 takes about 1/6 second.
		for( float time = 0.0f ; time < 1.0f ; ) {
            dpos_y = Mathf.Lerp(850.0f, 20.0f, time);
			m_item.transform.localPosition = new Vector3( 23.0f, dpos_y, 0.0f );
			time += Time.deltaTime * 6.0f;
			yield return null;
		}

		m_item.transform.localPosition = endPos;

        // dpos_y keeps the last lerped value, taken before time reached 1; if that was at time 0.9
        // it is 103, so the shake frames sit at 96, 103 and 96 before the final snap to y 20.
        for (int i = 0; i < 3; i++)
		{
            dpos_y += (i % 2 == 0) ? -7 : 7;
            m_item.transform.localPosition = new Vector3(23f, dpos_y, 0.0f);
			yield return null;
        }

        m_item.transform.localPosition = endPos;
    }
}
