/*
 * Applies the extra damage caused by a push collision, as a one-shot event node. The caller sets
 * the collided character, the trigger character and the push factor before Begin. Begin then
 * issues damage through _GenerateDamage. For an arrow panel, only the collided character is hit.
 * For an attack, both the collided character and the pushed one, found by m_chrHandle, are hit.
 * The first Update ends the node.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNode_CharaPushing : EventNode
{
    public enum PUSH_FACTOR
    {
        ATTACK = 0,
        ARROW_PANEL,
    }

    private CharacterCtrl m_collidedChara = null;
    /// <summary>
    /// _GenerateDamage reads this for every damage entry, so SetTriggerChr must be called before
    /// Begin.
    /// </summary>
    private CharacterCtrl m_triggerChara = null;
    /// <summary>
    /// If PushFactor is never called, this stays ATTACK (value 0), which damages both characters.
    /// </summary>
    private PUSH_FACTOR m_factor;

    public EventNode_CharaPushing()
    {
    }

    public override void Begin()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl pushedChara = chrManager.GetCharacterByHandle(m_chrHandle);
        // 追加ダメージ処理
        switch (m_factor)
        {
        case PUSH_FACTOR.ARROW_PANEL:
            _GenerateDamage(m_collidedChara);
            break;

        case PUSH_FACTOR.ATTACK:
            _GenerateDamage(m_collidedChara);
            _GenerateDamage(pushedChara);
            break;
        }

        base.Begin();
    }

    public override void Update()
    {
        // All damage is issued in Begin, so the node ends on its first Update.
        m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
        base.Update();
    }

    // ---------------------------------------------------------------
    // public methods

    public void SetCollidedChara(CharacterCtrl chara)
    {
        m_collidedChara = chara;
    }

    public void PushFactor(PUSH_FACTOR factor)
    {
        m_factor = factor;
    }

    // ---------------------------------------------------------------
    // private methods

    private void _GenerateDamage(CharacterCtrl target)
    {
        ParameterManager paramManager = ParameterManager.GetInstance();
        DamageManager damageManager = GameManager.GetInstance().GetDamageManager();

        int damageId = 0;
        switch (m_factor)
        {
            case PUSH_FACTOR.ARROW_PANEL:
                damageId = 1500; // damage.csv id(矢印パネル衝突ダメージ固定値)
                break;

            case PUSH_FACTOR.ATTACK:
                damageId = 1501; // damage.csv id(スキル衝突ダメージ固定値)
                break;
        }

        // Each entry returned for the id becomes a separate GenerateDamage call. The trigger
        // character is the source, hit is 100, and the knockback flag is set.
        List<DamageParam> parseParamList = paramManager.GetDamageParamListRecursive(damageId);
        foreach (DamageParam param in parseParamList)
        {
            // パラメータ情報なかったら次へ
            if (param == null) continue;

            DamageDefines.DAMAGE_INFO damageInfo = new DamageDefines.DAMAGE_INFO()
            {
                trapType = DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE,
                chrHandle = m_triggerChara.GetChrHandle(),
                damageHitType = DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ALL,
                damageType = DamageDefines.DAMAGE_TYPE.DAMAGE_TYPE_NORMAL,
                groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_NONE,
                hit = 100,
                playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE,
                sfxId = param.sfx_id,
                damageSfxId = param.damage_sfx_id,
                damageCalcType = param.calc_type,
                value = param.value,
                damageParam = param,
                isKnockBackDamage = true,   // ノックバックダメージ
                isMarkAttack = param.surely_flg,
            };
            // 座標取得
            int[] pos = target.GetMapPosition();

            // The entry offsets shift the hit cell away from the target's map cell, and index 1
            // pairs with offset_z. For example, a target at [3, 5] with offset_x 1 and offset_z -1
            // is hit at [4, 4].
            damageInfo.mapPosition = new int[] {
                    pos[0] + param.offset_x,
                    pos[1] + param.offset_z,
            };
            // ダメージの発生
            damageManager.GenerateDamage(damageInfo);
        }
    }

    public void SetTriggerChr(CharacterCtrl chara)
    {
        m_triggerChara = chara;
    }
}
