using UnityEngine;


/// <summary>
/// 攻撃コントローラー.
/// </summary>
public class ChrAttackCtrl
{
	//=========================================================================
	// パブリックメソッド.
	//=========================================================================
    /// <summary>
    /// 初期化.
    /// </summary>
    public virtual void Initialize(CharacterCtrl owner)
    {
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// ダメージ生成.
    /// </summary>
    public virtual bool GenerateDamage(DamageDefines.ATTACK_INFO info)
    {
        // Always reports that no damage was generated.
        return false;
    }

    /// <summary>
    /// 攻撃終了フラグを取得.
    /// </summary>
    public virtual bool IsFinishedAttack()
    {
        // Always reports that the attack is not finished.
        return false;
    }
}
