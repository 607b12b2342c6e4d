/*
 * Keeps the list of dungeon map object controllers, gives each new one a handle from a running
 * counter, and drives them every frame. Update first ticks all controllers. It then removes item
 * roulettes once none is still spinning and at least one has finished, and deletes controllers
 * that asked to be destroyed. Finally it restores the camera and character visibility when no
 * roulette object is in focus. UpdateOnTurnNext advances each controller and may spawn treasure
 * boxes by weighted random choice. The roulette target handle is set from outside and links
 * StopRoulette, the focus lookup and the item award, so they all act on the same character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonMapObjectManager
{
    //-------------------------------------------------------.
    // メンバ変数.
    private List<DungeonMapObjectCtrl> m_ctrlList;              //!< オブジェクトコントロールリスト.
    /// <summary>
    /// Next handle to give out. Each Generate method copies it into the new controller and then
    /// increments it, so handles run 0, 1, 2 in creation order. Destroying objects never lowers it,
    /// so handles are not reused until Initialize resets it.
    /// </summary>
    private int m_handle;                                       //!< ハンドル.
    /// <summary>
    /// Number of turns on which the turn-based treasure spawn passed its checks. Once it reaches
    /// the stage's appeared_count, no more boxes are spawned that way.
    /// </summary>
    private int m_treasureAppearCount;                          //!< 宝箱出現回数.
    /// <summary>
    /// Camera type that Update restores when the item roulette camera is active and no object is in
    /// focus; it is set through SetReturnCameraType.
    /// </summary>
    private GameDefines.CAMERA_TYPE m_returnCameraType;         //!< 戻るカメラのタイプ.
    /// <summary>
    /// Handle of the character the roulette is for. Update sets it to -1 when it clears finished
    /// roulettes.
    /// </summary>
    private int m_rouletteTargetHandle;                         //!< ルーレット対象キャラハンドル.
    /// <summary>
    /// Set by StopRoulette. It is cleared when finished roulettes are removed or when the roulette
    /// camera is dropped.
    /// </summary>
    private bool m_isStoppedRoulette;                           //!< ルーレット停止済み.

    /// <summary>
    /// インスタンスを取得.
    /// </summary>
    /// <returns>インスタンス</returns>
    public static DungeonMapObjectManager GetInstance()
    {
        // The instance is owned by DungeonMapManager, so this returns whatever that manager
        // currently holds.
        return DungeonMapManager.GetInstance().GetDungeonMapObjectManager();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize()
    {
        // Must run before any other call, because every method iterates or adds to this list.
        m_ctrlList = new List<DungeonMapObjectCtrl>();
        m_handle = 0;
        m_treasureAppearCount = 0;
        m_isStoppedRoulette = false;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        // Controllers are ticked before the roulette and destroy checks below. A roulette that
        // finishes, or a controller that requests destruction during this tick, is therefore
        // handled in the same frame.
        foreach( DungeonMapObjectCtrl obj in m_ctrlList ) {
            obj.Update();
        }


        // 終了アイテムルーレットの削除確認.
        List<DungeonMapObjectCtrl> destroyRequestList = new List<DungeonMapObjectCtrl>();
        // Starts true and is cleared by any roulette that is not finished but is still
        // IsInRoulette, so it means nothing is still spinning. Finished roulettes are therefore
        // only removed together, once all the others have stopped.
        bool isInRoulette = true;
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            ItemRouletteCtrl itemRouletteCtrl = ctrl.GetItemRouletteCtrl();
            if( itemRouletteCtrl != null) {
                // IsFinish is checked first, so a finished roulette never clears the flag, even if
                // IsInRoulette would also report true.
                if( itemRouletteCtrl.IsFinish() ) {
                    destroyRequestList.Add( ctrl );
                }
                else if( itemRouletteCtrl.IsInRoulette() ) {
                    isInRoulette = false;
                }
            }
        }

        // 終了していたら、削除リクエスト送信し、ルーレットを終了する.
        if( isInRoulette && destroyRequestList.Count > 0 ) {
            foreach( DungeonMapObjectCtrl ctrl in destroyRequestList ) {
                ctrl.RequestDestroy();
            }

            // -1 detaches the target character. After this, GetFocusObjectInRoulette, StopRoulette
            // and _SetItemParam all look up handle -1.
            m_rouletteTargetHandle = -1;
            m_isStoppedRoulette = false;
        }



        // リクエストリストを削除する.
        for ( int i = 0; i < m_ctrlList.Count; i++ ) {
            if ( m_ctrlList[i].IsRequestDestroy() ) {
                m_ctrlList[i].Destroy();
                m_ctrlList[i] = null;
                m_ctrlList.RemoveAt( i );
                // RemoveAt shifts the following entries down, so the index steps back to recheck
                // the slot that now holds the next controller. Without this step, every controller
                // right after a removed one would be skipped.
                i--;
            }
        }

        // カメラ補正.
        CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager(); // キャラクターマネージャ取得.
        DungeonMapObjectCtrl targetCtrl = GetFocusObjectInRoulette(); // ルーレット対象取得.
        // No object in focus means the roulette presentation is over. If the active camera is
        // still the item roulette camera, it switches back to the saved type and all characters
        // are shown again. When any other camera type is active nothing happens, so the restore
        // runs only once.
        if( targetCtrl == null ) {
            CameraCtrl cameraCtrl = GameManager.GetInstance().GetCameraManager().GetActiveCamera();
            if( cameraCtrl != null && cameraCtrl.GetCameraType() == GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE ) {
                cameraCtrl.SetCameraType( m_returnCameraType, false );
                charMgr.SetVisibleAllCharacter( true );
                m_isStoppedRoulette = false;
            }
        }
    }

    /// <summary>
    /// 全オブジェクト削除.
    /// </summary>
    public void AllDestroy()
    {
        // The loop header both increments and decrements i, so i stays 0. Each pass destroys and
        // removes the head of the list until Count reaches 0.
        for( int i = 0; i < m_ctrlList.Count; ++i, --i) {
            m_ctrlList[i].Destroy();
            m_ctrlList[i] = null;
            m_ctrlList.RemoveAt( i );
        }
    }

    /// <summary>
    /// 次のターンに移行した際に呼ばれます.
    /// </summary>
    public void UpdateOnTurnNext()
    {
        // Each controller sees the turn change before treasure spawning, so boxes spawned this
        // turn do not receive this turn's OnTurnNext.
        foreach( DungeonMapObjectCtrl obj in m_ctrlList )
        {
            obj.OnTurnNext();
        }

        // 宝箱生成.
        _GenerateTreasureBoxOnTurnNext();
    }

    /// <summary>
    /// オブジェクトリストの取得.
    /// </summary>
    /// <returns>オブジェクトリスト</returns>
    public List<DungeonMapObjectCtrl> GetObjectList()
    {
        // Returns the live list itself, not a copy. Callers' changes affect the manager directly
        // and must not be made while one of its foreach loops is running.
        return m_ctrlList;
    }

    /// <summary>
    /// 鍵を生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateGateKey(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        // 鍵を生成.
        GateKeyObjectCtrl ctrl = new GateKeyObjectCtrl();
        if ( ctrl != null )
        {
            // The object id is fixed here and overrides whatever the caller put in initParam.
            initParam.objectId  = 7000300;
            initParam.handle    = m_handle;
            ctrl.Initialize( initParam );
            m_handle++;
        }
        m_ctrlList.Add( ctrl );
        // The returned value is read back from the controller, so it is the handle as Initialize
        // stored it.
        return ctrl.GetHandle();
    }

    /// <summary>
    /// 貴族房の鍵を生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateJailKey(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        // 鍵を生成.
        JailKeyObjectCtrl ctrl = new JailKeyObjectCtrl();
        if (ctrl != null)
        {
            // Unlike GenerateGateKey, this uses the object id from the caller's initParam
            // unchanged.
            initParam.handle = m_handle;
            ctrl.Initialize(initParam);
            m_handle++;
        }
        m_ctrlList.Add(ctrl);
        return ctrl.GetHandle();
    }

    /// <summary>
    /// 貴族房檻を生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateJailCage(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam, int jailHeroId )
    {
        // 檻を生成.
        JailCageObjectCtrl ctrl = new JailCageObjectCtrl();
        if (ctrl != null)
        {
            initParam.handle = m_handle;
            // The jail hero id is passed alongside the parameters rather than stored in initParam.
            ctrl.Initialize(initParam, jailHeroId );
            m_handle++;
        }
        m_ctrlList.Add(ctrl);
        return ctrl.GetHandle();
    }

    /// <summary>
    /// 門を生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateGate(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        // 門を生成.
        GateObjectCtrl ctrl = new GateObjectCtrl();
        if ( ctrl != null )
        {
            // Fixed object id that overrides the caller's value, the same way GenerateGateKey
            // does.
            initParam.objectId  = 7000200;
            initParam.handle    = m_handle;
            ctrl.Initialize( initParam );
            m_handle++;
        }
        m_ctrlList.Add( ctrl );
        return ctrl.GetHandle();
    }

    /// <summary>
    /// 投げオブジェクトの生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateThrrowObjectCtrl( int id, int[] mapPosition )
    {
        DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();
        initParam.objectId = id;
        // Only the first two entries of mapPosition are used, so it must hold at least two. They
        // are copied into a new array, so later changes to the caller's array do not move the
        // object.
        initParam.mapPosition = new int[]{ mapPosition[0], mapPosition[1] };
        // The format pads non-negative ids to seven digits and renders negative ids with its
        // second section: eight digits in brackets and no minus sign. For example, 123 gives
        // obj0000123, while 12345678 keeps all eight digits.
        initParam.modelFileName = "obj" + id.ToString("0000000;[00000000]");
        initParam.textureFileName = "tex_obj" + id.ToString("0000000;[00000000]"); 
        initParam.animatorFileName = "obj" + id.ToString("0000000;[00000000]");
        initParam.isGenerateInit = true;

        // Delegates to the overload that takes a parameter object, leaving sfxView at true so the
        // appear effects play.
        return GenerateThrrowObjectCtrl( initParam );
    }

    /// <summary>
    /// 柱オブジェクトの生成.
    /// </summary>
    /// <param name="initParam">初期化パラメータ</param>
    /// <returns>ハンドル</returns>
    public int GeneratePillarObjectCtrl(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        PillarObjectCtrl pillarObjCtrl = new PillarObjectCtrl();
        if( pillarObjCtrl != null )
        {
            initParam.handle = m_handle;
            pillarObjCtrl.Initialize( initParam );
            m_handle++;
        }

        m_ctrlList.Add( pillarObjCtrl );

        return pillarObjCtrl.GetHandle();
    }

    /// <summary>
    /// 投げオブジェクトの生成.
    /// </summary>
    /// <param name="initParam"></param>
    /// <returns>ハンドル</returns>
    public int GenerateThrrowObjectCtrl( DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam, bool sfxView = true )
    {
        ThrrowObjectCtrl thrrowObjCtrl = new ThrrowObjectCtrl();
        if( thrrowObjCtrl != null )
        {
            initParam.handle = m_handle;
            thrrowObjCtrl.Initialize( initParam );
            m_handle++;

            // Both effects are placed at the map cell, with x from mapPosition[0], z from
            // mapPosition[1] and height 0. Passing sfxView false spawns the object without them.
            if( sfxView ) {
                SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();

                SfxDefines.SFX_INIT_PARAM appearParticle = new SfxDefines.SFX_INIT_PARAM();
                appearParticle.sfxId  = 35100;
                appearParticle.pos    = new Vector3( initParam.mapPosition[0], 0, initParam.mapPosition[1] );
                sfxMgr.GenerateSfx( appearParticle );

                SfxDefines.SFX_INIT_PARAM circle = new SfxDefines.SFX_INIT_PARAM();
                circle.sfxId  = 36600;
                circle.pos    = new Vector3( initParam.mapPosition[0], 0, initParam.mapPosition[1] );
                sfxMgr.GenerateSfx( circle );
            }
        }
        m_ctrlList.Add( thrrowObjCtrl );
        return thrrowObjCtrl.GetHandle();
    }
	
	public int GenerateEgg( int[] mapPosition,  ChickenEggRateParam param)
	{	
		EggObjectCtrl eggObjCtrl = new EggObjectCtrl();
		if( eggObjCtrl != null )
        {
            // Egg controllers take position, handle and parameters directly instead of an init
            // parameter object, but they still consume one handle.
            eggObjCtrl.Initialize( mapPosition, m_handle , param);
            m_handle++;
        }
			
		m_ctrlList.Add(eggObjCtrl );
        return eggObjCtrl.GetHandle();
	}
	
	public int GenerateEggBomb( int[] mapPosition, ChickenParam param)
	{	
		// Same flow as GenerateEgg, but with the bomb egg controller and a ChickenParam.
		BombEggObjectCtrl eggObjCtrl = new BombEggObjectCtrl();
		if( eggObjCtrl != null )
        {
            eggObjCtrl.Initialize( mapPosition, m_handle , param);
            m_handle++;
        }
			
		m_ctrlList.Add(eggObjCtrl );
        return eggObjCtrl.GetHandle();
	}

    /// <summary>
    /// 宝箱の生成.
    /// </summary>
    /// <param name="mapPosition">マップ座標</param>
    /// <param name="param">宝箱の確率情報</param>
    /// <param name="generateOnly">生成のみ (RUには即座に登録されない)</param>
    /// <param name="offset">座標のオフセット値</param>
    /// <returns>生成した宝箱のハンドル値</returns>
    public int GenerateTreasureBox(
        int[] mapPosition,
        TreasureRateParam param,
        bool generateOnly = false,
        float offset = 0.0f )
    {
        // A null rate parameter logs an error and returns 0 without creating anything or using a
        // handle. The turn spawn takes this path when its weighted pick finds no selectable rate
        // entry.
        if (param == null ) {
            DebugLog.LogError( "パラメータが存在しないまま宝箱生成しようとしている" );
            return 0;
        }

        TreasureBoxObjectCtrl treasureBoxObjCtrl = new TreasureBoxObjectCtrl();
        if( treasureBoxObjCtrl != null )
        {
            treasureBoxObjCtrl.Initialize( mapPosition, m_handle, param );
            m_handle++;
        }

        // The offset is applied in world units after Initialize places the box, with the same
        // value added to x and z. For example, offset 0.5 moves a box at (3, y, 4) to (3.5, 0,
        // 4.5), with the height forced to 0.
        Vector3 pos = treasureBoxObjCtrl.GetPosition();
        pos.x += offset;
        pos.z += offset;

        // オフセットがある場合は、垂直位置を0に強制する.
        if( offset != 0.0f ) {
            pos.y = 0;
        }
        treasureBoxObjCtrl.SetPosition( pos );


        m_ctrlList.Add( treasureBoxObjCtrl );

        // generateOnly boxes are placed and listed but get no treasure box event. The handle is
        // returned either way.
        if( generateOnly ) {
            return treasureBoxObjCtrl.GetHandle();
        }

        // イベントに加える
        BattleStateManager battleMgr = GameManager.GetInstance().GetBattleStateManager();
        // Otherwise the box is queued as a battle event at priority 100, keyed by its handle.
        EventNode_DungeonTreasureBox eventTreasureBox = new EventNode_DungeonTreasureBox();
        eventTreasureBox.SetObjectHandle( treasureBoxObjCtrl.GetHandle() );
        eventTreasureBox.SetPriority(100);
        battleMgr.AddEvent( eventTreasureBox );

        return treasureBoxObjCtrl.GetHandle();
    }

    /// <summary>
    /// 次のターンに移行した際に呼ばれます.
    /// </summary>
    private void _GenerateTreasureBoxOnTurnNext()
    {
        // Runs once per turn: it picks the treasure settings for the battle type, checks the spawn
        // limits, samples spawn cells, then draws one box type per cell.
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
        DungeonMapManager dungeonMapMgr = GameManager.GetInstance().GetDungeonMapManager();
        DungeonMapCtrl dungeonMapCtrl = dungeonMapMgr.GetActiveMap();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

        // ステージIDに該当する設定値を取得する
        List<TreasureParam> paramArray = paramMgr.GetTreasureParamList();
        TreasureParam param = null;
        // When several entries match the current battle type, the loop keeps going and the last
        // match wins.
        foreach( TreasureParam tmpParam in paramArray ) {
            if( tmpParam.appeared_type != (int)gameBattleData.GetBattleType() ) {
                continue;
            }

            param = tmpParam;
        }

        // No entry for this battle type means no turn-based treasure at all.
        if( param == null ) {
            return;
        }


        int pointDifference = gameBattleData.CalcGetLowestPointDifference();
        int secondPointDifference = gameBattleData.CalcGetSecondPointDifference();

        // The count check runs before the point check, and both return without counting this turn.
        if( m_treasureAppearCount >= param.appeared_count ) {
            // 出現回数を超えた
            return;
        }

        // Spawning needs the lowest point difference to reach lowest_point_difference. For
        // example, a threshold of 3 with a difference of 2 returns here.
        if( pointDifference < param.lowest_point_difference ) {
            // 生存時間の差が大きくないと出ない
            return;
        }


        // 出現座標を求める
        List<int[]> mapPosList = dungeonMapCtrl.GetIsAbleToMovePosList();
        int[] centerPos = dungeonMapCtrl.GetCenterPosition();
        List<int[]> posArray = new List<int[]>();
        // Cells are drawn at random and removed from mapPosList, so none is picked twice. Drawing
        // stops at appeared_num accepted cells or when the list runs out, so fewer boxes than
        // appeared_num can appear.
        while( posArray.Count < param.appeared_num && mapPosList.Count > 0 ) {
            int index = FSRandom.Range( 0, mapPosList.Count );
            int[] pos = mapPosList[index];
            mapPosList.RemoveAt( index );

            // Keeps only cells inside a square around the map centre, bounds included. For
            // example, centre (10, 10) with appeared_range 2 accepts x and y from 8 to 12.
            // Rejected cells are still used up.
            if( centerPos[0] - param.appeared_range > pos[0] || pos[0] > centerPos[0] + param.appeared_range ) {
                continue;
            }

            if( centerPos[1] - param.appeared_range > pos[1] || pos[1] > centerPos[1] + param.appeared_range ) {
                continue;
            }

            // Stores a copy, so the spawned box does not share the array returned by
            // GetIsAbleToMovePosList.
            posArray.Add( new int[] { pos[0], pos[1] } );
        }

        // 出現確率から出現する宝箱を決める
        foreach( int[] pos in posArray ) {
            // The weighted pool is rebuilt for every position, so each box is drawn independently
            // from the same rates.
            int rateCost = 0;
            List<TreasureRateParam> rateArray = new List<TreasureRateParam>();
            foreach( TreasureRateParam rateParam in paramMgr.GetTreasureRateParamList() ) {
                // When the second point difference reaches second_point_difference, wood and
                // silver entries are left out of the pool and their rates out of rateCost. Only
                // the remaining types can then be drawn.
                if( secondPointDifference >= param.second_point_difference ) {
                    // グループ間の命の蝋燭残数の差が、閾値より大きい場合
                    switch( (DungeonMapDefine.TREASURE_TYPE)rateParam.treasure_type ) {
                    case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_WOOD:
                    case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_SILVER:
                          // お預けする
                        continue;
                    }
                }

                // コスト計算
                rateArray.Add( rateParam );
                rateCost += rateParam.rate;
            }

            // Sorts ascending by rate, then reverses, so the highest rate comes first. The order
            // changes which entry a given draw maps to, but not each entry's share.
            rateArray.Sort( ( a, b ) => a.rate - b.rate );
            rateArray.Reverse();

            // 出現確率を決める
            int costMax = FSRandom.Range( 0, rateCost );
            int count = 0;
            TreasureRateParam selectedParam = null;
            foreach( TreasureRateParam rate in rateArray ) {
                count += rate.rate;
                selectedParam = rate;
                if( costMax < count ) {
                    break;
                }
            }

            // false registers each box as a treasure box event right away.
            GenerateTreasureBox(
                pos,
                selectedParam,
                false );
        }

        // Counted once for each turn that passed the checks, however many boxes were placed,
        // including none.
        m_treasureAppearCount++;

        return;
    }

    /// <summary>
    /// 回転アイテムを真下に持っているオブジェクトを取得.
    /// </summary>
    /// <returns>対象オブジェクト</returns>
    public DungeonMapObjectCtrl GetFocusObjectInRoulette()
    {
        CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager(); // キャラクターマネージャ取得.

        // Candidates are the controllers currently in action; null entries are skipped.
        List<DungeonMapObjectCtrl> targetCtrlList = new List<DungeonMapObjectCtrl>();
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            if( ctrl != null && ctrl.IsInAction() ) {
                targetCtrlList.Add( ctrl );
            }
        }

        // When GetCharacterByHandle returns null for the target handle, the result is null.
        CharacterCtrl chrCtrl = charMgr.GetCharacterByHandle( m_rouletteTargetHandle );
        DungeonMapObjectCtrl targetCtrl = null;
        if( chrCtrl != null ) {
            foreach( DungeonMapObjectCtrl ctrl in targetCtrlList ) {
                int distanceX = ctrl.GetMapPosition()[0] - chrCtrl.GetMapPosition()[0];
                int distanceY = ctrl.GetMapPosition()[1] - chrCtrl.GetMapPosition()[1];
                // The first candidate is always taken. A later one replaces it only when it
                // differs from the character on both axes. For example, with the character at (5,
                // 5), a first candidate at (5, 7) is kept until one at (6, 4) appears and replaces
                // it.
                if( targetCtrl == null || ( distanceX != 0 && distanceY != 0 ) ) {
                    targetCtrl = ctrl;
                }
            }
        }

        return targetCtrl;
    }

    /// <summary>
    /// ハンドル値からのオブジェクト操作コントローラを取得する
    /// </summary>
    /// <param name="handle">ハンドル値</param>
    /// <returns>オブジェクト操作コントローラ</returns>
    public DungeonMapObjectCtrl GetObjectByHandle( int handle )
    {
        // Linear search that returns the first match, or null when the handle is not in the list,
        // such as after the object was destroyed.
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            if( ctrl.GetHandle() == handle ) {
                return ctrl;
            }
        }

        return null;
    }

    /// <summary>
    /// アクション中か.
    /// </summary>
    /// <returns>しているか</returns>
    public bool IsInAction()
    {
        // True as soon as any controller is in action; false for an empty list.
        foreach ( DungeonMapObjectCtrl ctrl in m_ctrlList )
        {
            if ( ctrl.IsInAction() ) {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// 戻るカメラのタイプを設定.
    /// </summary>
    /// <param name="type">カテゴリ</param>
    public void SetReturnCameraType( GameDefines.CAMERA_TYPE type )
    {
        m_returnCameraType = type;
    }

    /// <summary>
    /// ルーレットを止める.
    /// </summary>
    public void StopRoulette()
    {
        CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager(); // キャラクターマネージャ取得.

        // The flag is set even when no target character is found, so IsStoppedRoulette reports
        // true either way. The animation plays only on a found character.
        m_isStoppedRoulette = true;
        CharacterCtrl chrCtrl = charMgr.GetCharacterByHandle( m_rouletteTargetHandle );
        if( chrCtrl != null ) {
            chrCtrl.GetModelCtrl().GetChrAnimator().PlayAnime( "SkillAction_4" );
        }

    }

    /// <summary>
    /// 既に止められているかの確認.
    /// </summary>
    /// <returns>止められていたらtrue</returns>
    public bool IsStoppedRoulette()
    {
        return m_isStoppedRoulette;
    }

    /// <summary>
    /// アイテム取得ポップアップのコール.
    /// </summary>
    public void CallShowItemList()
    {
        // アイテムルーレットを取得する
        List<DungeonMapObjectCtrl> ctrlList = new List<DungeonMapObjectCtrl>();
        // Only controllers whose roulette already holds an item parameter are collected, so
        // roulettes still without a result are ignored.
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            ItemRouletteCtrl itemRouletteCtrl = ctrl.GetItemRouletteCtrl();
            if( itemRouletteCtrl == null ) {
                continue;
            }

            if( itemRouletteCtrl.GetItemParam() == null ) {
                continue;
            }

            ctrlList.Add( ctrl );
        }

        List<TreasureItemRateParam> paramList = new List<TreasureItemRateParam>();

        // アイテムルーレットを停止する.
        foreach( DungeonMapObjectCtrl ctrl in ctrlList ) {
            if( ctrl.GetItemRouletteCtrl() == null ) {
                continue;
            }

            // Each item goes both into the popup list and, through _SetItemParam, into the battle
            // data for the target character.
            paramList.Add( ctrl.GetItemRouletteCtrl().GetItemParam() );
            _SetItemParam( ctrl.GetItemRouletteCtrl().GetItemParam() );
        }

        // ポップアップを描画
        _ShowItemList( paramList );
    }

    /// <summary>
    /// アイテムポップアップを表示
    /// </summary>
    /// <param name="itemList">表示する情報</param>
    public void ShowItem( List<TreasureItemRateParam> itemList )
    {
        // Shows a popup for the given items without recording them through _SetItemParam;
        // _ShowItemList still adds each one to the dungeon data.
        _ShowItemList( itemList );
    }

    /// <summary>
    /// 獲得したアイテムをセットする
    /// </summary>
    /// <param name="param">獲得したアイテム</param>
    private void _SetItemParam( TreasureItemRateParam param )
    {
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager(); // キャラクターマネージャ取得.

        CharacterCtrl chrCtrl = charMgr.GetCharacterByHandle( m_rouletteTargetHandle ); // ルーレット対象キャラクター取得.
        // Falls back to PLAYER_TYPE_NONE when the target character cannot be found, and the item
        // is still recorded.
        CharacterDefine.PLAYER_TYPE type = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
        if( chrCtrl != null ) {
            type = chrCtrl.GetPlayerType();
        }

        gameBattleData.SetItemParam( type, param );
    }

    /// <summary>
    /// アイテムポップアップを表示
    /// </summary>
    /// <param name="itemList">表示する情報</param>
    private void _ShowItemList( List<TreasureItemRateParam> itemList )
    {
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager(); // パラメータマネージャー取得.
        GameDungeonData gameDungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();

        // 表示
        string showMessages = string.Empty;
        // Keeps the icon of the last weapon, armor or item entry resolved in the loop. Money
        // entries leave it unchanged.
        MenuItemComponent menuItemComponent = null;
        foreach( TreasureItemRateParam param in itemList ) {
            if( param == null ) {
                continue;
            }

            string name = string.Empty;

            switch( (DungeonMapDefine.TREASURE_ITEM_TYPE)param.treasure_item_type ) {
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_WEAPON: {
                    WeaponParam weapon = paramMgr.GetWeaponParam( param.weapon_id );
                    if( weapon != null ) {
                        // Names of 12 or more characters are cut to their first 12 plus "...". A
                        // 15-character name shows 12 characters then the dots, and a name of
                        // exactly 12 also gets the dots.
                        name = weapon.name.Length >= 12 ? weapon.name.Substring( 0, 12 ) + "..." : weapon.name;
                        menuItemComponent = MenuItemComponent.GenerateByWeaponId( weapon.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
                        showMessages += paramMgr.GetMessage( "IDC_TEXT_0001977", name, param.count );
                    }
                }
                break;
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ARMOR: {
                    ArmorParam armor = paramMgr.GetArmorParam( param.armor_id );
                    if( armor != null ) {
                        name = armor.name.Length >= 12 ? armor.name.Substring( 0, 12 ) + "..." : armor.name;
                        menuItemComponent = MenuItemComponent.GenerateByArmorId( armor.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
                        showMessages += paramMgr.GetMessage( "IDC_TEXT_0001977", name, param.count );
                    }
                }
                break;
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ITEM:
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_STONE:
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE: {
                    ItemParam item = paramMgr.GetItemParam( param.item_id );
                    if( item != null ) {
                        name = item.name.Length >= 12 ? item.name.Substring( 0, 12 ) + "..." : item.name;
                        menuItemComponent = MenuItemComponent.GenerateByItemId( item.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
                        showMessages += paramMgr.GetMessage( "IDC_TEXT_0001977", name, param.count );
                    }
                }
                break;
            case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_MONEY: {
                    // Money shows only the count and adds no icon.
                    showMessages += paramMgr.GetMessage( "IDC_TEXT_0001978", param.count );
                }
                break;
            default:
                // Unknown types log an error but are still added to the dungeon data below.
                DebugLog.LogError( "取得アイテムが存在しない種別です。:" + param.treasure_item_type );
                break;
            }

            // Every non-null entry is recorded, including those whose parameter lookup returned
            // null and so added no text.
            gameDungeonData.AddGetItem( param );
        }

        // Removes all trailing newline characters from the combined text before it goes to the log
        // and the window.
        showMessages = showMessages.TrimEnd( new char[] { '\n' } );

        LogWindow.Show( showMessages, LogWindow.MODE.BASIC );


        // ウインドウを描画
        GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
        // The same text is shown in a get-item window with a duration of 3.0. The icon, if any, is
        // parented under that window, 100 units above its origin.
        guiMgr.GenerateGetItemWindow( showMessages, 3.0f );
        GameObject window = guiMgr.GetGetItemWindow();
        if( menuItemComponent != null ) {
            menuItemComponent.SetParent( window.gameObject );
            menuItemComponent.transform.localPosition = new Vector3( 0, 100, 0 );
        }
    }

    /// <summary>
    /// ルーレットの対象キャラクターのハンドル値セット.
    /// </summary>
    /// <param name="handle"></param>
    public void SetRouletteTargetChrHandle( int handle )
    {
        // Must be set before StopRoulette, the focus lookup or the item award run, since all of
        // them find the character from this handle.
        m_rouletteTargetHandle = handle;
    }

    /// <summary>
    /// ルーレットの対象キャラクターのハンドル値ゲット.
    /// </summary>
    public int GetRouletteTargetChrHandle( )
    {
        return m_rouletteTargetHandle;
    }

    /// <summary>
    /// 指定座標に存在するオブジェクトを取得する
    /// </summary>
    /// <param name="x">x座標</param>
    /// <param name="y">y座標</param>
    /// <returns>指定座標に存在するオブジェクトのリスト</returns>
    public List<DungeonMapObjectCtrl> GetObjectListByPosition( int x, int y )
    {
        // Collects every controller on the exact cell (x, y), comparing mapPosition[0] with x and
        // mapPosition[1] with y. An empty list means none was found.
        List<DungeonMapObjectCtrl> objectList = new List<DungeonMapObjectCtrl>();
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            int[] pos = ctrl.GetMapPosition();
            if( pos[0] != x ) {
                continue;
            }

            if( pos[1] != y ) {
                continue;
            }

            objectList.Add( ctrl );
        }

        return objectList;
    }

    /// <summary>
    /// 指定座標に存在するオブジェクトを取得する
    /// </summary>
    /// <param name="x">x座標</param>
    /// <param name="y">y座標</param>
    /// <returns>指定座標に存在するオブジェクト</returns>
    public DungeonMapObjectCtrl GetObjectByPosition( int x, int y )
    {
        // Returns only the first controller on the cell in list order, which is creation order.
        // Use GetObjectListByPosition when several objects can share a cell.
        foreach( DungeonMapObjectCtrl ctrl in m_ctrlList ) {
            int[] pos = ctrl.GetMapPosition();
            if( pos[0] != x ) {
                continue;
            }

            if( pos[1] != y ) {
                continue;
            }

            return ctrl;
        }

        return null;
    }

    /// <summary>
    /// オブジェクト全員のアクティブ状態を設定する
    /// </summary>
    /// <param name="active">activeかどうか</param>
    public void SetActiveAllObjects( bool active )
    {
        // Applies the flag to every controller, including ones already requested for destruction
        // but not yet removed.
        m_ctrlList.ForEach( ( ctrl ) =>
        {
            ctrl.SetActive( active );
        } );
    }
}
