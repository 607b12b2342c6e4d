/*
 * Makes an enemy float up, fade out and then die. Initialize plays the Dead animation and sets
 * RUN_AWAY. Each Update either lifts and fades the owner or, once it is above height 5, clears the
 * flag and calls Dead if the owner is still alive.
 */
using UnityEngine;

using DungeonMapDefine;
using CharacterDefine;

//-----------------------------------------------------
// @brief キャラクター逃げ出し処理
//-----------------------------------------------------
public class EnemyRunAwayCtrl
{
  private CharacterCtrl m_owner;

  public EnemyRunAwayCtrl()
  {
  }
  
  public void Initialize( CharacterCtrl owner )
  {
    m_owner = owner;

    ChrActionProperties properties = m_owner.GetActionProperties();

    m_owner.GetModelCtrl().GetChrAnimator().PlayAnime( "Dead" );
    properties.FlagSet(FLAG_TYPE.FLAG_TYPE_RUN_AWAY, true );
  } // Initialize()

  /// <summary>
  /// 更新
  /// </summary>
  public void Update()
  {
    ChrActionProperties properties = m_owner.GetActionProperties();

    if( m_owner.GetPosition().y > 5.0f )
    {
      properties.FlagSet(FLAG_TYPE.FLAG_TYPE_RUN_AWAY,false);

      ChrDeadActionCtrl deadCtrl = m_owner.GetActionCtrl().GetDeadActionCtrl();

      if( deadCtrl != null )
      {
        if( m_owner.IsDead() == false )
        {
          deadCtrl.Dead(-1,false);
        }
      }
    }
    else
    {
      // The owner rises 0.025 per call, so from y 0 it passes 5 on about the 201st call. Alpha
      // drops 0.7 per second, taking about 1.4 s to go from 1 to 0.
      Vector3 yAddVec = Vector3.up * 0.025f;

      Vector3 pos = m_owner.GetPosition() + yAddVec;
      m_owner.SetPosition( pos );

      ChrModelCtrl modelCtrl = m_owner.GetModelCtrl();
      if( modelCtrl != null )
      {
        float alpha = modelCtrl.GetAlpha();

        modelCtrl.SetAlpha( alpha - 0.7f*Time.deltaTime );
      }
    }
  } // Update()
} // class EnemyRunAwayCtrl
