/*
 * Center gold star panel. Each non-enemy trigger plays a sound, but the star is only won when one
 * character triggers it three times in a row while its current panel type stays this panel's id.
 * The two private fields keep that character's handle and the repeat count. A win adds tactical
 * effects, battle points and an effect, then calls OnAcquiredGoldStar.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 金星ノード
 */
public class PanelNode_GoldStar : PanelNode
{
    // 連続呼び出し判定用キャラクターハンドル
    private int m_chrHandle = -1;
    // グループ単位の連続呼び出し数
    private int m_count = 0;

    public PanelNode_GoldStar()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
		GameDataManager        gameDataManager = GameManager.GetInstance().GetGameDataManager();
        GameBattleData         battleData      = gameDataManager.GetBattleData();
        SfxManager             sfxManager      = GameManager.GetInstance().GetSfxManager();
        ParameterManager       paramManager    = GameManager.GetInstance().GetParamManager();
        PanelParam             panelParam      = GetParam();
		CharacterManager	   charManager		= GameManager.GetInstance().GetCharacterManager();
		
		// The managers above are fetched before this check; a null or enemy trigger returns false
		// with no sound and no points.
		if (triggerChr == null)
        {
            return false;
        }

        if (triggerChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
        {
            return false;
        }

        // This is checked on every non-enemy trigger, not only on a win, so it adds the point for
        // as long as IsBattlePointNone reports true.
        if (battleData.IsBattlePointNone())
        {
            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_ARRIVE_CENTER_STAR_WHEN_POINT_NONE, triggerChr.GetPlayerType(), triggerChr.GetHeroType());
        }

        int triggerChrHandle = triggerChr.GetChrHandle();

        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE(176);

		// A different character resets the count to 0, and the same character adds 1. Trace: three
		// calls by one character give 0, 1, 2; the value 2 wins the star and resets the count to
		// 0, so the next win needs two more calls.
		if (m_chrHandle != triggerChrHandle)
        {
            m_chrHandle = triggerChr.GetChrHandle();
            m_count = 0;
        }
        else
        {
            ++m_count;
			
			// If the character's current panel type does not equal this panel's id, the call is
			// not treated as a repeat and the count goes back to 0.
			CharacterCtrl chr = charManager.GetCharacterByHandle(triggerChrHandle);

		    // 連続になるのは足止めしていて動けなくなってしまう状況だけなので
		    // それ以外でこの処理が呼ばれた場合は連続呼び出しとはみなさない
		    if (chr != null && (int)chr.GetActionCtrl().GetPanelType() != panelParam.id)
			{
                m_count = 0;
			}

            if (m_count == 2)
            {
                // 戦術
                switch (chr.GetHeroType())
                {
                    // A player gets the single-player tactical effect only when its party has
                    // exactly one member; both buddy types always get the buddy effect, and other
                    // hero types get none.
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                        List<CharacterCtrl> party = charManager.GetPartyCharacters(chr.GetPlayerType());
                        if (party.Count == 1)
                        {
                            triggerChr.GetTacticalEffectCtrl().RequestTacticalEffect(GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_SINGLE_PLAYER_STAR_GET, false);
                        }
                        break;
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
                        triggerChr.GetTacticalEffectCtrl().RequestTacticalEffect(GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_BUDDY_STAR_GET, false);
                        break;
                }
				
				// バトルポイント追加
	            CharacterDefine.PLAYER_TYPE playerType = triggerChr.GetPlayerType();
	            CharacterDefine.HERO_TYPE heroType = triggerChr.GetHeroType();
	            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_CENTER_STAR, playerType, heroType);

                m_count = 0;

                // 演出
                SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
                sfxInitParam.sfxId = 2500;
                int[] mapPos = triggerChr.GetMapPosition();
                sfxInitParam.pos = new Vector3(mapPos[0], 0, mapPos[1]);
                sfxManager.GenerateSfx(sfxInitParam, null, null);

                // 金星取得処理
                triggerChr.OnAcquiredGoldStar();

                // 2ポイント目取得を見る
                BattlePointParam battlePointParam = paramManager.GetBattlePointParam(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_SECOND_STAR);
                // Compared with the value of the second-star battle point parameter, so the bonus
                // fires only on the exact count set there.
                if (charManager.GetAcquiredStarCount(playerType) == battlePointParam.value)
                {
                    battleData.AddBattlePoint(battlePointParam, playerType, heroType);
                }

                // 銀星を取られたプレイヤーへのポイント追加
                switch (charManager.GetAcquiredStarCount(playerType))
                {
                    // On the second or third star, each player whose silver star this player holds
                    // gets the matching thief point.
                    case 2:
                        foreach (CharacterDefine.PLAYER_TYPE type in charManager.GetAcquiredSilverStars(playerType))
                        {
                            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_THIEF_GOT_SECOND_STAR, type, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                        }
                        break;
                    case 3:
                        foreach (CharacterDefine.PLAYER_TYPE type in charManager.GetAcquiredSilverStars(playerType))
                        {
                            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_THIEF_GOT_THIRD_STAR, type, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                        }
                        break;
                }

                // 全取得を見る
                if (charManager.GetAcquiredSilverStarCount(playerType) == 4)
                {
                    battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_ALL_STAR, playerType, heroType);
                }
            }
        }

        return true;
    }
}
