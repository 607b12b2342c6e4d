/*
 * Controls a character through an AI manipulator: Initialize creates it bound to the controller,
 * Update forwards each frame to it, and GetManipurator returns it.
 */
using UnityEngine;

public class HeroOperator : CharacterOperator
{
  private ChrAiManipurator m_aiManipurator;

  public HeroOperator()
  { }
  
  public override void Initialize( CharacterCtrl ctrl )
  {
    m_aiManipurator = new ChrAiManipurator();
    if( m_aiManipurator != null )
    { m_aiManipurator.Initialize( ctrl ); }
  }

  public override void Update()
  {
    if( m_aiManipurator != null )
    { m_aiManipurator.Update(); }
  }

  public override ChrManipurator GetManipurator()
  {
    return m_aiManipurator;
  }
}
