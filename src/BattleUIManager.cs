/*
 * Manages the battle or dungeon UI. One UI prefab is loaded from Resources and instantiated, and
 * its UserGUIComponent serves state queries and commands. Update must run every frame: it forwards
 * to the GUI component and removes the start message two seconds after it was requested. The
 * turn-start effect is found by object name and then cached. The skill-name cut-in is instantiated
 * each time a UI is created, and its label is set on request.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;


public class BattleUIManager
{

  /// <summary>
  /// Root of whichever UI prefab was created last. While it is non-null, both Create methods return
  /// at once. DestroyAll clears it so a new UI can be built.
  /// </summary>
  private GameObject m_battleOjbect;
  /// <summary>
  /// While this is null, the getters return the NONE values and the forwarding calls do nothing.
  /// SetBattleUIState and RequestButtonFlashInYourTurn call it without a check, so a Create method
  /// must run first.
  /// </summary>
  private UserGUIComponent m_guiComponent;

  private GameObject m_battleMessageObject;

  /// <summary>
  /// Seconds since the current start message was instantiated. RequestBattleMessage_Start resets it
  /// and Update advances it.
  /// </summary>
  private float m_messageTimer;

  /// <summary>
  /// Looked up by the name "PlayerTurn" on first need. If nothing is found it stays null and the
  /// lookup is tried again on the next call.
  /// </summary>
  private TurnStartComponent m_turnStartComponent;

  private GameObject m_skillNameObect;
  private UILabel m_skillNameLabel;

  public BattleUIManager()
  {

  }

	/// <summary>
	/// Returns null when the GameManager does not exist yet.
	/// </summary>
	public	static BattleUIManager GetInstance()
	{
		if( null == GameManager.GetInstance() )
		{
			return null;
		}

		return GameManager.GetInstance().GetBattleUIManager();
	}

  public void Initialize()
  {

  }

  /// <summary>
  /// The timer grows by the frame time. At 60 fps the message is destroyed after about 120 frames,
  /// once the total reaches 2.0 seconds.
  /// </summary>
  public void Update()
  {
    if( m_guiComponent != null )
    {
      m_guiComponent.Update();
    }

    if( m_battleMessageObject != null )
    {
      m_messageTimer += Time.deltaTime;

      if( m_messageTimer >= 2.0f )
      {
        GameObject.Destroy( m_battleMessageObject );
        m_battleMessageObject = null;
      }
    }
  }

  public BattleUIDefine.BATTLE_UI_STATE GetBattleUIState()
  {
    BattleUIDefine.BATTLE_UI_STATE state = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_NONE;

    if( m_guiComponent != null )
    {
      state = m_guiComponent.GetBattleUIState();
    }

    return state;
  }

  public void DestroyAll()
  {
    if( m_battleOjbect != null )
    {
      GameObject.Destroy( m_battleOjbect );
      m_battleOjbect = null;
    }

    // NGUITools.Destroy is used for the cut-in object, while plain GameObject.Destroy is used for
    // the UI root above.
    if( m_skillNameObect != null )
    {
      NGUITools.Destroy( m_skillNameObect );
    }

    m_guiComponent = null;
  }

  public BattleUIDefine.BEHAVIOUR_TYPE GetBehaviourType()
  {
    BattleUIDefine.BEHAVIOUR_TYPE retType = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE;
    if( m_guiComponent != null )
    {
      retType = m_guiComponent.GetBehaviourType();
    }
    return retType;
  }

  public void BeginState()
  {
    if( m_guiComponent != null )
    {
      m_guiComponent.BeginState();
    }
  }

  public void Refresh()
  {
    if( (UserGUIComponent)null != m_guiComponent )
    {
      m_guiComponent.Refresh();
    }
  }

	public void CreateDungeonUI()
	{
		// When a UI already exists, the whole call is skipped, including creation of the
		// skill-name cut-in at the end.
		if(null != m_battleOjbect)
		{
			return;
		}
		Object prefab = Resources.Load("DungeonUI");
		if(null != prefab)
		{
			GameObject go = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;
			if(null != go)
			{
				// Stored through the UserGUIComponent field, so the later calls work the same for
				// the dungeon and battle variants.
				m_guiComponent = go.GetComponent(typeof(DungeonUIComponent)) as DungeonUIComponent;
				m_guiComponent.Initialize();
				m_battleOjbect = go;
			}
		}

		// Runs even when the prefab failed to load, so the cut-in still exists without a GUI
		// component.
		_CreateCutInSkill();
	}

  public void CreateBattleUI()
  {
    if(null != m_battleOjbect )
    {
		return;
    }

    Object prefab = Resources.Load("UI/battle/BattleUI");
    if( prefab != null )
    {
      GameObject go = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;
      if( go != null )
      {
        m_guiComponent = go.GetComponent(typeof(BattleUIComponent)) as BattleUIComponent;
        m_guiComponent.Initialize();
        m_battleOjbect = go;
      }
    }

    _CreateCutInSkill();
  }

  public void SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE state )
  {
    m_guiComponent.SetBattleUIState( state );
  }

  public void RequestBattleMessage_Start()
  {
    // Replaces any earlier message, so only one exists at a time and the two-second timer starts
    // over.
    if( null != m_battleMessageObject )
    {
      GameObject.Destroy( m_battleMessageObject );
      m_battleMessageObject = null;
    }

    Object prefab = Resources.Load("Cutin/StartEffect");
    if( prefab != null )
    {
      var go = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;
      if( go != null )
      {
        m_battleMessageObject = go;
        m_messageTimer = 0.0f;
      }
    }
  }

  public void RequestBattleMessage_Turn( CharacterDefine.PLAYER_TYPE nextPlayerType )
  {
    CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
    GameBattleData gameData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
 		HeroCtrl hero = characterManager.GetHero( gameData.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );

		// The effect plays only when the next turn belongs to the local player type and that
		// player's hero is found; otherwise the call returns without doing anything.
		if( gameData.GetPlayerType() != nextPlayerType || null == hero )
		{
			return;
		}

	    if( null == m_turnStartComponent )
    {
      GameObject obj = GameObject.Find("PlayerTurn");
      m_turnStartComponent = ( obj != null ) ? obj.GetComponent<TurnStartComponent>() : null;
    }

    if( m_turnStartComponent != null )
    {
      m_turnStartComponent.StartTurn(  gameData.GetPlayerType() );
    }
  }

  public bool IsTurnEffectVisible()
  {
    if( m_turnStartComponent != null )
    {
      return m_turnStartComponent.IsActive();
    }
    return false;
  }

  /// <summary>
  /// Uses the label found in _CreateCutInSkill, so a UI must already have been created.
  /// </summary>
  public void RequestCutInSkillName( string skillName )
  {
    m_skillNameLabel.text = skillName;
    SetCutInSkillActive( true );
  }

  public void SetCutInSkillActive( bool isActive )
  {
  	if( null != m_skillNameObect )
	{
    	m_skillNameObect.SetActive( isActive );
  	}
  }

  /// <summary>
  /// Instantiates the cut-in and searches its hierarchy for a child named "cut_in_skill_name". If
  /// no such child is found, the label field keeps its earlier value.
  /// </summary>
  private void _CreateCutInSkill()
  {
    Object prefab = Resources.Load("Cutin/SkillName");
    m_skillNameObect = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity) as GameObject;

    GameObject effect = m_skillNameObect.FindDeep("cut_in_skill_name", true);
    if( effect != null )
    {
      m_skillNameLabel = effect.GetComponent<UILabel>();
    }
  }

	public void HideFrameTween()
	{
		// The same lazy "PlayerTurn" lookup as RequestBattleMessage_Turn, so either call can be
		// the one that caches the component.
		if(null == m_turnStartComponent)
        {
          GameObject obj = GameObject.Find("PlayerTurn");
          m_turnStartComponent = ( obj != null ) ? obj.GetComponent<TurnStartComponent>() : null;
        }

        if(null != m_turnStartComponent)
        {
          m_turnStartComponent.Hide();
        }
  }

	public void RequestButtonFlashInYourTurn()
	{
		m_guiComponent.FlashInYourTurn();
  }

  public UserGUIComponent GetGUIComponent()
  {
    return m_guiComponent;
  }
}
