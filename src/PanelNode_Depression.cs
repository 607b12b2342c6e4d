/*
 * Panel that gives the triggering character an interrupt SP effect on begin and ends that same
 * effect on end, keeping the character's handle and the returned effect handle in between. A
 * separate action effect plays two visual effects and a sound when the character's model is
 * visible.
 */
using UnityEngine;

/*
 * 落ち込みノード
 */
public class PanelNode_Depression : PanelNode
{
    // 踏んだキャラクターのハンドルID
    private int m_triggerChrHandle = -1;
    // 割り込み付与SPエフェクトハンドルID
    private int m_spEffectHandle = -1;

    /*
    * コンストラクタ
    */
    public PanelNode_Depression()
        : base()
    {
    }

    /*
	 * パネル効果開始
	 */
    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        // 引数確認
        if (triggerChr == null) return false;

        // ハンドルIDの控えを取っておく
        m_triggerChrHandle = triggerChr.GetChrHandle();

        // SPエフェクト適用
        ChrSpEffectCtrl chrSpEffectCtrl = triggerChr.GetSpEffectCtrl();
        // Each begin overwrites both handles, so a later trigger replaces the one that
        // EndPanelEffect will end.
        m_spEffectHandle = chrSpEffectCtrl.GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_DEPRESSION_POWER_DOWN_ACT_INTERRUPT);

        return true;
    }

    /*
	 * パネル効果終了
	 */
    public override void EndPanelEffect()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        // Looked up by handle so that a character gone before the end is skipped; before any
        // begin, both stored handles are still -1.
        CharacterCtrl chr = chrManager.GetCharacterByHandle(m_triggerChrHandle);
        if (chr != null)
        {
            ChrSpEffectCtrl chrSpEffectCtrl = chr.GetSpEffectCtrl();
            chrSpEffectCtrl.EndSpEffect(m_spEffectHandle);
        }
    }

    /*
	 * 寄り道効果
	 */
    public override void ActionEffect(CharacterCtrl triggerChr)
    {
        // マネージャ取得
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();

        // PlayerであれVisCtrlを持っていないことがあるので要注意
        if (triggerChr.GetModelCtrl().GetVisible())
        {
            SfxDefines.SFX_INIT_PARAM sfxParam;

            sfxParam = new SfxDefines.SFX_INIT_PARAM();
            // One effect goes on the panel tile, the other at the character's position.
            sfxParam.pos = new Vector3(GetX(), 0, GetY());
            sfxParam.sfxId = 35710;
            sfxManager.GenerateSfx(sfxParam, null, null);

            sfxParam = new SfxDefines.SFX_INIT_PARAM();
            sfxParam.sfxId = 36300;
			sfxParam.pos = triggerChr.GetPosition();
            sfxManager.GenerateSfx(sfxParam, null, null);

            SoundManager.GetInstance().GenerateSE(262);
        }
    }
}
