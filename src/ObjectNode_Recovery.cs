/*
 * Heals the character on the object's cell by a percentage of its max HP fixed at construction,
 * and shows the amount as a recovery number at the cell. It plays effect 100 and sound 152. When
 * the character is a hero with known hero parameters, it also plays voice 14 from that hero's
 * voice group.
 */
using UnityEngine;

//! リカバリー
public class ObjectNode_Recovery : ObjectNode {
	//! ダンジョンに設置した時から持つ値
	private int m_recoveryValue;
	//! 生成
	public ObjectNode_Recovery (int recoveryValue) {
		// Read as a percentage of max HP: 25 means a quarter.
		m_recoveryValue = recoveryValue;
	}
	//! 開始
	public override void Begin( CharacterCtrl triggerChr ){
		CharacterManager charaMng = GameManager.GetInstance ().GetCharacterManager ();
		CameraManager cameraMng = GameManager.GetInstance ().GetCameraManager ();
		ParameterManager paramMng = GameManager.GetInstance ().GetParamManager ();
		SoundManager soundMng = GameManager.GetInstance ().GetSoundManager();
		int[] mapPosition = GetMapPosition ();
		CharacterCtrl chr = charaMng.GetCharacterByPosition ( mapPosition[ 0 ], mapPosition[ 1 ] );
		if ( chr != null ) {
			cameraMng.SetTarget( chr.GetTargetCtrl () );
			ChrStatus status = chr.GetStatus ();
			int recoveryValue = m_recoveryValue;
			// For example, max HP 200 and value 25 give 50 for display. With HP 180, the new HP is
			// min(200, 230) = 200, so the shown number can exceed what was actually restored.
			int recoveryPoint = Mathf.RoundToInt(status.GetMaxHpValue() * ( recoveryValue * 0.01f ));
			// The added amount is truncated while the displayed amount is rounded. With max 150
			// and value 5, the display shows 8 but HP rises by 7.
			int value = Mathf.Min(status.GetMaxHpValue(), (int)(status.GetHpValue() + status.GetMaxHpValue() * ( recoveryValue * 0.01f )));
			status.SetHpValue(value);

			DamageDefines.DAMAGE_HUD_INFO hudInfo = new DamageDefines.DAMAGE_HUD_INFO();
			hudInfo.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_RECOVERY;
			hudInfo.value = recoveryPoint;
			hudInfo.pos = mapPosition;
			GameManager.GetInstance ().GetDamageHudManager ().GenerateDamageHud (hudInfo);

			SfxManager sfxMng = GameManager.GetInstance().GetSfxManager();
			SfxDefines.SFX_INIT_PARAM param;
			param = new SfxDefines.SFX_INIT_PARAM();
			param.sfxId = 100;
			param.pos = chr.GetPosition();
			sfxMng.GenerateSfx(param);
			
			
			// The voice needs the hero group type, a HeroCtrl instance and a hero parameter found
			// for its hero id.
			if (chr.GetGroupType() == DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO && chr is HeroCtrl)
			{
				var hero = paramMng.GetHeroParam(chr.GetHeroId());
				if (hero != null)
				{
					soundMng.GenerateVoice(hero.voice_group_id, 14, 0.0f);
				}
			}
			soundMng.GenerateSE (152);
		}
	}
	//! アクションログに記録するトラップが持つ座標のターゲットの種類
	public override DungeonMapDefine.POINT_TARGET_TYPE GetPointTargetType () {
		return DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY;
	}
}
