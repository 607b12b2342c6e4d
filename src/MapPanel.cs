/*
 * Represents one dungeon map cell. GeneratePanel loads a PanelParam by id and repaints the cell.
 * When a character steps on the cell, or damages it, OnPanelEffect builds the PanelNode subclass
 * that matches the param's effect type, sets it up, and stores it. Each character handle triggers
 * the cell at most once until ClearSteppedChrHandles runs. Successful uses are counted, and once a
 * random limit is reached the cell swaps itself to another panel; NextTurn counts down a timer
 * that regenerates a stored panel id. Initialize must run before any other call, because it
 * creates the stepped-handle list and registers the target control.
 */
using UnityEngine;
using System.Collections.Generic;

using DungeonMapDefine;

using MapUtilities;

public class MapPanel
{
    /// <summary>
    /// Grid coordinates. They are the key for map point lookups and become the X and Z of every
    /// effect this cell spawns, with Y fixed at 0.
    /// </summary>
    private int m_x;
    private int m_y;
    /// <summary>
    /// Starts at -1, the same value the handle check in OnDamage treats as no character.
    /// </summary>
    private int m_prevTurnSteppedChrHandle = -1;
    /// <summary>
    /// The current panel definition. Null means a plain cell: every query returns its neutral value
    /// (false, 0 or PANEL_TYPE_NONE), and OnPanelEffect and OnDamage do nothing.
    /// </summary>
    private PanelParam m_panelParam;
    /// <summary>
    /// Holds the node from the latest OnPanelEffect that built one. The next call checks it so that
    /// an existing gold star node can handle that effect itself.
    /// </summary>
    private PanelNode m_panelNode;
    /// <summary>
    /// Counts effects whose node Initialize succeeded; GeneratePanel resets it to 0. With a limit
    /// of 3, the third successful use calls GeneratePanel(10001).
    /// </summary>
    private int m_useCount = 0;//参照した回数
    /// <summary>
    /// Drawn from the param's min/max vanish counts on every accepted GeneratePanel. Zero disables
    /// the limit.
    /// </summary>
    private int m_panelUseMax = 0;//こえたら交換
    /// <summary>
    /// Handles already triggered on this cell. A repeat handle makes OnPanelEffect return null
    /// before anything else happens.
    /// </summary>
    private List<int> m_steppedChrHandles = null;//踏んだキャラのハンドルリスト
    /// <summary>
    /// Id from the last GeneratePanel call that replaced the param. Ids that were rejected or not
    /// found leave it unchanged.
    /// </summary>
    private int m_panelid;
    /// <summary>
    /// Panel id that NextTurn regenerates when m_returnCount reaches 0 from a positive value.
    /// </summary>
    private int m_returnPanelid;
    /// <summary>
    /// Turns left before the return panel is generated; 0 means inactive. GeneratePanel resets it,
    /// so SetReturnPanelCount must come after any panel swap. Example: a count of 2 regenerates on
    /// the second NextTurn.
    /// </summary>
    private int m_returnCount = 0;
    /// <summary>
    /// Created and registered with the target manager in Initialize, and handed out by
    /// GetTargetCtrl.
    /// </summary>
    private MapPanelTargetCtrl        m_targetCtrl  = null;

    /// <summary>
    /// SFX
    /// </summary>
    private SfxCtrl m_arcanaStart      = null;
    /// <summary>
    /// Each loop handle is assigned inside the callback of its start effect. Both handles are kept
    /// so that _ChangePanelTexture and DestroyArcana can request destruction later.
    /// </summary>
    private SfxCtrl m_arcanaLoop       = null;
    private SfxCtrl m_uraArcanaStart   = null;
    private SfxCtrl m_uraArcanaLoop    = null;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MapPanel()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="x">X座標</param>
    /// <param name="y">Y座標</param>
    public void Initialize(int x, int y)
    {
        // Only Initialize creates the list. OnPanelEffect with a character, and
        // ClearSteppedChrHandles, both depend on it existing.
        m_x = x;
        m_y = y;
        m_steppedChrHandles = new List<int>();

        // The target control gets its back reference to this panel before the target manager sees
        // it.
        m_targetCtrl = new MapPanelTargetCtrl();
        m_targetCtrl.Initialize(this);

        GameManager.GetInstance().GetTargetManager().AddTarget(m_targetCtrl);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
    }

    /// <summary>
    /// 座標を取得する
    /// </summary>
    /// <returns></returns>
    public int[] GetPos()
    {
        // Returns a fresh array on each call, with index 0 as x and index 1 as y, so callers can
        // change it without affecting the panel.
        int[] pos = new int[2];
        pos[0] = m_x;
        pos[1] = m_y;
        return pos;
    }

    /// <summary>
    /// いじめられる
    /// </summary>
    /// <param name="chrHandle"></param>
    public void OnDamage(int chrHandle)
    {
        // Runs the panel effect only when the param is marked as a damage trigger and the handle
        // is above -1. The node OnPanelEffect returns is discarded here.
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        if (m_panelParam == null)
        {
            return;
        }

        //ダメージで効果が出るか
        if (m_panelParam.is_damage_trigger)
        {
            CharacterCtrl chr = null;

            // A handle of -1 or lower means no attacking character, so nothing fires.
            if (chrHandle > -1)
            {
                chr = chrMgr.GetCharacterByHandle(chrHandle);
                OnPanelEffect(chr);
            }
        }
    }

    /// <summary>
    /// 前ターンに踏んだキャラクターのハンドルを取得
    /// </summary>
    /// <returns></returns>
    public int GetPrevTurnSteppedChrHandle()
    {
        return m_prevTurnSteppedChrHandle;
    }

    /// <summary>
    /// 直接いじめられるパネルか
    /// </summary>
    /// <returns></returns>
    public bool IsDamageTrigger()
    {
        if (m_panelParam == null)
        {
            return false;
        }

        return m_panelParam.is_damage_trigger;
    }

    /// <summary>
    /// 回転するか
    /// </summary>
    /// <returns></returns>
    public bool IsRotate()
    {
        if (m_panelParam == null)
        {
            return false;
        }
        return m_panelParam.is_rotate;
    }

    /// <summary>
    /// パネルの効果を取得する
    /// </summary>
    /// <returns></returns>
    public int GetPanelEffectId()
    {
        if (m_panelParam == null)
        {
            return 0;
        }
        return m_panelParam.effect_type;
    }

    /// <summary>
    /// パネルの効果
    /// </summary>
    /// <param name="triggerChr"></param>
    public PanelNode OnPanelEffect(CharacterCtrl triggerChr)
    {
        // Returns null in these cases: no param, an effect type of 0 or below, a repeat character,
        // an existing gold star node, or a type with no node class. Otherwise it returns the new
        // node.
        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        if (m_panelParam == null)
        {
            return null;
        }


        // Effect types of 0 or below mean the cell has no effect.
        PanelDefine.PANEL_TYPE panelId = (PanelDefine.PANEL_TYPE)m_panelParam.effect_type;

        if (panelId <= 0)
        {
            return null;
        }

        // With a null trigger character the once-per-character check is skipped.
        if (triggerChr != null)
        {
            int chrHandle = triggerChr.GetChrHandle();

            //踏んだ
            if (m_steppedChrHandles.Contains(chrHandle))
            {
                return null;
            }
            // The handle is recorded before the gold star check and before the switch. A call that
            // ends without a node still uses up this character's trigger.
            m_steppedChrHandles.Add(chrHandle);
        }

        PanelNode panelNode = null;

        //重なっている
        if (m_panelNode != null)
        {
            PanelDefine.PANEL_TYPE panelType = m_panelNode.GetPanelType();
            if (panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_GOLD_STAR)
            {
                m_panelNode.BeginPanelEffect(triggerChr);
                return null;
            }
        }



        // Three bomb sizes share PanelNode_Bom with different numeric arguments, and the four
        // silver star types share one class. Any type not listed leaves panelNode null.
        switch (panelId)
        {
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SMALL_BOM:                   //爆弾
                panelNode = new PanelNode_Bom(9000000);
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MIDDLE_BOM:                  //爆弾
                panelNode = new PanelNode_Bom(9001000);
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_BOM:                     //爆弾
                panelNode = new PanelNode_Bom(9002000);
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_BACK:             //移動パネル
                panelNode = new PanelNode_MoveArrowBack();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_RIGHT:            //移動パネル
                panelNode = new PanelNode_MoveArrowRight();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_LEFT:             //移動パネル
                panelNode = new PanelNode_MoveArrowLeft();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_FRONT:            //移動パネル
                panelNode = new PanelNode_MoveArrowFront();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_BACK:            //移動パネル
                panelNode = new PanelNode_BigMoveArrowBack();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_RIGHT:            //移動パネル
                panelNode = new PanelNode_BigMoveArrowRight();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_LEFT:            //移動パネル
                panelNode = new PanelNode_BigMoveArrowLeft();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_FRONT:            //移動パネル
                panelNode = new PanelNode_BigMoveArrowFront();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION:                  //凹ませる
                panelNode = new PanelNode_Depression();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING:                     //盛り上げる
                panelNode = new PanelNode_Bulging();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SLEEP:                       //眠る
                panelNode = new PanelNode_Sleep();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SLEEP_GUS:                   //眠るガス
                panelNode = new PanelNode_SleepGus();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON:                      //毒
                panelNode = new PanelNode_Poison();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON_GUS:                  //毒ガス
                panelNode = new PanelNode_PoisonGus();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON_DRUG:                 //毒薬
                panelNode = new PanelNode_PoisonDrug();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_ONIGIRI:                     //おにぎり
                panelNode = new PanelNode_Onigiri();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_HEALTH_DRUG:                 //回復薬
                panelNode = new PanelNode_HealthDrug();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SUSHI:                       //寿司
                panelNode = new PanelNode_Sushi();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_RECOVERY:                    //疲れた回復
                panelNode = new PanelNode_Recovery();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_CLEAN_SPRING:                //温泉
                panelNode = new PanelNode_CleanSpring();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_RECOVERY_SPRING:             //温泉 疲れ回復
                panelNode = new PanelNode_RecoverySpring();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_KIRAKIRA:                    //きらきら
                panelNode = new PanelNode_KiraKira();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_POWER_UP:                    //力が上がる
                panelNode = new PanelNode_PowerUp();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_FOG:                         //霧でつき
                panelNode = new PanelNode_Fog();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_WARP:                        //ワープ
                panelNode = new PanelNode_Warp();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SUPPORT:                     //支援
                panelNode = new PanelNode_Support();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PROVOCATION:                 //挑発
                panelNode = new PanelNode_Provocation();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SILENCE:                     //沈黙
                panelNode = new PanelNode_Silence();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MAGIC_SQUARE:                //魔方陣
                panelNode = new PanelNode_MagicSquare();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_ARROW:                       //混乱
                panelNode = new PanelNode_Arrow();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_CHICKEN:                     //にわとり
                panelNode = new PanelNode_Chicken();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BURSERKER:                   //狂人
                panelNode = new PanelNode_Berserker();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_GOD_OF_DEATH:                //死神
                panelNode = new PanelNode_GodOfDeath();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_POWER_DOWN:                  //パワーダウン
                panelNode = new PanelNode_PowerDown();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_TIME_DOWN:                   //タイムダウン
                panelNode = new PanelNode_TimeDown();
                break;
            
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SWAMP:                       //沼
                panelNode = new PanelNode_Swamp();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_SWIM:                        //水着
                panelNode = new PanelNode_Swimwear();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_INSTANCE_DEATH:              //即死
                panelNode = new PanelNode_InstanceDeath();
                break;

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_CHARM:                       //チャーム
                panelNode = new PanelNode_Charm();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_1_SILVER_STAR:        //シルバースター
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_2_SILVER_STAR:        //シルバースター
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_3_SILVER_STAR:        //シルバースター
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_4_SILVER_STAR:        //シルバースター
                panelNode = new PanelNode_SilverStar();
                break;
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_GOLD_STAR:                   //ゴールドスター
                panelNode = new PanelNode_GoldStar();
                break;

            default:
                break;
        }

        if (panelNode == null)
        {
            return null;
        }


        // Non-boss characters are snapped to the map height for this panel type. Bosses keep their
        // current Y.
        Vector3 pos = triggerChr.GetPosition();

        if (triggerChr.IsBoss() == false)
        {
            pos.y = mapCtrl.GetMapPostionHeight(panelId);
        }

        triggerChr.SetPosition(pos);

        //初期化が出きれば
        if (panelNode.Initialize(m_x, m_y, m_panelParam, triggerChr))
        {
            m_useCount++;

            ChrStateCtrl stateCtrl = triggerChr.GetActionCtrl().GetStateCtrl();

            if (stateCtrl != null)
            {
                CharacterDefine.CHR_ACTION_TYPE prevState = stateCtrl.GetPrevActionType();

                bool move = false;

                // ActionEffect runs only if the character's previous action was one of the eight
                // walk directions or a generic move, meaning it arrived on the cell by moving.
                switch (prevState)
                {
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
                    case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE:
                        move = true;
                        break;
                }

                if (move)
                {
                    panelNode.ActionEffect(triggerChr);
                }
            }
        }


        // Stored whether or not Initialize succeeded, so the next call's gold star check sees it.
        m_panelNode = panelNode;

        //使用可能回数が規定を超えたら、なくす
        if (m_panelUseMax > 0 && m_panelUseMax <= m_useCount)
        {
            GeneratePanel(10001);
        }

        //足跡SFXの生成
        if (m_panelParam.foot_sfx_id > 0)
        {
            SfxManager sfx = GameManager.GetInstance().GetSfxManager();

            SfxDefines.SFX_INIT_PARAM param;
            param = new SfxDefines.SFX_INIT_PARAM();
            param.sfxId = m_panelParam.foot_sfx_id;
            param.pos = new Vector3(m_x, 0, m_y);
            
            sfx.GenerateSfx(param);
        }

        return panelNode;
    }

    /// <summary>
    /// パネルタイプを取得する
    /// </summary>
    /// <returns></returns>
    public PanelDefine.PANEL_TYPE GetPanelType()
    {
        // Same cast as OnPanelEffect, but a null param maps to PANEL_TYPE_NONE.
        if (m_panelParam == null)
        {
            return PanelDefine.PANEL_TYPE.PANEL_TYPE_NONE;
        }
        return (PanelDefine.PANEL_TYPE)m_panelParam.effect_type;
    }

    /// <summary>
    /// 矢印パネルかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsArrowPanel()
    {
        // True only for the four normal and four big move arrow types. Because GetPanelType is
        // null-safe, a cell with no param returns false.
        PanelDefine.PANEL_TYPE type = GetPanelType();

        switch (type)
        {
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_BACK:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_FRONT:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_LEFT:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_BIG_MOVE_ARROW_RIGHT:

            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_BACK:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_FRONT:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_LEFT:
            case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_RIGHT:
                return true;
        }

        return false;
    }

    /// <summary>
    /// 動く、引き込まれる
    /// </summary>
    /// <returns></returns>
    public bool IsTriggerMove()
    {
        // False when no param is set; otherwise the param's trigger_move flag.
        if (m_panelParam == null)
        {
            return false;
        }

        return m_panelParam.trigger_move;
    }


    public int GetPanelId()
    {
        return m_panelid;
    }
    public void SetReturnPanelId(int panelid)
    {
        m_returnPanelid = panelid;
    }
    public void SetReturnPanelCount(int count)
    {
        m_returnCount = count;
    }

    /// <summary>
    /// パネルを生成する
    /// </summary>
    /// <param name="panelId">パネルのID</param>
    public void GeneratePanel(int panelId)
    {
        // An unknown id keeps the current param and counters and only repaints the current
        // texture.
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
        PanelParam param = paramMgr.GetPanelParam(panelId);

        if (param == null)
        {
            _ChangePanelTexture();
            return;
        }

        if (m_panelParam != null)
        {
            // If the current effect type is one of these five values, the call returns with no
            // change at all, not even a repaint.
            if(   m_panelParam.effect_type == 9001000
                || m_panelParam.effect_type == 9000000
                || m_panelParam.effect_type == 9000001
                || m_panelParam.effect_type == 9000002
                || m_panelParam.effect_type == 9000003)
            {
                return;
            }
        }

        m_panelid = panelId;
        m_panelParam = param;
        m_useCount = 0;
        m_returnCount = 0;

        // A new limit is rolled on each accepted swap, so the same panel id can vanish after a
        // different number of uses.
        m_panelUseMax = FSRandom.Range(m_panelParam.min_vanish_count, m_panelParam.max_vanish_count);

        // Repainting comes last, because it reads the new param and the new panel type.
        _ChangePanelTexture();
    }

    /// <summary>
    /// パネルのテクスチャを上書きする
    /// </summary>
    /// <param name="textureId">設定したいテクスチャ</param>
    public void ChangeTexture(int textureId)
    {
        // Changes only the map part's visual. m_panelParam and the panel type are unchanged. Does
        // nothing when there is no active map or no map part at this point.
        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        if(mapCtrl != null)
        {
            DUNGEON_MAP_POINT_INFO pointInfo = mapCtrl.GetMapPointInfo(m_x, m_y);
            if(pointInfo.mapParts != null)
            {
                pointInfo.mapParts.ChangeTexture(textureId);
            }
        }
    }

    /// <summary>
    /// Forwards to the map part at this cell, with the same null guards as ChangeTexture.
    /// </summary>
    public void ClearLine()
    {
        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        if (mapCtrl != null)
        {
            DUNGEON_MAP_POINT_INFO pointInfo = mapCtrl.GetMapPointInfo(m_x, m_y);
            if (pointInfo.mapParts != null)
            {
                pointInfo.mapParts.ClearLine();
            }
        }
    }

    /// <summary>
    /// パネルのテクスチャを変更する
    /// </summary>
    private void _ChangePanelTexture()
    {
        // Every step below runs only when an active map exists: the texture update, the arcana
        // refresh and the character notification.
        BattleStateManager battleStateMgr = GameManager.GetInstance().GetBattleStateManager();
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        if (mapCtrl != null)
        {
            DUNGEON_MAP_POINT_INFO pointInfo = mapCtrl.GetMapPointInfo(m_x, m_y);
            if (pointInfo.mapParts != null)
            {
                //パネル情報がnullだったらパネルIDを0にする
                if (m_panelParam != null)
                {
                    // Passes both the texture id and the effect type. A null param sends (0, 0).
                    pointInfo.mapParts.ChangeTexture(m_panelParam.texture_id, m_panelParam != null ? m_panelParam.effect_type : 0);
                }
                else
                {
                    pointInfo.mapParts.ChangeTexture(0, 0);
                }

                GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
            }

            //全アルカナ判定
            TarotComponent tarotComponent = TarotComponent.GetInstance();

            // While the card is open, any start or loop arcana effect is destroyed. It is
            // regenerated only if this panel's card type still equals the card in play, so a
            // swapped panel loses the effect when the types differ.
            if (tarotComponent != null && tarotComponent.isCardOpen)
            {
                if (m_arcanaStart != null && !m_arcanaStart.IsRequestDestroy())
                {
                    m_arcanaStart.RequestDestroy();
                }

                if (m_arcanaLoop != null && !m_arcanaLoop.IsRequestDestroy())
                {
                    m_arcanaLoop.RequestDestroy();
                }

                DestinyCardParam dora = battleStateMgr.GetDora();

                if (dora != null)
                {
                    // The tile's effect type is mapped to a card and compared with the card in play.
                    if ((int)MapUtility.ToCardFromPanelType(GetPanelType()) == dora.destiny_type)
                    {
                        GenerateArcanaStart();
                    }
                }
            }

            // Any character standing on this cell re-evaluates its panel effect after the change.
            CharacterCtrl chr = chrMgr.GetCharacterByPosition(m_x, m_y);

            if (chr != null)
            {
                chr.GetActionCtrl().OnPanelEffect();
            }
        }
    }

    /// <summary>
    /// 踏んだキャラクター情報をクリアする
    /// </summary>
    public void ClearSteppedChrHandles()
    {
        // Lets characters already recorded trigger this cell again.
        m_steppedChrHandles.Clear();
    }

    public void NextTurn()
    {
        // A count of 0 means no return is pending, so NextTurn has no effect.
        if(m_returnCount > 0)
        {
            m_returnCount--;

            if(m_returnCount == 0)
            {
                GeneratePanel(m_returnPanelid);
            }
        }
    }

    public MapPanelTargetCtrl GetTargetCtrl()
    {
        return m_targetCtrl;
    }

    /// <summary>
    /// アルカナ（1ターン）生成
    /// </summary>
    public void GenerateArcanaStart()
    {
        // Passes _GenerateArcanaLoop as the callback, which replaces the start effect it receives
        // with the looping one.
        SfxManager sfx = GameManager.GetInstance().GetSfxManager();

        SfxDefines.SFX_INIT_PARAM param;
        param       = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = 35600;
        param.pos   = new Vector3(m_x, 0, m_y);

        m_arcanaStart = sfx.GenerateSfx(param, _GenerateArcanaLoop);
    }

    /// <summary>
    /// Destroys the start effect passed in, then spawns the loop at the same cell position.
    /// </summary>
    private void _GenerateArcanaLoop(SfxCtrl startSfx)
    {
        SfxManager sfx      = GameManager.GetInstance().GetSfxManager();

        startSfx.RequestDestroy();

        SfxDefines.SFX_INIT_PARAM param;
        param       = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = 35530;
        param.pos   = new Vector3(m_x, 0, m_y);

        m_arcanaLoop = sfx.GenerateSfx(param);
    }

    /// <summary>
    /// アルカナ(継続)生成
    /// </summary>
    public void GenerateUraArcanaStart()
    {
        // Same start-then-loop pattern as GenerateArcanaStart, using its own effect ids and its
        // own pair of fields.
        SfxManager sfx = GameManager.GetInstance().GetSfxManager();

        SfxDefines.SFX_INIT_PARAM param;
        param       = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = 35610;
        param.pos   = new Vector3(m_x, 0, m_y);

        m_uraArcanaStart = sfx.GenerateSfx(param, _GenerateUraArcanaLoop);
    }

    private void _GenerateUraArcanaLoop(SfxCtrl startSfx)
    {
        SfxManager sfx = GameManager.GetInstance().GetSfxManager();

        startSfx.RequestDestroy();

        SfxDefines.SFX_INIT_PARAM param;
        param       = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId = 35520;
        param.pos   = new Vector3(m_x, 0, m_y);

        m_uraArcanaLoop = sfx.GenerateSfx(param);
    }

    /// <summary>
    /// Requests destruction of all four effects, skipping any that are null or already requested.
    /// The fields keep their references afterward, so the IsRequestDestroy check stops repeat
    /// requests on later calls.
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
