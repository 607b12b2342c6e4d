/*
 * Runs one character's use of a dungeon map object as a staged event: SETUP, INPUT, ACTION_BEGIN
 * and ACTION_WAIT, held in m_objectUseState. Begin calls _RequestEvent, which dispatches on the
 * current stage; each stage finishes by calling _NextState, which advances the stage and calls
 * _RequestEvent again, so control moves through the stages by recursion and coroutines rather than
 * through Update. The object's id chooses a use type (throw, ally, enemy, direction or none), and
 * the manipulator type chooses how the target is set: chosen automatically, received over the
 * network, or tapped by the user. The final action coroutine moves the object, applies its effect,
 * queues death handling and sets m_state to END. SetObjectHandle and the inherited m_chrHandle
 * must be set before Begin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventNode_ObjectUse : EventNode {

    /// <summary>
    /// Length in seconds of the arc flight in _UpdateTargetObjectAction; it also divides the travel
    /// vector to give a speed per second.
    /// </summary>
    private const float THROW_TIME = 0.75f;

    /// <summary>
    /// Peak height of that arc, reached halfway through the flight, where sin(0.5 * PI) = 1.
    /// </summary>
    private const float MAX_HEIGHT = 2.0f;

    //	投げるオブジェクト系
    private Vector3 m_vecDirection;

    /// <summary>
    /// Offset from m_prevVecPos built up during one tile step of a throw; it grows each frame until
    /// its length reaches m_vecDirection's and is then clamped to it.
    /// </summary>
    private Vector3 m_velocity;

    /// <summary>
    /// World position of the object at the start of the current throw step, reset by
    /// _SetupThrrowObject before each step.
    /// </summary>
    private Vector3 m_prevVecPos;

    /// <summary>
    /// Step per axis (-1, 0 or 1) from the object's tile toward the chosen tile, set by
    /// _SetupDirection; it stays null until then, so the throw step and light wall checks that
    /// index it must run after _SetupDirection.
    /// </summary>
    private int[] m_moveIntPos = null;

    //	アクション対象関連
    private int m_handle = 0;

    //	オブジェクト使用状態
    private InputDefines.OBJECT_USE_STATE m_objectUseState;

    //	オブジェクト使用種類
    private OBJECT_USE_TYPE m_objectUseType;
    /// <summary>
    /// Use types chosen from the object id in _SetupObjectInfo; NONE marks an unsupported id or an
    /// enemy item with no opposing characters, and it leads to _UpdateNoneObjectAction.
    /// </summary>
    private enum OBJECT_USE_TYPE {
        OBJECT_USE_TYPE_THRROW,
        OBJECT_USE_TYPE_ALLY,
        OBJECT_USE_TYPE_ENEMY,
        OBJECT_USE_TYPE_DIRECTION,
        OBJECT_USE_TYPE_NONE,
    };

    /// <summary>
    /// Does nothing; the object handle comes from SetObjectHandle and the character handle from the
    /// base class.
    /// </summary>
    public EventNode_ObjectUse() {

    }

    //	更新の直前に呼ぶ処理
    public override void Begin() {

        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        ChrManipurator manipurator = chrCtrl.GetOperator().GetManipurator();
        // Clears any earlier target position on the owner's manipulator before this event chooses
        // its own.
        manipurator.SetTargetPos(null);

        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        CameraCtrl camera = cameraManager.GetActiveCamera();
        // The camera is told that the action finished only when the battle is not AUTO, the
        // owner's player type matches the battle's player type, the autoplay flag is off and the
        // owner is a player hero; _UpdateObjectAction checks the same conditions before calling
        // OnBeginAction.
        if (camera is DungeonCamera) {
            GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
            ChrActionProperties chrActionProperties = chrCtrl.GetActionProperties();
            if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO &&
                battleData.GetPlayerType() == chrCtrl.GetPlayerType() &&
                !chrActionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY) &&
                chrCtrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
                DungeonCamera dungeonCam = camera as DungeonCamera;
                dungeonCam.OnFinishAction(chrCtrl);
            }
        }

        // The first stage runs before base.Begin; for SETUP this is synchronous and may already
        // have moved on to a later stage through _NextState by the time base.Begin runs.
        _RequestEvent();
        base.Begin();
    }

    //	更新処理
    public override void Update() {
        // Only defers to the base class; the stages move forward through coroutines started on
        // CoroutineManager, not through this method.
        base.Update();
    }

    public DungeonMapObjectCtrl GetObject() {
        DungeonMapObjectManager dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        // Looked up again from m_handle on every call, so the map object manager's current entry
        // for that handle is always used.
        DungeonMapObjectCtrl objCtrl = dungeonMapObjectManager.GetObjectByHandle(m_handle);
        return objCtrl;
    }

    public CharacterCtrl GetOwner() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        return chrCtrl;
    }

    /// <summary>
    /// Starts the work for the current stage. SETUP runs at once, INPUT and ACTION_WAIT start
    /// coroutines, and ACTION_BEGIN schedules _NextState through ExecuteCoroutineAction with zero
    /// delay instead of calling it directly. ACTION_WAIT is the last stage, because _NextState
    /// leaves it unchanged.
    /// </summary>
    private void _RequestEvent() {
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        switch (m_objectUseState) {
        case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_SETUP:
            _SetupObjectInfo();
            break;
        case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_INPUT:
            coroutineManager.StartCoroutine(_UpdateInputArea());
            break;
        case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN:
            coroutineManager.ExecuteCoroutineAction(() => { _NextState(); }, 0.0f);
            break;
        case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_WAIT:
            coroutineManager.StartCoroutine(_UpdateObjectAction());
            break;
        }
    }

    private void _SetupObjectInfo(){
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectCtrl objectCtrl = this.GetObject();
        CharacterCtrl charaCtrl = this.GetOwner();
        // Records whether the owner is driven by touch UI; this decides whether the INPUT stage is
        // used.
        bool isUIJudge = (charaCtrl.GetOperator().GetManipurator() is ChrUIManipurator);

        int objectID = objectCtrl.GetObjectId();
        bool isAbleDecideMode = true;
        // Maps the object id to a use type; _SetupObjectTarget keeps a parallel id switch that
        // must be changed with this one.
        switch (objectID) {
        case 100:
        case 200:
        case 300:
            m_objectUseType= OBJECT_USE_TYPE.OBJECT_USE_TYPE_THRROW;
            break;
        case 1300:
        case 1400:
        case 1500:
        case 1600:
            m_objectUseType= OBJECT_USE_TYPE.OBJECT_USE_TYPE_ALLY;
            break;
        case 1200:
            m_objectUseType= OBJECT_USE_TYPE.OBJECT_USE_TYPE_ENEMY;
            break;
        case 2700:
            m_objectUseType= OBJECT_USE_TYPE.OBJECT_USE_TYPE_DIRECTION;
            break;
        // For an unsupported id the stage jumps to ACTION_BEGIN, so the _NextState call below
        // moves to ACTION_WAIT and runs _UpdateNoneObjectAction, which applies the effect without
        // choosing a target.
        default:
            DebugLog.LogError("対応されていないオブジェクトタイプ");
            m_objectUseType = OBJECT_USE_TYPE.OBJECT_USE_TYPE_NONE;
            m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN;
            isAbleDecideMode = false;
            break;
        }
        if (m_objectUseType == OBJECT_USE_TYPE.OBJECT_USE_TYPE_ENEMY) {
            // An enemy item with no character of another origin side is downgraded to NONE.
            // isUIJudge is cleared so that a UI owner does not open the tap input; because
            // isAbleDecideMode is still true, the non-network branch below calls
            // _SetupObjectTarget, whose enemy search finds an empty list and sets nothing.
            if (characterManager.GetNotMatchOriginPlayerTypeList(GetOwner().GetOriginPlayerType()).Count <= 0) {
                m_objectUseType = OBJECT_USE_TYPE.OBJECT_USE_TYPE_NONE;
                m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN;
                isUIJudge = false;
            }
        }

        // Three routes: automatic owners choose a target here and advance, network owners wait for
        // a received choice, and UI owners go to the INPUT stage, since _NextState turns SETUP
        // into INPUT only for a ChrUIManipurator.
        if(isAbleDecideMode){
            if(isUIJudge == false){
                if((charaCtrl.GetOperator().GetManipurator() is NetworkManipurator) == false){
                    _SetupObjectTarget();
                    // For a non-UI manipulator, _NextState turns SETUP into ACTION_BEGIN.
                    _NextState();
                }else{
                    CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
                    // Started as a coroutine so that SETUP stays in place until the network choice
                    // arrives.
                    coroutineManager.StartCoroutine(this._SetupObjectTargetReceiveBySocket());
                }
            } else {
                _NextState();
            }
        }else{
            _NextState();
        }
    }

    /// <summary>
    /// Polls the battle data once a frame. When a choice for this owner's player and hero type is
    /// reported, it copies the position into the manipulator, clears that stored action and
    /// advances; until then it keeps looping.
    /// </summary>
    private IEnumerator _SetupObjectTargetReceiveBySocket(){
        CharacterCtrl chrCtrl = GetOwner();
        ChrManipurator manipurator = GetOwner().GetOperator().GetManipurator();
        do {
            GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
            if (battleData.IsDecideObjectUse(chrCtrl.GetPlayerType(), chrCtrl.GetHeroType())) {
                manipurator.SetObjectUsePos(battleData.GetObjectUsePos(chrCtrl.GetPlayerType(), chrCtrl.GetHeroType()));
                battleData.ClearAction(chrCtrl.GetPlayerType(), chrCtrl.GetHeroType());
                this._NextState();
                yield break;
            }
            yield return null;
        } while (true);
    }

    private void _SetupTarget_RandomAlly(){
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = this.GetOwner();
        ChrManipurator manipurator = this.GetOwner().GetOperator().GetManipurator();

        // The list holds every character whose origin side matches the owner's, so it may include
        // the owner.
        List<CharacterCtrl> targetList = characterManager.GetMatchOriginPlayerTypeList(charaCtrl.GetOriginPlayerType());
        if(targetList.Count > 0){
            // Picks a random ally, the user included, since the list matches the user's own origin
            // side.
            int randomIndex = FSRandom.Range(0, targetList.Count);
            CharacterCtrl targetCtrl = targetList[randomIndex];
            charaCtrl.GetOperator().GetManipurator().SetTargetCharacter(targetCtrl);

            // The chosen character's tile becomes the use position. With an empty list nothing is
            // set, and the action stage then sees whatever position the manipulator already held.
            manipurator.SetObjectUsePos(targetCtrl.GetMapPosition());
        }
    }

    private void _SetupTarget_NearEnemy(){
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = this.GetOwner();
        ChrManipurator manipurator = this.GetOwner().GetOperator().GetManipurator();

        // Holds characters whose origin side differs from the owner's.
        List<CharacterCtrl> targetList = characterManager.GetNotMatchOriginPlayerTypeList(charaCtrl.GetOriginPlayerType());
        if(targetList.Count > 0){
            // Find only confirms that some entry has a different origin side; the target itself is
            // a random entry of the list, chosen with no distance check.
            CharacterCtrl findCtrl = targetList.Find((a) => {
                return a.GetOriginPlayerType() != charaCtrl.GetOriginPlayerType();
            });
            if(findCtrl != null){
                int randomIndex = FSRandom.Range(0, targetList.Count);
                CharacterCtrl targetCtrl = targetList[randomIndex];
                charaCtrl.GetOperator().GetManipurator().SetTargetCharacter(targetCtrl);
                manipurator.SetObjectUsePos(targetCtrl.GetMapPosition());
            }
        }
    }

    private void _SetupTarget_Direction(){
        CharacterCtrl charaCtrl = this.GetOwner();
        ChrManipurator manipurator = this.GetOwner().GetOperator().GetManipurator();
        // Turns the owner's yaw into an offset in map coordinates. For example, an offset of [1,0]
        // with the owner at [4,7] gives a target of [5,7].
        int[] vecInt = ChrUtilities.ChrUtility.ConvertEulerToMapDir(charaCtrl.GetQuaternion().eulerAngles.y);

        int[] brushPos = charaCtrl.GetMapPosition();
        brushPos[0] += vecInt[0];
        brushPos[1] += vecInt[1];

        // The same array becomes both the object use position and the manipulator's target
        // position.
        manipurator.SetObjectUsePos(brushPos);
        charaCtrl.GetOperator().GetManipurator().SetTargetPos(brushPos);
    }

    private void _SetupObjectTarget() {
        DungeonMapObjectCtrl objectCtrl = this.GetObject();
        int objectID = objectCtrl.GetObjectId();
        switch (objectID) {
        case 100:
        case 200:
        case 300:
        // Throwable objects and the direction object share the facing-tile target; the two differ
        // only in how the action stage moves them.
        case 2700:
            _SetupTarget_Direction();
            break;
        case 1300:
        case 1400:
        case 1500:
        case 1600:
            _SetupTarget_RandomAlly();
            break;
        case 1200:
            _SetupTarget_NearEnemy();
            break;
        default:
            DebugLog.LogError("対応されていないオブジェクトタイプ");
            break;
        }
    }

    /// <summary>
    /// Places the object straight onto the chosen tile, with no flight, then applies the effect,
    /// waits one second and returns the camera to map-position lock.
    /// </summary>
    private IEnumerator _UpdateDirectionObjectAction() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        DungeonMapObjectCtrl objCtrl = GetObject();
        ChrManipurator manipurator = GetOwner().GetOperator().GetManipurator();
        int[] selectPos = manipurator.GetObjectUsePos();
        // A position of (-1,-1) means no target was chosen; the selection is cleared and nothing
        // is moved.
        if (_IsNullPos(selectPos)) {
            chrCtrl.GetOperator().GetManipurator().ClearSelect();
            yield break;
        }

        cameraManager.SetTarget(objCtrl.GetTargetCtrl());
        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MODEL_POSITION);

        // Map tile (x, y) becomes the world position (x, 0, y), one world unit per tile.
        Vector3 pos = new Vector3((float)selectPos[0], 0.0f, (float)selectPos[1]);
        objCtrl.SetPosition(pos);
        objCtrl.SetMapPosition(selectPos);
        objCtrl.ObjectEffect(GetOwner(), null, false);
        yield return new WaitForSeconds(1.0f);

        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MAP_POSITION);

        chrCtrl.GetOperator().GetManipurator().ClearSelect();
    }

    /// <summary>
    /// Flies the object in an arc from its current world position to the chosen tile, then places
    /// it there, applies the effect and restores the camera.
    /// </summary>
    private IEnumerator _UpdateTargetObjectAction() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        DungeonMapObjectCtrl objCtrl = GetObject();
        ChrManipurator manipurator = GetOwner().GetOperator().GetManipurator();
        int[] selectPos = manipurator.GetObjectUsePos();
        // With no chosen position the object does not move and no effect is applied.
        if (_IsNullPos(manipurator.GetObjectUsePos())) {
            yield break;
        }

        cameraManager.SetTarget(objCtrl.GetTargetCtrl());
        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MODEL_POSITION);
        Vector3 fromPos = objCtrl.GetPosition();
        Vector3 toPos = new Vector3((float)selectPos[0], 0.0f, (float)selectPos[1]);
        Vector3 vec = (toPos - fromPos);
        float time = 0.0f;
        Vector3 currentPos = fromPos;
        while (true) {
            // The horizontal step each frame is the full travel divided by THROW_TIME, scaled by
            // the frame time. For travel (3,0,0) and a 0.02 s frame this gives 4 units/s and a
            // 0.08 step, so the arc covers the distance in about 0.75 s.
            Vector3 velocity = vec / THROW_TIME * Time.deltaTime;
            currentPos += velocity;
            //放物線を描かせるため
            float rate = time / THROW_TIME;
            // y is overwritten each frame rather than added to, so only x and z build up; with
            // MAX_HEIGHT 2, rate 0.5 gives height 2 and rates 0 and 1 give 0.
            currentPos.y = Mathf.Sin(rate * Mathf.PI) * MAX_HEIGHT;
            time += Time.deltaTime;
            // The loop ends before SetPosition on the frame that passes THROW_TIME, so the last
            // frame's step is never shown and the position is set exactly afterward.
            if (time > THROW_TIME)break;
            objCtrl.SetPosition(currentPos);
            yield return null;
        }

        // Setting the exact tile removes any drift left by summing frame-time steps.
        Vector3 pos = new Vector3((float)selectPos[0], 0.0f, (float)selectPos[1]);
        objCtrl.SetPosition(pos);
        objCtrl.SetMapPosition(selectPos);
        objCtrl.ObjectEffect(GetOwner(), null, false);
        yield return new WaitForSeconds(1.0f);

        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MAP_POSITION);

        chrCtrl.GetOperator().GetManipurator().ClearSelect();
    }

    /// <summary>
    /// Slides the object one tile at a time along m_moveIntPos until a light wall, a wall part,
    /// another object or an impassable tile stops it, then applies the effect at the tile where it
    /// stops.
    /// </summary>
    private IEnumerator _UpdateThrrowObjectAction() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        DungeonMapObjectCtrl objCtrl = this.GetObject();

        //方向の決定ができないためスルーするしかない？
        if(this._SetupDirection() == false){
            chrCtrl.GetOperator().GetManipurator().ClearSelect();
            yield break;
        }

        cameraManager.SetTarget(objCtrl.GetTargetCtrl());
        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MODEL_POSITION);
        // Each pass is one tile step. First the light wall check: a light wall between the current
        // tile and the next is destroyed and the object stays on the current tile, and wall parts
        // on the next tile also stop it. Otherwise the object animates onto the next tile, and the
        // pass repeats only if that tile holds no other object and IsAbleToMove allows it.
        do {
            // _SetupThrrowObject always returns true, so this inner wait ends on its first check.
            while (_SetupThrrowObject() == false) {
                yield return 0;
            }
            if (_IsCheckThrrowObjectLightWall() == false) {
                break;
            }
            while (_UpdateThrrowObject() == false) {
                yield return 0;
            }
            if (_IsCheckThrrowObject() == false) {
                break;
            }
        } while (true);

        // Here the effect and camera reset come before the one-second wait, while the other action
        // routines wait before clearing the selection.
        objCtrl.ObjectEffect(GetOwner(), null, false);
        cameraManager.SetLockType(CameraDefine.CAMERA_LOCK_TYPE.LOCK_TYPE_MAP_POSITION);

        chrCtrl.GetOperator().GetManipurator().ClearSelect();
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Applies the object's effect at its present place with no movement or camera change, used for
    /// the NONE type.
    /// </summary>
    private IEnumerator _UpdateNoneObjectAction() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chrCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        DungeonMapObjectCtrl objCtrl = this.GetObject();
        objCtrl.ObjectEffect(GetOwner(), null, false);
        yield return new WaitForSeconds(1.0f);

        chrCtrl.GetOperator().GetManipurator().ClearSelect();
    }

    /// <summary>
    /// Runs the ACTION_WAIT stage. It chooses the action routine for the use type and advances it
    /// one step per frame until it finishes, then waits one second and handles deaths and the
    /// camera. Finally it marks the event as ended.
    /// </summary>
    private IEnumerator _UpdateObjectAction() {
        //	キャラ全点滅解除
        DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        // Stops the tile flashing that the INPUT stage requested every frame.
        dungeonMapCtrl.StopPointFlashing();

        IEnumerator coroutine = null;

        switch (m_objectUseType) {
        case OBJECT_USE_TYPE.OBJECT_USE_TYPE_THRROW:
            coroutine = _UpdateThrrowObjectAction();
            break;
        case OBJECT_USE_TYPE.OBJECT_USE_TYPE_ALLY:
        case OBJECT_USE_TYPE.OBJECT_USE_TYPE_ENEMY:
            coroutine = _UpdateTargetObjectAction();
            break;
        case OBJECT_USE_TYPE.OBJECT_USE_TYPE_DIRECTION:
            coroutine = _UpdateDirectionObjectAction();
            break;
        default:
            coroutine = _UpdateNoneObjectAction();
            break;
        }
        // A null here would throw, but the default case always assigns a routine, so coroutine is
        // never null at this point.
        while (coroutine.MoveNext()) {
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        //	キャラ全点滅解除
        dungeonMapCtrl.StopPointFlashing();

        BattleStateManager battleStateManager = BattleStateManager.GetInstance();
        List<CharacterCtrl> deadList = battleStateManager.GetTurnDeadList();
        // Deaths this turn become one MultiDead event only while the owner is alive; the turn's
        // dead list is cleared in both cases.
        if (GetOwner().IsDead() == false && deadList.Count > 0) {
            EventNode_MultiDead node = new EventNode_MultiDead();
            node.SetDeadCharaList(deadList);
            battleStateManager.AddEvent(node);
        }
        battleStateManager.ClearTurnDeadChara();

        //	次のキャラ操作カメラ操作開始
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        CameraCtrl camera = cameraManager.GetActiveCamera();
        if (camera is DungeonCamera) {
            CharacterCtrl chrCtrl = GetOwner();
            GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
            ChrActionProperties chrActionProperties = chrCtrl.GetActionProperties();
            if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO &&
                battleData.GetPlayerType() == chrCtrl.GetPlayerType() &&
                !chrActionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY) &&
                chrCtrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
                CharacterActionCtrl chrActionCtrl = chrCtrl.GetActionCtrl();
                ChrStateCtrl chrStateCtrl = chrActionCtrl.GetStateCtrl();
                // Cast with 'as', so a state controller that is not a HeroStateCtrl gives null on
                // the next line; the conditions above limit this to player heroes.
                HeroStateCtrl heroCtrl = chrStateCtrl as HeroStateCtrl;
                // The camera is handed over only when the owner has an action reserved after this
                // one.
                if (heroCtrl.GetReservedActionType() != CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE) {
                    DungeonCamera dungeonCamera = camera as DungeonCamera;
                    dungeonCamera.OnBeginAction(chrCtrl);
                }
            }
        }

        // Within this class, m_state is set only here, so the event ends only after an action
        // routine has run to completion.
        m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
    }

    /// <summary>
    /// Returns true only when the object's current tile holds no other map object and the map
    /// reports it as passable; a null object list counts as empty.
    /// </summary>
    private bool _IsCheckThrrowObject() {
        DungeonMapObjectManager dmom = GameManager.GetInstance().GetDungeonMapObjectManager();
        DungeonMapObjectCtrl objCtrl = this.GetObject();
        DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        int[] targetPos = objCtrl.GetMapPosition();
        List<DungeonMapObjectCtrl> objList = dmom.GetObjectListByPosition(targetPos[0], targetPos[1]);
        if (objList != null){
            foreach(DungeonMapObjectCtrl objCtrlList in objList){
                if(objCtrlList.GetHandle() != objCtrl.GetHandle()){
                    return false;
                }
            }
        }
        if(dungeonMapCtrl.IsAbleToMove(targetPos[0], targetPos[1], null, true, true) == false){
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks the passage from the object's tile to the next tile along m_moveIntPos. A blocking
    /// light wall is destroyed and the check fails, so the object stops before it. The check also
    /// fails when the next tile has wall parts.
    /// </summary>
    private bool _IsCheckThrrowObjectLightWall() {
        DungeonMapObjectCtrl objCtrl = this.GetObject();
        DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        int[] targetPos = objCtrl.GetMapPosition();
        if (dungeonMapCtrl.IsAbleToPassNoBlockedLightWall(targetPos[0], targetPos[1], targetPos[0]+m_moveIntPos[0], targetPos[1]+m_moveIntPos[1]) == false) {
            dungeonMapCtrl.DestroyLightWallWalk(targetPos[0], targetPos[1], targetPos[0] + m_moveIntPos[0], targetPos[1] + m_moveIntPos[1]);
            return false;
        }
        if (dungeonMapCtrl.GetMapPointInfo(targetPos[0] + m_moveIntPos[0], targetPos[1] + m_moveIntPos[1]).wallParts != null) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// From the object's tile to the chosen tile it stores the full world vector and the sign of
    /// each axis. For example, an object at (2,5) with target (4,5) gives m_vecDirection (2,0,0)
    /// and step (1,0); a target of (1,6) from (2,5) gives step (-1,1). With an adjacent target, as
    /// the tap input allows, the vector is exactly one tile step.
    /// </summary>
    private bool _SetupDirection() {
        ChrManipurator manipurator = GetOwner().GetOperator().GetManipurator();
        int[] objPos = manipurator.GetObjectUsePos();
        DungeonMapObjectCtrl objCtrl = GetObject();

        // The position is read twice; both reads feed the same (-1,-1) check.
        if(_IsNullPos(manipurator.GetObjectUsePos())){
            return false;
        }

        int[] curAddr = objCtrl.GetMapPosition();
        int[] selectPos = objPos;
        this.m_vecDirection = new Vector3((float)(selectPos[0] - curAddr[0]), 0.0f, (float)(selectPos[1] - curAddr[1]));
        int moveASetPoss = 0;
        int moveBSetPoss = 0;
        if (curAddr[0] > selectPos[0]) {
            moveASetPoss = -1;
        }
        else if (curAddr[0] < selectPos[0]) {
            moveASetPoss = 1;
        }
        if (curAddr[1] > selectPos[1]) {
            moveBSetPoss = -1;
        }
        else if (curAddr[1] < selectPos[1]) {
            moveBSetPoss = 1;
        }

        m_moveIntPos = new int[2];
        m_moveIntPos[0] = moveASetPoss;
        m_moveIntPos[1] = moveBSetPoss;
        return true;
    }

    /// <summary>
    /// Starts a tile step from the object's present world position with no offset yet; it always
    /// returns true.
    /// </summary>
    private bool _SetupThrrowObject() {
        DungeonMapObjectCtrl objCtrl = GetObject();
        m_velocity = Vector3.zero;
        m_prevVecPos = objCtrl.GetPosition();
        return true;
    }

    private bool _UpdateThrrowObject() {
        bool isEnd = false;

        DungeonMapObjectCtrl objCtrl = GetObject();
        // Adding m_vecDirection * 5 * frame time each frame makes the offset reach full length
        // after about 0.2 s of frames, whatever its length; at 0.05 s per frame that is 4 frames.
        Vector3 addVec = this.m_vecDirection * (Time.deltaTime * 5.0f);
        m_velocity += addVec;

        // On the frame the offset reaches the full step, it is clamped, and the map position moves
        // by one tile so that later checks read the new tile. A zero direction meets this on the
        // first frame and leaves the tile unchanged.
        if (m_velocity.magnitude >= this.m_vecDirection.magnitude) {
            m_velocity = this.m_vecDirection;
            isEnd = true;
            int[] tmpMapPos = objCtrl.GetMapPosition();
            tmpMapPos[0] += m_moveIntPos[0];
            tmpMapPos[1] += m_moveIntPos[1];
            objCtrl.SetMapPosition(tmpMapPos);
        }

        // The world position is always the step's start plus the clamped offset, so the final
        // frame lands exactly on start + m_vecDirection.
        objCtrl.SetPosition(m_prevVecPos + m_velocity);

        return isEnd;
    }

    /// <summary>
    /// Tap input for ally items. A tap on a character of the owner's origin side becomes the use
    /// position, and an arrow is drawn to it. Party tiles flash every frame, and the stage advances
    /// when the state controller reports object input or the turn timer runs out.
    /// </summary>
    private IEnumerator _UpdateAllyInputArea() {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = GetOwner();
        UserGUIComponent guiComponent = uiManager.GetGUIComponent();
        ChrManipurator manipurator = charaCtrl.GetOperator().GetManipurator();
        ChrStateCtrl stateCtrl = charaCtrl.GetActionCtrl().GetStateCtrl();

        List<CharacterCtrl> chrList = chrManager.GetOriginPartyCharacters(charaCtrl.GetOriginPlayerType());
        int[] curPos = charaCtrl.GetMapPosition();

        // Called once, before the loop, and only for NORMAL battles.
        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL) {
            stateManager.TurnBackTimer();
        }

        while (true) {
            // Every battle type except DUNGEON has a turn timer; when it reaches zero the stage
            // advances with whatever position was set, possibly none.
            if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
                float time = stateManager.UpdateTime();
                if (time <= 0.0f) {
                    this._NextState();
                    break;
                }
            }

            //	HUD更新
            if (guiComponent != null) {
                guiComponent.SetBattleUIState(BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_OBJECT);
            }

            // A null result means no tile was tapped this frame.
            int[] tapPos = manipurator.GetTapPanelAddress();
            if (tapPos != null) {
                CharacterCtrl selCharaCtrl = chrManager.GetCharacterByPosition(tapPos[0], tapPos[1]);
                if (selCharaCtrl != null && selCharaCtrl.GetOriginPlayerType() == charaCtrl.GetOriginPlayerType()) {
                    manipurator.SetObjectUsePos(tapPos);
                    // This stage is reached only when _NextState found a ChrUIManipurator, so the
                    // cast matches here.
                    ChrUIManipurator uiManipurator = charaCtrl.GetOperator().GetManipurator() as ChrUIManipurator;
                    if (!_IsNullPos(manipurator.GetObjectUsePos())) {
                        uiManipurator.GenerateArrow(curPos[0], curPos[1], manipurator.GetObjectUsePos()[0], manipurator.GetObjectUsePos()[1]);
                    }
                }
            }
            // Flashing and touch HUDs are requested again every frame while input is open;
            // _UpdateObjectAction stops the flashing later.
            for (int i = 0; i < chrList.Count; i++) {
                CharacterCtrl chrCtrl = chrList[i];
                int[] pos = chrCtrl.GetMapPosition();
                dungeonMap.RequestPointFlashing(pos[0], pos[1], DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT, false);
                chrCtrl.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud(true);
            }
            // Advances to ACTION_BEGIN and leaves the loop, so _NextState is called once from
            // here.
            if (stateCtrl.WaitObjectInput() == true) {
                //	入力判定発動
                _NextState();
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Tap input for enemy items, the same as the ally version except that taps and flashing cover
    /// only characters of another origin side, taken from the full character list.
    /// </summary>
    private IEnumerator _UpdateEnemyInputArea() {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = GetOwner();
        UserGUIComponent guiComponent = uiManager.GetGUIComponent();
        ChrManipurator manipurator = charaCtrl.GetOperator().GetManipurator();
        ChrStateCtrl stateCtrl = charaCtrl.GetActionCtrl().GetStateCtrl();

        List<CharacterCtrl> chrList = chrManager.GetChrList();
        int[] curPos = charaCtrl.GetMapPosition();

        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL) {
            stateManager.TurnBackTimer();
        }

        while (true) {
            if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
                float time = stateManager.UpdateTime();
                if (time <= 0.0f) {
                    this._NextState();
                    break;
                }
            }

            //	HUD更新
            if (guiComponent != null) {
                guiComponent.SetBattleUIState(BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_OBJECT);
            }

            int[] tapPos = manipurator.GetTapPanelAddress();
            if (tapPos != null) {
                CharacterCtrl selCharaCtrl = chrManager.GetCharacterByPosition(tapPos[0], tapPos[1]);
                if (selCharaCtrl != null && selCharaCtrl.GetOriginPlayerType() != charaCtrl.GetOriginPlayerType()) {
                    manipurator.SetObjectUsePos(tapPos);
                    ChrUIManipurator uiManipurator = charaCtrl.GetOperator().GetManipurator() as ChrUIManipurator;
                    if (!_IsNullPos(manipurator.GetObjectUsePos())) {
                        uiManipurator.GenerateArrow(curPos[0], curPos[1], manipurator.GetObjectUsePos()[0], manipurator.GetObjectUsePos()[1]);
                    }
                }
            }
            for (int i = 0; i < chrList.Count; i++) {
                CharacterCtrl chrCtrl = chrList[i];
                if (chrCtrl.GetOriginPlayerType() != charaCtrl.GetOriginPlayerType()) {
                    int[] pos = chrCtrl.GetMapPosition();
                    dungeonMap.RequestPointFlashing(pos[0], pos[1], DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT, false);
                    chrCtrl.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud(true);
                }
            }
            if (stateCtrl.WaitObjectInput() == true) {
                //	入力判定発動
                _NextState();
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Tap input for throw and direction items. Only the eight tiles around the owner can be
    /// chosen, and those tiles flash every frame.
    /// </summary>
    private IEnumerator _UpdateThrrowInputArea() {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl charaCtrl = chrManager.GetCharacterByHandle(m_chrHandle);
        UserGUIComponent guiComponent = uiManager.GetGUIComponent();
        ChrManipurator manipurator = charaCtrl.GetOperator().GetManipurator();
        ChrStateCtrl stateCtrl = charaCtrl.GetActionCtrl().GetStateCtrl();

        int[] curPos = charaCtrl.GetMapPosition();
        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL) {
            stateManager.TurnBackTimer();
        }


        while (true) {
            if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
                float time = stateManager.UpdateTime();
                if (time <= 0.0f) {
                    this._NextState();
                    break;
                }
            }

            //	HUD更新
            if (guiComponent != null) {
                guiComponent.SetBattleUIState(BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_OBJECT);
            }

            int[] tapPos = manipurator.GetTapPanelAddress();
            if (tapPos != null) {
                // Ignores the owner's own tile and accepts only tiles within one step on both
                // axes. With the owner at (4,4), taps from (3,3) to (5,5) are accepted, except
                // (4,4).
                if ((tapPos[0] != curPos[0]) || (tapPos[1] != curPos[1])) {
                    if (tapPos[0] >= curPos[0] - 1 && tapPos[0] <= curPos[0] + 1 &&
                        tapPos[1] >= curPos[1] - 1 && tapPos[1] <= curPos[1] + 1) {
                        manipurator.SetObjectUsePos(tapPos);
                        ChrUIManipurator uiManipurator = charaCtrl.GetOperator().GetManipurator() as ChrUIManipurator;
                        if (!_IsNullPos(manipurator.GetObjectUsePos())) {
                            uiManipurator.GenerateArrow(curPos[0], curPos[1], manipurator.GetObjectUsePos()[0], manipurator.GetObjectUsePos()[1]);
                        }
                    }
                }
            }

            for (int i = -1; i < 2; ++i) {
                for (int j = -1; j < 2; j++) {
                    if (i == 0 && j == 0) {
                        continue;
                    }
                    int[] pos = charaCtrl.GetMapPosition();
                    dungeonMap.RequestPointFlashing(pos[0] + i, pos[1] + j, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT, true);
                }
            }

            if (stateCtrl.WaitObjectInput() == true) {
                //	入力判定発動
                _NextState();
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// NONE has no case here, so it would leave coroutine null. Both places that set NONE also jump
    /// to ACTION_BEGIN, so the INPUT stage never sees it.
    /// </summary>
    private IEnumerator _UpdateInputArea() {
        IEnumerator coroutine = null;
        switch (m_objectUseType) {
            case OBJECT_USE_TYPE.OBJECT_USE_TYPE_THRROW:
            case OBJECT_USE_TYPE.OBJECT_USE_TYPE_DIRECTION:
                coroutine = _UpdateThrrowInputArea();
                break;
            case OBJECT_USE_TYPE.OBJECT_USE_TYPE_ALLY:
                coroutine = _UpdateAllyInputArea();
                break;
            case OBJECT_USE_TYPE.OBJECT_USE_TYPE_ENEMY:
                coroutine = _UpdateEnemyInputArea();
                break;
        }
        while (coroutine.MoveNext()) {
            yield return null;
        }
    }

    //	次の状態へ
    private void _NextState() {
        CharacterCtrl charaCtrl = this.GetOwner();
        if(charaCtrl == null){
            return;
        }
        ChrManipurator manipurator = charaCtrl.GetOperator().GetManipurator();
        switch (m_objectUseState) {
            case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_SETUP:
                // Only a touch UI owner gets the INPUT stage; automatic and network owners go
                // straight to ACTION_BEGIN.
                if ((manipurator is ChrUIManipurator) == true) {
                    m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_INPUT;
                }
                else {
                    m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN;
                }
                break;
            case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_INPUT:
                m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN;
                break;
            case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN:
                m_objectUseState = InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_WAIT;
                // Touch sprites are hidden as the action starts, after input is over.
                CharacterManager.GetInstance().HideAllTouchSprite();
                break;
            case InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_WAIT:
                // ACTION_WAIT stays as it is, so a call here would start _UpdateObjectAction
                // again; no code in this class calls _NextState in this stage.
                break;
        }
        _RequestEvent();
    }

    public void SetObjectHandle(int handle) {
        // The map object handle used by GetObject; it must be set before Begin, because SETUP
        // reads the object's id at once.
        m_handle = handle;
    }

    //	指定座標が空か
    private bool _IsNullPos(int[] pos) {
        // (-1,-1) is the "no position" marker, and both parts must be -1; (-1,0) counts as a real
        // tile. A null array would throw here.
        if (pos[0] == -1 && pos[1] == -1) {
            return true;
        }
        return false;
    }

    public InputDefines.OBJECT_USE_STATE GetUseState() {
        // Lets callers see which stage the event has reached.
        return m_objectUseState;
    }
}
