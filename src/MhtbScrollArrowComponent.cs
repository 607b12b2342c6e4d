/*
 * Shows and animates the two end arrows of a menu scroll bar. Start creates one endless enumerator
 * per arrow, and Update steps them by hand each frame. Update also shows an arrow only while the
 * bar is away from that end. SetEnable decides from the scroll view whether arrows are used at
 * all, and it runs again whenever the bar value changes.
 */
using System.Collections;
using UnityEngine;
using EffectUtilitys;

/// <summary>
/// メニュー用の矢印表示するスクロールバー
/// </summary>
public class MhtbScrollArrowComponent : MonoBehaviour
{
	[SerializeField] private MhtbScrollView m_view = null;
	[SerializeField] private UIProgressBar	m_bar = null;
	[SerializeField] private UISprite m_min = null;
	[SerializeField] private UISprite m_max = null;

	private bool	m_enable;

	private IEnumerator m_minEnumrator = null;
	private IEnumerator m_maxEnumrator = null;

	[SerializeField]
	private int		m_childBorderCount = -1;


	private void Start()
	{
		SetEnable(true);

		// The enumerator bodies do not run until the first MoveNext, which Update only calls when
		// that sprite is non-null.
		m_minEnumrator = _UpdateEffect( m_min, true );
		m_maxEnumrator = _UpdateEffect( m_max, false );
                
		if(m_min != null){
			m_min.gameObject.SetActive( false );
		}
		if(m_max != null){
			m_max.gameObject.SetActive( false );
		}

		EventDelegate.Add( m_bar.onChange,
			delegate()
			{
				SetEnable( true );
			});
	}

	private void Update()
	{
		if( !m_enable || m_bar == null || m_view == null ){
			return;
		}

		// 横移動・縦移動どちらにも出来ない場合は準默にしておく
		if( m_view != null && m_childBorderCount != -1 )
		{
			UIDragScrollView[] childList = m_view.GetComponentsInChildren<UIDragScrollView>();
			if( childList.Length == 0 ||
			   childList.Length < m_childBorderCount )
			{
				if(m_min != null){
					m_min.gameObject.SetActive( false );
				}
				if(m_max != null){
					m_max.gameObject.SetActive( false );
				}
				return;
			}
		}

		float	value = m_bar.value;

		if( m_min != null ){
			// Thresholds leave a small margin at each end. At value 0 only the max arrow shows, at
			// 1 only the min arrow shows, and at 0.5 both show.
			m_min.gameObject.SetActive( 0.001f <= value );
	
			if( m_minEnumrator != null ){
				m_minEnumrator.MoveNext();
			}
		}
		if( m_max != null ){
			m_max.gameObject.SetActive( 0.999f >= value );

			if( m_maxEnumrator != null ){
				m_maxEnumrator.MoveNext();
			}
		}
	}

	/// <summary>
	/// 機能の有効設定
	/// ※移動量が１画面を越えないとき、spriteの方向を非表示にする処理
	/// </summary>
	/// <param name="b"></param>
	public void SetEnable(bool b)
	{
		// Only Horizontal and Vertical movement can turn arrows on; any other movement keeps them
		// off.
		bool enable = false;
		if( m_view != null && b)
		{
			switch(m_view.movement)
			{
				case MhtbScrollView.Movement.Horizontal:
					enable = m_view.shouldMoveHorizontally;
					break;
				case MhtbScrollView.Movement.Vertical:
					enable = m_view.shouldMoveVertically;
					break;
			}
		}
		
		m_enable = enable;
		if( !m_enable )
		{
			if( m_min != null ){
				m_min.gameObject.SetActive( false );
			}
			if( m_max != null ){
				m_max.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// 矢印のアニメーションを更新
	/// </summary>
	/// <returns></returns>
	private IEnumerator _UpdateEffect( UISprite sprite, bool min )
	{
		// Captured on the first MoveNext, so the arrow bobs around the position it had then.
		float basePos = 0.0f;
		if (m_view.canMoveVertically)
		{
			basePos = sprite.transform.localPosition.y;
		}
		else
		{
			basePos = sprite.transform.localPosition.x;
		}

		float fromVal = 0.0f;
		float toVal = 0.0f;
		if (min)
		{
			fromVal = 0.0f;
			toVal   = 10.0f;
		}
		else
		{
			fromVal = 0.0f;
			toVal   = -10.0f;
		}

		while (true) {
			if (m_view.canMoveVertically)
			{
				// PingPong(Time.time * 2, 1) goes from 0 to 1 and back once per second. SmoothStep
				// turns that into an offset of 0 to 10 units, or 0 to -10 for the max arrow.
				float val = Mathf.SmoothStep(fromVal, toVal, Mathf.PingPong(Time.time * 2, 1));
				sprite.transform.localPosition = new Vector3(
					sprite.transform.localPosition.x,
					basePos + val,
					sprite.transform.localPosition.z);
			}
			else
			{
				float val = Mathf.SmoothStep(fromVal, toVal, Mathf.PingPong(Time.time * 2, 1));
				sprite.transform.localPosition = new Vector3(
					basePos + val,
					sprite.transform.localPosition.y,
					sprite.transform.localPosition.z);
			}
			
			yield return null;
		}
	}


	/// <summary>
	/// メニュー画面に最適化した矢印の点滅処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator _ChangeAlpha( UISprite sprite, bool isPressed, float speed )
	{
		if( sprite == null ){
			yield break;
		}

		IEnumerator co = EffectUtility.SmoothTimer(delegate(float f){
			// Fades in when isPressed is true and out otherwise; the final line snaps to exactly 1
			// or 0.
			sprite.alpha = isPressed ? f : 1.0f - f;
		}, speed);
		while(co.MoveNext()){
			yield return null;
		}

		sprite.alpha = isPressed ? 1.0f : 0.0f;
	}
}
