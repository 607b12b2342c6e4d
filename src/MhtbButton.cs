/*
 * Extends the NGUI button with menu behaviour. In play mode, Awake sets one colour for all button
 * states and derives pressed/disabled sprite names from the normal one. It also adds a click sound
 * and a collider, then runs any delegates queued for after Awake. An extra m_isEnabled flag gates
 * the click, press and hover overrides. Press down and release can trigger optional hold and
 * release actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MenuDefine;


/// <summary>
/// MH+用UIButton
/// </summary>
public class MhtbButton : UIButton
{
	public int handle{ get; set; }

	/// <summary>
	/// Delegates queued by AddCallbackOnPostAwake and run at the end of Awake.
	/// </summary>
	private List<EventDelegate> onPostAwake = new List<EventDelegate>();

	public bool m_isPostAwake = false; // エディタ上で、再生されたかどうか

	public bool m_isEnableHover = false; // 現在ホバ―が有効か（コマンドの UIラベルで使用）
	public bool m_isEnabled = true; // 現在有効か）

	public List<EventDelegate>	onDragOver = new List<EventDelegate>();
	public List<EventDelegate>	onDragOut = new List<EventDelegate>();

	public override bool isEnabled
	{
		get { return base.isEnabled; }
		set {
			base.isEnabled = value;
		}
	}
	/// <summary>
	/// Keeps m_isEnabled, the base isEnabled and the first child collider found in step. Only that
	/// one collider is toggled.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		m_isEnabled = enabled;
		isEnabled = enabled;
		if (GetComponentInChildren<Collider>() != null)
		{
			GetComponentInChildren<Collider>().enabled = enabled;
		}
	}

	public bool pressed{ get; private set;}

	/// <summary>
	/// 自動セット
	/// </summary>
	public virtual void Awake()
	{
		// エディタであれば、処理を行わない
		if (! Application.isPlaying)
		{
			return;
		}

		// 色設定
		hover              = defaultColor;
		// base.pressed is the inherited pressed colour; the bool pressed property below hides it.
		// Setting hover, pressed and disabled to defaultColor keeps the tint fixed in every state.
		base.pressed       = defaultColor;
		disabledColor      = defaultColor;

		// スプライト設定
		if( normalSprite != null )
		{
			UISprite uiSprite = GetComponent<UISprite>();
			if( uiSprite != null )
			{
				// Names come from swapping "off", e.g. "cmn_btn_l01_off" gives "cmn_btn_l01_on"
				// and "cmn_btn_l01_neg". Each is assigned only if the atlas has a sprite of that
				// name.
				string pressed = normalSprite.Replace("off", "on");
				string disable = normalSprite.Replace("off", "neg");

				UIAtlas atlas = uiSprite.atlas;
				if( atlas != null )
				{
					foreach( UISpriteData uiSpriteData in atlas.spriteList )
					{
						if( uiSpriteData.name == pressed )
						{
							pressedSprite = pressed;
						}
						else
						if( uiSpriteData.name == disable )
						{
							disabledSprite = disable;
						}
					}
				}
			}
		}

		// SE再生
		EventDelegate.Add( GetComponent<UIButton>().onClick, PlaySE );

		UIUtilities.UIUtility.SafeAddWidgetCollider(gameObject);
		UIUtilities.UIUtility.AutoFitWidgetCollider(gameObject);

		// Runs the queued post-Awake delegates once the button is fully set up, then marks it as
		// post-Awake.
		EventDelegate.Execute(onPostAwake);
		m_isPostAwake = true;
		m_isEnableHover = true;
		m_isEnabled = true;
	}

	/// <summary>
	/// Awake以降に登録したい時に使用
	/// JOBハイライトで使用
	/// </summary>
	/// <param name="c"></param>
	public void AddCallbackOnPostAwake(EventDelegate.Callback c)
	{
		EventDelegate.Add(onPostAwake, c);

		if (m_isPostAwake)
		{
			// Once Awake has run, the whole list executes again, so callbacks added earlier are
			// called again too.
			EventDelegate.Execute(onPostAwake);
		}
	}

	#region Event
	// 情報：毎フレーム呼ばれる
	protected virtual void Update()
	{
	}

	// 情報：毎フレーム処理が終わった後に呼ばれる
	protected virtual void LateUpdate()
	{
	}

	// 情報：入力されている時に反応を起こす関数を登録
	public void SetActionHoldPress( System.Action action )
	{
		actionHoldPress = action;
	}

	// 情報：ボタンから指を放した時に反応を起こす関数を登録
	public void SetActionFree( System.Action action )
	{
		actionFree = action;
	}
	#endregion // Event

	#region プライベートメソッド
	/// <summary>
	/// SE再生
	/// </summary>
	private void PlaySE(){
		// SEを再生しない設定
		if( m_disableSE ) { return; }

		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
	
		if( normalSprite != null )
		{
			// The sound is picked by the normal sprite's name prefix; sprites with other prefixes
			// play nothing.
			if( normalSprite.StartsWith("cmn_btn_l01") ) {
				soundManager.GenerateSEFromRowData( 201, 0.0f );
			}

			// button発生音
			if( normalSprite.StartsWith("cmn_btn_l02") ||
				normalSprite.StartsWith( "cmn_head_btn_close" )) {
				soundManager.GenerateSEFromRowData( 204, 0.0f );
			}

			if( normalSprite.StartsWith("cmn_choicebg") ) {
				soundManager.GenerateSE( 221, 0.0f, false );
			}
		}
	}

	// OnClick時の処理追加
	public void SetAction( EventDelegate.Callback action )
	{
		EventDelegate.Add(onClick, action);
	}

	/// <summary>
	/// 登録したイベントを削除
	/// </summary>
	public void ClearAction()
	{
		onClick.Clear();
	}

	/// <summary>
	/// コール時の処理にハンドル受け取るタイプ
	/// </summary>
	/// <param name="handle"></param>
	public void SetHandleAction( int handle, System.Action< int > action )
	{
		this.handle = handle;
		// The closure uses the handle parameter, so a later change to the handle property does not
		// affect it.
		EventDelegate.Add(onClick, delegate(){
			action( handle );
		});
	}

	public void ReloadSprite(string normalSprite = null)
	{
		if (normalSprite != null)
		{
			this.normalSprite = normalSprite;
		}

		if( this.normalSprite != null )
		{
			// Unlike Awake, this assigns the derived names without checking that the atlas
			// contains them.
			this.pressedSprite = this.normalSprite.Replace("off", "on");
			this.disabledSprite = this.normalSprite.Replace("off", "neg");
		}
	}

	#region UIButton (Event)
	protected override void OnDragOver()
	{
		base.OnDragOver();

		EventDelegate.Execute(onDragOver);
	}

	protected override void OnDragOut()
	{
		base.OnDragOut();
		
		EventDelegate.Execute(onDragOut);
	}

	protected override void OnHover(bool isOver)
	{
		// Hover is dropped while disabled, or while SetEnableHover(false) is in effect.
		if (! m_isEnabled)
		{
			return;
		}

		// ホバ―フラグがたっている場合
		if (m_isEnableHover)
		{
			base.OnHover(isOver);
		}
	}

	/// <summary>
	/// ホバ―の有効設定
	/// (入力中はホバリングしないようにするため)
	/// </summary>
	/// <param name="isEnable"></param>
	public void SetEnableHover(bool isEnable)
	{
		m_isEnableHover = isEnable;
	}

	protected override void OnClick()
	{
		if (! m_isEnabled)
		{
			return;
		}

		base.OnClick();
	}

	protected override void OnPress(bool isPressed)
	{
		if (! m_isEnabled)
		{
			return;
		}
		
		// The pressed flag is recorded before the hold/release action runs and before the base
		// press handling.
		pressed = isPressed;
		if ((isPressed) && (actionHoldPress != null))
		{
			actionHoldPress();
		}
		else if ((! isPressed) && (actionFree != null))
		{
			actionFree();
		}

		base.OnPress(isPressed);
	}

	public void SetDisableSE(bool disabled)
	{
		m_disableSE = disabled;
	}
	#endregion // UIButton (Event)

	#endregion // プライベートメソッド

	#region メンバ変数
	// 情報：入力されている時に反応を起こす関数
	private System.Action actionHoldPress;
	// 情報：ボタンから指を放した時に反応を起こす関数
	private System.Action actionFree;

	// 情報：SE再生無効
	private bool m_disableSE;

	#endregion // メンバ変数
}
