/*
 * Gives a hero its own state and attack controllers on top of CharacterActionCtrl. Both are built
 * with the owner before the base Initialize, and the getters hand them out.
 */
using UnityEngine;

using CharacterDefine;
using ConditionDefine;

using DungeonMapDefine;


public class HeroActionCtrl : CharacterActionCtrl
{
  private HeroStateCtrl m_stateCtrl;
  private HeroAttackCtrl m_attackCtrl;

  //---------------------------------------------------------
  // @brief 初期化
  // @param owner
  //---------------------------------------------------------
  public override void Initialize( CharacterCtrl owner )
  {
    // psm
    m_stateCtrl = new HeroStateCtrl();

    if( m_stateCtrl != null )
    {
      m_stateCtrl.Initialize(owner);
    }

    // attack
    m_attackCtrl = new HeroAttackCtrl();

    if( m_attackCtrl != null )
    {
      m_attackCtrl.Initialize(owner);
    }

    base.Initialize(owner);
  } // Initialize()

  //---------------------------------------------------------
  // @brief 更新
  // @param 
  //---------------------------------------------------------
  public override void Update()
  {
    // Only the state controller is ticked here, before the base update; this class does not update
    // the attack controller.
    if( m_stateCtrl != null )
    {
      m_stateCtrl.Update();
    }

    base.Update();
  } // Update()

  public override ChrStateCtrl GetStateCtrl()
  {
    return( m_stateCtrl );
  }

  public override ChrAttackCtrl GetAttackCtrl()
  {
    return( m_attackCtrl );
  }
} // class HeroActionCtrl
