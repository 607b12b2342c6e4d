/*
 * Runs the opening entrance of characters as an event node. Begin hides every character model, and
 * a coroutine then reveals them one by one, each with effects, a sound and a short fade-in.
 * NextState is a two-step machine: its first call starts the coroutine and passes itself to the
 * CoroutineManager as the callback, and its second call marks the node ended. In a DungeonScene
 * the heroes appear first, each with the camera on them, and the enemies follow; in any other
 * scene the parties of players 1 to 4 appear in turn. It finishes by focusing the camera on the
 * player and turning on the team symbol of every hero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventNode_CharaAppeared : EventNode
{
    /// <summary>
    /// There are two phases. The default value of the field is zero, so a new node starts in
    /// APPEANCE, and the first NextState call starts the reveal.
    /// </summary>
    private enum CHARA_APP_ENUM
    {
        CHARA_APP_ENUM_APPEANCE = 0,
        CHARA_APP_ENUM_APPEARED,
    }

    private CHARA_APP_ENUM m_startState;

    public EventNode_CharaAppeared()
    {
    }

    /// <summary>
    /// All models are hidden before the coroutine starts so that each character can become visible
    /// only at its own turn in the reveal.
    /// </summary>
    public override void Begin()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> chrCtrlList = chrManager.GetChrList();
        foreach (CharacterCtrl chara in chrCtrlList)
        {
            chara.GetModelCtrl().SetVisible(false);
        }
        NextState();
        base.Begin();
    }

    public override void Update()
    {
        base.Update();
    }

    // -------------------------------------------
    // private methods

    public void NextState()
    {
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        // The first call moves to APPEARED and starts _CharaAppeared. When NextState runs again as
        // the coroutine callback, it finds APPEARED and sets m_state to EVENT_STATE_END. The node
        // therefore stays active for the whole reveal.
        switch (m_startState)
        {
        case CHARA_APP_ENUM.CHARA_APP_ENUM_APPEANCE:
            m_startState = CHARA_APP_ENUM.CHARA_APP_ENUM_APPEARED;
            coroutineManager.Coroutine(_CharaAppeared(), NextState);
            break;
        case CHARA_APP_ENUM.CHARA_APP_ENUM_APPEARED:
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            break;
        }
    }

    private IEnumerator _CharaAppeared()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

        // Only the dungeon scene splits the reveal into heroes and then enemies and moves the
        // camera to each hero. Other scenes reveal by player party and leave the camera alone
        // until the end.
        if (sceneManager.GetScene() is DungeonScene)
        {
            // プレイヤー側
            List<CharacterCtrl> playerList = chrManager.GetAllHeroList();
            List<CharacterCtrl> enemyList = chrManager.GetEnemyCtrlList();
            // The comparator subtracts the int values of the hero types, so the sort is ascending.
            // For example, types 2, 0 and 1 appear in the order 0, 1, 2.
            playerList.Sort((x, y) => (int)x.GetHeroType() - (int)y.GetHeroType());
            foreach (CharacterCtrl chr in playerList)
            {
                cameraManager.SetTarget(chr.GetTargetCtrl());
                cameraManager.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);
                Vector3 modelPos = chr.GetModelCtrl().GetPosition();

                // Both effects and the sound start before the model is shown. The 0.1 s wait below
                // lets the effect lead the fade-in.
                SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM()
                {
                    sfxId = 35100, // プレイヤーの効果音
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                };
                sfxManager.GenerateSfx(initParam);
                SoundManager.GetInstance().GenerateSE(247, 0.0f, false);

                SfxDefines.SFX_INIT_PARAM summonSfxInitParam = new SfxDefines.SFX_INIT_PARAM()
                {
                    sfxId = 36600, // 登場演出共通エフェクト
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                };
                sfxManager.GenerateSfx(summonSfxInitParam);


                yield return new WaitForSeconds(0.1f);

                chr.GetModelCtrl().SetVisible(true);
                chr.GetModelCtrl().SetAlpha(0.0f);
                float duration = 0.2f;
                // A duration of zero or less starts val at 1, which skips the loop, so the
                // division below never runs with a zero divisor.
                float val = duration <= 0f ? 1f : 0f;
                while (val < 1f)
                {
                    // With duration 0.2, each frame adds deltaTime / 0.2. At 60 fps that is about
                    // 0.083, so alpha reaches 1 in roughly 12 frames. The last step is clamped to
                    // exactly 1.0 below.
                    val += UnityEngine.Time.deltaTime / duration;
                    chr.GetModelCtrl().SetAlpha(val);
                    if (val >= 1f)
                    {
                        chr.GetModelCtrl().SetAlpha(1.0f);
                        // Heroes play the Emotion animation once fully opaque. The enemy loop
                        // below leaves this out.
                        chr.GetModelCtrl().GetChrAnimator().PlayAnime("Emotion");
                        break;
                    }
                    yield return null;
                }
            }

            yield return new WaitForSeconds(0.5f);

            // 敵側
            foreach (CharacterCtrl chr in enemyList)
            {
                // Enemies get their own effect, the same common effect and the same fade as
                // heroes, but the camera is not moved to them and no animation is played.
                Vector3 modelPos = chr.GetModelCtrl().GetPosition();
                SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM()
                {
                    sfxId = 35110, // 敵の効果音
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                };
                sfxManager.GenerateSfx(initParam);
                SoundManager.GetInstance().GenerateSE(247, 0.0f, false);

                SfxDefines.SFX_INIT_PARAM summonSfxInitParam = new SfxDefines.SFX_INIT_PARAM()
                {
                    sfxId = 36600, // 登場演出共通エフェクト
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                };
                sfxManager.GenerateSfx(summonSfxInitParam);

                yield return new WaitForSeconds(0.1f);
                chr.GetModelCtrl().SetVisible(true);
                chr.GetModelCtrl().SetAlpha(0.0f);

                float duration = 0.2f;
                float val = duration <= 0f ? 1f : 0f;
                while (val < 1f)
                {
                    val += UnityEngine.Time.deltaTime / duration;
                    chr.GetModelCtrl().SetAlpha(val);
                    if (val >= 1f)
                    {
                        chr.GetModelCtrl().SetAlpha(1.0f);
                        break;
                    }
                    yield return null;
                }
            }
        }
        else
        {
            // For the non-dungeon path, the 0.5 s wait comes first, where the dungeon path starts
            // at once.
            yield return new WaitForSeconds(0.5f);

            // プレイヤー1側
            List<CharacterCtrl> player1List = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
            List<CharacterCtrl> player2List = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
            List<CharacterCtrl> player3List = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
            List<CharacterCtrl> player4List = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);

            // The list order sets the reveal order: player 1's party first, then players 2, 3 and
            // 4.
            List<List<CharacterCtrl>> pList = new List<List<CharacterCtrl>>();
            pList.Add(player1List);
            pList.Add(player2List);
            pList.Add(player3List);
            pList.Add(player4List);


            // Each party is sorted by hero type before its reveal. A 0.5 s pause follows every
            // party, including an empty one.
            foreach (List<CharacterCtrl> pl in pList)
            {
                pl.Sort((x, y) => (int)x.GetHeroType() - (int)y.GetHeroType());

                foreach (CharacterCtrl chr in pl)
                {
                    Vector3 modelPos = chr.GetModelCtrl().GetPosition();

                    SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM()
                    {
                        sfxId = 35100, // プレイヤーの効果音
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                    };
                    sfxManager.GenerateSfx(initParam);
                    SoundManager.GetInstance().GenerateSE(247, 0.0f, false);

                    SfxDefines.SFX_INIT_PARAM summonSfxInitParam = new SfxDefines.SFX_INIT_PARAM()
                    {
                        sfxId = 36600, // 登場演出共通エフェクト
                    pos = new Vector3(modelPos[0], modelPos[1], modelPos[2]),
                    };
                    sfxManager.GenerateSfx(summonSfxInitParam);

                    yield return new WaitForSeconds(0.1f);

                    chr.GetModelCtrl().SetVisible(true);
                    chr.GetModelCtrl().SetAlpha(0.0f);
                    float duration = 0.2f;
                    float val = duration <= 0f ? 1f : 0f;
                    while (val < 1f)
                    {
                        val += UnityEngine.Time.deltaTime / duration;
                        chr.GetModelCtrl().SetAlpha(val);
                        if (val >= 1f)
                        {
                            chr.GetModelCtrl().SetAlpha(1.0f);
                            chr.GetModelCtrl().GetChrAnimator().PlayAnime("Emotion");
                            break;
                        }
                        yield return null;
                    }

                }
                yield return new WaitForSeconds(0.5f);
            }

        }

        yield return new WaitForSeconds(0.5f);

        // The closing step runs for both scene types. After a 0.5 s pause, the camera focuses on
        // the player and holds for 1 s before the HUD changes.
        CharacterCtrl player = chrManager.GetPlayer();

        cameraManager.SetTarget(player.GetTargetCtrl());
        cameraManager.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);
        yield return new WaitForSeconds(1.0f);

        // The team symbol turns on only after every character has appeared. It is set on the HP
        // condition HUD of each hero from the CharacterManager instance.
        foreach (CharacterCtrl chara in CharacterManager.GetInstance().GetAllHeroList())
        {
            ChrHpConditionCtrl hud = chara.GetActionCtrl().GetHpConditionCtrl();
            hud.SetActiveTeamSymbol(true);
        }
    }
}
