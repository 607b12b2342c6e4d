/*
 * Silver star panel owned by one of four players, chosen from the panel's effect_type. A non-enemy
 * character of another player takes the star. The taker gets a tactical effect,
 * OnAcquiredSilverStar and a sound, and points go to both taker and owner. Extra points depend on
 * how many stars the taker now holds, and an effect plays at the taker's tile.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 銀星ノード
 */
public class PanelNode_SilverStar : PanelNode
{
    public PanelNode_SilverStar()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        PanelParam panelParam = GetParam();
        CharacterManager charManager = GameManager.GetInstance().GetCharacterManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
        GameBattleData battleData = gameDataManager.GetBattleData();

        // Managers are fetched first; a null character, a null panel parameter or an enemy trigger
        // returns false with no points.
        if (triggerChr == null || panelParam == null)
        {
            return false;
        }

        if (triggerChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
        {
            return false;
        }

        CharacterDefine.PLAYER_TYPE playerType = triggerChr.GetPlayerType();
        CharacterDefine.PLAYER_TYPE silverStarPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
        CharacterDefine.HERO_TYPE heroType = triggerChr.GetHeroType();

        // An effect_type outside the four silver star types leaves the owner as PLAYER_TYPE_NONE,
        // and the star is then taken as if owned by no player.
        PanelDefine.PANEL_TYPE panelType = (PanelDefine.PANEL_TYPE)panelParam.effect_type;
        switch (panelType)
        {
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_1_SILVER_STAR:
                silverStarPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_2_SILVER_STAR:
                silverStarPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_3_SILVER_STAR:
                silverStarPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_4_SILVER_STAR:
                silverStarPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
                break;
        }

        // Stepping on your own player's star does nothing and returns false.
        if (playerType == silverStarPlayerType)
        {
            return false;
        }
		
		// 戦術
        switch (triggerChr.GetHeroType())
        {
            // A player gets the single-player tactical effect only with a party of exactly one;
            // both buddy types always get the buddy effect.
            case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                List<CharacterCtrl> party = charManager.GetPartyCharacters(triggerChr.GetPlayerType());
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
		
        // 銀星取得処理
        triggerChr.OnAcquiredSilverStar(silverStarPlayerType);

        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE(176);

        // The taker gets the star point, and the owner's player gets the stolen point, which is
        // always credited to hero type PLAYER.
        battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_STAR, playerType, heroType);
        battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_STOLEN_MY_TEAM_STAR, silverStarPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);

        // This is read after OnAcquiredSilverStar. At a count of 2 or 3, the owner gets the second
        // or third stolen point. Every other player whose star the taker holds gets the matching
        // thief point. The current owner is skipped because it has already got its stolen point.
        // Other counts add nothing here.
        switch (charManager.GetAcquiredStarCount(playerType))
        {
            case 2:
                battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_STOLEN_MY_TEAM_STAR_IS_SECOND, silverStarPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                foreach (CharacterDefine.PLAYER_TYPE type in charManager.GetAcquiredSilverStars(playerType))
                {
                    if (type == silverStarPlayerType)
                    {
                        continue;
                    }
                    battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_THIEF_GOT_SECOND_STAR, type, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                }
                break;
            case 3:
                battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_STOLEN_MY_TEAM_STAR_IS_THIRD, silverStarPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                foreach (CharacterDefine.PLAYER_TYPE type in charManager.GetAcquiredSilverStars(playerType))
                {
                    if (type == silverStarPlayerType)
                    {
                        continue;
                    }
                    battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_THIEF_GOT_THIRD_STAR, type, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
                }
            break;
        }

        // The second-star bonus fires only when the count equals the value in that battle point
        // parameter.
        BattlePointParam battlePointParam = paramManager.GetBattlePointParam(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_SECOND_STAR);
        if (charManager.GetAcquiredStarCount(playerType) == battlePointParam.value)
        {
            battleData.AddBattlePoint(battlePointParam, playerType, heroType);
        }

        // Four silver stars add the all-except-center point; four silver stars together with the
        // one gold star also add the all-star point, so one trigger can add both.
        if (charManager.GetAcquiredSilverStarCount(playerType) == 4)
        {
            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_ALL_STAR_EXCEPT_CENTER, playerType, heroType);
        }

        if (charManager.GetAcquiredSilverStarCount(playerType) == 4 && charManager.GetAcquiredGoldStarCount(playerType) == 1)
        {
            battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_GET_ALL_STAR, playerType, heroType);
        }

        // 演出
        SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
        sfxInitParam.sfxId = 2500;
        // Placed at the taker's map tile, with the map Y used as the world Z.
        int[] mapPos = triggerChr.GetMapPosition();
        sfxInitParam.pos = new Vector3(mapPos[0], 0, mapPos[1]);
        sfxManager.GenerateSfx(sfxInitParam, null, null);

        return true;
    }
}
