/*
 * Shows each player's introduction panel at battle start. Awake registers the skip button, hides
 * every widget and assigns the title icon atlas, which OnDestroy releases. PlayAnim looks up the
 * rating animation parameters, fills in the player sprite, name and rating text, then starts
 * AnimationCoroutine. That coroutine shows the background and player with a shrink-in, slides the
 * rating and name in with flash effects, shows the grade elements, optionally fades in the
 * promotion mark, and finally spawns frame effects at both edges of the background. The skip
 * button sets m_skipFlag in auto battles and sends a start-sync request at most once, while IsSkip
 * is checked only when the coroutine starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleStartUIComponent : BaseMonoBehaviour
{
    [SerializeField] private UILabel m_lblName = null;
    [SerializeField] private UILabel m_lblRatingName = null;
    [SerializeField] private UISprite m_player = null;
    [SerializeField] private UISprite m_grade = null;
    [SerializeField] private UISprite m_backGround = null;
    [SerializeField] private UILabel m_name = null;
    [SerializeField] private NumberImageLabel m_rating = null;
    [SerializeField] private UISprite m_sprtPromotionBattle = null;
    [SerializeField] private UISprite m_sprtGrade = null;
    private const string EFFECT_OBJ_NAME = "UIEffects";
    private const string PATH_FORMAT_RATING_NUMBER = "UI/BattleStart/Numbers/num{0}";
    private const string PATH_SPST_FLASH = "UI/BattleStart/SpriteStudio/Flash";
    /// <summary>
    /// Collects the frame effects spawned at the end of AnimationCoroutine.
    /// </summary>
    private List<SfxCtrl> m_frameFlames = new List<SfxCtrl>();
    private GameObject m_flameEffectObj = null;
    public bool m_skipFlag = false;
    private bool m_hasClickSkip = false;

    public override void Awake()
    {
        base.Awake();
        AddClickAction("BtnSkip", OnClickSkip);
        m_hasClickSkip = false;
        // Hiding everything in Awake keeps the panel invisible until PlayAnim starts the
        // animation.
        Hide();
        //階級アイコン用アトラスの参照
        m_sprtGrade.atlas = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable());
    }
    /// <summary>
    /// リソース解放
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the title icon atlas referenced in Awake; the two calls are paired by atlas
        // type.
        MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable());
    }

    private void Hide()
    {
        // Hide only resets alpha and rating visibility; scales, positions and spawned effects are
        // left unchanged.
        m_rating.SetVisible(false);
        m_player.alpha = 0.0f;
        m_grade.alpha = 0.0f;
        m_backGround.alpha = 0.0f;
        m_sprtPromotionBattle.alpha = 0.0f;
        m_lblRatingName.alpha = 0.0f;
        m_lblName.alpha = 0.0f;
        m_sprtGrade.alpha = 0.0f;
    }

    public void PlayAnim(CharacterDefine.PLAYER_TYPE playerType, string name, int rating, string title,string tournamentTitle, bool isPromotionBattle)
    {
        RatingAnimParam param = GetRatingAnimParam(rating);
        // Passes the format path together with the parameters' rating_texture_id.
        MahotobiUtility.ResourceLoad<UIAtlas>(PATH_FORMAT_RATING_NUMBER, param.rating_texture_id);

        if (m_player != null)
        {
            // The sprite name is "player_" plus the player type's integer value plus "p", so value
            // 1 gives "player_1p".
            m_player.spriteName = "player_" + (int)playerType + "p";
        }
        if (m_name != null)
        {
            m_name.text = name;
        }
        m_rating.SetValue(NumberUtility.AddComma(rating));

        // The animation runs as a separate coroutine, so PlayAnim returns before anything becomes
        // visible.
        StartCoroutine(AnimationCoroutine(playerType, rating, isPromotionBattle));
    }

    public void StopAnim()
    {
        Hide();
    }

    /// <summary>
    /// スキップボタン
    /// </summary>
    private void OnClickSkip()
    {
        GameBattleData battledata = GameDataManager.GetInstance().GetBattleData();

        // オートの場合はスキップも行う
        if (battledata.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO)
        {
            // Only auto battles set the skip flag; in other battle types the click only sends the
            // sync request.
            m_skipFlag = true;
        }

        GameNetworkSocketIO network = GameManager.GetInstance().GetNetworkSocketIO();
        // m_hasClickSkip limits the sync request to the first click per instance; Awake resets it.
        if (network != null && !m_hasClickSkip)
        {
            network.RequestBattleStartSync();
        }

        m_hasClickSkip = true;
    }

    /// <summary>
    /// レート演出設定取得
    /// </summary>
    private RatingAnimParam GetRatingAnimParam(int rating)
    {
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();

        RatingAnimParam param = paramMgr.GetRatingAnimParamByRating(rating);
        if(param == null)
        {
            // A default parameter object is used when no entry matches the rating, so callers
            // never receive null.
            param = new RatingAnimParam();
        }
        return param;
    }

    private IEnumerator AnimationCoroutine(CharacterDefine.PLAYER_TYPE playerType, int rating, bool isPromotionBattle)
    {
        // Skipping is decided once, here; when it applies, none of the widgets ever become
        // visible.
        if (IsSkip() == true) yield break;

        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
        TitleParam titleParam = paramMgr.GetTitleRating(rating);

        //階級アイコンスプライト名の貼付
        m_sprtGrade.spriteName = titleParam.emblem_resource_name;

        //レート演出設定の取得
        RatingAnimParam ratingAnimParam = GetRatingAnimParam(rating);
        m_backGround.alpha = 1.0f;

        // プレイヤーと背景を表示
        m_player.alpha = 1.0f;

        float duration = 0.15f;
        float size = 0.7f;
        float val = (duration <= 0) ? size : 0;
        Vector3 offset = new Vector3(6, 6, 6);
        // val grows by deltaTime / 0.15 and stops at 0.7, so the loop lasts about 0.105 s. The
        // scale goes from 1 + 6 × 0.7 = 5.2 at the start down to about 1 at the end.
        while (val < size)
        {
            val += Time.deltaTime / duration;
            m_player.transform.localScale = Vector3.one + offset * (size - val);
            if (val >= size)
            {
                break;
            }
            yield return null;
        }
        // The final scale is set to 0.7 directly, whatever value the loop stopped at.
        m_player.transform.localScale = new Vector3(size, size, size);

        yield return new WaitForSeconds(0.2f);

        m_rating.SetVisible(true);

        Vector3 rankingPointPos = m_rating.transform.position;
        // The rating's world x is driven by values from LerpAnimateCoroutine using -300 and its
        // current x; when it finishes, a flash effect is created at the rating's right edge.
        IEnumerator lerpCoroutine = EffectUtilitys.EffectUtility.LerpAnimateCoroutine(3.0f, -300.0f, rankingPointPos.x, (lerpValue) =>
        {
            m_rating.transform.position = new Vector3(lerpValue,rankingPointPos.y,rankingPointPos.z);
        }, () =>
        {
            GameObject flash = SpriteStudioUtility.Generate(PATH_SPST_FLASH, true);
            flash.transform.parent = m_name.transform.parent;
            flash.transform.localScale = Vector3.one;
            Script_SpriteStudio_PartsRoot partsRootSpst = flash.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
            partsRootSpst.transform.parent.position = m_rating.gameObject.GetWorldCenterRight();
        });
        // The slide runs as its own coroutine, so this coroutine does not wait for it before
        // continuing.
        StartCoroutine(lerpCoroutine);

        Vector3 namePos = m_name.transform.position;
        // Same slide for the name, using -10 and the name's current x, with a flash at the name's
        // right edge on completion.
        lerpCoroutine = EffectUtilitys.EffectUtility.LerpAnimateCoroutine(3.0f, -10f, namePos.x, (lerpValue) =>
        {
            m_name.transform.position = new Vector3(lerpValue,namePos.y,namePos.z);
        }, () =>
        {
            GameObject flash = SpriteStudioUtility.Generate(PATH_SPST_FLASH, true);
            flash.transform.parent = m_name.transform.parent;
            flash.transform.localScale = Vector3.one;
            Script_SpriteStudio_PartsRoot partsRootSpst = flash.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
            partsRootSpst.transform.parent.position = m_name.gameObject.GetWorldCenterRight();
        });
        StartCoroutine(lerpCoroutine);

        // The name and grade elements appear at once, while both slides are still running.
        m_name.alpha = 1.0f;
        m_rating.SetVisible(true);

        m_lblRatingName.alpha = 1.0f;
        m_grade.alpha = 1.0f;
        m_sprtGrade.alpha = 1.0f;

        if (isPromotionBattle)
        {
            duration = 1.0f;
            lerpCoroutine = EffectUtilitys.EffectUtility.SmoothTimer((v) =>
            {
                m_sprtPromotionBattle.alpha = Mathf.Lerp(0.0f, 1.0f, v);
            }, duration);
            // SmoothTimer is stepped here once per frame with MoveNext, so the coroutine waits
            // until the promotion mark has fully faded in.
            while (lerpCoroutine.MoveNext()) { yield return null; }
        }
        yield return new WaitForSeconds(0.5f);

        // SE & フレーム演出
        SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();
        SfxDefines.SFX_INIT_PARAM param;

        // 上
        param = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = ratingAnimParam.frame_sfx_id;
        param.parentName = EFFECT_OBJ_NAME;
        param.layerName = "UI";
        // The background is looked up by the object name "BackGround"; the two frame effects are
        // placed 0.5 units below its bottom centre and 0.5 units above its top centre.
        UITexture texBackground = GameObjectUtility.FindCompornent<UITexture>("BackGround");
        param.pos = texBackground.GetWorldBottomCenter() + new Vector3(0, -0.5f, 0);
        // An ID_NONE effect id spawns nothing and adds nothing to m_frameFlames.
        if (param.sfxId != SfxDefines.SFX_ID.ID_NONE)
        {
            m_frameFlames.Add(sfxMgr.GenerateSfx(param));
        }

        // 下
        param = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = ratingAnimParam.frame_sfx_id;
        param.parentName = EFFECT_OBJ_NAME;
        param.layerName = "UI";
        param.pos = texBackground.GetWorldTopCenter() + new Vector3(0, 0.5f, 0);
        // The second frame effect is rotated 180 degrees about z, mirroring the first one.
        param.quat = Quaternion.Euler(new Vector3(0, 0, 180));
        if (param.sfxId != SfxDefines.SFX_ID.ID_NONE)
        {
            m_frameFlames.Add(sfxMgr.GenerateSfx(param));
        }
    }

    private bool IsSkip()
    {
        if (m_skipFlag)
        {
            return true;
        }

        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        // Skipping also applies when the start-sync count plus the disconnect count is exactly 4.
        int syncNum = battleData.GetBattleStartSyncNum() + battleData.GetDisconnectNum();
        if (syncNum == 4)
        {
            return true;
        }

        return false;
    }
}
