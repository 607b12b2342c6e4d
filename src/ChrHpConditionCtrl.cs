/*
 * Builds and drives a world-space HUD that hangs over one character: an HP bar, condition icons,
 * turn, touch and idle prompts, and, for heroes, a pulsing ring under the feet. Initialize must
 * run first; it registers five EventManager handlers, spawns the HUD prefab, and caches the bar
 * sprite and its full width. Update keeps the HUD above the body, adds or removes icons to match
 * the condition controller, and turns the HUD and icons to face the active camera. HP events
 * animate the bar width with SmoothTimer coroutines, and OnDestroy removes the same five handlers.
 * Arcana effects chain a start effect into a loop effect that DestroyArcana can tear down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EffectUtilitys;
using UIUtilities;

public class ChrHpConditionCtrl {
    /// <summary>
    /// Character whose status, body and handle drive every method; the event handlers compare
    /// handles against it to ignore events about other characters.
    /// </summary>
    private CharacterCtrl m_owner;
    private UnityEngine.GameObject m_hpConditionObject = null;

    private UnityEngine.GameObject m_rangeInObject = null; //残りEPや射程圏内

    /// <summary>
    /// Created only when the owner is a HeroCtrl, so it stays null for other owners.
    /// </summary>
    private UnityEngine.GameObject m_teamIconObject = null; //味方判定用のやつ
    /// <summary>
    /// The SprtRing child of the team icon; the pulse coroutine scales it.
    /// </summary>
    private UnityEngine.Transform m_teamIconTransform = null;

    private UnityEngine.GameObject m_turnHud = null; //自分のターンです表示
    private UnityEngine.GameObject m_sprtPlayerNo = null; //プレイヤー番号
    private UnityEngine.GameObject m_tranTouch = null; //タッチで移動できます
    private UnityEngine.GameObject m_tranHukidashi = null; //ターン終了
    /// <summary>
    /// One entry per icon on screen; Update adds and removes entries so they track the owner's
    /// active conditions.
    /// </summary>
    private List<CONDITION_HUD_INFO> m_conditionObjectList = new List<CONDITION_HUD_INFO>(); //状態異常

    private struct HP_SFX_INFO {
        public string name;
        public UnityEngine.GameObject obj;
        public float startSize;

        public HP_SFX_INFO(string name, UnityEngine.GameObject obj, float size)
        {
            this.name = name;
            this.obj = obj;
            this.startSize = size;
        }
    }

    /// <summary>
    /// Pairs a spawned icon with its condition type, so Update can tell which conditions already
    /// have an icon.
    /// </summary>
    private struct CONDITION_HUD_INFO
    {
        public UnityEngine.GameObject conditionObject;
        public ConditionDefine.CONDITION_TYPE type;
    }

    /// <summary>
    /// Holds the HpBar sprite's width when Initialize runs, which counts as the full-HP width that
    /// _UpdateHpBar scales.
    /// </summary>
    private float m_initHpGuageHeight; //HPゲージの初期値
    private int m_visibleIndex; //見える必要に駆られた時に増える
    private float m_visibleTimer; //見える時間
    private UnityEngine.Transform m_yazirusiTrans = null;
    private bool m_requestTargetSfx = false;
    /// <summary>
    /// The HpBar sprite; its width shows the HP ratio, and its alpha drops to 0 when the width
    /// reaches 0.
    /// </summary>
    private UISprite m_hpSprite;

    private EventManager m_eventManager;

    public virtual void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;
        m_eventManager = EventManager.GetInstance();
        // These five registrations are mirrored by the removals in OnDestroy.
        m_eventManager.onDamage.Add(_OnDamage);
        m_eventManager.onRivived.Add(_OnRevived);
        m_eventManager.onGenerateSpEffect.Add(_OnGenerateSpEffect);
        m_eventManager.onRecovery.Add(_OnRecovery);
        m_eventManager.onUpdateHpBar.Add(_OnUpdateHpBar);

        if (m_owner is HeroCtrl)
        {
            _CreateTeamIconObject();
        }

        // Must run before the FindChild below, since m_hpConditionObject is null until the prefab
        // is instantiated.
        _CreateHpConditionObject();
        m_hpSprite = m_hpConditionObject.transform.FindChild("root/HpFrame/HpBar").gameObject.GetComponent<UISprite>();
        // Read once here, so a later width change by _UpdateHpBar does not alter the full-HP
        // reference.
        m_initHpGuageHeight = m_hpSprite.width;

        if (m_owner.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
        {
            m_hpSprite.spriteName = "gage_cont_hp_enemy";
        }
        else
        {
            m_hpSprite.spriteName = "gage_cont_hp";
        }
    }

    public virtual void Update()
    {
        // The camera is fetched up front, but only the facing and layout steps below need it.
        CameraManager cameraMgr 	= GameManager.GetInstance().GetCameraManager();
        CameraCtrl    cameraCtrl	= cameraMgr.GetActiveCamera();
        var go = m_owner.GetModelCtrl().GetBody();
        ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();

        //座標を更新

        if (go != null)
        {
            // Height is scaled by 0.01, so a height of 180 puts the HUD 1.8 units above the body's
            // position.
            float height = m_owner.GetHeight() * 0.01f;
            m_hpConditionObject.transform.position = go.transform.position + UnityEngine.Vector3.up * (height);
        }

        // 状態異常更新
        {
            // Treats each index from 0 up to the enum's member count as a condition type and
            // compares its active state with whether an icon exists.
            for (int count = 0; count < System.Enum.GetNames(typeof(ConditionDefine.CONDITION_TYPE)).Length; count++) {

                bool isExistIcon = false;
                foreach (CONDITION_HUD_INFO info in m_conditionObjectList) {
                    if ((int)info.type == count) {
                        isExistIcon = true;
                    }
                }

                // An icon is added only on an active condition with no icon and removed only on an
                // inactive one that has one; if _AddCondition finds no icon name it adds nothing,
                // so the check repeats next frame.
                if (conditionCtrl.IsCondition((ConditionDefine.CONDITION_TYPE)count) && !isExistIcon) {
                    _AddCondition((ConditionDefine.CONDITION_TYPE)count);
                }
                else if (!conditionCtrl.IsCondition((ConditionDefine.CONDITION_TYPE)count) && isExistIcon) {
                    _RemoveCondition((ConditionDefine.CONDITION_TYPE)count);
                }
            }
        }

        // Position and icon syncing above still happen without a camera; only facing and layout
        // are skipped.
        if (cameraCtrl == null)
        {
            return;
        }

        var camera = cameraCtrl.GetCamera();
        if (camera == null)
        {
            return;
        }

        //常にカメラを向く

        if (m_hpConditionObject != null)
        {
            m_hpConditionObject.transform.rotation = camera.transform.rotation;
        }

        int count2 = 0;

        // The first HUKURAMI or KUBOMI icon is pinned at x = -250 and pushes the others to start
        // at -100; otherwise they start at -250. Icons sit 150 apart, so KUBOMI plus two others
        // give -250, -100 and 50.
        float baseX = -1.0f * 250.0f;
        foreach (CONDITION_HUD_INFO info in m_conditionObjectList) {
            if (info.type == ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI || info.type == ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI)
            {
                info.conditionObject.transform.localPosition = new UnityEngine.Vector3(-1.0f * 250.0f, 0, 20);
                info.conditionObject.transform.rotation = camera.transform.rotation;
                baseX = -1.0f * 100.0f;
                break;
            }
        }

        foreach (CONDITION_HUD_INFO info in m_conditionObjectList) {
            if (info.type != ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI && info.type != ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI)
            {
                info.conditionObject.transform.localPosition = new UnityEngine.Vector3(baseX + count2 * 150.0f, 0, 20);  //ポジションを移動
                count2 += 1;
            }
            // Every icon, pinned or not, is turned to face the camera each frame.
            info.conditionObject.transform.rotation = camera.transform.rotation;
        }
    }

    public void RequestTargetSfx(DungeonMapDefine.POINT_TARGET_TYPE type)
    {
    }

    /// <summary>
    /// Toggles the HUD and the team ring together, skipping whichever does not exist.
    /// </summary>
    public void SetActive(bool active)
    {
        if (m_hpConditionObject != null)
        {
            m_hpConditionObject.SetActive(active);
        }
        
        if (m_teamIconObject != null)
        {
            m_teamIconObject.SetActive(active);
        }
    }

    /// <summary>
    /// Endless pulse: each 0.7 second cycle moves val from 0 to 1, fading alpha from 1 to 0 while
    /// growing the ring from scale 0 to 1.1, then starts again. It ends once m_teamIconObject is
    /// null.
    /// </summary>
    IEnumerator _UpdateTeamSymbol()
    {
        float duration = 0f;
        float val = 0f;

        while (true) {

            duration = 0.7f;
            val = (duration <= 0.0f) ? 1.0f : 0.0f;
            
            while (val < 1.0f)
            {
                // At 60 frames per second deltaTime is about 1/60, so one cycle takes about 42
                // frames.
                val += UnityEngine.Time.deltaTime / duration;

                float alpha = UnityEngine.Mathf.Lerp(1.0f, 0.0f, val);
                float scale = UnityEngine.Mathf.Lerp(0.0f, 1.1f, val);
                
                if (m_teamIconObject == null) { yield break; }
                UITexture texture = m_teamIconObject.GetComponentInChildren<UITexture>();
                // A missing texture leaves only the inner loop; the outer loop yields a frame and
                // tries again.
                if (texture == null) { break; }

                texture.alpha = alpha;
                
                m_teamIconTransform.localScale = UnityEngine.Vector3.one * scale;

                if (val >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
            if (m_teamIconObject == null) { yield break; }
            yield return null;
        }
    }

    //物理攻撃アップなどの状態異常アイコン（左）が増えた時…
    private void _AddCondition(ConditionDefine.CONDITION_TYPE type) 
    {
        var conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();

        if (m_hpConditionObject == null)
        {
            return;
        }

        // Conditions with no icon file name get no icon.
        string iconName = conditionCtrl.GetConditionIconFileName(type);
        if (string.IsNullOrEmpty(iconName)) { return; }

        UnityEngine.GameObject newObj = null;

        {
            UnityEngine.Object obj = UnityEngine.Resources.Load("Condition/ConditionHud");

            if (obj == null)
            {
                DebugLog.LogError("状態異常HUDが見つからない");
                return;
            }

            newObj = UnityEngine.Object.Instantiate(obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;

            // Only HUKURAMI and KUBOMI keep the prefab's own scale tween target; every other icon
            // tweens to scale 1.
            if (type != ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI && type != ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI)
            {
                TweenScale conditionTween = newObj.GetComponent<TweenScale>();
                if (conditionTween != null)
                {
                    conditionTween.to = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
                }
            }
                              
            UISprite sprite = newObj.GetComponent<UISprite>();
            if (sprite != null)
            {
                // The common icon atlas; OnDestroy requests that same atlas be released.
                sprite.atlas = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON.GetVariable());
                sprite.spriteName = iconName;
            }
        }

        // Parenting under root makes the icon follow the HUD, and Update then sets its local
        // position.
        UnityEngine.GameObject root = m_hpConditionObject.FindDeep("root");
        
        newObj.transform.parent = root.transform;
        newObj.transform.localPosition = UnityEngine.Vector3.zero;
        newObj.transform.rotation = UnityEngine.Quaternion.identity;
        bool isLarge = false;
        if (isLarge)
        {
            newObj.transform.localScale = new UnityEngine.Vector3(1.4f, 1.4f, 1.4f);
        }
        else
        {
            newObj.transform.localScale = UnityEngine.Vector3.one;
        }

        CONDITION_HUD_INFO info;
        info = new CONDITION_HUD_INFO();
        info.type = type;
        info.conditionObject = newObj;
        // Recording the entry is what stops Update from adding another icon for this type.
        m_conditionObjectList.Add(info);
    }

    //物理攻撃アップなどの状態異常アイコン（右）が減った時
    private void _RemoveCondition(ConditionDefine.CONDITION_TYPE type)
    {
        if (m_hpConditionObject == null)
        {
            return;
        }

        // Removes every entry of this type and destroys its object; count-- makes the loop check
        // the element that shifted into the freed slot, so adjacent matches are not skipped.
        for (int count = 0; count < m_conditionObjectList.Count; count++)
        {
            if (m_conditionObjectList[count].type == type)
            {
                UnityEngine.Object.Destroy(m_conditionObjectList[count].conditionObject);
                m_conditionObjectList.RemoveAt(count);
                count--;
            }
        }
    }

    //キャラクターの足元に出る、味方マークを生成
    private void _CreateTeamIconObject()
    {
        UnityEngine.Object obj = UnityEngine.Resources.Load("TeamSymbol/TeamSymbol");
        
        if (obj == null)
        {
            return;
        }

        UnityEngine.GameObject newObj = UnityEngine.Object.Instantiate(obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
        if (newObj == null) 
        {
            return;
        }
        // Starts hidden; SetActive or SetActiveTeamSymbol reveal it.
        newObj.SetActive(false);
        m_teamIconObject = newObj;

        // Without a ring the method returns early, so the icon is not colored or parented and no
        // pulse starts.
        UnityEngine.GameObject ringObj = newObj.FindDeep("SprtRing");
        if (ringObj == null)
        {
            return;
        }
        
        m_teamIconTransform = ringObj.transform;

        // プレイヤーによる設定
        if (BattleStateManager.GetInstance().IsBattle())
        {
            // Player slots 1 to 4 get their own ring sprite; any other player type keeps the
            // prefab's sprite.
            switch (m_owner.GetPlayerType()) {
                case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
                    ringObj.SetSpriteName("cursor_red");
                    break;
                case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
                    ringObj.SetSpriteName("cursor_yel");
                    break;
                case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
                    ringObj.SetSpriteName("cursor_gre");
                    break;
                case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
                    ringObj.SetSpriteName("cursor_pur");
                    break;
            }
        }
        // LoginMenu時
        else
        {
            // Outside battle every hero ring gets the same sprite.
            ringObj.SetSpriteName("cursor_sky");
        }
        
        UnityEngine.GameObject body = m_owner.GetModelCtrl().GetBody();
        
        if (body != null)
        {
            // Parenting first makes the icon follow the body; the local values are reset before
            // the world position and rotation are set below.
            newObj.transform.parent = body.transform;
            newObj.transform.localPosition = UnityEngine.Vector3.zero;
            newObj.transform.localRotation = UnityEngine.Quaternion.identity;
            newObj.transform.localScale = UnityEngine.Vector3.one;
            // Placed 0.01 above the body's world position and
            // turned to face up so it lies flat under the character's feet.
            newObj.transform.position = body.transform.position + new UnityEngine.Vector3(0, 0.01f, 0);
            newObj.transform.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.up);
        }

        CoroutineManager coroutineMgr = GameManager.GetInstance().GetCoroutineManager();
        // Starts one pulse coroutine for this icon; it runs until the icon reference is cleared.
        coroutineMgr.Coroutine(_UpdateTeamSymbol());
    }

    /// <summary>
    /// Applies the texture HpHud/Texture/&lt;name&gt; to the HpTexture child; each missing piece
    /// makes it return, and only a missing texture is logged.
    /// </summary>
    private void _ChangeTexture(string textureName)
    {
        if (m_hpConditionObject == null)
        {
            return;
        }


        UnityEngine.GameObject partObj = m_hpConditionObject.FindDeep("HpTexture");
        if (partObj == null)
        {
            return;
        }

        UITexture modelTexture = partObj.GetComponent<UITexture>();

        if (modelTexture == null)
        {
            return;
        }
        
        UnityEngine.Texture texture = (UnityEngine.Texture)UnityEngine.Resources.Load("HpHud/Texture/" + textureName);

        if (texture == null)
        {
            DebugLog.LogError("テクスチャじゃない？");
            return;
        }

        modelTexture.mainTexture = texture; //テクスチャーを貼る
    }

    /// <summary>
    /// Sets the sprite name on the bar found at HpHud/HpFrame/HpBar, returning quietly when the
    /// HUD, the child or its UISprite is missing.
    /// </summary>
    private void _ChangeHpBar(string textureName)
    {
        if (m_hpConditionObject == null)
        {
            return;
        }

        UnityEngine.GameObject partObj = m_hpConditionObject.FindDeep("HpHud/HpFrame/HpBar");
        if (partObj == null)
        {
            return;
        }

        UISprite hpBar = partObj.GetComponent<UISprite>();

        if (hpBar == null)
        {
            return;
        }

        hpBar.spriteName = textureName;
    }

    /// <summary>
    /// Maps the five HP condition types to hp5 down to hp1; any other value gives an empty name.
    /// </summary>
    string _GetTextureName(CharacterDefine.HP_CONDITION_TYPE type)
    {
        string textureName = string.Empty;

        switch (type) {
            case CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_PERFECT:
                textureName = "hp5";
                break;
            case CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_GOOD:
                textureName = "hp4";
                break;
            case CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_NORMAL:
                textureName = "hp3";
                break;
            case CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_BAD:
                textureName = "hp2";
                break;
            case CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_VERY_BAD:
                textureName = "hp1";
                break;
        }

        return textureName;
    }

    //今のHPがどれだけあるのか算出するよ
    private CharacterDefine.HP_CONDITION_TYPE _GetCurrentHpConditionType()
    {
        // Without common parameters the result is always PERFECT.
        ChrStatus status = m_owner.GetStatus();
        ParameterManager paramMgr   = GameManager.GetInstance().GetParamManager();
        CommonParam commonParam = paramMgr.GetCommonParam();
        if (commonParam == null) {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_PERFECT;
        }

        int currentHp = status.GetHpValue();
        int maxHp = status.GetMaxHpValue();
        float percent = ((float)currentHp / (float)maxHp);
        
        // The ratio is truncated to a whole percent: 37 of 100 HP gives 37, which with hp_rate_4
        // at 50 and hp_rate_3 at 30 would be NORMAL.
        int val = (int)(percent * 100);

        // Thresholds are checked from highest to lowest, so the first one met decides the type.
        if (val >= commonParam.hp_rate_5)
        {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_PERFECT;
        }
        else if (val >= commonParam.hp_rate_4)
        {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_GOOD;
        }
        else if (val >= commonParam.hp_rate_3)
        {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_NORMAL ;
        }
        else if (val >= commonParam.hp_rate_2)
        {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_BAD;
        }
        else if (val >= commonParam.hp_rate_1)
        {
            return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_VERY_BAD;
        }
        
        // Values below hp_rate_1 also count as VERY_BAD.
        return CharacterDefine.HP_CONDITION_TYPE.HP_CONDITION_TYPE_VERY_BAD;
    }

    private void _CreateHpConditionObject()
    {
        const string PATH_HP_CONDITION_HUD  = "HpHud/HpHud";
        UnityEngine.Object obj = UnityEngine.Resources.Load(PATH_HP_CONDITION_HUD);

        if (obj != null)
        {
            m_hpConditionObject = UnityEngine.Object.Instantiate(obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;

            // Caches the prompt objects used by the SetVisible methods; the turn, touch and bubble
            // prompts start hidden.
            m_turnHud = m_hpConditionObject.transform.FindChild("turnRoot/Turn").gameObject;
            m_turnHud.SetActive(false);
            m_tranTouch = m_hpConditionObject.transform.FindChild("root/SprtTouch").gameObject;
            m_tranHukidashi = m_hpConditionObject.transform.FindChild("root/SprHukidashi").gameObject;
            
            m_sprtPlayerNo = m_hpConditionObject.transform.FindChild("root/SprtPlayerNo").gameObject;
            GameDefines.BATTLE_TYPE battleType = GameDataManager.GetInstance().GetBattleData().GetBattleType();
            // The player number is hidden only in dungeon battles.
            GameObjectUtility.SetActive(m_sprtPlayerNo, battleType != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON);

            MahotobiUtility.SetupPlayerNoSprite(m_sprtPlayerNo.GetComponent<UISprite>(), m_owner.GetPlayerType());


            m_tranTouch.SetActive(false);
            m_tranHukidashi.SetActive(false);
        }

        UnityEngine.GameObject body = m_owner.GetModelCtrl().GetBody();
        if (body != null)
        {
            m_hpConditionObject.transform.parent = body.transform;
            m_hpConditionObject.transform.position = body.transform.position;

            // Cancels the body's scale so the HUD keeps its own size: a body y-scale of 2 gives a
            // HUD scale of 0.5. Only the y component is read, and it is applied to all three axes.
            float invertScale = 1.0f / body.transform.localScale.y;
            m_hpConditionObject.transform.localScale = UnityEngine.Vector3.one * invertScale;
        }
    }

    public UnityEngine.GameObject GetHpConditionObject()
    {
        return m_hpConditionObject;
    }

    /// <summary>
    /// Unlike SetActive, this does not check for a missing team icon, which non-hero owners have.
    /// </summary>
    public void SetActiveTeamSymbol( bool isActive )
    {
        m_teamIconObject.SetActive( isActive );
    }

    // 行動時間のチーム表示ターン切り替え
    public void SwitchAlphaTeamSymbol( bool isMyTurn )
    {
        // On the owner's turn the tween runs 1 to 1, so the ring stays opaque; otherwise it fades
        // from 0.8 to 0.
        TweenAlpha tAlpha = m_teamIconObject.GetComponentInChildren<TweenAlpha>();
        if( tAlpha != null ){
            tAlpha.to = isMyTurn ? 1f : 0f;
            tAlpha.from = isMyTurn ? 1f : 0.8f;
        }
    }

    public void SetVisibleTurnHud( bool isVisible )
    {
        if (m_turnHud != null)
        {
            m_turnHud.SetActive(isVisible);
        }
    }

    public void SetVisibleTouchHud( bool isVisible )
    {
        if (m_tranTouch != null)
        {
            m_tranTouch.SetActive( isVisible );
        }
    }

    public bool GetVisibleTouchHud()
    {
        if (m_tranTouch != null)
        {
            return m_tranTouch.activeSelf;
        }
        return false;
    }

    /// <summary>
    /// Shows the bubble with either the OK or the Idle sprite, then hides it once the 0.5 second
    /// timer value reaches 1.
    /// </summary>
    public void SetTouchHudOneShot( bool idle = false )
    {
        const float INTERVAL_MAX = 0.5f;
        if( m_tranHukidashi != null ){
            m_tranHukidashi.transform.FindChild("SprOK").gameObject.SetActive(!idle);
            m_tranHukidashi.transform.FindChild("SprIdle").gameObject.SetActive(idle);
            m_tranHukidashi.SetActive(true);
        }
        IEnumerator coroutine =  EffectUtility.SmoothTimer((float val) =>
        {
            if (m_tranHukidashi != null)
            {
                if (val >= 1.0f)
                {
                    m_tranHukidashi.SetActive(false);
                }
            }
        },
                INTERVAL_MAX);
        CoroutineManager.ExecuteCoroutine(coroutine);
    }

    public void SetVisibleIdle( bool visible )
    {
        if (m_tranHukidashi != null)
        {
            // The OK sprite is always hidden here; the Idle sprite and the bubble follow the flag.
            m_tranHukidashi.transform.FindChild("SprOK").gameObject.SetActive(false);
            m_tranHukidashi.transform.FindChild("SprIdle").gameObject.SetActive(visible);
            m_tranHukidashi.SetActive(visible);
        }
    }


    private void _OnDamage(CharacterCtrl chara, DamageDefines.DAMAGE_INFO info, DamageDefines.DAMAGE_RESULT result) {
        if (chara.GetChrHandle() != m_owner.GetChrHandle()) {
            return;
        }
        _UpdateHpBar();
    }

    /// <summary>
    /// Restores alpha because _UpdateHpBar sets it to 0 at zero width and nothing else raises it.
    /// </summary>
    private void _OnRevived(CharacterCtrl chara) {
        if (chara.GetChrHandle() != m_owner.GetChrHandle()) {
            return;
        }

        m_hpSprite.alpha = 1.0f;
        _UpdateHpBar();
    }

    /// <summary>
    /// Does not filter by handle, so every HUD refreshes its bar on any special effect.
    /// </summary>
    private void _OnGenerateSpEffect(CharacterCtrl chara, SpeffectParam spEffectParam) {
        _UpdateHpBar();
    }

    private void _OnUpdateHpBar(CharacterCtrl chara) {
        if (chara.GetChrHandle() != m_owner.GetChrHandle()) {
            return;
        }

        m_hpSprite.alpha = 1.0f;
        _UpdateHpBar();
    }

    private void _OnRecovery(CharacterCtrl chara)
    {
        if(chara.GetChrHandle() != m_owner.GetChrHandle()) {
            return;
        }
        _UpdateHpBar();
    }

    /// <summary>
    /// Animates the width from its current value to the full width times the HP ratio over one
    /// second. With a full width of 200 and 30 of 120 HP the target is 50; halfway the width is
    /// 125.
    /// </summary>
    private void _UpdateHpBar() {
        ChrStatus status	= m_owner.GetStatus();
        float rate			= (float)status.GetHpValue() / (float)status.GetMaxHpValue();
        float currentHpWidth= m_hpSprite.width;
        float resultHpWidth = m_initHpGuageHeight * rate;
        float duration      = 1.0f;
        IEnumerator coroutine = EffectUtility.SmoothTimer((float val) => {
            int hpWidth = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(currentHpWidth, resultHpWidth, val));
            m_hpSprite.width = hpWidth;
            // An empty bar is hidden; revive and explicit bar updates set alpha back to 1.
            if (hpWidth == 0)
            {
                m_hpSprite.alpha = 0.0f;
            }
        },
        duration);
        CoroutineManager.ExecuteCoroutine(coroutine);
    }

    // A plain class gets no OnDestroy from Unity: the owner's Destroy (CharacterCtrl) calls it.
    public void OnDestroy()
    {
        // Releases the common icon atlas used by the condition icons and unloads resources before
        // removing the handlers.
        const MenuDefine.ATLAS_TYPE useType = MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON;
        MahotobiUtility.RequestIconAtlasDestroy(useType.GetVariable());
        ResourceManager.GetInstance().UnLoad();

        m_eventManager.onDamage.Remove(_OnDamage);
        m_eventManager.onRivived.Remove(_OnRevived);
        m_eventManager.onGenerateSpEffect.Remove(_OnGenerateSpEffect);
        m_eventManager.onRecovery.Remove(_OnRecovery);
        m_eventManager.onUpdateHpBar.Remove(_OnUpdateHpBar);
    }

    /// <summary>
    /// The latest Arcana effect controllers, kept so DestroyArcana can request their removal.
    /// </summary>
    private SfxCtrl m_arcanaStart;
    private SfxCtrl m_arcanaLoop;
    private SfxCtrl m_uraArcanaStart;
    private SfxCtrl m_uraArcanaLoop;

    public void GenerateArcanaStart()
    {
        var sfxMgr = GameManager.GetInstance().GetSfxManager();

        SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
        sfxParam.sfxId = 37910;
        sfxParam.layerName = "Sfx";

        // The setup callback parents the effect to the body and resets its transform;
        // _GenerateArcanaLoop is passed as the callback that receives the start effect.
        m_arcanaStart = sfxMgr.GenerateSfx(sfxParam, _GenerateArcanaLoop, (SfxCtrl ctrl, UnityEngine.GameObject go) =>
        {
            go.transform.SetParent(m_owner.GetModelCtrl().GetBody().transform);
            go.ResetTransform();
        });
    }

    private void _GenerateArcanaLoop(SfxCtrl startSfx)
    {
        var sfxMgr = GameManager.GetInstance().GetSfxManager();

        // Requests the start effect's removal before its loop effect is created.
        startSfx.RequestDestroy();

        SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
        sfxParam.sfxId = 37810;
        sfxParam.layerName = "Sfx";

        m_arcanaLoop = sfxMgr.GenerateSfx(sfxParam, null, (SfxCtrl ctrl, UnityEngine.GameObject go) =>
        {
            go.transform.SetParent(m_owner.GetModelCtrl().GetBody().transform);
            go.ResetTransform();
        });
    }

    public void GenerateUraArcanaStart()
    {
        var sfxMgr = GameManager.GetInstance().GetSfxManager();

        SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
        sfxParam.sfxId = 37900;
        sfxParam.layerName = "Sfx";

        // Same chain as GenerateArcanaStart, with its own effect IDs and _GenerateUraArcanaLoop as
        // the follow-up.
        m_uraArcanaStart = sfxMgr.GenerateSfx(sfxParam, _GenerateUraArcanaLoop, (SfxCtrl ctrl, UnityEngine.GameObject go) =>
        {
            go.transform.SetParent(m_owner.GetModelCtrl().GetBody().transform);
            go.ResetTransform();
        });
    }

    private void _GenerateUraArcanaLoop(SfxCtrl startSfx)
    {
        var sfxMgr = GameManager.GetInstance().GetSfxManager();

        startSfx.RequestDestroy();

        SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
        sfxParam.sfxId = 37800;
        sfxParam.layerName = "Sfx";

        m_uraArcanaLoop = sfxMgr.GenerateSfx(sfxParam, null, (SfxCtrl ctrl, UnityEngine.GameObject go) =>
        {
            go.transform.SetParent(m_owner.GetModelCtrl().GetBody().transform);
            go.ResetTransform();
        });
    }

    /// <summary>
    /// Requests removal of each effect that exists and has not already been asked to go, so calling
    /// this twice makes no repeat requests.
    /// </summary>
    public void DestroyArcana()
    {
        if (m_arcanaStart != null && !m_arcanaStart.IsRequestDestroy())
        {
            m_arcanaStart.RequestDestroy();
        }
        if (m_arcanaLoop != null && !m_arcanaLoop.IsRequestDestroy())
        {
            m_arcanaLoop.RequestDestroy();
        }
        if (m_uraArcanaStart != null && !m_uraArcanaStart.IsRequestDestroy())
        {
            m_uraArcanaStart.RequestDestroy();
        }
        if (m_uraArcanaLoop != null && !m_uraArcanaLoop.IsRequestDestroy())
        {
            m_uraArcanaLoop.RequestDestroy();
        }
    }
}
