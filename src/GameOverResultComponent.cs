/*
 * Plays the short after-result game-over effect: it builds 3D models of the three heroes from the
 * battle and places them under this object on the UI layer. It then fades the cover sprite out and
 * shows the root object. StartCutIn loads and instantiates the prefab, passes the caller's
 * callback and starts the coroutine; if any of these steps fails, the callback runs at once
 * instead. When the fade ends, the callback runs and m_isDelete lets Update destroy the object on
 * a following frame.
 */
using System.Collections;
using UnityEngine;

///
/// ゲームオーバー演出.
///
public class GameOverResultComponent : MonoBehaviour
{
	/// SPリソースパス
	private const string PATH_SPST_GAMESET_RESULT = "UI/GameOver/GameOverResult";

	[SerializeField] private UISprite	m_spriteFade	= null;
	[SerializeField] private GameObject	m_rootObject	= null;

	private System.Action	m_callback;
	private IEnumerator		m_coroutine;

	private bool m_isDelete;

	/// <summary>
	/// ゲームオーバー演出_リザルト後
	/// </summary>
	public static void StartCutIn( System.Action act )
	{
		UnityEngine.Object obj = Resources.Load( PATH_SPST_GAMESET_RESULT );
		// Each failure still runs the callback, so the caller continues without the effect.
		if( obj == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		GameObject go = Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;
		if( go == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		GameOverResultComponent instance = go.GetComponent<GameOverResultComponent>();
		if( instance == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		instance.SetCallback( act );
		instance.StartEffect();
	}

	void Start(){
		
	}

	void Update(){
		if( m_isDelete )
		{
			// Destroying the object also ends the coroutine, which has already finished its work
			// by the time the flag is set.
			Destroy( gameObject );
			m_isDelete = false;
		}
	}

	/// <summary>
	/// コールバック関数を設定.
	/// </summary>
	public void SetCallback( System.Action callback )
	{
		m_callback = callback;
	}

	/// <summary>
	/// 演出を再生
	/// </summary>
	public void StartEffect()
	{
		if( m_coroutine != null )
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出のアップデート
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		CharacterManager		chrManager	= GameManager.GetInstance().GetCharacterManager();
		// Slots 0, 1 and 2 hold the player hero and buddies 1 and 2; all three are built the same
		// way and differ only in x position.
		HeroModel[]	heroModels	= new HeroModel[3];

		for( int i = 0; i < 3; ++i )
		{
			heroModels[i] = new HeroModel();
		}
		
		{
			// The model info is copied from the battle's hero: its hero id and the model ids of
			// its body and head armour.
			HeroCtrl heroCtrl = chrManager.GetDeadOrAliveHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
															 , CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
			var info = new HeroModelInfo();
			info.heroId				= heroCtrl.GetHeroId	();
			info.bodyArmorModelId	= heroCtrl.GetBodyArmorData	().GetArmorModelId();
			info.headArmorModelId	= heroCtrl.GetHeadArmorData	().GetArmorModelId();
			heroModels[0].Initialize( info, false , null, "Character" );
		}
		heroModels[0].Start();
		heroModels[0].GetBody().transform.parent			= gameObject.transform;
		heroModels[0].GetBody().transform.localPosition		= Vector3.zero;
		heroModels[0].GetBody().transform.localRotation		= Quaternion.identity;
		heroModels[0].GetBody().layer						= LayerMask.NameToLayer( "UI" );

		{
			// GetComponentsInChildren includes the body itself, so every part of the model ends up
			// on the UI layer.
			Transform[] children = heroModels[0].GetBody().GetComponentsInChildren<Transform>();
			foreach( Transform child in children )
			{
				child.gameObject.layer = LayerMask.NameToLayer( "UI" );
			}
		}

		// Final placement: the player hero at x 0, buddy 1 at x -1 and buddy 2 at x 1, all at y
		// -0.9 and turned 180 degrees about the vertical axis.
		heroModels[0].GetBody().transform.localPosition			= new Vector3( 0, -0.9f, 0 );
		heroModels[0].GetBody().transform.localRotation			= Quaternion.Euler( new Vector3( 0, 180, 0 ) );

		{
			HeroCtrl heroCtrl = chrManager.GetDeadOrAliveHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
															 , CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );
			var info = new HeroModelInfo();
			info.heroId				= heroCtrl.GetHeroId	();
			info.bodyArmorModelId	= heroCtrl.GetBodyArmorData	().GetArmorModelId();
			info.headArmorModelId	= heroCtrl.GetHeadArmorData	().GetArmorModelId();
			heroModels[1].Initialize( info, false, null, "Character" );
		}
		heroModels[1].Start();
		heroModels[1].GetBody().transform.parent			= gameObject.transform;
		heroModels[1].GetBody().transform.localPosition		= Vector3.zero;
		heroModels[1].GetBody().transform.localRotation		= Quaternion.identity;
		heroModels[1].GetBody().layer						= LayerMask.NameToLayer( "UI" );

		{
			Transform[] children = heroModels[1].GetBody().GetComponentsInChildren<Transform>();
			foreach( Transform child in children )
			{
				child.gameObject.layer = LayerMask.NameToLayer( "UI" );
			}
		}

		heroModels[1].GetBody().transform.localPosition		= new Vector3( -1, -0.9f, 0 );
		heroModels[1].GetBody().transform.localRotation		= Quaternion.Euler( new Vector3( 0, 180, 0 ) );

		{
			HeroCtrl heroCtrl = chrManager.GetDeadOrAliveHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
															 , CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2 );
			var info = new HeroModelInfo();
			info.heroId				= heroCtrl.GetHeroId	();
			info.bodyArmorModelId	= heroCtrl.GetBodyArmorData	().GetArmorModelId();
			info.headArmorModelId	= heroCtrl.GetHeadArmorData	().GetArmorModelId();
			heroModels[2].Initialize( info, false, null, "Character" );
		}
		heroModels[2].Start();
		heroModels[2].GetBody().transform.parent			= gameObject.transform;
		heroModels[2].GetBody().transform.localPosition		= Vector3.zero;
		heroModels[2].GetBody().transform.localRotation		= Quaternion.identity;
		heroModels[2].GetBody().layer						= LayerMask.NameToLayer( "UI" );

		{
			Transform[] children = heroModels[2].GetBody().GetComponentsInChildren<Transform>();
			foreach( Transform child in children )
			{
				child.gameObject.layer = LayerMask.NameToLayer( "UI" );
			}
		}

		heroModels[2].GetBody().transform.localPosition		= new Vector3( 1, -0.9f, 0 );
		heroModels[2].GetBody().transform.localRotation		= Quaternion.Euler( new Vector3( 0, 180, 0 ) );

		// The root stays hidden while the cover fades out and is shown only once the fade is done.
		m_rootObject.SetActive(false);
		
		float duration = 0.5f;
		// Alpha runs from 1 down to 0 over 0.5 seconds; for example, a frame where val reaches 0.6
		// gives alpha 0.4. A non-positive duration skips the loop.
		float val = (duration <= 0.0f) ? 1.0f : 0.0f;
		while( val < 1.0f )
		{
			val += Time.deltaTime / duration;
			m_spriteFade.alpha = (1.0f - val);
			
			if(val >= 1.0f)
			{
				break;
			}
			yield return null;
		}
		// Forced to 0 because the last step can overshoot.
		m_spriteFade.alpha = 0.0f;
		m_rootObject.SetActive(true);

		if (m_callback != null)
		{
			m_callback();
		}
		m_isDelete = true;
		m_coroutine = null;

		yield break;
	}
	
	
}
