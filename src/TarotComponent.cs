/*
 * Runs an animated two-card reveal on a UI prefab. Show instantiates the prefab and stores the
 * component in a static field, which GetInstance returns. Start runs UpdateStartEffect on the
 * game's CoroutineManager, not on this component. That coroutine drops in m_selCard, flips it to
 * show the battle state's dora, and calls _GenerateEffect when _IsEffectTarget finds a matching
 * hero or panel. It then shrinks the card to a corner and flies in m_cardUra before setting
 * isFinish. UpdateEndEffect needs both cards, so it must run after that: it reveals the ura dora
 * the same way, calls the caller's callback, slides both cards out, destroys them and, in dungeon
 * battles, clears arcana effects.
 */
using System.Collections;
using UnityEngine;

public class TarotComponent : BaseMonoBehaviour
{
    /// <summary>
    /// Overwritten by every Show call; GetInstance returns null until Show has run once.
    /// </summary>
    private static TarotComponent _instance;

    /*===============================================
     * 名前空間(serialized)
     ===============================================*/

    [SerializeField] private GameObject m_tartGroup;

    [SerializeField] private UITexture m_back;

    [SerializeField] private UICamera m_camera;

    [SerializeField] private GameObject m_TarotWindowObj;

    [SerializeField] protected UILabel m_lblTarotName;

    [SerializeField] protected UILabel m_lblTarotText;

    /*===============================================
     * 名前空間(private)
     ===============================================*/

    private TarotCardComponent m_selCard;

    private TarotCardComponent m_cardUra;

    /// <summary>
    /// True while a long tap holds the text window open; SetActiveTarot reads it to reopen the
    /// window when the card group is shown again.
    /// </summary>
    private bool m_drawTarotTextFlag;

    /*===============================================
     * プロパティ
     ===============================================*/

    public bool isCardOpen { get; set; }

    /// <summary>
    /// isCardOpen and isUraCardOpen are set true only when the matching card has a hero or panel to
    /// affect, just before its effect is generated; nothing in this class sets them back to false.
    /// </summary>
    public bool isUraCardOpen { get; set; }

    /// <summary>
    /// Cleared by Start and set true only at the very end of UpdateStartEffect; the long-tap
    /// handler ignores taps until then.
    /// </summary>
    public bool isFinish { get; set; }

    /*===============================================
     * 関数(public)
     ===============================================*/

    public static TarotComponent Show()
    {
        GameObject obj
            = ResourceUtility.InstantiatePrefab(
                "UI/Tarot/Tarot"
                , true
                );
        _instance = obj.GetComponent<TarotComponent>();
        return _instance;
    }

    public static TarotComponent GetInstance()
    {
        return _instance;
    }

    public override void Start()
    {
        // Without a GameManager the coroutine never starts and isFinish keeps its default of
        // false.
        if (GameManager.GetInstance() == null) { return; }

        isFinish = false;
        CoroutineManager cManager = GameManager.GetInstance().GetCoroutineManager();
        // The coroutine is started on the manager's MonoBehaviour, not on this one.
        cManager.StartCoroutine(UpdateStartEffect());
    }

    public override void Update()
    {
        //画面がタッチされていなかった場合
        var ret = FsInput.GetTouch(0);
        // Closes the text window on any frame with no touch, whether or not the release-long-tap
        // callback fired.
        if (ret == TouchType.None)
        {
            m_drawTarotTextFlag = false;
            GameObjectUtility.SetActive(m_TarotWindowObj, false);
        }
    }

    public IEnumerator UpdateStartEffect()
    {
        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        EventManager eventManager = GameManager.GetInstance().GetEventManager();
        // The card to reveal is read once here; the later effect checks call GetDora again.
        DestinyCardParam dora = stateManager.GetDora();

        // CameraOff is the only member that turns this camera back off.
        m_camera.gameObject.SetActive(true);

        m_selCard = TarotCardComponent.Generate(m_tartGroup);
        ButtonHandler handler = m_selCard.GetComponentInChildren<ButtonHandler>();
        // Copies the card's current title and text into the window labels, but only once the whole
        // start effect has finished.
        handler.SetLongTapAction(() =>
        {
            if (isFinish)
            {
                m_lblTarotName.text = m_selCard.title.text;
                m_lblTarotText.text = m_selCard.GetText();
                m_drawTarotTextFlag = true;
                GameObjectUtility.SetActive(m_TarotWindowObj, true);
            }
        });

        handler.SetReleaseLongTapAction(() =>
        {
            m_drawTarotTextFlag = false;
            GameObjectUtility.SetActive(m_TarotWindowObj, false);
        });

        // The card starts 600 units above its rest position, fully transparent, with title, text
        // and both backs hidden.
        m_selCard.lPos = new Vector3(0, 600, 0);
        m_selCard.alpha = 0.0f;
        m_selCard.SetTextEnable(false);
        m_selCard.title.enabled = false;
        m_selCard.textBack.enabled = false;
        m_selCard.titleBack.enabled = false;

        m_selCard.SetSunAlpha(0.0f);

        while (true)
        {
            // Each frame the card is moved down by 6 × deltaTime. Alpha is (200 − y) / 200: it is
            // below 0 above y = 200, 0.5 at y = 100 and 1 at y = 0. The background stays at half
            // the card's alpha. The loop stops as soon as y drops below 0.
            m_selCard.Translate(0.0f, -2 * (Time.deltaTime * 3), 0);
            m_selCard.alpha = (200 - m_selCard.lPos.y) / 200;
            m_back.alpha = m_selCard.alpha * 0.5f;
            if (m_selCard.lPos.y < 0.0f) { break; }
            yield return null;
        }

        // The last step overshoots below 0, so position and alphas are snapped to their rest
        // values.
        m_selCard.lPos = Vector3.zero;
        m_selCard.alpha = 1.0f;
        m_back.alpha = 0.5f;

        // タロットの決定演出
        yield return new WaitForSeconds(0.1f);

        // Fires the select listeners, clears the card's isSelectd flag, then fires the pick
        // listeners, in that order.
        ActionUtility.Calls(eventManager.onTarotSelect);
        m_selCard.isSelectd = false;
        ActionUtility.Calls(eventManager.onTarotPick);

        float duration = 0.2f;
        // A duration of 0 or less starts val at 1 and skips the loop. With 0.2 s at 60 fps, val
        // rises by about 0.083 per frame and reaches 1 after about 12 frames. The break avoids
        // yielding one more frame at full alpha.
        float val = duration <= 0 ? 1f : 0f;
        while (val < 1f)
        {
            val += Time.deltaTime / duration;
            float alpha = Mathf.Lerp(0.0f, 1.0f, val);
            m_selCard.SetSunAlpha(alpha);
            if (val >= 1f) { break; }
            yield return null;
        }

        yield return new WaitForSeconds(2.0f);

        duration = 0.15f;
        val = duration <= 0 ? 1f : 0f;
        while (val < 1f)
        {
            val += Time.deltaTime / duration;
            float alpha = Mathf.Lerp(1.0f, 0.0f, val);
            m_selCard.SetSunAlpha(alpha);
            if (val >= 1f) { break; }
            yield return null;
        }

        // ゆっくり表裏を切り替える
        yield return new WaitForSeconds(0.25f);

        // The flip keeps the card at its current position (0, 0) and rotates its y angle from 0 to
        // 180 over 0.1 s.
        float lPosFromX = m_selCard.lPos.x;
        float lPosFromY = m_selCard.lPos.y;
        float lPosToX = 0;
        float lPosToY = 0;
        float lAngFromY = 0;
        float lAngToY = 180.0f;
        float lScaleToX = 1;
        float lScaleToY = 1;

        float sec = 0.0f;
        float LENGTH = 0.1f;
        // Assigned before the flip starts, so the revealed face shows the dora.
        m_selCard.SetDestiny(dora);

        
        SoundManager.GetInstance().GenerateSE(202);
        while (sec < LENGTH)
        {
            // With t = sec / LENGTH, the angle is 180·t. Past 90 (e.g. t = 0.6 gives 108), Turn is
            // called and the angle is mirrored to 180 − 108 = 72. The second half of the flip
            // therefore rotates back toward 0. Turn runs on every frame whose angle exceeds 90,
            // not only the first.
            m_selCard.lPos = new Vector3(Mathf.Lerp(lPosFromX, lPosToX, sec / LENGTH), Mathf.Lerp(lPosFromY, lPosToY, sec / LENGTH), 0);
            m_selCard.lAng = new Vector3(0, Mathf.LerpAngle(lAngFromY, lAngToY, sec / LENGTH), 0);
            if (m_selCard.lAng.y > 90)
            {
                m_selCard.Turn();
                m_selCard.lAng = new Vector3(0, 180.0f - Mathf.LerpAngle(lAngFromY, lAngToY, sec / LENGTH), 0);
            }

            sec += Time.deltaTime;
            yield return null;
        }

        // After the loop, Turn is called once more and position, angle and scale are set to their
        // final values, with the z scale set to 0.
        m_selCard.Turn();
        m_selCard.lPos = new Vector3(lPosToX, lPosToY, 0);
        m_selCard.lAng = new Vector3(0, 0, 0);
        m_selCard.lScale = new Vector3(lScaleToX, lScaleToY, 0);
        m_selCard.title.text = dora.name;

        // Swaps one NGUI colour tag for another in the dora message; UpdateEndEffect shows the ura
        // dora message unchanged.
        string message = dora.message.Replace("[FF1493]", "[3AC9F3]");
        m_selCard.SetText(message);
        m_selCard.title.enabled = true;
        m_selCard.SetTextEnable(true);
        m_selCard.titleBack.enabled = true;
        m_selCard.textBack.enabled = true;

        // The sfx is placed on the "UI" layer so it is drawn with this interface.
        SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
        initParam.sfxId = SfxDefines.SFX_ID.FSID_SFX_VORTEX_START;
        initParam.layerName = "UI";

        GameManager.GetInstance().GetSfxManager().GenerateSfx(initParam);
        

        // The title and text stay visible for 1 s, then are hidden 0.2 s before the optional
        // effect step.
        yield return new WaitForSeconds(1f);

        m_selCard.title.enabled = false;
        m_selCard.SetTextEnable(false);
        m_selCard.titleBack.enabled = false;
        m_selCard.textBack.enabled = false;
        yield return new WaitForSeconds(0.2f);

        // The fade step runs only if a hero's weapon or a map panel matches the card type. Alpha
        // falls by deltaTime / 0.9 per frame, so going from 1 to 0.1 takes about 0.81 s. The
        // effect is then generated, there is a 1 s wait, and the card fades back up at the same
        // rate.
        if (_IsEffectTarget(stateManager.GetDora(), true))
        {
            while (m_selCard.alpha > 0.1f)
            {
                m_selCard.alpha -= Time.deltaTime / 0.9f;
                m_back.alpha = m_selCard.alpha * 0.5f;
                yield return null;
            }
            // The loops can overshoot 0.1 or 1, so the alphas are clamped afterwards.
            m_selCard.alpha = 0.1f;
            m_back.alpha = m_selCard.alpha * 0.5f;

            isCardOpen = true;
            _GenerateEffect(stateManager.GetDora(), true);

            yield return new WaitForSeconds(1.0f);

            while (m_selCard.alpha < 1f)
            {
                m_selCard.alpha += Time.deltaTime / 0.9f;
                m_back.alpha = m_selCard.alpha * 0.5f;
                yield return null;
            }
            m_selCard.alpha = 1.0f;
            m_back.alpha = m_selCard.alpha * 0.5f;
            yield return new WaitForSeconds(0.2f);
        }

        m_selCard.enabled = false;
        m_selCard.enabled = false;
        // Over 0.15 s the card shrinks from its current scale to 0.163 and moves to (731, 450),
        // while the background fades from 0.5 to 0.
        float lPosFromXTurnEnd = m_selCard.lPos.x;
        float lPosFromYTurnEnd = m_selCard.lPos.y;
        float lPosToXTurnEnd = 731;
        float lPosToYTurnEnd = 450;
        float lScaleFromXTurnEnd = m_selCard.lScale.x;
        float lScaleFromYTurnEnd = m_selCard.lScale.y;
        float lScaleToXTurnEnd = 0.163f;
        float lScaleToYTurnEnd = 0.163f;

        float sec2 = 0.0f;
        float LENGTH2 = 0.15f;
        while (sec2 < LENGTH2)
        {
            m_selCard.lPos = new Vector3(Mathf.Lerp(lPosFromXTurnEnd, lPosToXTurnEnd, sec2 / LENGTH2), Mathf.Lerp(lPosFromYTurnEnd, lPosToYTurnEnd, sec2 / LENGTH2), 0);
            m_selCard.lScale = new Vector3(
                Mathf.Lerp(lScaleFromXTurnEnd, lScaleToXTurnEnd, sec2 / LENGTH2)
                , Mathf.Lerp(lScaleFromYTurnEnd, lScaleToYTurnEnd, sec2 / LENGTH2)
                , 0
                );
            m_back.alpha = Mathf.Lerp(0.5f, 0.0f, sec2 / LENGTH2);

            sec2 += Time.deltaTime;
            yield return null;
        }

        m_selCard.lPos = new Vector3(lPosToXTurnEnd, lPosToYTurnEnd, 0);
        m_selCard.lScale = new Vector3(lScaleToXTurnEnd, lScaleToYTurnEnd, 0);

        m_back.alpha = 0;
        yield return new WaitForSeconds(0.2f);

        // The second card is created in the same group, marked with SetUradora, and has its text
        // and sun hidden.
        m_cardUra = TarotCardComponent.Generate(m_tartGroup);
        m_cardUra.SetUradora();
        m_cardUra.title.enabled = false;
        m_cardUra.SetTextEnable(false);
        m_cardUra.titleBack.enabled = false;
        m_cardUra.textBack.enabled = false;
        m_cardUra.SetSunAlpha(0.0f);

        // It flies from (2000, −1500) at scale 6 to (616, 450) at scale 0.163, next to the
        // shrunken first card, over 0.15 s.
        float lPosFromXUra = 2000;
        float lPosFromYUra = -1500;
        float lPosToXUra = 616;
        float lPosToYUra = 450;
        float lScaleFromXUra = 6;
        float lScaleFromYUra = 6;
        float lScaleToXUra = 0.163f;
        float lScaleToYUra = 0.163f;

        float sec3 = 0.0f;
        float LENGTH3 = 0.15f;
        while (sec3 < LENGTH3)
        {
            m_cardUra.lPos = new Vector3(Mathf.Lerp(lPosFromXUra, lPosToXUra, sec3 / LENGTH3), Mathf.Lerp(lPosFromYUra, lPosToYUra, sec3 / LENGTH3), 0);
            m_cardUra.lScale = new Vector3(
                Mathf.Lerp(lScaleFromXUra, lScaleToXUra, sec3 / LENGTH3)
                , Mathf.Lerp(lScaleFromYUra, lScaleToYUra, sec3 / LENGTH3)
                , 0
                );

            sec3 += Time.deltaTime;
            yield return null;
        }

        m_cardUra.lPos = new Vector3(lPosToXUra, lPosToYUra, 0);
        m_cardUra.lScale = new Vector3(lScaleToXUra, lScaleToYUra, 0);

        // Set only after both cards are at rest; this enables the long-tap window and marks the
        // point after which UpdateEndEffect can use both cards.
        isFinish = true;
    }

    /// <summary>
    /// The caller starts this coroutine. It needs m_selCard and m_cardUra from a finished
    /// UpdateStartEffect and a non-null requestCallback, which is called once, after the ura reveal
    /// and before the cards leave.
    /// </summary>
    public IEnumerator UpdateEndEffect(System.Action requestCallback)
    {
        // Shows the card group again and reopens the text window if a long tap was still marked
        // active.
        SetActiveTarot(true);

        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        DungeonMapCtrl activeMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        DestinyCardParam uraDora = stateManager.GetUraDora();

        float lPosFromXFlow = m_cardUra.lPos.x;
        float lPosFromYFlow = m_cardUra.lPos.y;
        float lPosToXFlow = 0;
        float lPosToYFlow = 0;
        // The start scale is the fixed 0.163 that UpdateStartEffect left the card at, not its live
        // scale.
        float lScaleFromXFlow = 0.163f;
        float lScaleFromYFlow = 0.163f;
        float lScaleToXFlow = 1;
        float lScaleToYFlow = 1;

        float sec = 0.0f;
        float LENGTH = 0.15f;
        // The ura dora is assigned here before the card grows to full size at the centre, and
        // again before the flip.
        m_cardUra.SetDestiny(uraDora);
        while (sec < LENGTH)
        {
            m_cardUra.lPos = new Vector3(Mathf.Lerp(lPosFromXFlow, lPosToXFlow, sec / LENGTH), Mathf.Lerp(lPosFromYFlow, lPosToYFlow, sec / LENGTH), 0);
            m_cardUra.lScale = new Vector3(
                Mathf.Lerp(lScaleFromXFlow, lScaleToXFlow, sec / LENGTH), Mathf.Lerp(lScaleFromYFlow, lScaleToYFlow, sec / LENGTH), 0
                );
            // The background fades in from 0 to 0.5 while the card moves.
            m_back.alpha = Mathf.Lerp(0.0f, 0.5f, sec / LENGTH);

            sec += Time.deltaTime;
            yield return null;
        }

        m_cardUra.lPos = new Vector3(lPosToXFlow, lPosToYFlow, 0);
        m_cardUra.lScale = new Vector3(lScaleToXFlow, lScaleToYFlow, 0);

        float duration = 0.15f;
        float val = duration <= 0 ? 1f : 0f;
        while (val < 1f)
        {
            val += Time.deltaTime / duration;
            float alpha = Mathf.Lerp(0.0f, 1.0f, val);
            m_cardUra.SetSunAlpha(alpha);
            if (val >= 1f) { break; }
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        duration = 0.15f;
        val = duration <= 0 ? 1f : 0f;
        while (val < 1f)
        {
            val += Time.deltaTime / duration;
            float alpha = Mathf.Lerp(1.0f, 0.0f, val);
            m_cardUra.SetSunAlpha(alpha);
            if (val >= 1f) { break; }
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        float lAngFromYFlow = 0;
        float lAngToYFlow = 180.0f;

        float sec2 = 0.0f;
        float LENGTH2 = 0.1f;
        m_cardUra.SetDestiny(uraDora);

        SoundManager.GetInstance().GenerateSE(202);
        // Same mirrored-angle flip as the front card, but with no position change. The background
        // alpha ramps from 0 to 0.5 again during the flip.
        while (sec2 < LENGTH2)
        {
            m_cardUra.lAng = new Vector3(0, Mathf.LerpAngle(lAngFromYFlow, lAngToYFlow, sec2 / LENGTH2), 0);
            if (m_cardUra.lAng.y > 90)
            {
                m_cardUra.Turn();
                m_cardUra.lAng = new Vector3(0, 180.0f - Mathf.LerpAngle(lAngFromYFlow, lAngToYFlow, sec2 / LENGTH2), 0);
            }
            m_back.alpha = Mathf.Lerp(0.0f, 0.5f, sec2 / LENGTH2);

            sec2 += Time.deltaTime;
            yield return null;
        }

        m_cardUra.Turn();
        m_cardUra.lAng = new Vector3(0, 0, 0);

        SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
        initParam.sfxId = SfxDefines.SFX_ID.FSID_SFX_VORTEX_START;
        initParam.layerName = "UI";

        GameManager.GetInstance().GetSfxManager().GenerateSfx(initParam);

        m_cardUra.title.text = uraDora.name;
        m_cardUra.SetText(uraDora.message);
        m_cardUra.title.enabled = true;
        m_cardUra.SetTextEnable(true);
        m_cardUra.titleBack.enabled = true;
        m_cardUra.textBack.enabled = true;
        yield return new WaitForSeconds(1f);
        m_cardUra.title.enabled = false;
        m_cardUra.SetTextEnable(false);
        m_cardUra.titleBack.enabled = false;
        m_cardUra.textBack.enabled = false;
        yield return new WaitForSeconds(0.2f);

        // Same fade and effect step as the front card, except it sets isUraCardOpen, passes
        // isFront = false and waits 0.5 s at the end instead of 0.2 s.
        if (_IsEffectTarget(stateManager.GetUraDora(), false))
        {
            while (m_cardUra.alpha > 0.1f)
            {
                m_cardUra.alpha -= Time.deltaTime / 0.9f;
                m_back.alpha = m_cardUra.alpha * 0.5f;
                yield return null;
            }
            m_cardUra.alpha = 0.1f;
            m_back.alpha = m_cardUra.alpha * 0.5f;

            isUraCardOpen = true;
            _GenerateEffect(stateManager.GetUraDora(), false);

            yield return new WaitForSeconds(1.0f);

            while (m_cardUra.alpha < 1f)
            {
                m_cardUra.alpha += Time.deltaTime / 0.9f;
                m_back.alpha = m_cardUra.alpha * 0.5f;
                yield return null;
            }
            m_cardUra.alpha = 1.0f;
            m_back.alpha = m_cardUra.alpha * 0.5f;
            yield return new WaitForSeconds(0.5f);
        }

        requestCallback();

        // Over 0.1 s the front card drops 200 units and the ura card drops 400. Both cards' alphas
        // go from 1 to 0 as 1 − t, and the background goes from 0.5 to 0.
        float lPosFromYFlowTurnEnd = m_selCard.lPos.y;
        float lPosToYFlowTurnEnd = m_selCard.lPos.y - 200;
        float lPosFromYFlowUra = m_cardUra.lPos.y;
        float lPosToYFlowUra = m_cardUra.lPos.y - 400;

        float sec3 = 0.0f;
        float LENGTH3 = 0.1f;
        while (sec3 < LENGTH3)
        {
            m_selCard.lPos = new Vector3(m_selCard.lPos.x, Mathf.Lerp(lPosFromYFlowTurnEnd, lPosToYFlowTurnEnd, sec3 / LENGTH3), 0);
            m_selCard.alpha = 1.0f - (sec3 / LENGTH3);
            m_cardUra.lPos = new Vector3(m_cardUra.lPos.x, Mathf.Lerp(lPosFromYFlowUra, lPosToYFlowUra, sec3 / LENGTH3), 0);
            m_cardUra.alpha = 1.0f - (sec3 / LENGTH3);
            m_back.alpha = Mathf.Lerp(0.5f, 0.0f, sec3 / LENGTH3);

            sec3 += Time.deltaTime;
            yield return null;
        }

        m_back.alpha = 0;
        // Only the two card objects are destroyed here; the prefab itself stays until Destroy is
        // called.
        NGUITools.Destroy(m_selCard.gameObject);
        NGUITools.Destroy(m_cardUra.gameObject);

        // Dungeon battles only: arcana effects are cleared on every hero and every panel of the
        // active map, whether or not an effect was generated.
        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON)
        {
            foreach (CharacterCtrl chara in chrManager.GetChrList())
            {
                HeroCtrl hero = chara as HeroCtrl;
                if (hero != null)
                {
                    hero.GetActionCtrl().GetHpConditionCtrl().DestroyArcana();
                }
            }

            foreach (MapPanel panel in activeMapCtrl.GetPanelList())
            {
                panel.DestroyArcana();
            }
        }
    }

    public void CameraOff()
    {
        m_camera.gameObject.SetActive(false);
    }

    public void Destroy()
    {
        NGUITools.Destroy(gameObject);
    }

    public GameObject GetCardGroup()
    {
        return m_tartGroup;
    }

    /// <summary>
    /// Hiding the group always closes the text window. Showing it reopens the window only while
    /// m_drawTarotTextFlag is set.
    /// </summary>
    public void SetActiveTarot(bool active)
    {
        m_tartGroup.SetActive(active);
        if(!active)
        {
            GameObjectUtility.SetActive(m_TarotWindowObj, false);
        }
        else
        {
            if(m_drawTarotTextFlag && active)
            {
                GameObjectUtility.SetActive(m_TarotWindowObj, true);
            }
        }
    }

    /// <summary>
    /// エフェクト発生
    /// </summary>
    private void _GenerateEffect(DestinyCardParam card, bool isFront)
    {
        // Weapon card types target heroes whose weapon converts to the card's type through
        // ToCardFromWeapon. The two panel types target panels whose panel type converts to it.
        // isFront chooses between the front and ura start effect.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl activeMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        // This sound plays before the switch, so it plays for any card type, including one that
        // matches nothing.
        SoundManager.GetInstance().GenerateSE(207, 0f, false);
        // destiny_type is an int: it is cast to the enum for the switch and compared as an int
        // against the converted weapon or panel type.
        switch ((BattleDefine.CARD_TYPE)card.destiny_type)
        {
            //ソードのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_SWORD:
            //魔法のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_WAND:
            //弓矢のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_LANCE:
            //ハンマーのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_HAMMER:
            //投擲のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_SCYTHE:
                // 該当する武器を持つヒーローにアルカナスタート表示
                foreach (CharacterCtrl chara in chrManager.GetChrList())
                {
                    HeroCtrl hero = chara as HeroCtrl;
                    if (hero != null)
                    {
                        HeroParam param = hero.GetHeroParam();
                        if ((int)ChrUtilities.ChrUtility.ToCardFromWeapon((WEAPON_TYPE)param.weapon_type) == card.destiny_type)
                        {
                            if (isFront)
                            {
                                hero.GetActionCtrl().GetHpConditionCtrl().GenerateArcanaStart();
                            }
                            else
                            {
                                hero.GetActionCtrl().GetHpConditionCtrl().GenerateUraArcanaStart();
                            }
                        }
                    }
                }
                break;
            //幸運のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI:
            //呪いのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI:
                foreach (MapPanel panel in activeMapCtrl.GetPanelList())
                {
                    if ((int)MapUtilities.MapUtility.ToCardFromPanelType(panel.GetPanelType()) == card.destiny_type)
                    {
                        if (isFront)
                        {
                            panel.GenerateArcanaStart();
                        }
                        else
                        {
                            panel.GenerateUraArcanaStart();
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    private bool _IsEffectTarget(DestinyCardParam card, bool isFront)
    {
        // Uses the same matching rules as _GenerateEffect and returns true at the first match.
        // Non-hero characters are skipped. Other card types, or no match, return false.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl activeMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        switch ((BattleDefine.CARD_TYPE)card.destiny_type)
        {
            //ソードのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_SWORD:
            //魔法のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_WAND:
            //弓のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_LANCE:
            //ハンマーのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_HAMMER:
            //投擲のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_SCYTHE:
                // 該当する武器を持つヒーローがいるか
                foreach (CharacterCtrl chara in chrManager.GetChrList())
                {
                    HeroCtrl hero = chara as HeroCtrl;
                    if (hero != null)
                    {
                        HeroParam param = hero.GetHeroParam();
                        if ((int)ChrUtilities.ChrUtility.ToCardFromWeapon((WEAPON_TYPE)param.weapon_type) == card.destiny_type)
                        {
                            return true;
                        }
                    }
                }
                break;
            //幸運のアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI:
            //呪いのアルカナ
            case BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI:
                foreach (MapPanel panel in activeMapCtrl.GetPanelList())
                {
                    if ((int)MapUtilities.MapUtility.ToCardFromPanelType(panel.GetPanelType()) == card.destiny_type)
                    {
                        return true;
                    }
                }
                break;
        }
        return false;
    }
}
