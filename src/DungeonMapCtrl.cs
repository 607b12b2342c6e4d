/*
 * Builds one dungeon floor from map-edit dictionary data and then serves it to the rest of the
 * battle. Building creates a grid point for each cell with parts plus either a panel or a wall
 * tile, light walls between neighbouring cells, enemies, bosses, objects, a jail and key, hero
 * start slots, and a ring of frame walls, then sets characters and objects to each cell's height.
 * Afterwards the class answers movement, warp and line-of-passage queries by combining bounds,
 * wall tiles, light walls, arrow floors, occupants, 2x2 bosses and bulging floors. It also drives
 * panel flashing, damage, light-wall destruction with effect and sound, and the switch to the
 * award field. Initialize has to run before GenerateEditDungeon, because the floor parameters read
 * there come from the stored map info.
 */
using ChrUtilities;
using CharacterDefine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//ダンジョンのマップに関するデータ/動作をコントロールする。
//  ダンジョンマップ
public class DungeonMapCtrl {
    //.................................................................
    //非公開メンバ変数

    private DungeonMapDefine.DUNGEON_MAP_INFO               m_mapInfo               = new DungeonMapDefine.DUNGEON_MAP_INFO();  //マップの情報
    /// <summary>
    /// Holds one entry per grid cell, added column by column (x outer, y inner) in
    /// GenerateEditDungeon, followed by the frame wall entries that _CreateFrameParts adds at x or
    /// y of -1, width or height. Every lookup scans this list linearly and matches on x and y.
    /// </summary>
    private List<DungeonMapDefine.DUNGEON_MAP_POINT_INFO>   m_pointInfoList         = new List<DungeonMapDefine.DUNGEON_MAP_POINT_INFO>();  //マップが持つパネルの情報リスト
    /// <summary>
    /// Each entry joins two adjacent cells (x1,y1)-(x2,y2), and GetLightWallInfo matches it in
    /// either orientation. Entries read from the map data are visible. The four entries added
    /// around a 7001100 object are invisible, and the destroy methods never remove invisible
    /// entries.
    /// </summary>
    private List<DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO>  m_lightWallList         = new List<DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO>();  //マップが持つ光の壁の情報リスト
    /// <summary>
    /// Distinct enemy ids in the order they were first generated, with bosses left out. Filled by
    /// GenerateEnemy.
    /// </summary>
    private List<int>                                       m_generateEnemyIdList   = new List<int>();  //生成する敵のIDリスト
    /// <summary>
    /// Indexed as [player enum value - 1, hero enum value - 1], giving 4 x 3 slots.
    /// _SettingHeroStartPos fills the slots with corner defaults, and map data then overwrites the
    /// slots it names.
    /// </summary>
    private DungeonMapDefine.HERO_START_INFO[,]             m_heroStartInfo         = new DungeonMapDefine.HERO_START_INFO[4, 3]; //ヒーロー開始時の座標情報を保持。
    /// <summary>
    /// Parsed from the map data in GenerateEditDungeon. It stays 0 until then, so every bounds
    /// check in this class rejects every cell before a map is generated.
    /// </summary>
    private int                                             m_height                = 0;    //マップの高さ
    private int                                             m_width                 = 0;    //マップの幅
    /// <summary>
    /// Set by RceiveGateKey. No method of this class clears it.
    /// </summary>
    private bool                                            m_isPossessionGateKey   = false;    //ゲートの鍵を持っているか
    /// <summary>
    /// Created in Initialize. StopPointFlashing() and GetSurpriseRouletteCtrl callers use it
    /// without checking for null.
    /// </summary>
    private SurpriseRouletteCtrl                            m_surpriseRouletteCtrl  = null;
    //.................................................................
    //公開メソッド

    //初期化を行う
    public void Initialize(DungeonMapDefine.DUNGEON_MAP_INFO mapInfo)
    {
        // The stored info supplies the floor parameters used later for the time limit, background,
        // surprise group and treasure group, and also the stage parameters.
        m_mapInfo = mapInfo;

        m_surpriseRouletteCtrl = new SurpriseRouletteCtrl();

        if (m_surpriseRouletteCtrl != null)
        {
            m_surpriseRouletteCtrl.Initialize();

            // When the floor parameters are missing, no turn range is passed to the roulette here.
            if (m_mapInfo.dungeonStageFloorParam != null)
            {
                m_surpriseRouletteCtrl.SetSurpriseTurn(m_mapInfo.dungeonStageFloorParam.min_surprise_turn, m_mapInfo.dungeonStageFloorParam.max_surprise_turn);
            }
        }
    }

    //更新処理
    public void Update()
    {
        //マップ情報を更新させる
        foreach (var pointInfo in m_pointInfoList)
        {
            //パーツを更新
            if (pointInfo.mapParts != null)
            {
                // Frame wall entries have neither parts nor panel, so both null checks skip them.
                pointInfo.mapParts.Update();
            }

            //パネルを更新
            if (pointInfo.mapPanel != null)
            {
                pointInfo.mapPanel.Update();
            }
        }

        if (m_surpriseRouletteCtrl != null)
        {
            // The roulette is ticked once per map update, after all points.
            m_surpriseRouletteCtrl.Update();
        }
    }

    //破棄処理
    public void Dispose()
    {
        //光の壁の破棄処理
        foreach (var lightWallInfo in m_lightWallList)
        {
            // Light wall parts are destroyed before the grid, and then the list is cleared. Map
            // panels themselves are not destroyed by this method; only parts and wall tiles are.
            if (lightWallInfo.lightWallMapParts != null)
            {
                lightWallInfo.lightWallMapParts.Destroy();
            }
        }

        // After clearing, GetLightWallInfo returns its not-found value for every query.
        m_lightWallList.Clear();

        //情報が持っているマップの破棄処理
        foreach (var pointInfo in m_pointInfoList)
        {
            //パーツを消す
            if (pointInfo.mapParts != null)
            {
                pointInfo.mapParts.Destroy();
            }

            //壁を消す
            if (pointInfo.wallParts != null)
            {
                pointInfo.wallParts.Destroy();
            }
        }

        // Clearing also drops the frame wall entries, so a later GenerateEditDungeon starts from
        // an empty grid.
        m_pointInfoList.Clear();
    }

    /// <summary>
    /// Walks every in-map cell and acts only on the one equal to pos, so a null pos or an off-map
    /// pos does nothing. For example, in a 5 x 4 map pos {2,3} matches exactly one cell. That panel
    /// takes the damage with the character handle, and then an attack flash is requested at the
    /// cell; RequestPointFlashing may flash the standing character's collider cells instead.
    /// </summary>
    public void OnDamage(int[] pos, int chrHandle)
    {
        //個別に実行
        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                if (pos != null)
                {
                    if (pos[0] == x && pos[1] == y)
                    {
                        foreach (var pointInfo in m_pointInfoList)
                        {
                            if (pointInfo.x == x && pointInfo.y == y)
                            {
                                //パネルをダメージ演出
                                if (pointInfo.mapPanel != null)
                                {
                                    // Cells that are wall tiles have no panel, so they neither
                                    // take damage nor flash.
                                    pointInfo.mapPanel.OnDamage(chrHandle);
                                    RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK, false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routes each target type to its flash helper; CHARGE goes to OnEffectSpecial. Any other type
    /// does nothing.
    /// </summary>
    public void OnEffect(DungeonMapDefine.POINT_TARGET_TYPE pointTargetType, int[] pos) {
        switch (pointTargetType) {
        case DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK:
            OnEffectAttack(pos);
            break;
        case DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ASSIST:
            OnEffectAssist(pos);
            break;
        case DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY:
            OnEffectRecovery(pos);
            break;
        case DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE:
            OnEffectSpecial(pos);
            break;
        }
    }
    /// <summary>
    /// pos must hold at least two elements, because it is read on every loop pass. Grid coordinates
    /// are unique, so at most one grid entry matches. A match on a frame entry outside the map is
    /// dropped by RequestPointFlashing's bounds check.
    /// </summary>
    public void OnEffectCantAttack(int[] pos){
        foreach (var pointInfo in m_pointInfoList){
            int x = pos[0];
            int y = pos[1];
            
            if (pointInfo.x == x && pointInfo.y == y) {
                // This uses the CHARGE target type, the same one OnEffectSpecial uses.
                RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE, false);
            }
        }
    }
    /// <summary>
    /// Same lookup as OnEffectCantAttack, but flashes with the ATTACK type.
    /// </summary>
    private void OnEffectAttack(int[] pos){
        foreach (var pointInfo in m_pointInfoList){
            int x = pos[0];
            int y = pos[1];
            
            if (pointInfo.x == x && pointInfo.y == y) {
                RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK, false);
            }
        }
    }
    /// <summary>
    /// Same lookup, with the RECOVERY type.
    /// </summary>
    private void OnEffectRecovery(int[] pos) {
        foreach (var pointInfo in m_pointInfoList){
            int x = pos[0];
            int y = pos[1];
            
            if (pointInfo.x == x && pointInfo.y == y) {
                RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY, false);
            }
        }
    }
    /// <summary>
    /// Same lookup, with the ASSIST type.
    /// </summary>
    private void OnEffectAssist(int[] pos) {
        foreach (var pointInfo in m_pointInfoList){
            int x = pos[0];
            int y = pos[1];
            
            if (pointInfo.x == x && pointInfo.y == y) {
                RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ASSIST, false);
            }
        }
    }
    /// <summary>
    /// Same lookup, with the CHARGE type.
    /// </summary>
    private void OnEffectSpecial(int[] pos) {
        foreach (var pointInfo in m_pointInfoList){
            int x = pos[0];
            int y = pos[1];
            
            if (pointInfo.x == x && pointInfo.y == y) {
                RequestPointFlashing(x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE, false);
            }
        }
    }

    //報酬画面用フィールドへの移行
    public void ChangeAwardField()
    {
        // Needed only to reach the heroes at the end of this method.
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        //まず背景を変更
        CreateBackGround( 3 );
        
        //壁の色を全て変更
        foreach (var pointInfo in m_pointInfoList)
        {
            // Every wall tile is retextured, including the frame walls added by _CreateFrameParts.
            if (pointInfo.wallParts != null)
            {
                pointInfo.wallParts.ChangeTexture("100");
            }
        }

        //マスのテクスチャを全て報酬用に
        foreach (var pointInfo in m_pointInfoList)
        {
            // The column decides which award texture the panel receives below.
            int x = pointInfo.x;

            if (pointInfo.mapPanel != null)
            {
                if (pointInfo.mapParts != null)
                {
                    // Resets the parts texture and re-enables the renderer, so parts hidden
                    // earlier show again on the award field.
                    pointInfo.mapParts.ChangeTexture(0,0);
                    Renderer ren = pointInfo.mapParts.GetMapObject().GetComponent<Renderer>();

                    if( ren != null )
                    {
                        ren.enabled = true;
                    }
                }

                //まず見た目を変更
                if (x < 1 || x > m_width - 2)
                {
                    // Columns 0 and width-1 take 8000000, column 1 takes 8000002, column width-2
                    // takes 8000001, and the rest take 8000003. With width 7: columns 0 and 6 take
                    // the first, 1 takes 8000002, 5 takes 8000001, and 2 to 4 take 8000003. With
                    // width 3, column 1 is both 1 and width-2, and the x == 1 branch wins because
                    // it is tested first.
                    pointInfo.mapPanel.ChangeTexture(8000000);
                }
                else if (x == 1)
                {
                    pointInfo.mapPanel.ChangeTexture(8000002);
                }
                else if (x == m_width - 2)
                {
                    pointInfo.mapPanel.ChangeTexture(8000001);
                }
                else
                {
                    pointInfo.mapPanel.ChangeTexture(8000003);
                }
                //アルカナ削除
                pointInfo.mapPanel.DestroyArcana();
                // Arcana and lines on the panel are cleared together with the texture change.
                pointInfo.mapPanel.ClearLine();
            }

            // Runs for every entry with parts, whether or not it has a panel.
            if (pointInfo.mapParts != null)
            {
                //向きをリセット
                pointInfo.mapParts.RotatePanel(PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);

                //ポイントの状態も変更
                pointInfo.mapParts.SetPointTargetType(DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE);
            }
        }

        //光の壁と魔術陣を削除
        foreach (var lightWallInfo in m_lightWallList)
        {
            // Only the visuals are destroyed here. The entries stay in m_lightWallList, so
            // GetLightWallInfo and the wall checks still find them afterwards.
            lightWallInfo.lightWallMapParts.Destroy();
        }
        
        // Only HeroCtrl instances have their HP-condition arcana destroyed; other characters are
        // skipped.
        foreach (var ctrl in chrMgr.GetChrList()){
            HeroCtrl hero = ctrl as HeroCtrl;
            
            if (hero != null) {
                hero.GetActionCtrl().GetHpConditionCtrl().DestroyArcana();
            }
        }
    }

    //渡した座標にあるパネルを渡したパネルIDのパネルに変更する
    public void ChangePanel(int[] pos, int panelId)
    {
        //個別に実行
        for (int x = 0; x < m_width; ++x)
        {
            // pos is read on every pass, so it must be non-null with two elements.
            for (int y = 0; y < m_height; ++y)
            {
                if (pos[0] == x && pos[1] == y)
                {
                    foreach (var pointInfo in m_pointInfoList)
                    {
                        if (pointInfo.x == x && pointInfo.y == y)
                        {
                            // The target cell must have a panel, meaning it is not a wall tile,
                            // because mapPanel is used without a null check.
                            pointInfo.mapPanel.GeneratePanel(panelId);
                        }
                    }
                }
            }
        }
    }

    //回転可能なパネルをすべて回転させる
    public void RotateAllPanel(PLAYER_TYPE playerType)
    {
        // Only panels that report IsRotate turn. Walled tiles have no panel and are skipped.
        for (int x = 0; x < m_width; ++x)
        {
            // For each cell, the whole point list is scanned. The cost is width x height x list
            // length.
            for (int y = 0; y < m_height; ++y)
            {
                foreach (var pointInfo in m_pointInfoList)
                {
                    if (pointInfo.x == x && pointInfo.y == y)
                    {
                        if (pointInfo.mapPanel != null && pointInfo.mapPanel.IsRotate())
                        {
                            // Rotation is applied to the cell's parts, not to the panel, using the
                            // given player's orientation.
                            pointInfo.mapParts.RotatePanel(playerType);
                        }
                    }
                }
            }
        }
    }

    //ゲートへの鍵を受け取った
    public void RceiveGateKey()
    {
        // The flag is set before the events are queued, so IsRceiveGateKey already reports true
        // while the gates are opening.
        m_isPossessionGateKey = true;

        BattleStateManager stateMgr = GameManager.GetInstance().GetBattleStateManager();
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<DungeonMapObjectCtrl> list = objMgr.GetObjectList();

        foreach (DungeonMapObjectCtrl obj in list) {
            // One open-gate event is queued for each GateObjectCtrl, in object-list order. Other
            // object kinds are ignored.
            if (obj is GateObjectCtrl) {
                GateObjectCtrl gate = obj as GateObjectCtrl;
                EventNode_OpenGate node = new EventNode_OpenGate();

                node.SetObject(gate);
                stateMgr.AddEvent(node);
            }
        }
    }

    //ゲートへの鍵を持っているか？
    public bool IsRceiveGateKey()
    {
        return m_isPossessionGateKey;
    }

    //パネルのリストを返す
    public List<MapPanel> GetPanelList()
    {
        // Cells are returned in x-major order: a 2 x 2 map yields (0,0), (0,1), (1,0), (1,1).
        // There is one element per grid cell, and it is null for wall cells. Frame entries are
        // excluded because the loops stay inside the map.
        List<MapPanel> panelList = new List<MapPanel>();

        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                foreach (var pointInfo in m_pointInfoList)
                {
                    if (pointInfo.x == x && pointInfo.y == y)
                    {
                        panelList.Add(pointInfo.mapPanel);
                    }
                }
            }
        }

        return panelList;
    }

    //パーツのリストを返す
    public List<PanelParts> GetPartsList()
    {
        // Same order and count as GetPanelList. Every grid cell is given parts during generation,
        // so after generation the elements are not null.
        List<PanelParts> partsList = new List<PanelParts>();

        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                foreach (var pointInfo in m_pointInfoList)
                {
                    if (pointInfo.x == x && pointInfo.y == y)
                    {
                        partsList.Add(pointInfo.mapParts);
                    }
                }
            }
        }

        return partsList;
    }

    //壁のリストを返す
    public List<WallParts> GetWallList()
    {
        // Unlike the panel and parts lists, this one follows the point list order and includes the
        // frame walls.
        List<WallParts> wallList = new List<WallParts>();

        //壁を取得
        foreach (var pointInfo in m_pointInfoList)
        {
            if (pointInfo.wallParts != null)
            {
                wallList.Add(pointInfo.wallParts);
            }
        }

        return wallList;
    }

    //渡した座標二つの光の壁の情報を削除する
    //二つの座標に接続する座標も削除する
    public void DestroyLightWallWalk(
                                int x1,
                                int y1,
                                int x2,
                                int y2)
    {
        //ななめ
        if( 
            x1 != x2
            && y1 != y2
        ){
            //この情報を削除する
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info1 = GetLightWallInfo(
                                                                                x1,
                                                                                x2,
                                                                                y1,
                                                                                y1
                                                                            );
            // For a diagonal step, the code looks up the four edges of the 2 x 2 square spanned by
            // the two cells. For (2,3) to (3,4), info1 is (2,3)-(3,3), info2 is (2,3)-(2,4), info3
            // is (2,4)-(3,4) and info4 is (3,3)-(3,4). The later pairs query these same edges
            // again, grouped as the two vertical edges and then the two horizontal edges.
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info2 = GetLightWallInfo(
                                                                                x1,
                                                                                x1,
                                                                                y1,
                                                                                y2
                                                                            );

            // The pair is entered when either edge exists. Each edge is then destroyed only if its
            // entry is visible, so invisible walls around doors are left in place.
            if (info1.x1 >= 0
                || info2.x1 >= 0
            ) {
                if( info1.isVisible )
                {
                    info1.lightWallMapParts.Destroy();
                    m_lightWallList.Remove( info1 );

                    // The effect is placed at the edge midpoint: (2,3)-(3,3) gives (2.5, 3).
                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info1.x1, (float)info1.x2, 0.5f),
                                    Mathf.Lerp((float)info1.y1, (float)info1.y2, 0.5f)
                                    );
                }

                if ( info2.isVisible )
                {
                    info2.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info2);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info2.x1, (float)info2.x2, 0.5f),
                                    Mathf.Lerp((float)info2.y1, (float)info2.y2, 0.5f)
                                    );
                }
            }

            //この情報を削除する
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info3 = GetLightWallInfo(
                                                                                x1,
                                                                                x2,
                                                                                y2,
                                                                                y2
                                                                            );
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info4 = GetLightWallInfo(
                                                                                x2,
                                                                                x2,
                                                                                y1,
                                                                                y2
                                                                            );
            
            if (info3.x1 >= 0 ||
                info4.x1 >= 0
            ) {
                if ( info3.isVisible)
                {
                    info3.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info3);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info3.x1, (float)info3.x2, 0.5f),
                                    Mathf.Lerp((float)info3.y1, (float)info3.y2, 0.5f)
                                    );
                }

                if ( info4.isVisible)
                {
                    info4.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info4);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info4.x1, (float)info4.x2, 0.5f),
                                    Mathf.Lerp((float)info4.y1, (float)info4.y2, 0.5f)
                                    );
                }
            }
            //この情報を削除する
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info5 = GetLightWallInfo(
                                                                                x1,
                                                                                x1,
                                                                                y1,
                                                                                y2
                                                                            );
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info6 = GetLightWallInfo(
                                                                                x2,
                                                                                x2,
                                                                                y1,
                                                                                y2
                                                                            );
            if (info5.x1 >= 0 ||
                info6.x1 >= 0
            ) {
                if (info5.isVisible)
                {
                    info5.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info5);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info5.x1, (float)info5.x2, 0.5f),
                                    Mathf.Lerp((float)info5.y1, (float)info5.y2, 0.5f)
                                    );
                }

                if( info6.isVisible)
                {
                    info6.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info6);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info6.x1, (float)info6.x2, 0.5f),
                                    Mathf.Lerp((float)info6.y1, (float)info6.y2, 0.5f)
                                    );
                }
            }
            //この情報を削除する
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info7 = GetLightWallInfo(
                                                                                x1,
                                                                                x2,
                                                                                y1,
                                                                                y1
                                                                            );
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info8 = GetLightWallInfo(
                                                                                x1,
                                                                                x2,
                                                                                y2,
                                                                                y2
                                                                            );
            if (info7.x1 >= 0 ||
                info8.x1 >= 0
            ) {
                if ( info7.isVisible)
                {
                    info7.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info7);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info7.x1, (float)info7.x2, 0.5f),
                                    Mathf.Lerp((float)info7.y1, (float)info7.y2, 0.5f)
                                    );
                }

                if (info8.isVisible)
                {
                    info8.lightWallMapParts.Destroy();
                    m_lightWallList.Remove(info8);

                    _DestroyWallSfx(
                                    Mathf.Lerp((float)info8.x1, (float)info8.x2, 0.5f),
                                    Mathf.Lerp((float)info8.y1, (float)info8.y2, 0.5f)
                                    );
                }
            }
        }
        else
        {
            // For a straight step, only the single edge between the two cells is removed, and it
            // is matched in either stored orientation.
            for (int i=0; i < m_lightWallList.Count; i++)
            {
                //あるなら、消す
                if (m_lightWallList[i].x1 == x1)
                {
                    if (m_lightWallList[i].x2 == x2)
                    {
                        if (m_lightWallList[i].y1 == y1)
                        {
                            if(m_lightWallList[i].y2 == y2)
                            {
                                if( m_lightWallList[i].isVisible )
                                {
                                    m_lightWallList[i].lightWallMapParts.Destroy();
                                    m_lightWallList.Remove(m_lightWallList[i]);

                                    _DestroyWallSfx(
                                                    Mathf.Lerp((float)x1, (float)x2, 0.5f),
                                                    Mathf.Lerp((float)y1, (float)y2, 0.5f)
                                                    );
                                    // Removal shifts the next entry into slot i, so i is stepped
                                    // back and that entry is checked on the next pass. The
                                    // continue skips the reverse-orientation test on the shifted
                                    // entry in this same pass.
                                    i--;
                                    continue;
                                }
                            }
                        }
                    }
                }

                //あるなら、消す
                if (m_lightWallList[i].x1 == x2
                    && m_lightWallList[i].x2 == x1)
                {
                    if (m_lightWallList[i].y1 == y2)
                    {
                        if (m_lightWallList[i].y2 == y1)
                        {
                            if (m_lightWallList[i].isVisible)
                            {
                                m_lightWallList[i].lightWallMapParts.Destroy();
                                m_lightWallList.Remove(m_lightWallList[i]); _DestroyWallSfx(
                                                Mathf.Lerp((float)x1, (float)x2, 0.5f),
                                                Mathf.Lerp((float)y1, (float)y2, 0.5f)
                                                );
                                // Same step-back after removing a reverse-oriented match.
                                i--;
                            }
                        }
                    }
                }
            }
        }
    }

    //渡した座標の光の壁の情報を削除する。
    //isBossが真の時は、bossが占める位置分のマスすべてを削除する。この時、渡した引数の座標は四つのマスの内、左下である。
    public void DestroyLightWallPos(int x1, int y1,bool isBoss = false)
    {
        // Removes every visible wall that has (x1,y1) at either end, so one cell can lose up to
        // four walls. Invisible walls stay.
        for(int i = 0; i < m_lightWallList.Count; i++)
        {
            //あるなら、消す
            if ( 
                ( 
                    m_lightWallList[i].x1 == x1
                    &&  m_lightWallList[i].y1 == y1
                )
             || 
                ( 
                    m_lightWallList[i].x2 == x1
                    && m_lightWallList[i].y2 == y1
                )
            )
            {
                if( m_lightWallList[i].isVisible )
                {
                    // The effect is generated before the parts are destroyed, while the entry is
                    // still at index i.
                    _DestroyWallSfx(
                                    Mathf.Lerp(m_lightWallList[i].x1, (float)m_lightWallList[i].x2, 0.5f),
                                    Mathf.Lerp(m_lightWallList[i].y1, (float)m_lightWallList[i].y2, 0.5f)
                                    );

                    m_lightWallList[i].lightWallMapParts.Destroy();
                    m_lightWallList.Remove(m_lightWallList[i]);
                    // Stepping back keeps the entry that shifted into slot i from being skipped.
                    i--;
                }
            }
        }

        // For a boss, the four cells from (x1,y1) to (x1+1,y1+1) are cleared by recursing without
        // the boss flag. A boss at (4,5) clears (4,5), (4,6), (5,5) and (5,6); the first of these
        // was already cleared above.
        if( isBoss)
        {
            for (int x = 0; x < 2; x++)
            {
                for (int y = 0; y < 2; y++)
                {
                    DestroyLightWallPos(x1 + x, y1 + y, false);
                }
            }
        }
    }

    /// <summary>
    /// Map x maps to world x and map y to world z, at ground height 0. Each call produces one
    /// visual effect and one sound effect.
    /// </summary>
    private void _DestroyWallSfx(float x,float y) 
    {
        SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();

        SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();

        sfxInitParam.pos = new Vector3(x,0.0f,y);
        sfxInitParam.quat = Quaternion.identity;
        sfxInitParam.sfxId = 8700;

        sfxMgr.GenerateSfx(sfxInitParam);

        SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
        soundMgr.GenerateSE( 126 );


    }

    /// <summary>
    /// Returns the field itself, so callers see later additions, and anything they change alters
    /// this map's list.
    /// </summary>
    public List<int> GetGenerateEnemyIdList()
    {
        return m_generateEnemyIdList;
    }

    /// <summary>
    /// Turns one placement record into a character. Enemy parameters supply the animation, name and
    /// scale, and enemy_type 2 selects boss creation. If no parameters exist for the id, those
    /// fields keep their defaults and the character is created as a normal enemy.
    /// </summary>
    public void GenerateEnemy(DungeonMapDefine.GENERATE_ENEMY_INFO info)
    {
        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        CharacterDefine.CHR_INIT_PARAM chrInitParam = new CharacterDefine.CHR_INIT_PARAM();
        chrInitParam.chrId = info.enemyId;

        int chrId = info.enemyId;
        bool isBossCreate = false;

        EnemyParam enemyParam = paramMgr.GetEnemyParam(chrInitParam.chrId);
        if (enemyParam != null)
        {
            chrInitParam.animId = enemyParam.anime_id;
            chrInitParam.name = enemyParam.name;

            if (enemyParam.enemy_type == 2)
            {
                //ボスである
                isBossCreate = true;
            }

            chrInitParam.scale = enemyParam.scale;
        }

        chrInitParam.playerType = PLAYER_TYPE.PLAYER_TYPE_ENEMY;
        chrInitParam.heroType = HERO_TYPE.HERO_TYPE_ENEMY;
        chrInitParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY;

        //座標、向きの設定
        Vector2 chrPos = new Vector2(info.x, info.y);

        // The height comes from the cell's panel, so the position must be an in-map cell with a
        // panel. A wall cell or an off-map cell has no panel to read.
        float posHeight = GetMapPostionHeight(
                                    (int)chrPos[0],
                                    (int)chrPos[1]
                                    );

        if( isBossCreate ) {
            // A boss is placed at height 0 whatever panel it stands on.
            posHeight = 0;
        }

        chrInitParam.position = new Vector3(chrPos.x, posHeight, chrPos.y);

        // The map position (x,y) becomes world (x, height, y), and the facing comes from the
        // direction type.
        Quaternion chrRotation = ChrUtility.ConvertToQuaternion(info.dirType);
        chrInitParam.rotation = chrRotation;

        if ( isBossCreate )
        {
            chrMgr.GenerateBoss(chrInitParam);
        }
        else 
        {
            chrMgr.GenerateEnemy(chrInitParam);
        }

        //報酬表示のために、生成するモンスターのidを保存しておく。
        if (!m_generateEnemyIdList.Exists(element => element == chrId) && !isBossCreate)
        {
            // Keeps the list free of duplicates and of bosses: generating ids 5, 5 and 9 leaves
            // {5, 9}.
            m_generateEnemyIdList.Add(chrId);
        }
    }
    

    //マップエディットのデータからマップの情報を生成する
    public void GenerateEditDungeon(Dictionary<string, object> mapDataList)
    {

        // The next three managers are resolved once and used for characters, objects and the time
        // limit below.
        BattleStateManager stateMgr = GameManager.GetInstance().GetBattleStateManager();
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<DungeonMapDefine.GENERATE_ENEMY_INFO> generateEnemyInfo = new List<DungeonMapDefine.GENERATE_ENEMY_INFO>();
        List<DungeonMapDefine.GENERATE_PLAYER_INFO> generatePlayerInfo = new List<DungeonMapDefine.GENERATE_PLAYER_INFO>();
        List<DungeonMapDefine.GENERATE_OBJECT_INFO> generateObjectInfo = new List<DungeonMapDefine.GENERATE_OBJECT_INFO>();
        List<DungeonMapDefine.GENERATE_WALL_INFO> generateWallInfo = new List<DungeonMapDefine.GENERATE_WALL_INFO>();
        List<DungeonMapDefine.GENERATE_JAIL_INFO> generateJailInfo = new List<DungeonMapDefine.GENERATE_JAIL_INFO>();
        int[] jailKeyPos = null;
        // Wall tiles take their frame texture from this manager-provided stage parameter, not from
        // m_mapInfo.
        DungeonStageParam stageParam = GameManager.GetInstance().GetDungeonMapManager().GetStageParam();
        
        
        //データからマップを構成する情報を生成する。
        if (mapDataList["pointInfo"] as IList != null)
        {
            // All of the grid building runs only when "pointInfo" is a list; otherwise width and
            // height keep their values. The lookup itself needs the key to exist, or the
            // dictionary indexer throws. Each value is converted through its string form, so any
            // boxed number whose text is an integer parses.
            m_height = int.Parse(mapDataList["height"].ToString());
            m_width = int.Parse(mapDataList["width"].ToString());

            //生成するマスの情報。
            List<DungeonMapDefine.PANEL_CALC_INFO> mapCalcList = new List<DungeonMapDefine.PANEL_CALC_INFO>();
            //jsonのデータから判明したnをforeachで流し込む
            foreach (Dictionary<string, object> dictionary_n in mapDataList["pointInfo"] as IList)
            {
                // Every pointInfo entry yields a panel record. The same cell may also register an
                // enemy, a boss, a player, an object and a wall at the same time.
                DungeonMapDefine.PANEL_CALC_INFO info = new DungeonMapDefine.PANEL_CALC_INFO();

                int x = int.Parse(dictionary_n["x"].ToString());
                int y = int.Parse(dictionary_n["y"].ToString());
                int panelId = int.Parse(dictionary_n["panelId"].ToString());

                info.x = x;
                info.y = y;
                info.panelId = panelId;

                //敵が登録されたとき
                if (dictionary_n.ContainsKey("enemyId"))
                {
                    DungeonMapDefine.GENERATE_ENEMY_INFO enemyInfo = new DungeonMapDefine.GENERATE_ENEMY_INFO();
                    int enemyId = int.Parse(dictionary_n["enemyId"].ToString());
                    // When enemyId is present, enemyDirType must also be present, and its integer
                    // is cast to the direction enum.
                    CharacterDefine.CHR_DIRECTION_TYPE dirType = (CharacterDefine.CHR_DIRECTION_TYPE)int.Parse(dictionary_n["enemyDirType"].ToString());

                    enemyInfo.enemyId = enemyId;
                    enemyInfo.dirType = dirType;
                    enemyInfo.x = x;
                    enemyInfo.y = y;

                    generateEnemyInfo.Add(enemyInfo);

                }

                //ボスが登録されたとき
                if (dictionary_n.ContainsKey("bossId"))
                {
                    // Bosses go into the same list as enemies. Whether GenerateEnemy builds a boss
                    // is decided by the enemy parameters, not by which key was used here.
                    DungeonMapDefine.GENERATE_ENEMY_INFO bossInfo = new DungeonMapDefine.GENERATE_ENEMY_INFO();
                    int bossId = int.Parse(dictionary_n["bossId"].ToString());
                    CharacterDefine.CHR_DIRECTION_TYPE dirType = (CharacterDefine.CHR_DIRECTION_TYPE)int.Parse(dictionary_n["bossDirType"].ToString());

                    bossInfo.enemyId = bossId;
                    bossInfo.dirType = dirType;
                    bossInfo.x = x;
                    bossInfo.y = y;

                    generateEnemyInfo.Add(bossInfo);

                }

                //プレイヤーが登録されたとき
                if (dictionary_n.ContainsKey("player_order"))
                {
                    DungeonMapDefine.GENERATE_PLAYER_INFO chrInfo = new DungeonMapDefine.GENERATE_PLAYER_INFO();
                    // playerType and heroType are later turned into array indices by subtracting
                    // one. The resulting indices must fall in 0..3 and 0..2, or writing
                    // m_heroStartInfo throws IndexOutOfRangeException.
                    PLAYER_TYPE playerType = (PLAYER_TYPE)int.Parse(dictionary_n["player_order"].ToString());
                    HERO_TYPE heroType = (HERO_TYPE)int.Parse(dictionary_n["hero_order"].ToString());
                    CharacterDefine.CHR_DIRECTION_TYPE dirType = (CharacterDefine.CHR_DIRECTION_TYPE)int.Parse(dictionary_n["playerDirType"].ToString());

                    chrInfo.playerType = playerType;
                    chrInfo.heroType = heroType;
                    chrInfo.dirType = dirType;
                    chrInfo.x = x;
                    chrInfo.y = y;

                    generatePlayerInfo.Add(chrInfo);

                }

                //オブジェクトが登録されたとき
                if (dictionary_n.ContainsKey("objectId"))
                {
                    // The cage id 7000500 needs jail_hero_id, and the key id 7000400 keeps only
                    // its position. Every other object needs objectDirType and is queued for the
                    // generic object pass.
                    int objId = int.Parse(dictionary_n["objectId"].ToString());

                    //ケージの生成は、特別処理が必要。
                    if(objId == 7000500)
                    {
                        
                        DungeonMapDefine.GENERATE_JAIL_INFO jailInfo = new DungeonMapDefine.GENERATE_JAIL_INFO();


                        jailInfo.x = x;
                        jailInfo.y = y;
                        jailInfo.jailHeroId = int.Parse(dictionary_n["jail_hero_id"].ToString());
                        
                        generateJailInfo.Add(jailInfo);
                    }
                    //魔術師のカギは、特別処理が必要。
                    else if ( objId == 7000400 )
                    {
                        // A later key replaces an earlier key's position, so at most one key is
                        // generated per map.
                        jailKeyPos = new int[2];

                        jailKeyPos[0] = x;
                        jailKeyPos[1] = y;
                    }
                    else
                    {
                        DungeonMapDefine.GENERATE_OBJECT_INFO objInfo = new DungeonMapDefine.GENERATE_OBJECT_INFO();

                        objInfo.objectId = int.Parse(dictionary_n["objectId"].ToString());
                        objInfo.dirType = (CharacterDefine.CHR_DIRECTION_TYPE)int.Parse(dictionary_n["objectDirType"].ToString());
                        objInfo.x = x;
                        objInfo.y = y;

                        generateObjectInfo.Add(objInfo);

                        //両開き扉に光の壁を設定して、生成。
                        if (objId == 7001100)
                        {
                            //上
                            {
                                // The light walls for 7001100 run from the object cell to each
                                // in-bounds neighbour. Width and height are already parsed, so
                                // edge cells get fewer walls: an object at (0,0) in a 5 x 5 map
                                // gets walls only to (0,1) and (1,0).
                                if ( y - 1 >= 0)
                                {
                                    DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWall = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();

                                    lightWall.x1 = x;
                                    lightWall.y1 = y;
                                    lightWall.x2 = x;
                                    lightWall.y2 = y - 1;
                                    // Invisible walls block in IsWallInfo even when light walls
                                    // are disabled for the mover, and the destroy methods never
                                    // remove them.
                                    lightWall.isVisible = false;

                                    m_lightWallList.Add(lightWall);
                                }
                            }
                            //したのマス
                            {
                                if( y + 1 < m_height )
                                {
                                    DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWall = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();

                                    lightWall.x1 = x;
                                    lightWall.y1 = y;
                                    lightWall.x2 = x;
                                    lightWall.y2 = y + 1;
                                    lightWall.isVisible = false;

                                    m_lightWallList.Add(lightWall);
                                }
                            }
                            //左のマス
                            {
                                if (x - 1 >= 0)
                                {
                                    DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWall = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();

                                    lightWall.x1 = x;
                                    lightWall.y1 = y;
                                    lightWall.x2 = x - 1;
                                    lightWall.y2 = y;
                                    lightWall.isVisible = false;

                                    m_lightWallList.Add(lightWall);
                                }
                            }
                            //右のマス
                            {
                                if (x + 1 < m_width)
                                {
                                    DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWall = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();

                                    lightWall.x1 = x;
                                    lightWall.y1 = y;
                                    lightWall.x2 = x + 1;
                                    lightWall.y2 = y;
                                    lightWall.isVisible = false;

                                    m_lightWallList.Add(lightWall);
                                }
                            }
                        }
                    }
                }

                //壁オブジェクトが登録されたとき
                if (dictionary_n.ContainsKey("wallId"))
                {
                    // wallId is later cast to WALL_TYPE. If a cell lists more than one wall, only
                    // the first one found is used.
                    DungeonMapDefine.GENERATE_WALL_INFO wallInfo = new DungeonMapDefine.GENERATE_WALL_INFO();

                    wallInfo.wallId = int.Parse(dictionary_n["wallId"].ToString());
                    wallInfo.x = x;
                    wallInfo.y = y;

                    generateWallInfo.Add(wallInfo);
                }

                // Out-of-range coordinates are still recorded here; they are filtered out when
                // panels are placed.
                mapCalcList.Add(info);
            }

            //光の壁情報を生成
            IList lightWallList = null;

            // Unlike pointInfo, this key is optional, and a missing key or a non-list value simply
            // adds no visible walls.
            if (mapDataList.ContainsKey("lightWallInfo"))
            {
                lightWallList = mapDataList["lightWallInfo"] as IList;
            }
            
            if (lightWallList != null)
            {
                foreach (Dictionary<string, object> lightWall_n in lightWallList)
                {
                    int x1 = int.Parse(lightWall_n["pos1_x"].ToString());
                    int y1 = int.Parse(lightWall_n["pos1_y"].ToString());
                    int x2 = int.Parse(lightWall_n["pos2_x"].ToString());
                    int y2 = int.Parse(lightWall_n["pos2_y"].ToString());

                    DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWallInfo = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();

                    lightWallInfo.x1 = x1;
                    lightWallInfo.y1 = y1;
                    lightWallInfo.x2 = x2;
                    lightWallInfo.y2 = y2;
                    // Walls from the data are visible, so they can be destroyed and are ignored by
                    // movers that disable light walls.
                    lightWallInfo.isVisible = true;
                    
                    m_lightWallList.Add(lightWallInfo);

                }
            }

            //マップ生成
            for (int x = 0; x < m_width; ++x)
            {
                for (int y = 0; y < m_height; ++y)
                {
                    // Each in-map cell gets one point with PanelParts. A cell with a wall record
                    // gets WallParts and no MapPanel; any other cell gets a MapPanel. Later code
                    // relies on this: a cell without a wall always has a panel.
                    DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
                    pointInfo.x = x;
                    pointInfo.y = y;
                    pointInfo.mapParts = new PanelParts();
                    pointInfo.mapParts.Initialize(pointInfo);

                    //x,yが一致する壁オブジェクトを探す
                    if (generateWallInfo.Exists(element => element.x == x && element.y == y))
                    {
                        DungeonMapDefine.GENERATE_WALL_INFO wallInfo = generateWallInfo.Find(element => element.x == x && element.y == y);

                        pointInfo.wallParts = new WallParts();
                        pointInfo.wallParts.Initialize(pointInfo, (DungeonMapDefine.WALL_TYPE)wallInfo.wallId);

                        // The listed wall types take the stage frame texture, and any other value
                        // keeps the texture set by Initialize.
                        switch( (DungeonMapDefine.WALL_TYPE)wallInfo.wallId)
                        {
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_LEFT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_RIGHT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_RIGHT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_LEFT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_LEFT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_RIGHT:
                            case DungeonMapDefine.WALL_TYPE.WALL_TYPE_ALL:
                                pointInfo.wallParts.ChangeTexture( stageParam.frame_texture_id );
                                break;
                        }
                    }
                    else
                    {
                        //生成した命令を取得する
                        pointInfo.mapPanel = new MapPanel();
                        pointInfo.mapPanel.Initialize(x, y);
                    }

                    m_pointInfoList.Add(pointInfo);
                }
            }

            //光の壁、魔術陣の生成
            for (int i = 0; i < m_lightWallList.Count; i++)
            {
                // Parts are created only after every entry exists, including the invisible door
                // walls, so every light wall gets parts. The modified entry is stored back into
                // slot i so the list entry carries the parts.
                DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO workInfo = m_lightWallList[i];

                workInfo.lightWallMapParts = new LightWallMapParts();
                workInfo.lightWallMapParts.Initialize(m_lightWallList[i]);

                m_lightWallList[i] = workInfo;
            }

            //パネルを配置
            foreach (var p in mapCalcList)
            {
                // Panel records outside the map are skipped. A wall cell has no panel, so a panel
                // id given for it is ignored.
                if (p.x >= m_width || p.y >= m_height || p.x < 0 || p.y < 0)
                {
                    continue;
                }

                foreach (var pointInfo in m_pointInfoList)
                {
                    if (p.y != pointInfo.y || p.x != pointInfo.x)
                    {
                        continue;
                    }

                    MapPanel mapPanel = pointInfo.mapPanel;

                    if (mapPanel != null)
                    {
                        mapPanel.GeneratePanel(p.panelId);
                    }
                }
            }

            //敵を生成
            foreach (var enemyInfo in generateEnemyInfo)
            {
                // Enemies are generated after the panels, so GenerateEnemy reads the final panel
                // type for its height.
                GenerateEnemy(enemyInfo);
            }
            //牢獄
            foreach (var jailInfo in generateJailInfo)
            {
                int[] mapPos = new int[2];
                mapPos[0] = jailInfo.x;
                mapPos[1] = jailInfo.y;

                DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();
                initParam.mapPosition = mapPos;
                initParam.quat = ChrUtility.ConvertToQuaternion(CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK);

                // The format pads positive ids to seven digits, so this gives "obj7000500". Model,
                // texture and animator share that name, while generic objects below use a
                // "tex_obj" texture name.
                initParam.modelFileName = "obj" + 7000500.ToString("0000000;[00000000]");
                initParam.textureFileName = "obj" + 7000500.ToString("0000000;[00000000]");
                initParam.animatorFileName = "obj" + 7000500.ToString("0000000;[00000000]");

                initParam.isGenerateInit = true;

                // The cage is given the hero id read from jail_hero_id and always faces back.
                objMgr.GenerateJailCage(initParam, jailInfo.jailHeroId);

            }
            //魔術陣
            if( jailKeyPos != null )
            {
                DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();
                initParam.mapPosition = jailKeyPos;
                initParam.quat = ChrUtility.ConvertToQuaternion(CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK);

                initParam.modelFileName = "obj" + 7000400.ToString("0000000;[00000000]");
                initParam.textureFileName = "obj" + 7000400.ToString("0000000;[00000000]");
                initParam.animatorFileName = "obj" + 7000400.ToString("0000000;[00000000]");

                initParam.isGenerateInit = true;

                // The key uses the position stored during parsing and, like the cage, faces back.
                objMgr.GenerateJailKey(initParam);
            }

            foreach (var objInfo in generateObjectInfo)
            {
                int[] mapPos = new int[2];
                mapPos[0] = objInfo.x;
                mapPos[1] = objInfo.y;

                DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();

                initParam.objectId      = objInfo.objectId;
                initParam.mapPosition   = mapPos;
                initParam.quat          = ChrUtility.ConvertToQuaternion(objInfo.dirType);

                initParam.modelFileName     = "obj" + objInfo.objectId.ToString("0000000;[00000000]");
                initParam.textureFileName   = "tex_obj" +objInfo.objectId.ToString("0000000;[00000000]");
                initParam.animatorFileName  = "obj" + objInfo.objectId.ToString("0000000;[00000000]");

                initParam.isGenerateInit = true;

                // Ids 7000300 and 7000200 are listed but generate nothing here, and any id not
                // listed also generates nothing. The listed small ids become throw objects,
                // 7001100 a pillar, and 7001000 a treasure box.
                switch( objInfo.objectId )
                {
                    case 7000300:
                    case 7000200:
                    break;
                    case 100:
                    case 200:
                    case 300:
                    case 1200:
                    case 1300:
                    case 1400:
                    case 1500:
                    case 1600:
                    case 2700:
                    {
                        objMgr.GenerateThrrowObjectCtrl(initParam);
                    }
                    break;
                    //光の壁オブジェクト
                    case 7001100:
                    {
                        objMgr.GeneratePillarObjectCtrl(initParam);
                    }
                    break;

                    case 7001000:
                    {
                        ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
                        // This reads the floor parameters without a null check, so a map with a
                        // 7001000 object needs them set through Initialize.
                        List<TreasureRateParam> paramList = paramMgr.GetTreasureRateParamByGroupId( m_mapInfo.dungeonStageFloorParam.treasure_rate_group_id );

                        // Builds cumulative ranges and then picks one. Rates 10, 30 and 60 give
                        // [0,10], [10,40] and [40,100] with maxRate 100. Find returns the first
                        // range containing the roll, so a roll of 10 picks the first entry. If the
                        // group has no entries, Find yields the default value and its param is
                        // null.
                        int maxRate = 0;
                        List<TREASURE_RATE_INFO> list = new List<TREASURE_RATE_INFO>();

                        foreach (var param in paramList)
                        {
                            TREASURE_RATE_INFO info = new TREASURE_RATE_INFO();

                            info.param  = param;
                            info.min    = maxRate;
                            info.max    = maxRate + param.rate;

                            list.Add( info );

                            maxRate += param.rate;
                        }

                        int random = FSRandom.Range(0, maxRate);

                        TREASURE_RATE_INFO useInfo = list.Find(
                            (TREASURE_RATE_INFO a) => {
                                if (a.min <= random && (a.max) >= random) {
                                    return true;
                                }
                                return false;
                            }
                            );

                        objMgr.GenerateTreasureBox(mapPos, useInfo.param);
                    }
                    break;
                }
            }



            //プレイヤーの情報を保存する。
            _SettingHeroStartPos();

            // Defaults are filled first. Each player record from the data then overwrites its own
            // slot, and slots the data does not name keep the corner defaults.
            foreach (var chrInfo in generatePlayerInfo)
            {
                int playerType = (int)chrInfo.playerType - 1;
                int heroType = (int)chrInfo.heroType - 1;

                DungeonMapDefine.HERO_START_INFO startInfo = new DungeonMapDefine.HERO_START_INFO();

                startInfo.dirType = chrInfo.dirType;
                startInfo.playerType = chrInfo.playerType;
                startInfo.heroType = chrInfo.heroType;
                startInfo.x = chrInfo.x;
                startInfo.y = chrInfo.y;

                m_heroStartInfo[playerType, heroType] = startInfo;
            }
        }

        //プレイヤー艦の行動時間を設定
        if (m_mapInfo.dungeonStageFloorParam != null)
        {
            // The time limit and the steps below run even when pointInfo was missing.
            stateMgr.SetPlayerActionTime( m_mapInfo.dungeonStageFloorParam.limit_time );
        }

        // The frame is added after the grid, so frame entries always follow grid entries in
        // m_pointInfoList.
        _CreateFrameParts();

        //背景をつくる
        if (m_mapInfo.dungeonStageFloorParam != null)
        {
            CreateBackGround(m_mapInfo.dungeonStageFloorParam.background_id);
        }

        //生成されたキャラクターの高さを調整
        List<CharacterCtrl> chrList = chrMgr.GetChrList();

        // Every non-boss character held by the character manager is set to its cell's height,
        // whether or not it was created here. Bosses keep the height 0 that GenerateEnemy gave
        // them.
        foreach( var chrCtrl in chrList )
        {
            if ( chrCtrl.IsBoss() )
            {
                continue;
            }

            float posHeight = GetMapPostionHeight(
                                            chrCtrl.GetMapPosition()[0],
                                            chrCtrl.GetMapPosition()[1]
                                            );

            Vector3 chrPos = chrCtrl.GetPosition();

            chrPos.y = posHeight;

            chrCtrl.SetPosition(chrPos);
        }

        List<DungeonMapObjectCtrl> objList = objMgr.GetObjectList();

        foreach (var objCtrl in objList)
        {
            // Each object's map position must be a cell with a panel, because the height lookup
            // uses that panel.
            float posHeight = GetMapPostionHeight(
                                            objCtrl.GetMapPosition()[0],
                                            objCtrl.GetMapPosition()[1]
                                            );

            Vector3 pos = objCtrl.GetPosition();

            pos.y = posHeight;

            objCtrl.SetPosition(pos);
        }
    }

    //ヒーローのスタート地点の座標を返す
    public Vector2 GetHeroStartPos(PLAYER_TYPE playerType,HERO_TYPE heroType)
    {
        // Scans all 12 slots and returns the first slot whose types match. If none match, it
        // returns (0,0), which is also a real cell.
        for(int i=0; i < 4;++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                DungeonMapDefine.HERO_START_INFO info = m_heroStartInfo[i,j];

                if( info.playerType == playerType
                    && info.heroType == heroType )
                {
                    return new Vector2(info.x, info.y);
                }
            }
        }


        return Vector2.zero;
    }

    //ヒーローのスタート地点の向きを返す
    public CharacterDefine.CHR_DIRECTION_TYPE GetHeroStartDirType(PLAYER_TYPE playerType, HERO_TYPE heroType)
    {
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                DungeonMapDefine.HERO_START_INFO info = m_heroStartInfo[i, j];

                if (info.playerType == playerType
                    && info.heroType == heroType)
                {
                    return info.dirType;
                }
            }
        }


        // If no slot matches, the direction falls back to FRONT.
        return CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT;
    }

    //マップ内なら真を、マップ外なら偽を返す。
    public bool IsInMap(int x, int y)
    {
        // Valid cells are 0..width-1 and 0..height-1: in a map of width 8, x = 8 is outside.
        if (x < 0
            || x > m_width - 1
            || y < 0
            || y > m_height - 1
           )
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// A boss covers (x,y) to (x+1,y+1), and all four cells must pass. A boss moving to (3,3)
    /// checks (3,3), (4,3), (3,4) and (4,4). The owner is passed down so the boss's own cells do
    /// not block it.
    /// </summary>
    public bool IsAbleToMove(int x, int y, CharacterCtrl owner = null, bool isChrCheck = true, bool ignoreArrow = true) {
        if (owner != null && owner.IsBoss()) {
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 2; j++) {
                    bool isAble = _IsAbleToMove(x + i, y + j, owner, isChrCheck, ignoreArrow);
                    if (!isAble) { return false; }
                }
            }
            return true;
        }
        else {
            return _IsAbleToMove(x, y, owner, isChrCheck, ignoreArrow);
        }
    }

    //ワープ可能か調べる
    public bool IsAbleToWarp(int x, int y, CharacterCtrl owner = null, bool isChrCheck = true, bool ignoreArrow = true) {
        // For a boss, the four cells must also be free of wall tiles and light walls on the edges
        // of the 2 x 2 square.
        if (owner != null && owner.IsBoss()) {
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 2; j++) {
                    bool isAble = _IsAbleToMove(x + i, y + j, owner, isChrCheck, ignoreArrow);
                    if (!isAble) { return false; }
                }
            }

            //壁があるならNG
            if (IsWallInfo(x, x + 1, y, y, false)) { return false; }
            // Each IsWallInfo call tests one edge of the square. Passing false means any light
            // wall blocks, whether visible or not.
            if (IsWallInfo(x, x + 1, y + 1, y + 1, false)) { return false; }
            if (IsWallInfo(x, x, y, y + 1, false)) { return false; }
            if (IsWallInfo(x + 1, x + 1, y, y + 1, false)) { return false; }
            return true;
        }
        else {
            return _IsAbleToMove(x, y, owner, isChrCheck, ignoreArrow);
        }
    }

    //指定した座標に移動可能か。
    public bool _IsAbleToMove(int x, int y, CharacterCtrl owner, bool isChrCheck = true , bool ignoreArrow = true ) {
        // Checks in this order: bounds, wall tile, arrow floor, living characters, objects. The
        // first failing check returns false.
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<CharacterCtrl> chrList = chrMgr.GetChrList() ;
        List<DungeonMapObjectCtrl> objList = objMgr.GetObjectList();

        if (x < 0
           || x > m_width - 1
           || y < 0
           || y > m_height - 1
          )
        {
            return false;
        }


        // Inside the bounds, every grid cell has a point, so this Find succeeds once the map has
        // been generated.
        DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = m_pointInfoList.Find(
            (DungeonMapDefine.DUNGEON_MAP_POINT_INFO a) => {
                if(a.x == x && a.y == y )
                {
                    return true;
                }
                return false;
            }
        );

        // A wall cell is rejected here, which is also why the panel used below is never null.
        if (
             pointInfo.wallParts != null
           )
        {
            //壁がある。
            return false;
        }

        // The action type is worked out from the owner and the target cell, and it is used only
        // when arrows are considered.
        CharacterDefine.CHR_ACTION_TYPE chrActionType = ChrUtility.ConvertToInputTypeFromPos(owner, x, y);

        //矢印床を無視するフラグがなかったら、矢印を考慮する
        if(! ignoreArrow )
        {
            // An arrow floor can be entered only by the matching walk: an ARROW_BACK cell accepts
            // only BACK_WALK. Other panel types pass this check.
            switch( pointInfo.mapPanel.GetPanelType() )
            {
                case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_BACK:
                {
                    if(chrActionType != CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK )
                    {
                        return false;
                    }
                }
                break;
                case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_FRONT:
                {
                    if (chrActionType != CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK)
                    {
                        return false;
                    }
                }
                break;
                case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_LEFT:
                {
                    if (chrActionType != CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK)
                    {
                        return false;
                    }
                }
                break;
                case PanelDefine.PANEL_TYPE.PANEL_TYPE_MOVE_ARROW_RIGHT:
                {
                    if (chrActionType != CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK)
                    {
                        return false;
                    }
                }
                break;
            }
        }

        //キャラがいる場合は移動できない
        if (isChrCheck)
        {
            foreach (var chrCtrl in chrList)
            {
                // The owner and characters with HP 0 or less never block.
                if (owner == chrCtrl || chrCtrl.GetStatus().GetHpValue() <= 0)
                {
                    continue;
                }

                int[] chrPos = chrCtrl.GetMapPosition();

                // A living boss blocks all four cells from its map position to its map position +
                // (1,1).
                if (chrCtrl.IsBoss()) {
                    for (int i = 0; i < 2; i++) {
                        for (int j = 0; j < 2; j++) {
                            int[] bossPos = new int[2];
                            bossPos[0] = chrPos[0] + i;
                            bossPos[1] = chrPos[1] + j;

                            if (bossPos[0] == x && bossPos[1] == y) {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (chrPos[0] == x && chrPos[1] == y)
                    {
                        return false;
                    }
                }


            }
        }

        // The first object found on the cell decides whether the move is allowed, and later
        // objects on the same cell are not consulted.
        foreach (var objCtrl in objList)
        {
            int[] objPos = objCtrl.GetMapPosition();

            if (objPos[0] == x && objPos[1] == y)
            {
                return objCtrl.IsAbleToMove();
            }
        }

        return true;
    }

    //渡した座標を結んだ間に壁があるか取得
    public bool IsWallInfo(int x1, int x2, int y1, int y2 , bool isLightWallDissable)
    {
        // Off-map coordinates return an empty point with no wall tile, so frame walls and cells
        // outside the map never count here.
        DungeonMapDefine.DUNGEON_MAP_POINT_INFO info1 = GetMapPointInfo(x1, y1);
        DungeonMapDefine.DUNGEON_MAP_POINT_INFO info2 = GetMapPointInfo(x2, y2);

        //壁を取得
        if (info1.wallParts != null
           || info2.wallParts != null
          )
        {
            return true;
        }

        //光の壁が無効でないなら
        if (!isLightWallDissable)
        {
            //光の壁を取得
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info3 = GetLightWallInfo(x1, x2, y1, y2);

            // With light walls enabled, any entry on the edge blocks, whether visible or not.
            if (info3.x1 >= 0
                && info3.x1 >= 0
            ) {
                return true;
            }
        }
        else
        {
            DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info3 = GetLightWallInfo(x1, x2, y1, y2);

            // With light walls disabled, only invisible entries still block, such as the ones
            // around 7001100 doors.
            if (info3.x1 >= 0
                && info3.x1 >= 0
                && info3.isVisible == false
            ) {
                return true;
            }
        }

        return false;
    }

    //渡した座標に合致する光の壁情報を渡す
    public DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO GetLightWallInfo(
                    int x1,
                    int x2,
                    int y1,
                    int y2
                    )
    {
        // The not-found value has -1 in all four coordinates; callers test x1 >= 0 or compare with
        // -1.
        DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO retInfo = new DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO();
        retInfo.x1 = -1;
        retInfo.x2 = -1;
        retInfo.y2 = -1;
        retInfo.y1 = -1;

        foreach (var lightWallInfo in m_lightWallList)
        {
            // The query (3,2)-(3,3) matches a stored (3,2)-(3,3) here, or a stored (3,3)-(3,2) in
            // the reverse test below. The first matching entry in list order is returned.
            if ( lightWallInfo.x1 == x1
                && lightWallInfo.x2 == x2
                && lightWallInfo.y1 == y1
                && lightWallInfo.y2 == y2
                )
            {
                return lightWallInfo;
            }

            if (lightWallInfo.x1 == x2
                   && lightWallInfo.x2 == x1
                   && lightWallInfo.y1 == y2
                   && lightWallInfo.y2 == y1
                   )
            {
                return lightWallInfo;
            }
        }

        return retInfo;
    }

    //渡した情報から、移動できるか
    public bool IsAbleToWalk(
        int fromX,
        int fromY,
        int toX,
        int toY,
        CharacterCtrl ctrl = null,
        bool isChrCheck = true,
        bool ignoreArrow = true,
        bool isPosBulginCheck = false
        )
    {
        //渡したコントローラから、光の壁を無視できるかを求める
        bool isLightWallDissable = false;

        // Without a character, light walls are not disabled. A request lock of either
        // LIGHT_WALL_BREAK or LIGHT_WALL_DISSABLE lets the character pass visible light walls.
        if (ctrl != null)
        {
            var properties = ctrl.GetActionProperties();
            isLightWallDissable = properties.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_BREAK)
                || properties.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE) ;
        }

        return IsAbleToWalk(
                                fromX,
                                fromY,
                                toX,
                                toY,
                                false,
                                isLightWallDissable,
                                isChrCheck,
                                ctrl,
                                ignoreArrow,
                                isPosBulginCheck
                            );
    }
    /// <summary>
    /// When isLightWallOnly is true, the destination occupancy check is skipped and only the wall
    /// checks remain.
    /// </summary>
    public bool IsAbleToWalk(
                    int fromX, 
                    int fromY, 
                    int toX, 
                    int toY, 
                    bool isLightWallOnly, 
                    bool isLightWallDissable, 
                    bool isChrCheck = true       ,
                    CharacterCtrl owner = null,
                    bool ignoreArrow = true, 
                    bool isPosBulginCheck = false
                    )
    { 
        if( 
            !isLightWallOnly
            && ! IsAbleToMove(toX, toY, owner, isChrCheck , ignoreArrow ) )
        {
            return false;
        }
        
        // Stays false whenever bulging checks are off.
        bool isFromPosBulging = false;

        //隆起を有効にしている場合は
        if( isPosBulginCheck )
        {

            //移動元のマスが隆起しているか
            MapPanel panel = GetMapPanel(fromX, fromY);

            // A source cell off the map or on a wall has no panel and therefore counts as not
            // bulging.
            if (panel != null && panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING)
            {
                isFromPosBulging = true;
            }
        }

        //隆起が有効になっていて、隆起していないなら。
        //隆起が無効になっていて隆起している場合、もしくは、隆起が無効で隆起もしていない場合
        if ( 
                (isPosBulginCheck && !isFromPosBulging )
             ||  
                (
                        !isPosBulginCheck 
                     && (
                            owner == null 
                            || !owner.GetActionProperties().IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_BULGING)
                        ) 
                )
           )
        {
            // The wall test is skipped in two cases: bulging checks are on and the source cell
            // bulges, or bulging checks are off and the owner carries the BULGING flag. In every
            // other case walls can block.
            if (IsBlockWall(fromX, fromY, toX, toY, isLightWallDissable))
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// A straight step tests its single edge. A diagonal step tests all four edges of its 2 x 2
    /// square, so any one wall blocks it. For (1,1) to (2,2), those edges are (1,1)-(2,1),
    /// (1,1)-(1,2), (1,2)-(2,2) and (2,1)-(2,2). Through IsWallInfo, wall tiles on the corner cells
    /// (2,1) and (1,2) also block.
    /// </summary>
    public bool IsBlockWall(
                   int fromX,
                   int fromY,
                   int toX,
                   int toY,
                   bool isLightWallDissable
        ) {
        //斜めならば向こうに渡れないケースあり
        if (fromX != toX && fromY != toY) {
            {
                bool hit1 = IsWallInfo(fromX, toX, fromY, fromY, isLightWallDissable);
                bool hit2 = IsWallInfo(fromX, fromX, fromY, toY, isLightWallDissable);

                if (hit1 || hit2) { return true; }
            }

            {
                bool hit3 = IsWallInfo(fromX, toX, toY, toY, isLightWallDissable);
                bool hit4 = IsWallInfo(toX, toX, fromY, toY, isLightWallDissable);

                if (hit3 || hit4) { return true; }
            }

            {
                bool hit1 = IsWallInfo(fromX, fromX, fromY, toY, isLightWallDissable);
                bool hit2 = IsWallInfo(toX, toX, fromY, toY, isLightWallDissable);

                if (hit1 || hit2) { return true; }
            }

            {
                bool hit3 = IsWallInfo(fromX, toX, fromY, fromY, isLightWallDissable);
                bool hit4 = IsWallInfo(fromX, toX, toY, toY, isLightWallDissable);

                if (hit3 || hit4) { return true; }
            }
        }
        else {
            {
                // For a straight step, one call covers both cells' wall tiles and the light wall
                // between them.
                bool hit = IsWallInfo(fromX, toX, fromY, toY, isLightWallDissable);
                if (hit) { return true; }
            }
        }

        return false;
    }

    //渡した座標から、指定したマスへは、壁がないように到達できるかどうか
    //壁の存在によってブロックすることはない
    public bool IsAbleToPassNoBlockedLightWall(int startX,int startY,int goalX,int goalY)
    {
        // The step checks go through the active map from the manager, while the bulging check and
        // the second pass read this instance.
        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        //どれくらい進んだら、斜めに一マスずらすかの数値を計算
        int diffW = goalX - startX;
        int diffH = goalY - startY;
        int goX = startX;
        int goY= startY;
        int baseX = startX;
        int baseY = startY;
        float ths = -1.0f;
        //ワープする座標
        List<int[]> list = new List<int[]>();

        //移動が、横移動しかないならば。
        if(diffW == 0)
        {
            // A vertical line builds unit steps {x, fromY, x, toY}, starting with a zero-length
            // step. From (2,1) to (2,3): {2,1,2,1}, {2,1,2,2}, {2,2,2,3}.
            ths = float.NaN;

            if(diffH > 0 )
            {
                for (int i = 0; i <= diffH; ++i)
                {
                    goY = startY + i;


                    list.Add(new int[] { goX , baseY , baseX , goY }) ;
                    baseY = goY;
                }
            }
            else
            {
                for (int i = 0; i >= diffH; --i)
                {
                    goY = startY + i;

                    list.Add(new int[] { goX, baseY, baseX , goY });
                    baseY = goY;
                }

            }
        }
        else
        {

            //基底となる数値
            ths = (diffH * 1.0f) / (diffW * 1.0f);


            // Each column takes the rounded y on the line. From (0,0) to (3,1) the slope is 1/3,
            // the y values are 0, 0, 1, 1, and the steps are {0,0,0,0}, {0,0,1,0}, {1,0,2,1},
            // {2,1,3,1}.
            if ( diffW > 0 )
            {
                for (int i = 0; i <= diffW ; ++i)
                {
                    goX = startX + i;
                    goY = Mathf.RoundToInt(startY + (i * ths));

                    //一突き飛ばすーーひねる
                    if(Mathf.Abs(ths ) > 1.0f )
                    {
                        // When the slope is steeper than 1, each column climbs one row per step,
                        // stopping once it would pass the goal row. From (0,0) to (1,3) the slope
                        // is 3. Column 0 adds {0,0,0,0}, {0,0,0,1}, {0,1,0,2}, {0,2,0,3}. Column 1
                        // adds {0,3,1,3} and then stops at row 4.
                        for (int j = 0; j <= (Mathf.Abs(ths) ); ++j )
                        {
                            int useNumY = ths > 0.0f ? goY + j : goY - j;
                            int diff = useNumY - startY;

                            if( Mathf.Abs(diff) > Mathf.Abs(diffH) )
                            {
                                break;
                            }

                            list.Add(new int[] { baseX, baseY, goX , useNumY });
                            baseX = goX;
                            baseY = useNumY;
                        }
                    }
                    else
                    {
                        list.Add(new int[] { baseX, baseY, goX , goY });
                        baseX = goX;
                        baseY = goY;
                    }
                }
            }
            else
            {
                // Mirror of the rightward case for a negative x distance.
                for (int i = 0; i >= diffW; --i)
                {
                    goX = startX + i;
                    goY = Mathf.RoundToInt(startY + (i * ths));

                    //一突き飛ばすーーひねる
                    if (Mathf.Abs(ths) > 1.0f)
                    {
                        for (int j = 0; j <= (Mathf.Abs(ths)); ++j)
                        {
                            // The sign flips compared with the rightward loop because i runs
                            // negative here.
                            int useNumY = ths > 0.0f ? goY - j : goY + j;
                            int diff = useNumY - startY;

                            if (Mathf.Abs(diff) > Mathf.Abs(diffH))
                            {
                                break;
                            }

                            list.Add(new int[] { baseX, baseY, goX , useNumY });
                            baseX = goX;
                            baseY = useNumY;
                        }
                    }
                    else
                    {
                        list.Add( new int[] { baseX, baseY, goX , goY });
                        baseX = goX;
                        baseY = goY;
                    }
                }
            }
        }



        //辻褄の合わせ処理
        if( list.Count > 0  )
        {
            // If the last step does not end on the goal, an error is logged and the path fails.
            // The list is never empty, because the loops always add the i = 0 step.
            if (list[list.Count - 1][2] !=  goalX
            || list[list.Count - 1][3] != goalY)
            {
                DebugLog.LogError(
                                    "エラー：終点がずれてる 終点："
                                   + goalX + "/" + goalY
                                   + " " + list[list.Count - 1][2] + "/" + list[list.Count - 1][3]
                                   );
                return false;
            }
        }
        
        //隆起になってるとき
        {
            // A bulging start cell makes the whole check succeed before any step is examined.
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO info = GetMapPointInfo(startX,startY);
            if (info.mapPanel != null && info.mapPanel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING)
            {
                return true;
            }
        }

        foreach (var set in list)
        {
            // Both ends of every step must lie inside the map.
            if ( !IsInMap(set[0],set[1]) 
                || !IsInMap(set[2],set[3]))
            {
                return false;
            }

            //上下左右が絶対に込まれていない事を前提としている
            if( Mathf.Abs(set[0] - set[2]) >= 2
                || Mathf.Abs(set[1] - set[3]) >= 2 )
            {
                // Any step that moves two or more cells on one axis is logged and fails the check.
                DebugLog.LogError(
                                    "エラー：1マスずつ進んでるのに幅が２以上 "
                                   + startX + "/" + startY
                                   + " " + goalX + "/" + goalY
                                   + " {"
                                   + set[0] + "," + set[1] + "," + set[2] + "," + set[3]
                                   + "},"
                                   );
                return false;
            }
            

            // With isLightWallOnly true and light walls not disabled, characters are ignored,
            // while wall tiles and every light wall on each step block.
            if ( ! mapCtrl.IsAbleToWalk(                set[0],
                                        set[1],
                                        set[2],
                                        set[3],
                                        true,
                                        false
                                       ) )

            {
                return false;
            }
        }

        //壁がある場合は通常の移動はブロックされるため無視。
        foreach (var set in list)
        {
            // The second pass tests, for each step end, the light wall toward its neighbour one
            // cell back along the dominant axis from the start. For start (0,0) and end (3,1), dx
            // 3 is greater than dy 1, so the wall (3,1)-(2,1) is tested. Ends where |dx| equals
            // |dy|, including the start itself, are skipped.
            int goalDiffX = set[2] - startX;
            int goalDiffY = set[3] - startY;

            //どっち方向かを求める
            int[] wallUse = null;

            //左右に振っている場合
            if (Mathf.Abs( goalDiffX ) > Mathf.Abs( goalDiffY ) ) {
                if (goalDiffX > 0)
                {
                    wallUse = new int[] {-1 , 0 };
                }
                else
                {
                    wallUse = new int[] {1 , 0 };
                }
            }
            else if ( Mathf.Abs(goalDiffX) < Mathf.Abs(goalDiffY) ) {
                if(goalDiffY > 0)
                {
                    wallUse = new int[] { 0, -1 };
                }
                else
                {
                    wallUse = new int[] { 0, 1 };
                }
            }

            if( wallUse != null ) {
                DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO info = GetLightWallInfo(set[2], set[2] + wallUse[0], set[3], set[3] + wallUse[1]);

                // Any found entry fails the path, whether visible or not.
                if (info.x1 != -1
                    && info.x2 != -1
                    && info.y1 != -1
                    && info.y2 != -1
                ) {
                    return false;
                }
            }

        }



        return true;
    }

    //サプライズルーレットのグループIDを返す
    public int GetSurpriseGroupId()
    {

        // This needs the floor parameters to be set.
        return m_mapInfo.dungeonStageFloorParam.surprise_rate_group_id;
    }


    //X、Yが一致するマス情報を見つける。一つ見つけたら終える。
    public DungeonMapDefine.DUNGEON_MAP_POINT_INFO GetMapPointInfo(int x, int y)
    {       
        // Off-map coordinates get an empty point with null panel, parts and wall, so frame entries
        // are never returned.
        if (x < 0
            || x > m_width - 1
            || y < 0
            || y > m_height - 1
            )
        {
            return new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
        }

        foreach (var pointinfo in m_pointInfoList)
        {
            if (pointinfo.x == x && pointinfo.y == y)
            {
                return pointinfo;
            }
        }

        return new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
    }

    //マップ上のポイントが持つ情報をリストで渡す
    public List<DungeonMapDefine.DUNGEON_MAP_POINT_INFO> GetMapPointInfoList()
    {
        // Returns the live list, frame entries included.
        return m_pointInfoList;
    }

    //マップ上の光の壁が持つ情報をリストで渡す
    public List<DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO> GetLightWallInfoList()
    {
        // Returns the live list; removals by the destroy methods show up in it.
        return m_lightWallList;
    }

    //指定した座標のパネルを返す
    public MapPanel GetMapPanel(int x, int y)
    {
        // Returns null off the map and for wall cells.
        if (x < 0
                || x > m_width - 1
                || y < 0
                || y > m_height - 1
                )
        {
            return null;
        }

        foreach (var pointInfo in m_pointInfoList)
        {
            if (pointInfo.x == x && pointInfo.y == y)
            {
                return pointInfo.mapPanel;
            }
        }

        return null;
    }
    //パーツを返す
    public PanelParts GetMapParts(int x, int y)
    {
        // Returns null off the map. In-map cells always have parts after generation.
        if (x < 0
                || x > m_width - 1
                || y < 0
                || y > m_height - 1
                )
        {
            return null;
        }

        foreach (var pointInfo in m_pointInfoList)
        {
            if (pointInfo.x == x && pointInfo.y == y)
            {
                return pointInfo.mapParts;
            }
        }

        return null;
    }

    /// <summary>
    /// pos must hold two elements.
    /// </summary>
    public void RequestPointFlashing(int[] pos,DungeonMapDefine.POINT_TARGET_TYPE type , bool arrowVisible = false)
    {
        RequestPointFlashing(pos[0], pos[1], type,arrowVisible);
    }

    //指定したポイントが力を込めるエフェクトを表示するように要求する
    public void RequestPointFlashing(int x, int y,DungeonMapDefine.POINT_TARGET_TYPE type,bool arrowVisible = false)
    {
        //マップ外のデータであるなら何もしない
        if (x < 0
        || x > m_width - 1
        || y < 0
        || y > m_height - 1
        )
        {
            // Off-map requests are ignored before any manager is touched.
            return;
        }

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
        BattleStateManager stateMgr = GameManager.GetInstance().GetBattleStateManager();


        //指定された座標に存在する可能性のある、キャラクターを取得
        CharacterCtrl chrCtrl = chrMgr.GetCharacterByPosition(x, y);

        // When a character stands on the cell, one case flashes only this cell: the acting
        // character's player type differs and the type is neither ATTACK nor CHARGE. Otherwise
        // every cell in the character's collider list flashes, such as all four cells of a boss.
        if (chrCtrl != null)
        {
            CharacterCtrl refCtrl = stateMgr.GetCurrentCharacter();
            List<Vector2> list = new List<Vector2>();

            //えんぜんとしない行動ならば
            if (
                refCtrl != null
                && refCtrl.GetPlayerType() != chrCtrl.GetPlayerType()
                && type != DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK
                && type != DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE
            )
            {
                int[] pos = chrCtrl.GetMapPosition();
                list.Add(new Vector2((float)x, (float)y));
            }
            else
            {
                list.AddRange(chrCtrl.GetColliderPositionList());
            }

            foreach(var colPos in list)
            {
                // Each collider position must be a grid cell, because its parts are used without a
                // null check.
                DungeonMapDefine.DUNGEON_MAP_POINT_INFO info = m_pointInfoList.Find(
                    (DungeonMapDefine.DUNGEON_MAP_POINT_INFO element) => {
                        if (element.x == colPos.x && element.y == colPos.y)
                        {
                            return true;
                        }
                        return false;
                    }
                );

                info.mapParts.RequestPointFlashing(type);


                // The arrow yaw points from the acting character's map cell to this cell, with map
                // y taken as world z. From (1,1) to (2,1) the direction is +x, which gives a yaw
                // of 90 degrees. An acting character must exist whenever arrowVisible is true.
                if (arrowVisible )
                {
                    {
                        CharacterCtrl ctrl = stateMgr.GetCurrentCharacter();
                        Vector3 use = new Vector3(ctrl.GetMapPosition()[0], 0.0f, ctrl.GetMapPosition()[1]);
                        Vector3 set = new Vector3(x, 0.0f, y);

                        Quaternion quat = Quaternion.LookRotation(set - use);
                        info.mapParts.SetVisibleArrow(arrowVisible, quat.eulerAngles.y);
                    }
                }
            }
        }
        else
        {
            // An empty cell flashes only itself.
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO info = m_pointInfoList.Find(
                (DungeonMapDefine.DUNGEON_MAP_POINT_INFO element) => {
                    if (element.x == x && element.y == y)
                    {
                        return true;
                    }
                    return false;
                }
            );

            info.mapParts.RequestPointFlashing(type);

            if (arrowVisible)
            {
                {
                    CharacterCtrl ctrl = stateMgr.GetCurrentCharacter();
                    Vector3 use = new Vector3(ctrl.GetMapPosition()[0], 0.0f, ctrl.GetMapPosition()[1]);
                    Vector3 set = new Vector3(x, 0.0f, y);

                    Quaternion quat = Quaternion.LookRotation(set - use);
                    info.mapParts.SetVisibleArrow(arrowVisible, quat.eulerAngles.y);
                }
            }

        }
    }

    //引数と同じ状態フラグを持つポイントの力を込めるエフェクトを止めるように要求する
    public void StopPointFlashing(DungeonMapDefine.POINT_TARGET_TYPE pointTargetType)
    {
        // The loop returns at the first point without parts. Grid points all have parts and come
        // before the frame entries, so every grid cell is reached first.
        foreach (var pointInfo in m_pointInfoList)
        {
            if (pointInfo.mapParts == null)
            {
                return;
            }

            pointInfo.mapParts.StopPointFlashing(pointTargetType);
        }
    }

    //指定したポイントが力を込めるエフェクトを止めるように要求する
    public void StopPointFlashing(int x, int y)
    {
        //マップ外なら何もしない
        if (x < 0
                || x > m_width - 1
                || y < 0
                || y > m_height - 1
                )
        {
            return;
        }

        foreach (var pointInfo in m_pointInfoList)
        {

            if (pointInfo.x == x && pointInfo.y == y)
            {
                // In-map cells have parts, so no null check is made here.
                pointInfo.mapParts.StopPointFlashing();
            }
        }
    }

    //ポイントが力を込めるエフェクトを止めるように要求する
    //全マスのエフェクトを止める。
    public void StopPointFlashing()
    {
        // Everything is stopped first, then CHARGE flashing is put back on the cells the character
        // manager reports as unable to use skills, and on the meteor targets of the current
        // surprise node. Those markers therefore survive a general stop.
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        List<DamageDefines.DAMAGE_SEARCH_INFO> infoList = chrMgr.GetAllCantSkillPosList();

        foreach (var pointInfo in m_pointInfoList)
        {
            PanelParts parts = pointInfo.mapParts;

            if (parts == null)
            {
                continue;
            }

            parts.StopPointFlashing();

            // Each point's ring effect is stopped along with its flashing.
            MapPanelRingEffectCtrl ringCtrl = parts.GetComponent();

            ringCtrl.StopRing();
        }

        foreach( var work in infoList )
        {
            RequestPointFlashing( 
                            work.pos[0], 
                            work.pos[1],
                            DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE 
                            );
        }

        {
            // The roulette must already exist from Initialize.
            SurpriseNode node = GetSurpriseRouletteCtrl().GetSurpriseNode();
        
            if(node != null )
            {
                if(node is SurpriseNode_Meteo)
                {
                    SurpriseNode_Meteo meteo = node as SurpriseNode_Meteo;

                    foreach( var work in meteo.GetTargetList() )
                    {
                        RequestPointFlashing(
                                        work[0],
                                        work[1],
                                        DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE
                                        );
                    }
                }
            }
        }
    }

    //ポイントが力を込めるエフェクトを止めるように要求する
    //全マスのエフェクトを止める。
    public void StopAllPointFlashing()
    {

        // Same stop as StopPointFlashing(), but no markers are put back afterwards.
        foreach (var pointInfo in m_pointInfoList)
        {
            PanelParts parts = pointInfo.mapParts;

            if (parts == null)
            {
                continue;
            }

            parts.StopPointFlashing();

            MapPanelRingEffectCtrl ringCtrl = parts.GetComponent();

            ringCtrl.StopRing();
        }
    }

    //幅を返す
    public int GetWidth()
    {
        return m_width;
    }

    //高さを返す
    public int GetHeight()
    {
        return m_height;
    }


    //一番最初のスタート地点の、プレイヤー、仲間二人の座標と向きを設定する
    private void _SettingHeroStartPos()
    {

        // pI 0..3 maps to PLAYER_1..PLAYER_4 and hI 0..2 maps to PLAYER, BUDDY_1, BUDDY_2. This
        // has to agree with the enum-minus-one index used when the map data overwrites slots.
        for (int pI = 0; pI < 4; ++pI)
        {
            for (int hI = 0; hI < 3; ++hI)
            {
                PLAYER_TYPE playerType = PLAYER_TYPE.PLAYER_TYPE_NONE;
                HERO_TYPE heroType = HERO_TYPE.HERO_TYPE_NONE;

                switch (pI)
                {
                    case 0:
                        {
                            playerType = PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
                        }
                        break;
                    case 1:
                        {
                            playerType = PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
                        }
                        break;
                    case 2:
                        {
                            playerType = PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
                        }
                        break;
                    case 3:
                        {
                            playerType = PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
                        }
                        break;
                }

                switch (hI)
                {
                    case 0:
                        {
                            heroType = HERO_TYPE.HERO_TYPE_PLAYER;
                        }
                        break;
                    case 1:
                        {
                            heroType = HERO_TYPE.HERO_TYPE_BUDDY_1;
                        }
                        break;
                    case 2:
                        {
                            heroType = HERO_TYPE.HERO_TYPE_BUDDY_2;
                        }
                        break;
                }

                {
                    // Each slot is filled with a freshly computed default.
                    DungeonMapDefine.HERO_START_INFO ctrl = _CalcGetHeroStartInfo(playerType, heroType);
                    m_heroStartInfo[pI,hI] = ctrl;
                }
            }
        }
    }

    /// <summary>
    /// Places each player's party in a corner. Player 1 is near (0,0), player 2 near (0,height-1),
    /// player 3 near (width-1,height-1) and player 4 near (width-1,0). The leader sits one cell
    /// diagonally inward and the buddies sit next to it. For player 3 in an 8 x 6 map: leader
    /// (6,4), buddy 1 (6,5), buddy 2 (7,4).
    /// </summary>
    private DungeonMapDefine.HERO_START_INFO _CalcGetHeroStartInfo(PLAYER_TYPE playerType, HERO_TYPE heroType)
    {

        DungeonMapDefine.HERO_START_INFO info = new DungeonMapDefine.HERO_START_INFO();

        info.playerType = playerType;
        info.heroType = heroType;

        //計算用の座標
        int calcX = 0;
        int calcY = 0;

        switch( playerType )
        {
            case PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
            {
                switch (heroType)
                {
                    case HERO_TYPE.HERO_TYPE_PLAYER:
                    {
                        calcX = 1;
                        calcY = 1;
                    }
                    break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_1:
                    {
                        calcX = 1;
                        calcY = 0;
                    }
                    break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_2:
                    {
                        calcX = 0;
                        calcY = 1;
                    }
                    break;
                }

                // Each corner's direction type is set once for all three heroes of that player.
                info.dirType = CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_RIGHT;
            }
            break;
            case PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
            {
                switch (heroType)
                {
                    case HERO_TYPE.HERO_TYPE_PLAYER:
                        {
                            calcX = 1;
                            calcY = m_height - 2;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_1:
                        {
                            calcX = 1;
                            calcY = m_height - 1;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_2:
                        {
                            calcX = 0;
                            calcY = m_height - 2;
                        }
                        break;
                }

                info.dirType = CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_RIGHT;
            }
            break;
            case PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
            {
                switch (heroType)
                {
                    case HERO_TYPE.HERO_TYPE_PLAYER:
                        {
                            calcX = m_width - 2;
                            calcY = m_height - 2;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_1:
                        {
                            calcX = m_width - 2;
                            calcY = m_height - 1;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_2:
                        {
                            calcX = m_width - 1;
                            calcY = m_height - 2;
                        }
                        break;
                }
                info.dirType = CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_LEFT;
            }
            break;
            case PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
            {
                switch (heroType)
                {
                    case HERO_TYPE.HERO_TYPE_PLAYER:
                        {
                            calcX = m_width - 2;
                            calcY = 1;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_1:
                        {
                            calcX = m_width - 2;
                            calcY = 0;
                        }
                        break;
                    case HERO_TYPE.HERO_TYPE_BUDDY_2:
                        {
                            calcX = m_width - 1;
                            calcY = 1;
                        }
                        break;
                }
                info.dirType = CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_LEFT;
            }
            break;
        }

        // An unmatched type combination keeps (0,0).
        info.x = calcX;
        info.y = calcY;

        return info;
    }

    //壁を周りに配置する
    private void _CreateFrameParts()
    {
        // Normal battles use frame texture "101", and other battle types use the stage's frame
        // texture id.
        DungeonMapManager mgr = GameManager.GetInstance().GetDungeonMapManager();

        DungeonStageParam param = mgr.GetStageParam();

        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        string refID = (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL )
                        ? "101"
                        : param.frame_texture_id ;

        // Adds BACK walls at y = -1 and FRONT walls at y = height for each column, LEFT and RIGHT
        // walls at x = -1 and x = width for each row, and four corners. That makes 2w + 2h + 4
        // entries: 22 for a 5 x 4 map. These entries have walls only, no parts or panel.
        for (int x = 0; x < m_width; ++x)
        {
            {
                DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
                pointInfo.x = x;
                pointInfo.y = -1;

                pointInfo.wallParts = new WallParts();
                DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK;
                pointInfo.wallParts.Initialize(pointInfo, type);
                pointInfo.wallParts.ChangeTexture(refID);
                m_pointInfoList.Add(pointInfo);
            }                        

            {
                DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
                pointInfo.x = x;
                pointInfo.y = m_height;

                pointInfo.wallParts = new WallParts();
                DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT;
                pointInfo.wallParts.Initialize(pointInfo, type);
                pointInfo.wallParts.ChangeTexture(refID);
                m_pointInfoList.Add(pointInfo);
            }
        }

        for (int y = 0; y < m_height; ++y)
        {
            {
                DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
                pointInfo.x = -1;
                pointInfo.y = y;

                pointInfo.wallParts = new WallParts();
                DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_LEFT;
                pointInfo.wallParts.Initialize(pointInfo, type);
                pointInfo.wallParts.ChangeTexture(refID);
                m_pointInfoList.Add(pointInfo);
            }

            {
                DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
                pointInfo.x = m_width;
                pointInfo.y = y;

                pointInfo.wallParts = new WallParts();
                DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_RIGHT;
                pointInfo.wallParts.Initialize(pointInfo, type);
                pointInfo.wallParts.ChangeTexture(refID);
                m_pointInfoList.Add(pointInfo);
            }
        }

        {
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
            pointInfo.x = -1;
            pointInfo.y = -1;

            pointInfo.wallParts = new WallParts();
            DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_LEFT;
            pointInfo.wallParts.Initialize(pointInfo, type);
            pointInfo.wallParts.ChangeTexture(refID);
            m_pointInfoList.Add(pointInfo);
        }

        {
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
            pointInfo.x = -1;
            pointInfo.y = m_height;

            pointInfo.wallParts = new WallParts();
            DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_LEFT;
            pointInfo.wallParts.Initialize(pointInfo, type);
            pointInfo.wallParts.ChangeTexture(refID);
            m_pointInfoList.Add(pointInfo);
        }

        {
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
            pointInfo.x = m_width;
            pointInfo.y = m_height;

            pointInfo.wallParts = new WallParts();
            DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_RIGHT;
            pointInfo.wallParts.Initialize(pointInfo, type);
            pointInfo.wallParts.ChangeTexture(refID);
            m_pointInfoList.Add(pointInfo);
        }

        {
            DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo = new DungeonMapDefine.DUNGEON_MAP_POINT_INFO();
            pointInfo.x = m_width;
            pointInfo.y = -1;

            pointInfo.wallParts = new WallParts();
            DungeonMapDefine.WALL_TYPE type = DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_RIGHT;
            pointInfo.wallParts.Initialize(pointInfo, type);
            pointInfo.wallParts.ChangeTexture(refID);
            m_pointInfoList.Add(pointInfo);
        }
    }

    //背景を生成する
    public void CreateBackGround(int id)
    {
        // Does nothing when the scene has no active object named "BackGround", or when its deep
        // "Texture" child or the UITexture on that child is missing.
        GameObject bg = UnityEngine.GameObject.Find("BackGround");

        if( bg != null )
        {
            GameObject tex = bg.FindDeep("Texture");
            if( tex != null )
            {
                UITexture uVisibility = (UITexture)tex.GetComponent( typeof( UITexture ) );
                if( uVisibility != null )
                {
                    uVisibility.mainTexture = MahotobiUtility.GetDungeonBgTexture( id );
                }
            }
        }
    }

    //ステージのパラメータを返す
    public DungeonStageParam GetStageParam()
    {
        // Comes from the map info passed to Initialize.
        return m_mapInfo.stageParam;
    }

    //フロアのパラメータを返す
    public DungeonStageFloorParam GetStageFloorParam()
    {
        return m_mapInfo.dungeonStageFloorParam;
    }

    //発覚済みのキャラ情報の削除
    public void ClearSteppedChrHandles()
    {
        // Only cells with panels are cleared; wall cells and frame entries are skipped.
        foreach (var pointInfo in m_pointInfoList)
        {
            if (pointInfo.mapPanel != null)
            {
                pointInfo.mapPanel.ClearSteppedChrHandles();
            }
        }
    }

    //移動できる座標のリストを返す
    public List<int[]> GetIsAbleToMovePosList()
    {
        // Collects in-map cells in x-major order that pass IsAbleToMove with no owner, so every
        // living character blocks. A cell must also hold no object at all, which is stricter than
        // IsAbleToMove, since IsAbleToMove lets passable objects through.
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<int[]> list = new List<int[]>();

        for (int x = 0; x < m_width; x++)
        {
            for (int y = 0; y < m_height; y++)
            {
                if (IsAbleToMove(x, y) && objMgr.GetObjectByPosition(x, y) == null) {
                    int[] pos = new int[2];
                    pos[0] = x;
                    pos[1] = y;
                    list.Add(pos);
                }
            }
        }

        return list;
    }
    //移動できる座標のリストを返す
    public List<int[]> GetIsAbleToMoveCenterOfsetPosList(int ofs_w, int ofs_h) {
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<int[]> list = new List<int[]>();
        // Centres the window in the map: width 9 with ofs_w 3 gives x 3..5. If the window is
        // larger than the map, the offsets go negative, and the off-map cells are rejected by
        // IsAbleToMove.
        int offsetX = (m_width - ofs_w) / 2;
        int offsetY = (m_height - ofs_h) / 2;

        for (int x = offsetX; x < offsetX + ofs_w; x++) {
            for (int y = offsetY; y < offsetY + ofs_h; y++) {
                if (IsAbleToMove( x, y) && objMgr.GetObjectByPosition(x, y) == null) {
                    int[] pos = new int[2];
                    pos[0] = x;
                    pos[1] = y;
                    list.Add(pos);
                }
            }
        }
        return list;
    }
    //移動できる座標のリストを返す
    public List<int[]> GetIsAbleToMoveOfsetPosList(int[] pos,int ofs_w , int ofs_h) {
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        List<int[]> list = new List<int[]>();
        // Centres the window on pos, with even sizes reaching one cell further on the low side: x
        // 4 with ofs_w 3 gives 3..5, and with ofs_w 4 gives 2..5.
        int offsetX = pos[0] - ofs_w / 2;
        int offsetY = pos[1] - ofs_h / 2;

        for (int x = offsetX; x < offsetX + ofs_w; x++) {
            for (int y = offsetY; y < offsetY + ofs_h; y++) {
                if (IsAbleToMove(x, y) && objMgr.GetObjectByPosition(x, y) == null) {
                    int[] addPos = new int[2];
                    addPos[0] = x;
                    addPos[1] = y;
                    list.Add(addPos);
                }
            }
        }
        return list;
    }
    //マップの中心座標を返す
    public int[] GetCenterPosition(){
        // Integer division rounds down: width 8 gives 4, width 7 gives 3.
        int[] pos = new int[2] { m_width/ 2, m_height/ 2 };

        return pos;
    }

    //サプライズルーレットコントローラを返す
    public SurpriseRouletteCtrl GetSurpriseRouletteCtrl()
    {
        return m_surpriseRouletteCtrl;
    }


    //配置可能な場所か
    public bool IsAbleToSet(int[] mapPosition)
    {
        DungeonMapObjectManager objMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
        // Bounds come from the active map rather than this instance. The result is true only for
        // an in-map cell with no character and no object; wall tiles are not tested here.
        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();


        if (mapCtrl != null
            && mapPosition != null
            && mapCtrl.IsInMap(mapPosition[0], mapPosition[1]))
        {
            CharacterCtrl ctrl = chrMgr.GetCharacterByPosition(mapPosition[0],mapPosition[1] );

            if( ctrl == null )
            {
                DungeonMapObjectCtrl objCtrl = objMgr.GetObjectByPosition(mapPosition[0], mapPosition[1]);

                if (objCtrl == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //そのマスの高さを返す
    public float GetMapPostionHeight(int x , int y)
    {
        //隆起しているマスの場合
        PanelDefine.PANEL_TYPE panelType = GetMapPanel(x, y).GetPanelType();

        // GetMapPanel returns null off the map and for wall cells, so callers must pass a cell
        // that has a panel.
        return GetMapPostionHeight(panelType);
    }

    public float GetMapPostionHeight(PanelDefine.PANEL_TYPE panelType) {
        // Bulging cells are 0.35, depressions -0.5, poison and swamp -0.4, and every other panel
        // type 0.
        if (panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING) {
            return 0.35f;
        }
        else if (panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION) {
            return -0.5f;
        }
        else if (panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON
                || panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_SWAMP
                ) {
            return -0.4f;
        }
        return 0.0f;
    }

    //光の壁の生成情報
    private struct LIGHT_WALL_CREATE_INFO
    {
        public int x;
        public int y;
        //向き
        public CharacterDefine.CHR_DIRECTION_TYPE dirType;

        public LIGHT_WALL_CREATE_INFO(int x, int y, CharacterDefine.CHR_DIRECTION_TYPE dirType)
        {
            this.x = x;
            this.y = y;
            this.dirType = dirType;
        }
    };

    //宝箱用のレート情報
    private struct TREASURE_RATE_INFO
    {
        /// <summary>
        /// Holds the cumulative bounds built in the treasure branch. Both ends are inclusive in the
        /// lookup predicate.
        /// </summary>
        public TreasureRateParam param;
        public int min;
        public int max;
    };
}
