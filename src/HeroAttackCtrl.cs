/*
 * Turns one hero attack into effects, bullets and damage. GenerateDamage computes the damage info,
 * may spawn a hit effect, a bullet and a damage entry, and returns whether the hit was critical.
 * Spawned effects are tracked in a list that their end callback empties, and IsFinishedAttack
 * reports done once that list is empty.
 */
using UnityEngine;

using System.Collections.Generic;

public class HeroAttackCtrl : ChrAttackCtrl
{
  private CharacterCtrl m_owner;
  /// <summary>
  /// Holds effects that are still playing; each entry is removed by its own end callback.
  /// </summary>
  private List<SfxCtrl> m_showAttackEffectList = new List<SfxCtrl>();
  

  //---------------------------------------------------------
  // @brief 初期化
  // @param 
  //---------------------------------------------------------
  public override void Initialize( CharacterCtrl owner )
  {
    m_owner = owner;

    base.Initialize(owner);
  } // Initialize()

  //---------------------------------------------------------
  // @brief 更新
  // @param 
  //---------------------------------------------------------
  public override void Update()
  {
    base.Update();
  } // Update()

  //---------------------------------------------------------
  // @brief 攻撃終了したか?
  // @param 
  //---------------------------------------------------------
  public override bool IsFinishedAttack()
  {
    return( m_showAttackEffectList.Count == 0 );
  } // IsFinishedAttack()

  //---------------------------------------------------------
  // @brief 攻撃の生成
  // @param 
  //---------------------------------------------------------
  public override bool GenerateDamage( DamageDefines.ATTACK_INFO info )
  {
    DamageManager damageManager = GameManager.GetInstance().GetDamageManager();
    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    BulletManager bulletManager = GameManager.GetInstance().GetBulletManager();
    ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

    ChrGameCalculator gameCalculator = m_owner.GetGameCalculator();
    ChrActionProperties properties = m_owner.GetActionProperties();

    DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    // The IS_CRITICAL flag on the owner's properties is passed into the calculation. The returned
    // info supplies the target map cell and the critical result.
    DamageDefines.DAMAGE_INFO damageInfo = gameCalculator.CalcGetDamageInfo(info,true,properties.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_CRITICAL ) );
    damageInfo.actionType = info.actionType;

    if( info.sfxId > 0 )
    {
      // Effects outside the map are neither played nor tracked.
      if( mapCtrl.IsInMap( damageInfo.mapPosition[0],damageInfo.mapPosition[1] ) )
      { // マップ外は再生させない
        SfxDefines.SFX_INIT_PARAM sfxInitParam;
        sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
        // Map x becomes world x and map y becomes world z, at height 0, so cell [4,2] gives (4, 0,
        // 2).
        sfxInitParam.pos = new Vector3(damageInfo.mapPosition[0],0.0f,damageInfo.mapPosition[1]);
        sfxInitParam.sfxId = info.sfxId;

        SfxCtrl ctrl = sfxManager.GenerateSfx(sfxInitParam,(SfxCtrl x)=>
        {
        m_showAttackEffectList.Remove(x);
        },null);

        m_showAttackEffectList.Add(ctrl);
      }
    }

    if( info.bulletId > 0 )
    {
      BulletDefine.BULLET_INIT_PARAM bulletInitParam;
      bulletInitParam = new BulletDefine.BULLET_INIT_PARAM();

      bulletInitParam.mapPosition = new int[]{damageInfo.mapPosition[0],damageInfo.mapPosition[1]};

      bulletInitParam.bulletId = info.bulletId;
      bulletInitParam.chrHandle = m_owner.GetChrHandle();
      bulletInitParam.quaternion = m_owner.GetQuaternion();
      bulletInitParam.param = paramManager.GetBulletParam(info.bulletId);
      
      bulletManager.GenerateBullet(bulletInitParam);
    }

    // Damage is registered only for a positive damage group id; the effect and the bullet do not
    // depend on it.
    if( info.damageGroupId > 0 )
    {
      damageManager.GenerateDamage(damageInfo);
    }

    return( damageInfo.isCritical );
  } // GenerateDamage()

} // class HeroAttackCtrl
