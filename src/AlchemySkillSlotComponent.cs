/*
 * Runs a slot-machine style reel for one skill slot of a weapon or armor on the alchemy result
 * screen. StartEffect starts the _UpdateEffect coroutine. That coroutine waits until Start has
 * wired the buttons, builds a vertical column of skill elements under m_panel, slides the cover
 * frame aside, and then spins the column through _UpdateIntro and _UpdateLoop until it lands on
 * the element at m_stopIndex. After that the buttons steer it through shared flags. Confirm sets
 * m_isDecision, which ends the loop and calls the end callback. Retry asks for confirmation and
 * sends a change_skill request. The response callback rewrites m_stopIndex, m_premium and
 * m_expectation, then sets m_startRetry so the loop spins again. All reel motion goes through
 * _Moving and _SetCenter, which shift every element in m_itemList and wrap elements that leave the
 * visible window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using EffectUtilitys;
using UIUtilities;

public partial class AlchemySkillSlotComponent : BaseMonoBehaviour
{
	/// <summary>
	/// Cover sprite over the reel. _UpdateCreateSlot resets it to x = 0, and _UpdateOpenSlot slides
	/// it to x = 970.
	/// </summary>
	[SerializeField] private UISprite m_dissalowFrameObject = null;
	/// <summary>
	/// Parent for every reel element that is created, so all element positions are local to this
	/// panel.
	/// </summary>
	[SerializeField] private GameObject m_panel = null;
	[SerializeField] private GameObject m_btnStop = null;
	[SerializeField] private GameObject m_btnJem = null;
	[SerializeField] private GameObject m_btnConf = null;
	[SerializeField] private GameObject m_arrow = null;
	[SerializeField] private GameObject m_lock = null;
	/// <summary>
	/// Curve sampled each tick of the first phase of _UpdateIntro. Its value scales a fixed
	/// per-frame shift of 20 units.
	/// </summary>
	[SerializeField] private AnimationCurve m_introCurve = null;
	/// <summary>
	/// Curve sampled during the second phase of _UpdateIntro. Its value scales a per-frame shift of
	/// one third of an element height.
	/// </summary>
	[SerializeField] private AnimationCurve m_loopCurve = null;
	[SerializeField] private MhtbLabel m_slotLabel = null;
	[SerializeField] private MhtbButton m_frameButton = null;

	/// <summary>
	/// Handle of the running _UpdateEffect. It is kept so that a second StartEffect call stops the
	/// earlier run before starting a new one.
	/// </summary>
	private IEnumerator m_coroutine = null;
	/// <summary>
	/// Reel element transforms in creation order, followed by any padding clones. Each element is
	/// expected to sit one m_height above the element before it in the list, because the wrap step
	/// in _Moving depends on that cyclic order.
	/// </summary>
	private List<Transform> m_itemList = new List<Transform>();
	/// <summary>
	/// Vertical step between reel elements. It is taken from the icon sprite height of the last
	/// created element, and it stays 0 until _UpdateCreateSlot has built at least one element.
	/// </summary>
	private float m_height = 0.0f;
	/// <summary>
	/// Set by the stop button and cleared before every retry spin.
	/// </summary>
	private bool m_slotStop = false;
	/// <summary>
	/// Index in m_itemList of the element the reel should land on. It is -1 when the target skill
	/// id is not among the built elements.
	/// </summary>
	private int m_stopIndex = -1;
	/// <summary>
	/// Holds the real stop index while m_expectation is 2, because m_stopIndex is then pointed at
	/// the lowest-rarity skill for a first, feint stop.
	/// </summary>
	private int m_tmpStopIndex = -1;
	private bool m_initialized = false;
	/// <summary>
	/// Becomes true once a skill-change response has arrived, and never goes back to false. IsRetry
	/// reports it.
	/// </summary>
	private bool m_retry = false;
	private bool m_isDecision = false;
	private int m_slotIndex = 0;
	private AlchemyResultInfo m_resultInfo = null;
	private GemPurchaseMenuComponent m_gemPurchaseMenuComponent = null;
	private AlchemyEffectComponent m_effectComponent = null;
	/// <summary>
	/// When true the reel skips spinning and starts centered on the slot's current skill.
	/// _RequestSkillChange clears it so that later passes do spin.
	/// </summary>
	private bool m_startSelect = false;
	private AlchemyEffectInfo m_info = null;
	/// <summary>
	/// A positive value forces m_expectation to 0 in both Initialize and _SkillChangeCallback.
	/// _showEffect plays a portent effect for the values 1, 2 and 3.
	/// </summary>
	private int m_premium = 0;
	/// <summary>
	/// The value 2 makes _UpdateEffect stop on the lowest-rarity skill first and then re-spin to
	/// the real target. The value 1 selects the cut-in in _showEffect.
	/// </summary>
	private int m_expectation = 0;
	/// <summary>
	/// Set by _SkillChangeCallback to break the wait-for-decision loop in _UpdateEffect and start
	/// another spin.
	/// </summary>
	private bool m_startRetry = false;
	/// <summary>
	/// Counts skill icon atlas loads, so that OnDestroy can request the same number of releases.
	/// </summary>
	private int m_iconLoadCount = 0;

	/// <summary>
	/// Sets m_initialized at the end, and _UpdateEffect polls that flag. This means StartEffect may
	/// be called before Unity has run Start.
	/// </summary>
	public override void Start()
	{
		base.Start();

		// The arrow stays hidden and the lock stays shown until _UpdateEffect begins.
		UIUtility.SetActive( m_arrow, false );
		UIUtility.SetActive( m_lock, true );

		UIUtility.SetButtonAction( m_btnStop, this._SlotStop );
		UIUtility.SetButtonAction( m_btnJem, this._SlotRetry );
		UIUtility.SetButtonAction( m_btnConf, this._Decision );

		// Buttons are greyed out as well as hidden, so showing them later does not make them
		// clickable until _SetEnableButton enables them.
		this._SetEnableButton( m_btnStop, false );
		this._SetEnableButton( m_btnJem, false );

		UIUtility.SetActive( m_btnStop, false );
		UIUtility.SetActive( m_btnJem, false );
		UIUtility.SetActive( m_btnConf, false );

		m_initialized = true;

		// The frame button opens the skill detail window. _ShowSkill ignores the press unless the
		// confirm button is visible.
		m_frameButton.SetAction( this._ShowSkill );
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// One atlas release is requested per icon load.
		for ( int i = 0; i < m_iconLoadCount; ++i )
		{
			MahotobiUtility.RequestIconAtlasDestroy( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable() );
		}

		// Drops the references to scene objects and shared data once the component is gone.
		m_dissalowFrameObject = null;
		m_panel = null;
		m_btnStop = null;
		m_btnJem = null;
		m_btnConf = null;
		m_arrow = null;
		m_lock = null;
		m_introCurve = null;
		m_loopCurve = null;
		m_slotLabel = null;
		m_coroutine = null;
		m_itemList = null;
		m_resultInfo = null;
		m_gemPurchaseMenuComponent = null;
		m_effectComponent = null;
		m_info = null;
		m_frameButton = null;
	}

	public bool IsRetry()
	{
		return m_retry;
	}

	public int GetSlotIndex()
	{
		return m_slotIndex;
	}

	public bool IsDecision()
	{
		return m_isDecision;
	}

	/// <summary>
	/// Maps slot index 0 to 3 to a text key. Any other index keeps the first key.
	/// </summary>
	public void SetTitle( int index )
	{
		string text = "IDC_TEXT_0000279";

		switch( index )
		{
			case 0:
				text = "IDC_TEXT_0000279";
				break;
			case 1:
				text = "IDC_TEXT_0000280";
				break;
			case 2:
				text = "IDC_TEXT_0000281";
				break;
			case 3:
				text = "IDC_TEXT_0000282";
				break;
		}

		m_slotLabel.SetText( text );
	}

	/// <summary>
	/// Must run before StartEffect, which relies on m_info and m_slotIndex. Per-slot values are
	/// read by index and fall back to 0 when a list is null or too short.
	/// </summary>
	public void Initialize( AlchemyEffectComponent co, int index, AlchemyEffectInfo info )
	{
		m_info = info;

		m_effectComponent = co;

		m_startSelect = m_info.startSelect;

		m_slotIndex = index;

		// Example: premiumList [0, 2] with index 1 gives m_premium 2, so m_expectation is forced
		// to 0. The same list with index 3 gives 0.
		m_premium = m_info.premiumList != null && m_info.premiumList.Count > m_slotIndex ? m_info.premiumList[m_slotIndex] : 0;

		if ( m_premium > 0 )
		{
			m_expectation = 0;
		}
		else
		{
			m_expectation = m_info.expectationList != null && m_info.expectationList.Count > m_slotIndex ? m_info.expectationList[m_slotIndex] : 0;
		}
	}

	/// <summary>
	/// Restarts the reel for one result. Any previous run is stopped, the slot title is set, and
	/// the target skill id for this slot is taken from the result before the coroutine starts.
	/// </summary>
	public void StartEffect( AlchemyResultInfo resultInfo, Action<AlchemySkillSlotComponent> endCallback )
	{
		// Only the list is cleared here. The element objects themselves stay parented under
		// m_panel.
		m_itemList.Clear();

		m_resultInfo = resultInfo;

		if ( m_coroutine != null )
		{
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}

		this.SetTitle( m_slotIndex );

		int skillId = AlchemyMenuHelper.GetSkillId( m_slotIndex, resultInfo );

		m_coroutine = this._UpdateEffect( resultInfo.skillIdList, skillId, endCallback );
		StartCoroutine( m_coroutine );
	}

	/// <summary>
	/// Flags the stop request and greys out the stop button, so repeated presses do nothing
	/// further.
	/// </summary>
	private void _SlotStop()
	{
		SoundManager.GetInstance().GenerateSE(201, 0);

		m_slotStop = true;

		this._SetEnableButton( m_btnStop, false );
	}

	/// <summary>
	/// Chooses how to pay for a re-roll. It first looks for item 10070 in m_info.userItemParamList.
	/// Without that item it falls back to 5 magic stones, and if too few stones are held it offers
	/// gem purchase. Every branch only opens a confirm window, and the request is sent from that
	/// window's callback.
	/// </summary>
	private void _SlotRetry()
	{
		SoundManager.GetInstance().GenerateSE(201, 0);

		// Magic stone cost of one re-roll.
		int requireNum = 5;

		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();

		GameDataManager gdManager	= GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUserData	= gdManager.GetUserData();

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		ItemParam itemParam = paramManager.GetItemParam( 10070 );

		UserItemParam userItemParam = null;

		foreach ( var p in m_info.userItemParamList )
		{
			if( p.item_id == 10070 )
			{
				userItemParam = p;
				break;
			}
		}

		int useNum = 1;

		// Example: no item held and totalMagicStone 7, so the window shows {5, 7} and OK leads to
		// cost type 2. With 3 stones the purchase prompt opens instead.
		if( userItemParam == null || userItemParam.count <= 0 )
		{
			int haveNum = gameUserData.totalMagicStone;

			if( requireNum <= haveNum )
			{
				object[] cntArr = { requireNum, gameUserData.totalMagicStone };
				guiManager.GenerateConfirmWindow("IDC_TEXT_0000243", _RequestSkillChangeToJem, cntArr);
				return;
			}
			else
			{
				guiManager.GenerateConfirmWindow("IDC_TEXT_0001763", this._ToBuyGem, "IDC_TEXT_0001851", "IDC_TEXT_0000850", false);
				return;
			}
		}
		else
		{
			// Shows the item name, the quantity to use (1) and the quantity held. OK leads to cost
			// type 1.
			object[] cntArr = { itemParam.name, useNum, userItemParam.count };
			guiManager.GenerateConfirmWindow("IDC_TEXT_0000264", _RequestSkillChangeToItem, cntArr);
			return;
		}
	}

	/// <summary>
	/// True when at least one item 10070 is held. It uses the same lookup as _SlotRetry, so both
	/// methods agree on which payment path applies.
	/// </summary>
	private bool _IsUseItem()
	{
		UserItemParam userItemParam = null;

		foreach ( var p in m_info.userItemParamList )
		{
			if( p.item_id == 10070 )
			{
				userItemParam = p;
				break;
			}
		}

		int useNum = 1;

		int haveNum = userItemParam != null ? userItemParam.count : 0;

		return haveNum >= useNum;
	}

	/// <summary>
	/// Relabels the retry button according to the payment path and hides its Sprite child whenever
	/// the item is usable. Missing children are skipped.
	/// </summary>
	public void ChangeBtn()
	{
		bool isUse = _IsUseItem();

		Transform labelTrn = m_btnJem.transform.FindChild( "Label" );
		Transform spriteTrn = m_btnJem.transform.FindChild( "Sprite" );

		MhtbLabel label = labelTrn != null ? labelTrn.GetComponent<MhtbLabel>() : null;

		if ( spriteTrn != null )
		{
			spriteTrn.gameObject.SetActive( !isUse );
		}
		if( label != null )
		{
			label.SetText( isUse ? "IDC_TEXT_0000189" : "IDC_TEXT_0000220" );
		}
	}

	/// <summary>
	/// Opens the gem purchase window only on a positive answer and only while
	/// m_gemPurchaseMenuComponent is null.
	/// </summary>
	private void _ToBuyGem( bool isPositive )
	{
		if( isPositive == true && null == m_gemPurchaseMenuComponent)
		{
			m_gemPurchaseMenuComponent = GemPurchaseMenuComponent.ShowSubMenuWindow();

			// On close, the main menu's common sub-window elements are hidden again, if the
			// current scene is the main menu.
			m_gemPurchaseMenuComponent.onClose = () =>
			{
				var sceneManager = GameManager.GetInstance().GetSceneManager();

				var scene = sceneManager.GetScene() as MainMenuScene;
				
				if (scene != null)
				{
					scene.SetVisibleSubWindowCommons(false);
				}
			};
		}
	}

	/// <summary>
	/// Sets the flag that the wait loop in _UpdateEffect polls, and greys out confirm and retry so
	/// that no re-roll can start after the choice is made.
	/// </summary>
	private void _Decision()
	{
		SoundManager.GetInstance().GenerateSE( 201, 0 );
		m_isDecision = true;

		this._SetEnableButton( m_btnConf, false );
		this._SetEnableButton( m_btnJem, false );
	}

	/// <summary>
	/// Builds the reel. Each id with a known skill param becomes an element stacked at y = Count *
	/// m_height. The method records where the stop skill and the start skill ended up, pads very
	/// short reels, centers the reel, and then waits about one second.
	/// </summary>
	private IEnumerator _UpdateCreateSlot( List<int> idList, int stopSkillId )
	{
		m_itemList.Clear();

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		m_stopIndex = -1;
		// The cover is put back over the reel before it is rebuilt.
		m_dissalowFrameObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

		// 0 is used as a "no start skill" marker when m_startSelect is false.
		int startSkillId = m_startSelect ? AlchemyMenuHelper.GetSkillId( m_slotIndex, m_resultInfo ) : 0;
		int startIndex = -1;

		UILabel skillLabel;

		foreach ( int skillId in idList )
		{
			ActionSkillParam skillParam = paramManager.GetActionSkillParam( skillId );

			if ( skillParam != null )
			{
				GameObject skillElementObject = Instantiate( Resources.Load( "Scene/Alchemy/AlchemySkillSlotElement" ), Vector3.zero, Quaternion.identity ) as GameObject;

				skillLabel = skillElementObject.transform.Find( "SkillName" ).GetComponent<UILabel>();
				skillLabel.text = skillParam.name;

				// Copies the name label at the given offset in white, one depth below the
				// original. The eight calls that follow surround the text with 3-unit copies to
				// form an outline.
				Action<Vector3> localOutline = ( v ) =>
				{
					UILabel label = UILabel.Instantiate( skillLabel );
					label.transform.parent = skillLabel.transform.parent;
					label.transform.localPosition = skillLabel.transform.localPosition + v;
					label.applyGradient = false;
					label.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					label.effectColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					label.depth = skillLabel.depth - 1;
				};

				localOutline( new Vector3(  3.0f,  0.0f, 0.0f ) );
				localOutline( new Vector3( -3.0f,  0.0f, 0.0f ) );
				localOutline( new Vector3(  0.0f,  3.0f, 0.0f ) );
				localOutline( new Vector3(  0.0f, -3.0f, 0.0f ) );
				localOutline( new Vector3( -3.0f,  3.0f, 0.0f ) );
				localOutline( new Vector3(  3.0f, -3.0f, 0.0f ) );
				localOutline( new Vector3( -3.0f, -3.0f, 0.0f ) );
				localOutline( new Vector3(  3.0f,  3.0f, 0.0f ) );

				UISprite rareSprite = skillElementObject.GetComponent<UISprite>();

				string spriteName = "slot_in_1";

				// Rarities 1 to 4 choose the frame sprite and the label colours. Any other rarity
				// keeps the "slot_in_1" frame and the prefab's label colours.
				switch ( skillParam.rarity )
				{
				case 1:
					spriteName = "slot_in_1";
					skillLabel.applyGradient = false;
					skillLabel.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					break;
				case 2:
					spriteName = "slot_in_2";
					skillLabel.applyGradient = true;
					skillLabel.gradientTop = FSColorUtility.ToColor( "#00B5FF" );
					skillLabel.color = FSColorUtility.ToColor( "#01EAFF" );
					break;
				case 3:
					spriteName = "slot_in_3";
					skillLabel.applyGradient = true;
					skillLabel.gradientTop = FSColorUtility.ToColor( "#FF0000" );
					skillLabel.color = FSColorUtility.ToColor( "#FF6501" );
					break;
				case 4:
					spriteName = "slot_in_4";
					skillLabel.applyGradient = true;
					skillLabel.gradientTop = FSColorUtility.ToColor( "#FFAE00" );
					skillLabel.color = FSColorUtility.ToColor( "#FFFF01" );
					break;
				}

				rareSprite.spriteName = spriteName;

				UISprite iconSprite = skillElementObject.transform.Find( "SkillIcon" ).GetComponent<UISprite>();
				iconSprite.alpha = 1.0f;

				MahotobiUtility.SetupActionSkillTexture( iconSprite, skillParam.icon_id );
				// SetupActionSkillTexture loads the atlas only for a positive icon id.
				if ( skillParam.icon_id > 0 )
				{
					++m_iconLoadCount;
				}

				// Overwritten for each element, so every element's icon is assumed to have the
				// same height.
				m_height = iconSprite.height;

				skillElementObject.transform.parent = m_panel.transform;
				// Example: the third kept element (Count 2) with height 100 is placed at y = 200.
				skillElementObject.transform.localPosition = new Vector3( 0.0f, m_itemList.Count * m_height, 0.0f );
				skillElementObject.transform.localScale = Vector3.one;

				m_itemList.Add( skillElementObject.transform );

				// If an id appears twice, the later element becomes the stop index.
				if ( stopSkillId == skillId )
				{
					m_stopIndex = m_itemList.Count - 1;
				}

				if( m_startSelect == true )
				{
					if ( startSkillId == skillId )
					{
						startIndex = m_itemList.Count - 1;
					}
				}
			}
		}

		// A one-element reel is cloned three times, giving four copies of element 0. A two-element
		// reel gets copies of 0 and 1, giving the order 0, 1, 0, 1. The clones duplicate whole
		// elements, outline labels included, and the stop index still refers to an original
		// element.
		if ( m_itemList.Count == 1 )
		{
			for ( int i = 0; i < 3; ++i )
			{
				GameObject skillElementObject = UnityEngine.GameObject.Instantiate( m_itemList[0].gameObject ) as GameObject;

				skillElementObject.transform.parent = m_panel.transform;
				skillElementObject.transform.localPosition = new Vector3( 0.0f, m_itemList.Count * m_height, 0.0f );
				skillElementObject.transform.localScale = Vector3.one;

				m_itemList.Add( skillElementObject.transform );
			}
		}

		if ( m_itemList.Count == 2 )
		{
			for ( int i = 0; i < 2; ++i )
			{
				GameObject skillElementObject = UnityEngine.GameObject.Instantiate( m_itemList[i].gameObject ) as GameObject;

				skillElementObject.transform.parent = m_panel.transform;
				skillElementObject.transform.localPosition = new Vector3( 0.0f, m_itemList.Count * m_height, 0.0f );
				skillElementObject.transform.localScale = Vector3.one;

				m_itemList.Add( skillElementObject.transform );
			}
		}

		// A start index of -1 (not found) and a start index of 0 both center element 0.
		_SetCenter( ref m_itemList, startIndex > 0 ? startIndex : 0, m_height );

		// With duration fixed at 1, the timer starts at 0 and the loop yields frames until about
		// one second of Time.deltaTime has accumulated.
		float duration = 1.0f;

		float timer = duration <= 0.0f ? 1.0f : 0.0f;

		while( timer < 1.0f )
		{
			timer += Time.deltaTime / duration;

			if( timer >= 1.0f )
			{
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Slides the cover from x = 0 to x = 970 over 0.3 seconds, using the progress value that
	/// SmoothTimer passes in.
	/// </summary>
	private IEnumerator _UpdateOpenSlot()
	{
		IEnumerator disableCoroutine = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			m_dissalowFrameObject.transform.localPosition =  new Vector3( Mathf.Lerp( 0.0f, 970.0f, time ), 0.0f, 0.0f );

		}, 0.3f );

		while ( disableCoroutine.MoveNext() ) yield return null;
	}

	/// <summary>
	/// Start-up motion in two timed phases. For non-negative curve values, the first phase (0.5
	/// seconds) shifts elements with a negative value, which moves them upward in _Moving. The
	/// second phase (1 second) shifts them the other way by up to a third of a height per tick,
	/// playing sound 239 whenever _Moving reports an element reaching the wrap threshold. Passing
	/// reverse flips both directions.
	/// </summary>
	private IEnumerator _UpdateIntro( bool reverse = false )
	{
		float moveVal = m_height / 3.0f;
		float size = m_height;

		float dir = 1.0f;

		if( reverse == true )
		{
			dir = -1.0f;
		}

		IEnumerator introCoroutine = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = m_introCurve.Evaluate( f );

			_Moving( ref m_itemList, 20.0f * Time.timeScale * -time * dir, size, null );

		}, 0.5f );

		while ( introCoroutine.MoveNext() ) yield return null;

		IEnumerator loopCoroutine = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = m_loopCurve.Evaluate( f );

			_Moving( ref m_itemList, moveVal * Time.timeScale * time * dir, size, null ,( c )=>{
				SoundManager.GetInstance().GenerateSE(239, 0.0f);
			}
			);

		}, 1.0f );

		while ( loopCoroutine.MoveNext() ) yield return null;
	}

	/// <summary>
	/// Main sequence of one slot. It waits for Start, shows the controls, builds the reel and opens
	/// it, then repeats spin, wait for confirm or retry until the choice is confirmed. Only a
	/// confirm ends the loop and calls endCallback.
	/// </summary>
	private IEnumerator _UpdateEffect( List<int> idList, int stopSkillId, Action<AlchemySkillSlotComponent> endCallback )
	{
		while ( m_initialized == false )
		{
			yield return null;
		}

		UIUtility.SetActive( m_arrow, true );
		UIUtility.SetActive( m_lock, false );

		UIUtility.SetActive( m_btnStop, true );
		UIUtility.SetActive( m_btnJem, true );

		IEnumerator co = null;

		co = this._UpdateCreateSlot( idList, stopSkillId );
		while ( co.MoveNext() ) yield return null;

		co = this._UpdateOpenSlot();
		while ( co.MoveNext() ) yield return null;

		yield return new WaitForSeconds( 0.5f );

		while ( true )
		{
			// Checked again on every pass, because _SkillChangeCallback may have stored a new
			// expectation before a retry pass.
			if ( m_expectation == 2 )
			{
				m_tmpStopIndex = m_stopIndex;

				m_stopIndex = this._FindLowSkillIndex();
			}

			if ( m_startSelect == false )
			{
				co = _UpdateIntro();
				while ( co.MoveNext() ) yield return null;

				_SetEnableButton( m_btnStop, true );

				// When m_expectation is 2 this callback leaves confirm hidden, because a second
				// spin to the real target follows.
				co = _UpdateLoop( ( endcb ) =>
				{
					if ( m_expectation != 2 )
					{
						UIUtility.SetActive( m_btnStop, false );
						UIUtility.SetActive( m_btnConf, true );

						_SetEnableButton( m_btnJem, true );
					}
				});
				while ( co.MoveNext() ) yield return null;
			}
			else
			{
				UIUtility.SetActive( m_btnStop, false );
				UIUtility.SetActive( m_btnConf, true );

				_SetEnableButton( m_btnJem, true );
			}

			// Second stop for expectation 2. After a one-second pause the real index is restored
			// and the reel spins again with the extra argument true. The expectation is cleared
			// when that spin finishes.
			if ( m_expectation == 2 )
			{
				yield return new WaitForSeconds( 1.0f );

				m_stopIndex = m_tmpStopIndex;
				m_tmpStopIndex = -1;
				co = _UpdateLoop( ( endcb ) =>
				{
					m_expectation = 0;

					UIUtility.SetActive( m_btnStop, false );
					UIUtility.SetActive( m_btnConf, true );

					_SetEnableButton( m_btnJem, true );
				}, true );

				while ( co.MoveNext() ) yield return null;

			}

			// The confirm button is shown again on every path before waiting, including the
			// startSelect path.
			UIUtility.SetActive( m_btnConf, true );

			// Waits until the player confirms or until a skill-change response sets m_startRetry.
			while ( m_isDecision == false )
			{
				if ( m_startRetry == true )
				{
					break;
				}

				yield return null;
			}

			if ( m_isDecision == true )
			{
				break;
			}

			// Prepares the next pass: flags are reset, retry and confirm are blocked, and the stop
			// button is shown greyed out until the next spin enables it.
			m_startRetry = false;
			m_slotStop = false;

			_SetEnableButton( m_btnJem, false );

			UIUtility.SetActive( m_btnConf, false );
			UIUtility.SetActive( m_btnStop, true );

			_SetEnableButton( m_btnStop, false );
		}

		if ( endCallback != null )
		{
			endCallback( this );
		}
	}

	/// <summary>
	/// Spins downward by half a height per frame, scaled by timeScale, for three seconds. It then
	/// continues at the same unscaled speed until _Moving reports that the element after
	/// m_stopIndex is at or below -size.
	/// </summary>
	private IEnumerator _SlotEffect_HighSpeed( float size )
	{
		float moveVal = m_height / 2.0f;
		float speedTime = 0.0f;

		bool end = false;

		while ( speedTime < 3.0f )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			speedTime += Time.deltaTime;

			yield return null;
		}

		while ( true )
		{
			_Moving( ref m_itemList, moveVal, size, ( c ) =>
			{
				if ( _GetNextIndex( m_stopIndex, m_itemList.Count ) == c )
				{
					end = true;
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Wobble stop between the target and one neighbour. selectType 0 uses the next element and
	/// selectType 1 uses the previous one. The reel runs seven frames at `before`, then swings back
	/// and forth at 40 units per frame with pauses of 0.5, 0.4 and 0.3 seconds, snapping with
	/// _SetCenter after each swing. It then reverses `before` for seven frames, shakes for one
	/// second, and finishes with a final unscaled move that ends at the neighbour threshold.
	/// </summary>
	private IEnumerator _SlotEffect_TwoSelections( float before, float size, int selectType )
	{
		float moveVal = 40.0f;

		IEnumerator co = null;

		bool end = false;

		int moveCount = 0;

		float purupuru = 3.0f;

		// Decides from the parity of the current millisecond whether the later shake flips
		// direction on every tick.
		bool purupuruSelect = ( System.DateTime.Now.Millisecond % 2 == 0 ) ? true : false;

		while ( true )
		{
			_Moving( ref m_itemList, before * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			moveCount++;

			// The count is checked after each move, so the loop moves seven times and yields six
			// frames.
			if ( moveCount > 6 )
			{
				break;
			}
			yield return null;
		}

		// A SmoothTimer with an empty body only acts as a timed pause.
		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			return;

		}, 0.5f );

		while ( co.MoveNext() ) yield return null;

		end = false;

		while ( true )
		{
			// A negative value moves elements upward, so the callback reports indices whose y is
			// at least +size.
			_Moving( ref m_itemList, -moveVal * Time.timeScale, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( _GetNextIndex( m_stopIndex, m_itemList.Count ) == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( m_stopIndex == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}

		if ( selectType == 0 )
		{
			_SetCenter( ref m_itemList, m_stopIndex, size );
		}
		else if ( selectType == 1 )
		{
			_SetCenter( ref m_itemList, _GetPrevIndex( m_stopIndex,  m_itemList.Count ), size );
		}


		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			return;

		}, 0.5f );

		while ( co.MoveNext() ) yield return null;

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( m_stopIndex == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( _GetPrevIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}

		if ( selectType == 0 )
		{
			_SetCenter( ref m_itemList, _GetNextIndex( m_stopIndex,  m_itemList.Count ), size );
		}
		else if ( selectType == 1 )
		{
			_SetCenter( ref m_itemList, m_stopIndex, size );
		}

		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			return;

		}, 0.4f );

		while ( co.MoveNext() ) yield return null;

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, -moveVal * Time.timeScale, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( _GetNextIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( m_stopIndex == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}

		if ( selectType == 0 )
		{
			_SetCenter( ref m_itemList, m_stopIndex,  size );
		}
		else if ( selectType == 1 )
		{
			_SetCenter( ref m_itemList, _GetPrevIndex( m_stopIndex,  m_itemList.Count ), size );
		}

		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			return;

		}, 0.3f );

		while ( co.MoveNext() ) yield return null;

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( m_stopIndex == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( _GetPrevIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}

		if ( selectType == 0 )
		{
			_SetCenter( ref m_itemList, _GetNextIndex( m_stopIndex,  m_itemList.Count ), size );
		}
		else if ( selectType == 1 )
		{
			_SetCenter( ref m_itemList, m_stopIndex, size );
		}

		moveCount = 0;

		while ( true )
		{
			_Moving( ref m_itemList, -before * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			moveCount++;

			if ( moveCount > 6 )
			{
				break;
			}
			yield return null;
		}

		if ( selectType == 0 )
		{
			purupuru = 3.0f;
		}
		else if ( selectType == 1 )
		{
			purupuru = -3.0f;
		}


		// When purupuruSelect is true the sign flips on every tick, which shakes the reel in
		// place. Otherwise the reel keeps drifting in one direction for the whole second.
		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			if ( purupuruSelect == true )
			{
				purupuru = -purupuru;
			}

			_Moving( ref m_itemList, purupuru * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			return;

		}, 1.0f );

		while ( co.MoveNext() ) yield return null;

		// For selectType 0 the final move goes upward, toward the next element. For selectType 1
		// it goes downward, toward the previous one.
		if ( selectType == 0 )
		{
			moveVal = -moveVal;
		}

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( _GetNextIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( _GetPrevIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Damped settle. After seven frames at `before` and a 0.1-second pause, six phases each ease a
	/// per-frame shift from an amplitude down to 0. The amplitudes alternate sign and shrink, and
	/// each phase lasts 0.1 seconds longer than the one before. A final unscaled move at `before`
	/// then runs until the neighbour chosen by selectType crosses its threshold.
	/// </summary>
	private IEnumerator _SlotEffect_CenterStop( float before, float size, int selectType )
	{
		float moveVal = 0.0f;

		IEnumerator co = null;

		bool end = false;

		int moveCount = 0;

		float speedTime = 0.0f;

		// Example: with m_height 100 the six starting amplitudes are 20, -18, 14, -10, 6 and -2,
		// and the phase lengths are 0.1 to 0.6 seconds.
		float moveMax = m_height / 5.0f;
		float moveMin = -( m_height / 5.0f );

		float fromVal = moveMax;
		float toVal = 0.0f;

		float speed = 0.1f;

		while ( true )
		{
			_Moving( ref m_itemList, before * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			moveCount++;

			if ( moveCount > 6 )
			{
				break;
			}
			yield return null;
		}

		co = EffectUtility.SmoothTimer( ( f ) =>
		{
			float time = f;

			return;

		}, 0.1f );

		while ( co.MoveNext() ) yield return null;

		fromVal = moveMax;
		toVal = 0.0f;
		speedTime = 0.0f;

		while ( true )
		{
			// Negating the lerp means a positive amplitude moves elements upward in _Moving.
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		fromVal = moveMin * 0.9f;
		toVal = 0.0f;
		speedTime = 0.0f;
		speed += 0.1f;

		while ( true )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		fromVal = moveMax * 0.7f;
		toVal = 0.0f;
		speedTime = 0.0f;
		speed += 0.1f;

		while ( true )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		fromVal = moveMin * 0.5f;
		toVal = 0.0f;
		speedTime = 0.0f;
		speed += 0.1f;

		while ( true )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		fromVal = moveMax * 0.3f;
		toVal = 0.0f;
		speedTime = 0.0f;
		speed += 0.1f;

		while ( true )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		fromVal = moveMin * 0.1f;
		toVal = 0.0f;
		speedTime = 0.0f;
		speed += 0.1f;

		while ( true )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				break;
			}

			yield return null;
		}



		moveVal = before;

		if ( selectType == 0 )
		{
			moveVal = -moveVal;
		}

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( _GetNextIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( _GetPrevIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Swinging stop. Six small moves of a tenth of a height are followed by four sweeps between
	/// +h/3 and -h/3. The sweeps last 0.1, 0.2, 0.3 and 0.4 seconds; the first runs from +h/3 to 0
	/// and the later ones from end to end. Then comes one further one-second sweep, and finally a
	/// move of 10 units per frame until the neighbour chosen by selectType crosses its threshold.
	/// </summary>
	private IEnumerator _StopEffect_Unknown( float size, int selectType )
	{
		float moveVal = m_height / 10.0f;

		bool end = false;

		int moveCount = 0;

		float speedTime = 0.0f;

		float moveMax = m_height / 3.0f;
		float moveMin = -( m_height / 3.0f );

		float fromVal = moveMax;
		float toVal = 0.0f;

		float speed = 0.1f;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});

			moveCount++;

			if ( moveCount > 5 )
			{
				break;
			}

			yield return null;
		}

		moveCount = 0;

		while ( moveCount < 4 )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			if ( speedTime >= 1.0f )
			{
				moveCount++;
				speedTime = 0.0f;
				speed += 0.1f;

				// The exact comparison works because fromVal is only ever assigned moveMax or
				// moveMin.
				if ( fromVal == moveMax )
				{
					fromVal = moveMin;
					toVal = moveMax;
				}
				else
				{
					fromVal = moveMax;
					toVal = moveMin;
				}
			}

			yield return null;
		}

		speedTime = 0.0f;
		// Reuses the from and to values set up by the last completed sweep, so this final pass
		// continues the alternation over a full second.
		speed = 1.0f;

		while ( speedTime < 1.0f )
		{
			moveVal = -Mathf.Lerp( fromVal, toVal, speedTime );
			speedTime += Time.deltaTime / speed;

			_Moving( ref m_itemList, moveVal * Time.timeScale, size, ( c ) =>
			{
				return;
			});


			yield return null;
		}

		moveVal = 10.0f;

		if ( selectType == 0 )
		{
			moveVal = -moveVal;
		}

		end = false;

		while ( true )
		{
			_Moving( ref m_itemList, moveVal, size, ( c ) =>
			{
				if ( selectType == 0 )
				{
					if ( _GetNextIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
				else if ( selectType == 1 )
				{
					if ( _GetPrevIndex( m_stopIndex,  m_itemList.Count ) == c )
					{
						end = true;
					}
				}
			} );

			if ( end == true )
			{
				break;
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Cyclic predecessor in a list of length max. Example: (0, 4) gives 3, and (-1, 4) also gives
	/// 3.
	/// </summary>
	private int _GetPrevIndex( int index, int max )
	{
		if ( (--index) < 0 )
		{
			index = max - 1;
		}

		return index;
	}

	/// <summary>
	/// Cyclic successor in a list of length max. Example: (3, 4) gives 0, and (-1, 4) gives 0, so a
	/// missing stop index behaves like element 0 in the stop checks.
	/// </summary>
	private int _GetNextIndex( int index, int max )
	{
		if ( (++index) > max - 1 )
		{
			index = 0;
		}

		return index;
	}

	/// <summary>
	/// Shifts every element by -val on y, so a positive val moves the reel down. While an element
	/// is at or beyond one size in the direction of travel, callback receives its index on every
	/// call, not only when it first crosses. endCallBack fires at most once per call, for the first
	/// element at 1.8 sizes or more. Elements at or beyond 1.8 sizes are then wrapped to the far
	/// end of the reel. A val of exactly 0 takes the downward branch.
	/// </summary>
	private void _Moving( ref List<Transform> list, float val, float size, Action<int> callback, Action<int> endCallBack = null )
	{
		Vector3 v = Vector3.zero;

		int count = list.Count;

		bool endCalled = false;

		for ( int i = 0; i < count; ++i )
		{
			v = list[i].localPosition;
			v.y -= val;
			list[i].localPosition = v;

			if ( val < 0.0f )
			{
				if ( size <= list[i].localPosition.y )
				{
					if ( callback != null )
					{
						callback( i );
					}
				}

				if ( size * 1.8f <= list[i].localPosition.y && endCalled == false )
				{
					if ( endCallBack != null )
					{
						endCallBack( i );
						endCalled = true;
					}
				}
			}
			else
			{
				if ( -size >= list[i].localPosition.y )
				{
					if ( callback != null )
					{
						callback( i );
					}
				}

				if ( -size * 1.8f >= list[i].localPosition.y && endCalled == false )
				{
					if ( endCallBack != null )
					{
						endCallBack( i );
						endCalled = true;
					}
				}
			}
		}

		// Wrapping runs after every element has moved. Each wrapped element is placed one size
		// beyond its cyclic list neighbour. Example: size 100, moving down, element 3 at y -180
		// and element 2 at y 120 puts element 3 at y 220, directly above element 2, so the column
		// stays gapless.
		for ( int i = 0; i < count; ++i )
		{
			if ( val < 0.0f )
			{
				if ( size * 1.8f <= list[i].localPosition.y )
				{
					list[i].localPosition = list[_GetNextIndex( i, count )].localPosition + Vector3.down * size;
				}
			}
			else
			{
				if ( -size * 1.8f >= list[i].localPosition.y )
				{
					list[i].localPosition = list[_GetPrevIndex( i, count )].localPosition + Vector3.up * size;
				}
			}
		}
	}

	/// <summary>
	/// Lays the reel out so that element `index` sits at y 0 and the following elements
	/// (cyclically) stack upward one size apart. The element just before `index` is then moved to
	/// -size. Example: four elements, index 1, size 100 gives 1:0, 2:100, 3:200, and 0 is moved
	/// from 300 to -100.
	/// </summary>
	private void _SetCenter( ref List<Transform> list, int index, float size )
	{
		for ( int i = 0; i < list.Count; ++i )
		{
			int size2 = i - index;

			if( size2 < 0 )
			{
				size2 += list.Count;
			}

			list[i].localPosition = Vector3.up * size * size2;
		}

		// Skipped on an empty list, where _GetPrevIndex would return -1.
		if( list.Count != 0 )
		{
			//見た目下にずらすため
			list[_GetPrevIndex( index, list.Count )].localPosition = new Vector3( 0.0f, -size, 0.0f );
		}
	}

	/// <summary>
	/// Enables or disables the UIButton on go and dims its Label gradient and its Sprite to grey
	/// when disabled. Missing components are skipped, but go itself must not be null.
	/// </summary>
	private void _SetEnableButton( GameObject go, bool b )
	{
		UIButton button = go.GetComponent<UIButton>();

		if( button != null )
		{
			button.isEnabled = b;
		}

		Transform labelTrn = go.transform.FindChild( "Label" );
		Transform spriteTrn = go.transform.FindChild( "Sprite" );

		UILabel label = labelTrn != null ? labelTrn.GetComponent<UILabel>() : null;
		UISprite sprite = spriteTrn != null ? spriteTrn.GetComponent<UISprite>() : null;

		if( b == true )
		{
			if( label != null )
			{
				label.gradientBottom = FSColorUtility.ToColor( "#DEC0B2" );
			}
			if( sprite != null )
			{
				sprite.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			}
		}
		else
		{
			if( label != null )
			{
				label.gradientBottom = Color.gray;
			}
			if( sprite != null )
			{
				sprite.color = Color.gray;
			}
		}
	}

	/// <summary>
	/// Cost type 1 pays with the item.
	/// </summary>
	private void _RequestSkillChangeToItem( bool isOK )
	{
		if( isOK == false )
		{
			return;
		}

		_RequestSkillChange(1);
	}

	/// <summary>
	/// Cost type 2 pays with magic stones.
	/// </summary>
	private void _RequestSkillChangeToJem( bool isOK )
	{
		if( isOK == false )
		{
			return;
		}

		_RequestSkillChange(2);
	}

	/// <summary>
	/// Sends the change_skill request for this slot. It clears m_startSelect so the next pass of
	/// _UpdateEffect spins, and it greys out retry before sending. skill_index is 1-based, so slot
	/// 0 is sent as "1". Category 1 is a weapon and 2 is armor. For a result with neither, an error
	/// is logged and nothing is sent, and the retry button stays disabled.
	/// </summary>
	private void _RequestSkillChange(int costType)
	{
		m_startSelect = false;

		_SetEnableButton( m_btnJem, false );

		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		form.AddField("session_id", gameSystemData.GetSessionId());
		form.AddField("master_version", gameSystemData.GetMasterVersion());

		if(m_resultInfo.userWeapon != null)
		{
			form.AddField("category", "1");
			form.AddField("id", m_resultInfo.userWeapon.id.ToString());
			form.AddField("skill_index", (m_slotIndex + 1).ToString());
		}
		else if(m_resultInfo.userArmor != null)
		{
			form.AddField("category", "2");
			form.AddField("id", m_resultInfo.userArmor.id.ToString());
			form.AddField("skill_index", (m_slotIndex + 1).ToString());
		}
		else
		{
			DebugLog.LogError("武器・防具以外を強化しようとしました。");
			return;
		}

		form.AddField("cost_type", costType.ToString() );

		// 通信
		network.RequestConnection(
			"api/user_equipment/change_skill",
			form,
			_SkillChangeCallback,
			null
		);
	}


	/// <summary>
	/// Applies the change_skill response. It refreshes the user and stone data in the main menu and
	/// reads the new premium and expectation values. It then replaces the item list and the weapon
	/// or armor entry, and finds the new stop index. m_startRetry is set last, so the waiting loop
	/// in _UpdateEffect only resumes after every field it reads has been updated.
	/// </summary>
	public void _SkillChangeCallback(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(json);

		IDictionary dicUser = dic.Get("user") as IDictionary;
		UserParam userParam = paramManager.LoadParamByJSON<UserParam>(dicUser);

		IDictionary dicUserMagicStone = dic.Get("user_magic_stone") as IDictionary;
		UserMagicStoneParam userMagicStoneParam = paramManager.LoadParamByJSON<UserMagicStoneParam>(dicUserMagicStone);

		MainMenuScene mainScene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;

		if( mainScene != null)
		{
			mainScene.UpdateUserParam(userParam, userMagicStoneParam, null);
		}

		int resultId = 0;

		if( m_resultInfo.userWeapon != null )
		{
			resultId = m_resultInfo.userWeapon.id;
		}
		else if( m_resultInfo.userArmor != null )
		{
			resultId = m_resultInfo.userArmor.id;
		}
		else
		{
			DebugLog.LogError("武器・防具以外を再抽選しようとしました。");
			return;
		}

		// "premium" must be present, because Int32.Parse throws on a missing or non-numeric value.
		// "expectation" is only read when premium is 0 or less.
		m_premium = System.Int32.Parse( dic.Get( "premium" ).ToString() );

		if ( m_premium > 0 )
		{
			m_expectation = 0;
		}
		else
		{
			m_expectation = System.Int32.Parse( dic.Get( "expectation" ).ToString() );
		}

		m_info.jsonData = json;

		IList list = dic.Get("user_item_list") as IList;

		if( list != null )
		{
			List<UserItemParam> userItemParamList = paramManager.LoadParamListByJSON<UserItemParam>(list);
			
			m_info.userItemParamList = userItemParamList;

			m_resultInfo.userItem = userItemParamList.Find(x => x.id == resultId);
		}

		IList l = dic.Get("user_weapon_list") as IList;

		if( m_resultInfo.userWeapon != null && l != null )
		{
			List<UserWeaponParam> weaponList = paramManager.LoadParamListByJSON<UserWeaponParam>(l);

			m_resultInfo.userWeapon = weaponList.Find(x => x.id == resultId);
		}

		IList l3 = dic.Get("user_armor_list") as IList;

		if( m_resultInfo.userArmor != null && l3 != null )
		{
			List<UserArmorParam> armorList = paramManager.LoadParamListByJSON<UserArmorParam>(l3);

			m_resultInfo.userArmor = armorList.Find(x => x.id == resultId);
		}

		List<int> skillList = m_resultInfo.skillIdList;
		int resultSkillId = AlchemyMenuHelper.GetSkillId( m_slotIndex, m_resultInfo );

		// The index is searched in m_resultInfo.skillIdList. If the new skill id is absent,
		// m_stopIndex keeps its previous value.
		for ( int i = 0; i < skillList.Count; ++i )
		{
			if( resultSkillId == skillList[i] )
			{
				m_stopIndex = i;
				break;
			}
		}

		// Tells the owning effect component to refresh its buttons now that the item and stone
		// counts have changed.
		m_effectComponent.ReloadButton();

		m_startRetry = true;
		m_retry = true;
	}

	/// <summary>
	/// Returns the index in skillIdList of the lowest-rarity skill. Ties keep the first one because
	/// the comparison is strict. Rarities of 5 or more are never chosen, and 0 is returned when no
	/// skill qualifies. Example: rarities [3, 1, 2, 1] give 1.
	/// </summary>
	private int _FindLowSkillIndex()
	{
		int index = 0;
		int rarity = 5;

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		for ( int i = 0; i < m_resultInfo.skillIdList.Count; ++i )
		{
			ActionSkillParam skillParam = paramManager.GetActionSkillParam( m_resultInfo.skillIdList[i] );

			if ( skillParam != null )
			{
				if ( rarity > skillParam.rarity )
				{
					index = i;
					rarity = skillParam.rarity;
				}
			}
		}

		return index;
	}

	private void _showEffect( System.Action callback )
	{
		// Premium takes precedence. An expectation of 1 only matters when m_premium is 0.
		bool premium = m_premium > 0 || m_expectation == 1;

		if ( premium == true )
		{
			// The black board and the stopper are created before the branch. Every branch destroys
			// both, either at once or in the effect's completion callback.
			GameObject blackBoard = ResourceUtility.InstantiatePrefab( "Scene/Common/BlackBoard", true );
			GameObject stopper = ResourceUtility.InstantiatePrefab( "Scene/Common/Stopper", true );

			if ( m_premium == 1 )
			{
				PortentEffectHelper.ShowPortentEffect(
					PortentEffectHelper.EffectType.premium01,
					() =>
					{
						m_premium = 0;

						NGUITools.Destroy( stopper );
						NGUITools.Destroy( blackBoard );

						if( callback != null )
						{
							callback();
						}
					}
				);
			}
			else if ( m_premium == 2 )
			{
				PortentEffectHelper.ShowPortentEffect(
					PortentEffectHelper.EffectType.premium02,
					() =>
					{
						m_premium = 0;

						NGUITools.Destroy( stopper );
						NGUITools.Destroy( blackBoard );

						if( callback != null )
						{
							callback();
						}
					}
				);
			}
			else if ( m_premium == 3 )
			{
				PortentEffectHelper.ShowPortentEffect(
					PortentEffectHelper.EffectType.premium03,
					() =>
					{
						m_premium = 0;

						NGUITools.Destroy( stopper );
						NGUITools.Destroy( blackBoard );

						if( callback != null )
						{
							callback();
						}
					}
				);
			}
			else if ( m_expectation == 1 )
			{
				// The cut-in runs without the black board, but the stopper stays until the cut-in
				// completes.
				NGUITools.Destroy( blackBoard );

				PortentEffectHelper.ShowPortentEffect(
					PortentEffectHelper.EffectType.heroCutIn,
					() =>
					{
						m_expectation = 0;

						NGUITools.Destroy( stopper );

						if( callback != null )
						{
							callback();
						}
					}
				);
			}
			else
			{
				// Premium values other than 1, 2 or 3 remove the overlays and continue at once.
				NGUITools.Destroy( stopper );
				NGUITools.Destroy( blackBoard );


				if( callback != null )
				{
					callback();
				}
			}
		}
		else
		{
			if( callback != null )
			{
				callback();
			}
		}
	}

	/// <summary>
	/// Opens the skill detail window, but only once the confirm button is visible. Only a weapon
	/// result fills in category, ids and the four skill slots. For an armor result btnData keeps
	/// its defaults.
	/// </summary>
	private void _ShowSkill()
	{
		if ( m_btnConf.activeSelf == false )
		{
			return;
		}

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		WeaponParam weaponParam = m_resultInfo.userWeapon != null ? paramManager.GetWeaponParam( m_resultInfo.userWeapon.weapon_id ) : null;

		int curSkillId = AlchemyMenuHelper.GetSkillId( m_slotIndex, m_resultInfo );

		BelongingsElementData btnData = new BelongingsElementData();


		if( m_resultInfo.userWeapon != null )
		{
			btnData.category = BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;
			btnData.weaponId = m_resultInfo.userWeapon.weapon_id;
			btnData.userWeaponId  = m_resultInfo.userWeapon.id;
			btnData.skillFrameCount = m_resultInfo.userWeapon.skill_frame_num;
			btnData.skillInfoArray = new BelongingsMenuDefines.BELONGINGS_SKILL_INFO[4];
			btnData.skillInfoArray[0].skillId = m_resultInfo.userWeapon.action_skill_id_1;
			btnData.skillInfoArray[1].skillId = m_resultInfo.userWeapon.action_skill_id_2;
			btnData.skillInfoArray[2].skillId = m_resultInfo.userWeapon.action_skill_id_3;
			btnData.skillInfoArray[3].skillId = m_resultInfo.userWeapon.action_skill_id_4;
			btnData.skillInfoArray[0].skillIdUse = m_resultInfo.userWeapon.action_skill_id_1_use;
			btnData.skillInfoArray[1].skillIdUse = m_resultInfo.userWeapon.action_skill_id_2_use;
			btnData.skillInfoArray[2].skillIdUse = m_resultInfo.userWeapon.action_skill_id_3_use;
			btnData.skillInfoArray[3].skillIdUse = m_resultInfo.userWeapon.action_skill_id_4_use;

			for ( int i = 0; i < btnData.skillInfoArray.Length; ++i )
			{
				// A skill id of 0 marks an empty slot and is left without a name, icon or text.
				if ( btnData.skillInfoArray[i].skillId != 0 )
				{
					ActionSkillParam skillParam = paramManager.GetActionSkillParam( btnData.skillInfoArray[i].skillId );

					if ( skillParam != null )
					{
						btnData.skillInfoArray[i].name = skillParam.name;
						btnData.skillInfoArray[i].iconId = skillParam.icon_id;
						btnData.skillInfoArray[i].text = skillParam.text;
					}
				}
			}

			// weaponParam comes from the weapon's weapon_id, so this line runs only in the weapon
			// branch, where that lookup was made.
			btnData.weapon_type = (WEAPON_TYPE)weaponParam.weapon_type;
		}

		BelongingsSkillDetailWindow window = BelongingsSkillDetailWindow.Generate();
		window.Initialize( this, btnData, m_slotIndex );
	}
}
