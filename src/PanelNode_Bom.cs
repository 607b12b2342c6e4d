/*
 * Bomb panel: it plays a sound, then raises one damage for each entry in the list found
 * recursively from the constructor's damage ID. Each damage lands on the bomb tile shifted by the
 * entry's offset, and only where that cell is on the map and reachable from the bomb tile. Effects
 * for the cells that are hit go into one event node. That node is queued with the battle state
 * manager after the bomb tile is changed on the map.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 爆弾
 */
public class PanelNode_Bom : PanelNode
{
    // ダメージID
    private int m_damageId;

    /*
	 * コンストラクタ
	 */
    public PanelNode_Bom(int damageId)
        : base()
    {
        // ダメージID
        m_damageId = damageId;
    }

    /*
	 * パネル効果開始
	 */
    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        // ゲームマネージャー取得
        GameManager gameManager = GameManager.GetInstance();

        // 必要な各マネージャー取得
        SfxManager sfxManager = gameManager.GetSfxManager();
        BattleStateManager battleStateManager = gameManager.GetBattleStateManager();
        DamageManager damageManager = gameManager.GetDamageManager();
        ParameterManager paramManager = gameManager.GetParamManager();

		// 現在のマップ取得
		DungeonMapCtrl activeMap = gameManager.GetDungeonMapManager().GetActiveMap();

        // パネルパラメータ取得
        PanelParam panelParam = GetParam();

        // パネルがnullの場合
        if (panelParam == null)
        {
            return false;
        }

        // 演出ID
        int sfxId = panelParam.sfx_id;

        // ダメージID
        int damageId = m_damageId;

        // Stays true unless the triggering character stands on the bomb tile or on one of the
        // eight tiles around it; the flag only selects the trap type written into each damage.
        bool thief = true;
        // If the bomb tile is the triggering square or one of its eight neighbours, the damage is
        // classed as a bad trap, otherwise as a good one.
        int[] triggerPosition = triggerChr.GetMapPosition();
        // Example: a trigger at (3,4) and a bomb at (4,5) match with i=1, j=1, so the flag becomes
        // false; a bomb at (5,4) matches no offset and the flag stays true.
        for (int i = -1; i <= 1; ++i)
        {
            for (int j = -1; j <= 1; ++j)
            {
                if (triggerPosition[0] + i == GetX() &&
                    triggerPosition[1] + j == GetY())
                {
                    thief = false;
                }
            }
        }

        // イベント演出生成イベントノード
        EventNode_SfxGeneration eventNode_sfxGeneration = new EventNode_SfxGeneration();

        // 爆弾音
        SoundManager soundManager = gameManager.GetSoundManager();
        soundManager.GenerateSE(157);

        // One damage is generated per entry; an empty list gives no damage and no effects, but the
        // tile still changes and the empty event node is still queued.
        List<DamageParam> damageParamList = paramManager.GetDamageParamListRecursive(damageId);
        foreach(DamageParam damageParam in damageParamList)
        {
            // ダメージの発生
            DamageDefines.DAMAGE_INFO damageInfo = new DamageDefines.DAMAGE_INFO();
            damageInfo.trapType = thief ? DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM : DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM;
            damageInfo.chrHandle = triggerChr.GetChrHandle();
            damageInfo.damageHitType = DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY;
			damageInfo.damageType = DamageDefines.DAMAGE_TYPE.DAMAGE_TYPE_NORMAL;
            damageInfo.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_NONE;
            damageInfo.hit = 100;
            damageInfo.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
            damageInfo.sfxId = damageParam.sfx_id;
            damageInfo.damageSfxId = damageParam.damage_sfx_id;
            damageInfo.spEffectId = damageParam.speffect_id;
            damageInfo.damageCalcType = damageParam.calc_type;
            damageInfo.value = damageParam.value;
            int[] mapPos = new int[2];
            int offsetX = damageParam.offset_x;
            int offsetZ = damageParam.offset_z;
			// The target cell is the bomb tile plus the entry offset, with offset_z used as the
			// map Y; e.g. a bomb at (2,0) with offset (-1,-1) targets (1,-1), which the check
			// below rejects.
			mapPos[0] = GetX() + offsetX;
			mapPos[1] = GetY() + offsetZ;
            damageInfo.mapPosition = mapPos;

			{
				int mapW = activeMap.GetWidth();
				int mapH = activeMap.GetHeight();
				
				// Cells outside the map, or ones that IsAbleToWalk reports as not reachable from
				// the bomb tile, get neither damage nor effect.
				if (mapPos[0] >= 0 && mapPos[0] < mapW &&
					mapPos[1] >= 0 && mapPos[1] < mapH && 
					activeMap.IsAbleToWalk(GetX(), GetY(), mapPos[0], mapPos[1], true, false) == true)
				{
					// ダメージの発生
					damageManager.GenerateDamage(damageInfo);
					
		            // 爆弾の演出を出す
		            if (sfxId > 0 && activeMap.IsInMap(mapPos[0], mapPos[1]))
		            {
						// 演出初期化
			            SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
			            // The tile effect uses the panel's sfx_id, not the entry's, and is skipped
			            // when that ID is zero or negative.
			            sfxParam.pos = new Vector3((float)mapPos[0], 0, (float)mapPos[1]);
			            sfxParam.sfxId = sfxId;
			            
			            // 演出生成
			            SfxCtrl sfxCtrl = sfxManager.GenerateSfx(sfxParam, null, null);
			            
			            // イベントノードに演出を設定
			            eventNode_sfxGeneration.AddSfx(sfxCtrl);
		            }
				}
			}
        }

        // マップのパネルを変更
		activeMap.ChangePanel(new int[] { GetX(), GetY() }, 10001);

        // 評価管理に行動イベントノードを追加
        battleStateManager.AddEvent(eventNode_sfxGeneration);
        
        return true;
    }
}
