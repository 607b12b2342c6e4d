/*
 * Plays the staff roll credits. Show instantiates the window and calls Initialize, which reads the
 * XML staff roll data and starts three coroutines in parallel. The first fades the panel in over 3
 * s and then starts the BGM. The second scrolls the credits after 1.5 s. The third runs an image
 * slideshow after 3 s. The playing duration from the data sets both the scroll length and the
 * slideshow pacing. A click anywhere fades the BGM, invokes onEndAction and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class StaffRollWindow : BaseMonoBehaviour
{
	#region スタッフロールデータ
	private StaffRollDefine.StaffRollParam	m_staffRollParam;		// スタッフロールデータ
	#endregion
	///////////////////////////////////////////////////////////////
	#region SerializeField
	[SerializeField]
	private UIScrollView	m_scrollView;			// UIScrollView
	[SerializeField]
	private UILabel			m_lblCredit;			// クレジットラベル
	[SerializeField]
	private UITexture		m_texture;				// 画像表示用テクスチャ
	[SerializeField]
	private ButtonHandler	m_btnHandler;			// ボタンハンドラ
	#endregion
	///////////////////////////////////////////////////////////////
	private float			m_playingDuration;		// 再生時間（起動時にスタッフロールデータから取得する）

	/// <summary>
	/// スタッフロール演出終了時に実行するアクション.
	/// </summary>
	public System.Action	onEndAction;

	public static StaffRollWindow Show()
	{
		GameObject child = ResourceUtility.InstantiatePrefab( "UI/StaffRoll/StaffRollWindow", true );
		StaffRollWindow window = child.SafeGetComponent<StaffRollWindow>();
		window.Initialize();
		return window;
	}

	public override void Awake()
	{
		base.Awake();
		m_scrollView.ResetPosition();
		m_lblCredit.alpha = 0;
		m_texture.mainTexture = null;
		// Any click on the screen skips the whole sequence through OnClickScreen.
		m_btnHandler.SetClickAction( OnClickScreen );

		// クレジット表示先を画面外に移動
		var transform = m_lblCredit.transform;
		var pos = transform.localPosition;
		// Moves the credit label one screen height down, out of view, before the scroll begins.
		transform.localPosition = new Vector3( pos.x, -Screen.height, pos.z );
	}

	public void Initialize()
	{
		m_staffRollParam = GetStaffRollParam();
		// playing_duration is stored as text. If it does not parse as a float, Initialize throws
		// before any coroutine starts.
		m_playingDuration = float.Parse( m_staffRollParam.playing_duration );
		m_lblCredit.text = m_staffRollParam.text;

		StartCoroutine( ScreenFeedInCoroutine() );
		StartCoroutine( ScrollCoroutine() );
		StartCoroutine( SlideShowCoroutine() );
	}

	/// <summary>
	/// 画面をクリックしたら、演出をスキップする.
	/// </summary>
	private void OnClickScreen()
	{
		SoundManager.GetInstance().FadeOutBGM( 2f );
		ActionUtility.Call( onEndAction );
		DestroySelf();
	}

	/// <summary>
	/// 画面のフェードイン処理.
	/// BGM再生開始（音楽に合わせて演出やクレジットの文言を調整するため、BGM再生開始のタイミングを遅らせる）.
	/// </summary>
	private IEnumerator ScreenFeedInCoroutine()
	{
		SoundManager soundManager = SoundManager.GetInstance();
		// The current BGM fades out over 1 s while the panel fades in over 3 s.
		soundManager.FadeOutBGM( 1f );
		UIPanel panel = GetComponentInChildren<UIPanel>();
		float duration = 3;

		IEnumerator feedin = EffectUtilitys.EffectUtility.SmoothTimer( ( float val ) =>
		{
			panel.alpha = Mathf.Lerp( 0.0f, 1.0f, val );
		}, duration );

		while ( feedin.MoveNext() )
		{
			yield return null;
		}

		// The staff roll BGM starts only after the fade-in has finished, about 3 s after
		// Initialize.
		soundManager.GenerateBGM( "bgm_m14.wav", 0f, 0f );
	}

	/// <summary>
	/// クレジットの表示処理.
	/// </summary>
	private IEnumerator ScrollCoroutine()
	{
		yield return new WaitForSeconds( 1.5f );
		// The scroll distance is the label height plus 700. For a height of 3000 that gives 3700.
		// The scroll view moves up while the clip offset moves down by the same amount, so the
		// content passes through a clip region that stays fixed on screen.
		float scrollAmount = m_lblCredit.height + 700f;
		Transform scrollTran = m_scrollView.transform;
		UIPanel scrollPanel = m_scrollView.panel;
		Vector3 scrollViewPos = scrollTran.localPosition;
		Vector3 scrollPanelPos = scrollPanel.transform.localPosition;
		float goalPosY = scrollViewPos.y + scrollAmount;
		float goalClipOffsetY = scrollPanel.clipOffset.y - scrollAmount;

		IEnumerator anim = EffectUtilitys.EffectUtility.SmoothTimer( ( float val ) =>
		{
			// Both values are lerped from 0, not from their starting values, over
			// m_playingDuration seconds.
			scrollTran.localPosition = new Vector3( scrollViewPos.x, Mathf.Lerp( 0, goalPosY, val ), scrollViewPos.z );
			scrollPanel.clipOffset = new Vector2( scrollPanelPos.x, Mathf.Lerp( 0, goalClipOffsetY, val ) );
		}, m_playingDuration );

		// The credits become visible only once the scroll is about to start.
		m_lblCredit.alpha = 1;
		while ( anim.MoveNext() )
		{
			yield return null;
		}
	}

	// スライドショー
	private IEnumerator SlideShowCoroutine()
	{
		float waitSeconds = 3;
		yield return new WaitForSeconds( waitSeconds );

		float imageChangeDuration = float.Parse( m_staffRollParam.image_change_duration );
		List<string> textureIdList = m_staffRollParam.image_list;
		int showTextureIndex = 0;
		// The remaining time is split into image count plus one slots. For example, with a
		// duration of 120 and 5 images: (120 − 3) / 6 = 19.5 s per image, which leaves a final
		// slot after the last image.
		float texChangePeriod = ( m_playingDuration - waitSeconds ) / ( textureIdList.Count + 1 );

		float lastChangeTime = 0;
		while ( true )
		{
			float elapsed = Time.realtimeSinceStartup - lastChangeTime;
			// A lastChangeTime of 0 forces the first image to show immediately. After that, the
			// image changes once per period, measured in real time.
			if ( ( lastChangeTime == 0 ) || ( elapsed > texChangePeriod ) )
			{
				lastChangeTime = Time.realtimeSinceStartup;
				string texId = textureIdList[showTextureIndex];

				MahotobiUtility.GetStaffRollTexture( texId, ( Object obj ) =>
				{
					// The fade runs through CoroutineManager once the texture has been loaded.
					CoroutineManager.ExecuteCoroutine( ChangeTexture(obj as Texture, imageChangeDuration) );
				} );

				// The slideshow ends right after requesting the last image.
				if( showTextureIndex == ( textureIdList.Count - 1 ) ) yield break;

				showTextureIndex++;
			}
			yield return null;
		}
	}

	/// <summary>
	/// スタッフロール用の画像を差し替えて表示する処理
	/// </summary>
	/// <param name="texture">フェードインさせる画像</param>
	/// <param name="imageChangeDuration">フェードインするまでの時間(単位:秒)</param>
	private IEnumerator ChangeTexture( Texture texture, float imageChangeDuration )
	{
		// Half of image_change_duration is spent fading out and half fading in. A value of 2 gives
		// 1 s each, with the texture swapped in between.
		IEnumerator feedout = EffectUtilitys.EffectUtility.SmoothTimer( ( float v ) =>
		{
			m_texture.alpha = Mathf.Lerp( 1.0f, 0.0f, v );
		}, imageChangeDuration / 2 );

		while ( feedout.MoveNext() )
		{
			yield return null;
		}

		m_texture.mainTexture = texture;
		IEnumerator feedin = EffectUtilitys.EffectUtility.SmoothTimer( ( float v ) =>
		{
			m_texture.alpha = Mathf.Lerp( 0.0f, 1.0f, v );
		}, imageChangeDuration / 2 );

		while ( feedin.MoveNext() )
		{
			yield return null;
		}
	}

	/// <summary>
	/// スタッフロールデータを取得します
	/// </summary>
	/// <returns>スタッフロールデータ</returns>
	private StaffRollDefine.StaffRollParam GetStaffRollParam()
	{
		// Loads Xml/staff_roll from Resources and deserializes it into the staff roll parameters.
		TextAsset tex = ( TextAsset )Resources.Load( "Xml/staff_roll" );
		Stream stream = new MemoryStream( tex.bytes );
		XmlSerializer ser = new XmlSerializer( typeof( StaffRollDefine.StaffRollParam ) );
		return ( StaffRollDefine.StaffRollParam )ser.Deserialize( stream );
	}
}
