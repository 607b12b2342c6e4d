/*
 * Owns the list of character controllers for the current map and is the single place where heroes,
 * buddies, network heroes, bosses and enemies are created, looked up, filtered and destroyed. Each
 * create method stamps the next value of a running handle counter onto the init parameters and
 * appends the new controller to the list. Every other method reads that list by handle, team, hero
 * type, map position or alive state. Update drives each controller once per call and then removes
 * those that asked to be destroyed. The two reset methods zero the counter, and the handle-order
 * helpers depend on handles rising with creation order between resets.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;
using MapUtilities;
using CharacterDefine;
using DamageDefines;

public class CharacterManager 
{
    #region vars
    /// <summary>
    /// Next handle to hand out. Each Generate method that creates a character takes the current
    /// value and then increments it, so handles are unique and rise in creation order until
    /// Initialize or Reload sets this back to 0.
    /// </summary>
    private int m_handle = 0;
    /// <summary>
    /// Every live controller, dead ones included, in creation order. Most lookups return the first
    /// match in this order. GetDeadOrAliveChrList hands out this very list, so changes a caller
    /// makes to it change the manager.
    /// </summary>
    private List<CharacterCtrl> m_chrList = new List<CharacterCtrl>();
    #endregion

    #region default methods
    public CharacterManager()
    {
    }
    #endregion

    #region static public methods
    public static CharacterManager GetInstance()
    {
        // Does not hold a static instance itself. It fetches the one kept by the GameManager, so
        // it needs the GameManager to be set up first.
        return GameManager.GetInstance().GetCharacterManager();
    }
    #endregion

    #region public methods
    public void Initialize()
    {
        // Only restarts handle numbering and leaves the list alone. Calling it while characters
        // exist can later give a new character the same handle as an old one, and handle lookups
        // then return whichever comes first in the list.
        m_handle = 0;
    }
    public void Update()
    {
        // The loop re-reads Count on every pass, so a character appended while another is updating
        // is also updated in this same call.
        for (int i = 0; i < m_chrList.Count; i++)
        {
            m_chrList[i].Update();
        }

        // Removal runs as a separate pass after every character has updated. A destroy request
        // raised during this frame's updates is therefore handled in the same call.
        for (int i = 0; i < m_chrList.Count; i++)
        {
            if (m_chrList[i].IsRequestDestroy())
            {
                m_chrList[i].Destroy();
                m_chrList[i] = null;

                // RemoveAt shifts the later items down by one, so the i-- below makes the next
                // pass look at the item that has just moved into slot i. Without it, the character
                // right after a removed one would be skipped this frame.
                m_chrList.RemoveAt(i);

                i--;
            }
        }
    }
    public void Reload()
    {
        // Unlike DestroyAll, this drops every controller without calling Destroy on it, and it
        // also restarts handles at 0.
        m_handle = 0;
        m_chrList.Clear();
    }
    /// <summary>
    /// 指定したハンドルのキャラクターを取得
    /// </summary>
    /// <returns>The character.</returns>
    /// <param name="handle">Handle.</param>
    public CharacterCtrl GetCharacter(int handle)
    {
        // Searches the whole list, dead characters included, and returns the first controller
        // whose handle matches, or null. It does the same as GetCharacterByHandle.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetChrHandle() == handle)
            {
                return ctrl;
            }
        }

        return null;
    }

    #region パーティキャラのリストを取得
    /// <summary>
    /// Filters on the current player type and drops the dead. Compare GetOriginPartyCharacters,
    /// which filters on the team the character started in.
    /// </summary>
    public List<CharacterCtrl> GetPartyCharacters(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
                if (ctrl.IsDead() == false)
                {
                    ctrlList.Add(ctrl);
                }
            }
        }

        return ctrlList;
    }
    #endregion
    #region 元の所属で生存しているパーティキャラを取得
    public List<CharacterCtrl> GetOriginPartyCharacters(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetOriginPlayerType() == playerType)
            {
                if (ctrl.IsDead() == false)
                {
                    ctrlList.Add(ctrl);
                }
            }
        }

        return ctrlList;
    }
    #endregion
    #region 敵で、生存者（ただし「おくりびとの羽」は除く）
    /// <summary>
    /// 敵で、生存者（ただし「おくりびとの羽」は除く）
    /// </summary>
    /// <returns>The alive enemies except surprise enemy.</returns>
    public List<CharacterCtrl> GetAliveEnemiesExceptSurpriseEnemy()
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Unlike GetAliveSurpriseEnemies below, this one tests the original player type, so an
            // enemy whose current side has changed is still counted here.
            if (ctrl.GetOriginPlayerType() != PLAYER_TYPE.PLAYER_TYPE_ENEMY ) continue;
            if (ctrl.IsDead()) continue;
            if (FsArrayUtility.Contains(EnemyEnumDefine.SURPRISE_ENEMY_IDS, ctrl.GetEnemyId())) continue; // おくりびとの羽
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }
    #endregion
    #region 生存者で、おくりびとの羽か否か
    /// <summary>
    /// 生存者で、おくりびとの羽か否か
    /// </summary>
    /// <returns>The alive surprise enemies.</returns>
    public List<CharacterCtrl> GetAliveSurpriseEnemies()
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Tests the current player type, not the original one. Only living enemies whose enemy
            // ID is in SURPRISE_ENEMY_IDS pass the last check.
            if (ctrl.GetPlayerType() != PLAYER_TYPE.PLAYER_TYPE_ENEMY) continue;
            if (ctrl.IsDead()) continue;
            if (FsArrayUtility.NotContains(EnemyEnumDefine.SURPRISE_ENEMY_IDS, ctrl.GetEnemyId())) continue; // おくりびとの羽
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }
    #endregion
    #region 敵の生死問わずリストを返す
    public List<CharacterCtrl> GetEnemyDeadOrAlive()
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Dead characters are kept. The test uses the current player type only, so an enemy
            // now on another side is left out.
            if (ctrl.GetPlayerType() == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
            {
                ctrlList.Add(ctrl);
            }
        }

        return ctrlList;
    }
    #endregion
    #region ボスの生死問わずリストを返す
    public List<BossCtrl> GetBossDeadOrAlive()
    {
        List<BossCtrl> ctrlList = new List<BossCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Selection uses the controller's own IsBoss flag, and each match is cast with as.
            if (ctrl.IsBoss())
            {
                ctrlList.Add(ctrl as BossCtrl);
            }
        }

        return ctrlList;
    }
    #endregion

    #region パーティキャラの生死問わずリストを返す
    /// <summary>
    /// HeroCtrlのみを対象にし、
    /// それ以外のCtrlはリストに含めない
    /// </summary>
    /// <returns>ヒーローのみのリスト</returns>
    public List<CharacterCtrl> GetPartyCharactersDeadOrAlive(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Needs both the current player type and a HeroCtrl runtime type, so an enemy
            // controller now on this side is not included.
            if ((ctrl.GetPlayerType() == playerType) &&
                (ctrl is HeroCtrl))
            {
                ctrlList.Add(ctrl);
            }
        }

        return ctrlList;
    }
    #endregion
    #region 生存者パーティ
    public List<CharacterCtrl> GetAliveParty(PLAYER_TYPE playerType)
    {
        // Same set as GetPartyCharacters, the living characters of this current player type, built
        // with FindAll in list order.
        return m_chrList.FindAll(x => x.GetPlayerType() == playerType && x.IsDead() == false);
    }
    #endregion
    #region 死亡者
    public List<CharacterCtrl> GetDeadParty(PLAYER_TYPE playerType)
    {
        return m_chrList.FindAll(x => x.GetPlayerType() == playerType && x.IsDead() == true);
    }
    #endregion
    #region 生存者（陣営問わず）
    public List<CharacterCtrl> GetDeadOrAliveParty(PLAYER_TYPE playerType)
    {
        // The playerType argument is not used by the predicate. The result is every character, of
        // any side, whose IsDead is false.
        return m_chrList.FindAll(x => x.IsDead() == false);
    }
    #endregion
    #region 指定プレイヤー以外の生存キャラを取得
    public List<CharacterCtrl> GetOtherPartyCharacters(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        foreach (var ctrl in m_chrList)
        {
            // Keeps living characters of every other current player type. Unlike
            // GetNotMatchPlayerTypeList, it does not also require HP above 0.
            if (ctrl.GetPlayerType() != playerType)
            {
                if (ctrl.IsDead() == false)
                {
                    ctrlList.Add(ctrl);
                }
            }
        }

        return ctrlList;
    }
    #endregion
    #region 指定プレイヤーが所有している銀スターリストを取得
    public List<PLAYER_TYPE> GetAcquiredSilverStars(PLAYER_TYPE playerType)
    {
        List<PLAYER_TYPE> acquiredSilverStars = new List<PLAYER_TYPE>();

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
                // Adds every silver-star entry of each matching character in list order.
                // Duplicates are kept, and dead characters count too, since there is no IsDead
                // check.
                acquiredSilverStars.AddRange(ctrl.GetAcquiredSilverStars());
            }
        }

        return acquiredSilverStars;
    }
    #endregion

    #region スターの数を取得する。
    public int GetAcquiredStarCount(PLAYER_TYPE playerType)
    {
        int starCount = 0;

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
				// A plain sum over all characters of this current player type, alive or dead. With
				// no match the result is 0.
				starCount += ctrl.GetAcquiredStarCount();
            }
        }

        return starCount;
    }
    #endregion
    #region 銀のスターの数を取得する。
    public int GetAcquiredSilverStarCount(PLAYER_TYPE playerType)
    {
        int starCount = 0;

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
                // Same summing rule as GetAcquiredStarCount, applied to the silver count.
                starCount += ctrl.GetAcquiredSilverStarCount();
            }
        }

        return starCount;
    }
    #endregion
    #region 金のスターの数を取得する。
    public int GetAcquiredGoldStarCount(PLAYER_TYPE playerType)
    {
        int starCount = 0;

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
                // Same summing rule as GetAcquiredStarCount, applied to the gold count.
                starCount += ctrl.GetAcquiredGoldStarCount();
            }
        }

        return starCount;
    }
    #endregion
    #region 指定された位置に指定されたボタンタイプに従ったキャラが存在するかどうか調べます。
    /// <summary>
    /// 指定された位置に指定されたボタンタイプに従ったキャラが存在するかどうか調べます。
    /// </summary>
    /// <param name="x">位置X</param>
    /// <param name="y">位置Y.</param>
    /// <param name="hitType">Hit type.</param>
    /// <param name="groupType">Group type.</param>
    /// <param name="playerType">Player type.</param>
    public bool IsExistCharacter(int x, int y, DAMAGE_HIT_TYPE hitType, GROUP_TYPE groupType, PLAYER_TYPE playerType)
    {
        // Just a null test on GetExistCharacter, so it follows the same alive, group and footprint
        // rules.
        CharacterCtrl exitsCtrl = GetExistCharacter(x, y, hitType, groupType, playerType);
        return (exitsCtrl != null);
    }

    public CharacterCtrl GetExistCharacter(int x, int y, DAMAGE_HIT_TYPE hitType, GROUP_TYPE groupType, PLAYER_TYPE playerType)
    {
        // Goes through the list of living characters (HP above 0 and not dead) in list order and
        // returns the first one that passes the DamageManager group test for the given hit and
        // group types and stands on (x, y).
        DamageManager damageManager = GameManager.GetInstance().GetDamageManager();

        List<CharacterCtrl> ctrlList = GetChrList();

        foreach (var ctrl in ctrlList)
        {
            if (ctrl.IsDead() == true) continue;
            // Each candidate's group and original player type are checked against the caller's
            // hitType, groupType and playerType. This lets one call find, for example, only
            // opponents or only allies on a cell.
            if (!damageManager.IsHitTypeGroup(hitType, groupType, ctrl.GetGroupType(), playerType, ctrl.GetOriginPlayerType())) continue;
            int[] pos = ctrl.GetMapPosition();
            var boss = ctrl as BossCtrl;
            if (boss != null)
            {
                // A boss occupies several cells, so it matches if any entry of its collider
                // position list equals (x, y). Other characters match only on their single map
                // position.
                if (boss.GetColliderPositionList().Exists(e => e.x == x && e.y == y)) {
                    return ctrl;
                }
            }
            else
            { 
                // Map positions are int pairs in the same x/y order as the arguments: index 0 is x
                // and index 1 is y.
                if (pos[0] == x && pos[1] == y)
                {
                    return ctrl;
                }
            }
        }

        return null;
    }
    #endregion

    #region プレイヤー取得
    public CharacterCtrl GetPlayer()
    {
        // Returns the first living character on PLAYER_TYPE_PLAYER_1 whose hero type is
        // HERO_TYPE_PLAYER, or null if that character is dead or gone.
        List<CharacterCtrl> ctrlList = GetChrList();

        foreach (var ctrl in ctrlList)
        {
            if (ctrl.GetPlayerType() == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 &&
                ctrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER &&
                !ctrl.IsDead())
            {
                return ctrl;
            }
        }

        return null;
    }
    #endregion
    #region HPAPMAX全員リセット
    /// <summary>
    /// HPAPMAXを（ステータス反映で増減しているかもしれない）初期値に戻す。全員リセット。
    /// </summary>
    public void ResetMaxValue()
    {
        // Only characters counted as alive by GetChrList are reset. Dead characters keep whatever
        // max values they had.
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (var ctrl in ctrlList)
        {
            ctrl.GetStatus().ResetMaxValue();
        }
    }
    #endregion
  #region 味方全員のCT値リセット
    /// <summary>
    /// 味方全員のCT値をリセットする。
    /// </summary>
    public void ResetHeroesCtValue()
    {
        // Uses GetAllHeroList, so every HeroCtrl is reset, dead or alive and of any player type,
        // while enemy controllers are left alone.
        List<CharacterCtrl> ctrlList = GetAllHeroList();
        foreach (var ctrl in ctrlList)
        {
            ctrl.GetStatus().ResetCtValue();
        }
    }
    #endregion
    #region 死んでるも含めて指定したプレイヤータイプ・ヒーロータイプのヒーローを取得する
    public HeroCtrl GetDeadOrAliveHero(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
    {
        // Iterates the internal list directly and filters on IsRequestDestroy instead of IsDead. A
        // dead hero is returned as long as it is not waiting for removal in Update.
        var ctrlList = m_chrList;
        foreach (var ctrl in ctrlList)
        {
            if (ctrl.GetPlayerType() == playerType &&
                ctrl.GetHeroType() == heroType &&
                !ctrl.IsRequestDestroy())
            {
                return ctrl as HeroCtrl;
            }
        }
        return null;
    }

    public List<CharacterCtrl> GetHeroList(CharacterDefine.HERO_TYPE heroType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();
        List<CharacterCtrl> list = GetChrList();
        foreach (var ctrl in list)
        {
            // Ignores player type, so heroes of this type from every side are returned, living
            // ones only.
            if(ctrl.GetHeroType() == heroType && !ctrl.IsDead())
            {
                ctrlList.Add(ctrl);
            }

        }
    
        return ctrlList;
    }


    /// <summary>
    /// 生きているパーティキャラ限定でチェック
    /// </summary>
    /// <returns>The hero.</returns>
    /// <param name="playerType">Player type.</param>
    /// <param name="heroType">Hero type.</param>
    public HeroCtrl GetHero(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
    {
        // Returns the first living match in list order. The as cast gives null if the matching
        // controller is not a HeroCtrl.
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (var ctrl in ctrlList)
        {
            if (ctrl.GetPlayerType() == playerType &&
                ctrl.GetHeroType() == heroType &&
                !ctrl.IsDead())
            {
                return ctrl as HeroCtrl;
            }
        }

        return null;

    }

    /// <summary>
    /// プレイヤータイプごとではなく常に自分ヒーローを取得
    /// </summary>
    /// <returns>The hero.</returns>
    /// <param name="heroType">Hero type.</param>
    public HeroCtrl GetHero(CharacterDefine.HERO_TYPE heroType)
    {
        // With player type ignored, the first living character of this hero type in list order
        // wins. When several sides have the same hero type, creation order decides which is
        // returned.
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (var ctrl in ctrlList)
        {
            if (ctrl.GetHeroType() == heroType &&
                !ctrl.IsDead())
            {
                return ctrl as HeroCtrl;
            }
        }

        return null;

    }

    public CharacterCtrl GetHeroAsChar(CharacterDefine.PLAYER_TYPE playerType, HERO_TYPE heroType)
    {
        // Same search as GetHero(playerType, heroType), but returns the base controller without
        // the HeroCtrl cast.
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (var ctrl in ctrlList)
        {
            if (ctrl.GetPlayerType() == playerType &&
                ctrl.GetHeroType() == heroType &&
                !ctrl.IsDead())
            {
                return ctrl;
            }
        }

        return null;

    }

    public HeroCtrl GetDeadHero(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
    {
        // Only dead characters match, so a living hero of the same types is passed over.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() == playerType &&
                ctrl.GetHeroType() == heroType &&
                ctrl.IsDead())
            {
                return ctrl as HeroCtrl;
            }
        }

        return null;
    }
    #endregion
    #region 生存者キャラのみ取得
    public List<CharacterCtrl> GetChrList()
    {
        // Defines "alive" for most of this class: HP above 0 and not flagged dead. A character at
        // 0 HP whose dead flag is not yet set is already left out. A new list is built on every
        // call, so callers may change it freely.
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();
        foreach (var ctrl in m_chrList)
        {
            ChrStatus status = ctrl.GetStatus();
            if (status.GetHpValue() > 0 && !ctrl.IsDead())
            {
                ctrlList.Add(ctrl);
            }
        }

        return ctrlList;
    }
    #endregion
    #region 全キャラ取得（生死問わず）
    public List<CharacterCtrl> GetDeadOrAliveChrList()
    {
        return m_chrList;
    }
    #endregion
    #region 味方（プレイヤー／おともNPC）のみ取得
    public List<CharacterCtrl> GetAllHeroList()
    {
            // Keeps every HeroCtrl, dead or alive and of every player type. Enemy and boss
            // controllers are skipped unless they derive from HeroCtrl.
            List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();
            foreach (var ctrl in m_chrList)
            {
                if (ctrl is HeroCtrl)
                {
                    ctrlList.Add(ctrl);
                }
            }

            return ctrlList;
    }
    #endregion

    #region プレイヤー生成（新規生成時はIDだけセットされているので生成処理を行う）
    /// <summary>
    /// プレイヤー生成（新規生成時はIDだけセットされているので生成処理を行う）
    /// </summary>
    /// <param name="initParam">Init parameter.</param>
    public int GeneratePlayerHero(CharacterDefine.CHR_INIT_PARAM initParam)
    {
        // Needs an active map, because the ground height is read from it before the hero is built.
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();

        // The handle is taken before Initialize, so the controller already knows its own handle
        // while it sets itself up.
        initParam.handle = m_handle;
        m_handle++;

        // x and z are cut to whole numbers by the int casts, and y is replaced with the map height
        // at that cell. Example: a requested (3.7, 0, 5.2) is placed at (3, height of cell 3,5,
        // 5).
        float height = mapCtrl.GetMapPostionHeight((int)initParam.position.x, (int)initParam.position.z);
        initParam.position = new Vector3((float)((int)initParam.position.x), height, (float)((int)initParam.position.z));
  
        // The player hero is the one built with a PlayerOperator linked to the caller's
        // manipulator. Buddies and enemies get a HeroOperator instead, and network heroes get a
        // NetworkOperator.
        PlayerOperator op = new PlayerOperator();
        op.SetManipurator(initParam.manipurator);
        initParam.chrOperator = op;

        HeroActionCtrl action = new HeroActionCtrl();
        initParam.chrAction = action;
        
        HeroCtrl heroCtrl = new HeroCtrl();
        heroCtrl.Initialize(initParam);
        m_chrList.Add(heroCtrl);

        return initParam.handle;

    }
    #endregion

    #region 仲間モブの作成
    /// <summary>
    /// 仲間モブの作成
    /// </summary>
    /// <param name="initParam">Init parameter.</param>
    public void GenerateBuddyHero(CharacterDefine.CHR_INIT_PARAM initParam)
    {
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();

        initParam.handle = m_handle;
        m_handle++;

        float height = mapCtrl.GetMapPostionHeight((int)initParam.position.x, (int)initParam.position.z);
        initParam.position = new Vector3((float)((int)initParam.position.x), height, (float)((int)initParam.position.z));

        // Follows the same steps as GeneratePlayerHero, but with a HeroOperator and no
        // manipulator. It also does not return the new handle; read it from initParam.handle
        // afterwards if needed.
        HeroOperator op = new HeroOperator();
        initParam.chrOperator = op;

        HeroActionCtrl action = new HeroActionCtrl();
        initParam.chrAction = action;

        HeroCtrl heroCtrl = new HeroCtrl();
        heroCtrl.Initialize(initParam);

        m_chrList.Add(heroCtrl);
    }
    #endregion

    #region Boss生成
    /// <summary>
    /// Boss生成
    /// </summary>
    /// <param name="initParam">Init parameter.</param>
    /// <returns></returns>
    public int GenerateBoss(CharacterDefine.CHR_INIT_PARAM initParam)
    {
        BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        // An unknown enemy ID is logged and -1 is returned before a handle is used up, so the
        // counter only moves for characters that are really created.
        EnemyParam param = paramManager.GetEnemyParam(initParam.chrId);
        if (param == null)
        {
            DebugLog.LogError("指定されたエネミーIDは存在しないので生成しませんでした。ID:" +
                initParam.chrId);
            return -1;
        }

        // Unlike the hero methods, the boss position is used exactly as given, with no cell
        // rounding or map-height lookup.
        initParam.handle = m_handle;
        m_handle++;

        HeroOperator op = new HeroOperator();
        initParam.chrOperator = op;

        BossActionCtrl action = new BossActionCtrl();
        initParam.chrAction = action;

        BossCtrl enemyCtrl = new BossCtrl();
        enemyCtrl.Initialize(initParam);

        // While the tutorial is at FLOAR_2, the first boss created queues the floor-3 tutorial
        // event and moves the state on to FLOAR_3, so later bosses do not queue it again.
        if (GameManager.GetInstance().GetDungeonMapManager().tutotialState == DungeonMapManager.TUTORIAL_STATE.FLOAR_2)
        {
            var node = new EventNode_TutorialFloor3();
            battleStateManager.AddEvent(node);
            GameManager.GetInstance().GetDungeonMapManager().tutotialState = DungeonMapManager.TUTORIAL_STATE.FLOAR_3;
        }
        
        m_chrList.Add(enemyCtrl);

        return initParam.handle;

    }
    #endregion

    #region 敵生成
    /// <summary>
    /// 敵生成
    /// </summary>
    /// <param name="initParam">Init parameter.</param>
    /// <returns></returns>
    public int GenerateEnemy(CharacterDefine.CHR_INIT_PARAM initParam)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        // Same ID check and -1 result as GenerateBoss. The position is not rounded or snapped to
        // the map height here; callers such as the ENEMY_ID overload set the height themselves.
        EnemyParam param = paramManager.GetEnemyParam(initParam.chrId);
        if (param == null)
        {
            DebugLog.LogError("指定されたエネミーIDは存在しないので生成しませんでした。ID:" +
                              initParam.chrId);
            return -1;
        }

        initParam.handle = m_handle;
        m_handle++;

        // Enemies get a HeroOperator and HeroActionCtrl like buddies. Only the controller class,
        // EnemyCtrl, differs.
        HeroOperator op = new HeroOperator();
        initParam.chrOperator = op;

        HeroActionCtrl action = new HeroActionCtrl();
        initParam.chrAction = action;

        EnemyCtrl enemyCtrl = new EnemyCtrl();
        enemyCtrl.Initialize(initParam);

        m_chrList.Add(enemyCtrl);

        return initParam.handle;
    }

    public void GenerateEnemy(ENEMY_ID enemy, PLAYER_TYPE playerType = PLAYER_TYPE.PLAYER_TYPE_ENEMY)
    {
        int enemyId = (int)enemy;

        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        // The nested GenerateEnemy call below goes through the manager that GameManager holds, not
        // through this instance directly.
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();


        // Picks a random cell from the map's movable positions. If the list is empty, nothing is
        // spawned, nothing is logged and the method just returns.
        List<int[]> spaceList = mapCtrl.GetIsAbleToMovePosList();
        if (spaceList.Count > 0)
        {

            int randomIndex = FSRandom.Range(0, spaceList.Count);

            int[] pos = spaceList[randomIndex];

            CharacterDefine.CHR_INIT_PARAM initParam = new CharacterDefine.CHR_INIT_PARAM();

            // 基本パラメータ
            initParam.chrId = enemyId;
            // When the ID has no parameters, animId, name and scale keep their defaults. The
            // nested GenerateEnemy then logs the error and creates nothing.
            EnemyParam enemyParam = paramManager.GetEnemyParam(initParam.chrId);
            if (enemyParam != null)
            {
                initParam.animId = enemyParam.anime_id;
                initParam.name = enemyParam.name;
                initParam.scale = enemyParam.scale;
            }

            // レイドパラメータ
            initParam.playerType = playerType;
            initParam.heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY;
            // ANGEL is placed in the hero damage group while still being typed as an enemy. Damage
            // grouping then treats it as being on the hero side, whatever playerType is passed.
            if (enemy == ENEMY_ID.ANGEL)
            {
                initParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO;
            }
            else
            { 
                initParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY;
            }
            float height = mapCtrl.GetMapPostionHeight(pos[0], pos[1]);
            // The spawn cell is an int pair of map x and z, and y is the ground height there. The
            // new enemy is turned to face the BACK direction.
            initParam.position = new Vector3((float)pos[0], height, (float)pos[1]);
            Quaternion quat = ChrUtility.ConvertToQuaternion(CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK);
            initParam.rotation = quat;

            // 生成
            chrManager.GenerateEnemy(initParam);

            // The appearance effect plays only when the enemy has parameters and a positive
            // appeared_sfx_id. It is placed on the same cell at ground height.
            if(enemyParam != null && enemyParam.appeared_sfx_id > 0)
            { 
                SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
                SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
                sfxParam.pos = new Vector3((float)pos[0], mapCtrl.GetMapPostionHeight(pos[0], pos[1]), (float)pos[1]);
                sfxParam.quat = Quaternion.identity;
                sfxParam.sfxId = enemyParam.appeared_sfx_id;

                sfxManager.GenerateSfx(sfxParam, null, null);
            }
        }
    }

    /// <summary>
    /// 位置指定付き大キャラ召喚
    /// </summary>
    /// <returns>生成されたキャラのハンドル、生成されていないなら、-1</returns>
    /// <param name="enemy">召喚したい敵 ID</param>
    /// <param name="playerType">プレイヤータイプ（未指定なら敵）</param>
    public int GenerateGreatMan(ENEMY_ID enemy, PLAYER_TYPE playerType = PLAYER_TYPE.PLAYER_TYPE_ENEMY)
    {
        int enemyId = (int)enemy;

        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();
        int resHandle = -1;

        // Asks the map for cells where a 3 by 3 character can stand. When none are free, resHandle
        // stays -1 and nothing is spawned.
        List<int[]> spaceList = mapCtrl.GetIsAbleToMoveCenterOfsetPosList(3, 3); // 大キャラを生成できる場所を取得する
        if (spaceList.Count > 0)
        {
            int randomIndex = FSRandom.Range(0, spaceList.Count);

            int[] pos = spaceList[randomIndex];

            CharacterDefine.CHR_INIT_PARAM initParam = new CharacterDefine.CHR_INIT_PARAM();

            // 基本パラメータ
            initParam.chrId = enemyId;
            EnemyParam enemyParam = paramManager.GetEnemyParam(initParam.chrId);
            if (enemyParam != null)
            {
                initParam.animId = enemyParam.anime_id;
                initParam.name = enemyParam.name;
                initParam.scale = enemyParam.scale;
            }

            // レイドパラメータ
            initParam.playerType = playerType;
            initParam.heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY;
            // Same group rule as the single-cell GenerateEnemy: ANGEL goes in the hero damage
            // group, every other ID in the enemy group.
            if (enemy == ENEMY_ID.ANGEL)
            {
                initParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO;
            }
            else
            {
                initParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY;
            }
            float height = mapCtrl.GetMapPostionHeight(pos[0], pos[1]);
            initParam.position = new Vector3((float)pos[0], height, (float)pos[1]);
            Quaternion quat = ChrUtility.ConvertToQuaternion(CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK);
            initParam.rotation = quat;

            // 生成
            resHandle = chrManager.GenerateEnemy(initParam);

            if(enemyParam != null && enemyParam.appeared_sfx_id > 0)
            { 
                // SE 再生
                SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
                SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
                // The effect here is placed at height 0 on the spawn cell, not at the map height
                // used for the character itself.
                sfxParam.pos = new Vector3((float)pos[0], 0.0f, (float)pos[1]);
                sfxParam.quat = Quaternion.identity;
                sfxParam.sfxId = enemyParam.appeared_sfx_id;

                sfxManager.GenerateSfx(sfxParam, null, null);
            }

            // キャラをやや暗くする演出
            CharacterCtrl chr = GetCharacterByHandle(resHandle);
            // If the nested GenerateEnemy returned -1, no character carries that handle, since
            // handles start at 0. The lookup then gives null and the darkening effect is skipped.
            if (chr != null)
            {
                chr.GetSpEffectCtrl().GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_GREAT_MAN_ALLPHA_DARKER, null);
            }
        }

        return resHandle;
    }
    #endregion

    #region ネットワーク対戦用ヒーロー生成
    /// <summary>
    /// ネットワークオペレータを付与してキャラＯＢＪ生成
    /// </summary>
    /// <param name="initParam">Init parameter.</param>
    public void GenerateNetworkHero(CharacterDefine.CHR_INIT_PARAM initParam)
    {
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();

        initParam.handle = m_handle;
        m_handle++;

        float height = mapCtrl.GetMapPostionHeight((int)initParam.position.x, (int)initParam.position.z);
        initParam.position = new Vector3((float)((int)initParam.position.x), height, (float)((int)initParam.position.z));

        // Same placement as GeneratePlayerHero (cell rounding and ground height). The
        // NetworkOperator is the difference, and no handle is returned.
        NetworkOperator op = new NetworkOperator();
        initParam.chrOperator = op;

        HeroActionCtrl action = new HeroActionCtrl();
        initParam.chrAction = action;

        HeroCtrl heroCtrl = new HeroCtrl();
        heroCtrl.Initialize(initParam);
        m_chrList.Add(heroCtrl);
    }
    #endregion

    #region プレイヤーコントローラ取得
    /// <summary>
    /// プレイヤーコントローラ取得
    /// </summary>
    /// <returns>The player ctrl.</returns>
    /// <param name="playerType">Player type.</param>
    public CharacterCtrl GetPlayerCtrl(CharacterDefine.PLAYER_TYPE playerType)
    {
        // Same test as GetPlayer, but for any player type. The IsDead check repeats what
        // GetChrList has already filtered.
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (CharacterCtrl ctrl in ctrlList)
        {
            if (ctrl.GetPlayerType() == playerType &&
                ctrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER &&
                !ctrl.IsDead())
            {
                return ctrl;
            }
        }
        return null;
    }
    #endregion

    #region 指定した位置にあるキャラのコントローラを取得
    /// <summary>
    /// 指定した位置にあるキャラのコントローラを取得
    /// </summary>
    /// <returns>The character by position.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public CharacterCtrl GetCharacterByPosition(int x, int y)
    {
        List<CharacterCtrl> ctrlList = GetChrList();
        foreach (CharacterCtrl ctrl in ctrlList)
        {
           // A non-boss matches only on its own map position. A boss is treated as covering a 2 by
           // 2 block starting at its map position.
           if(ctrl.IsBoss() == false)
           {
                if (ctrl.GetMapPosition()[0] == x &&
                    ctrl.GetMapPosition()[1] == y &&
                    !ctrl.IsDead())
                {
                    return ctrl;
                }
           }
           else
           {
                    // Example: a boss at map position (4, 6) matches any of (4,6), (5,6), (4,7)
                    // and (5,7). GetExistCharacter uses the boss's collider list instead of this
                    // fixed block.
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {

                            int[] bossMapPos = new int[2];
                            bossMapPos[0] = ctrl.GetMapPosition()[0] + i;
                            bossMapPos[1] = ctrl.GetMapPosition()[1] + j;

                            if (x == bossMapPos[0] &&
                                y == bossMapPos[1] &&
                                !ctrl.IsDead())
                            {
                                return ctrl;
                            }
                        }
                    }
           }
        }

        return null;
    }
    #endregion
    #region 指定した位置にあるキャラのハンドルを取得
    /// <summary>
    /// 指定した位置にあるキャラのハンドルを取得
    /// </summary>
    /// <returns>The chr handle by position.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public int GetChrHandleByPosition(int x, int y)
    {
        // Returns -1 when no living character stands on the cell, using the same boss footprint
        // rule as GetCharacterByPosition.
        CharacterCtrl ctrl = GetCharacterByPosition(x, y);
        if (ctrl != null)
        {
            return ctrl.GetChrHandle();
        }
        return -1;
    }
    #endregion

    #region 指定したハンドルのキャラを取得
    /// <summary>
    /// 指定したハンドルのキャラを取得
    /// </summary>
    /// <returns>The character.</returns>
    /// <param name="handle">Handle.</param>
    public CharacterCtrl GetCharacterByHandle(int handle)
    {
        // Scans every character, dead ones included, and returns the first with this handle, or
        // null.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetChrHandle() == handle)
            {
                return ctrl;
            }
        }

        return null;
    }
    #endregion

    #region 生存者のみ
    // 指定したプレイヤータイプ以外のキャラを取得
    public List<CharacterCtrl> GetNotMatchPlayerTypeList(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        // Living characters only, as defined by GetChrList, whose current player type differs from
        // the given one.
        List<CharacterCtrl> chrCtrlList = GetChrList();

        foreach (var ctrl in chrCtrlList)
        {
            if (ctrl.GetPlayerType() == playerType)
            {
                continue;
            }
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }
    // 指定したプレイヤータイプ以外のキャラを取得
    public List<CharacterCtrl> GetNotMatchOriginPlayerTypeList(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        // Same as above, but compared on the original player type, so a character that has
        // switched sides is still grouped with its starting team.
        List<CharacterCtrl> chrCtrlList = GetChrList();

        foreach (var ctrl in chrCtrlList)
        {
            if (ctrl.GetOriginPlayerType() == playerType)
            {
                continue;
            }
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }

    #endregion

    #region 生存者のみ（プレイヤータイプ一致）
    /// <summary>
    /// 指定したプレイヤータイプのキャラを取得（HP > 0）
    /// </summary>
    /// <param name="playerType">プレイヤーのタイプ指定</param>
    /// <returns>指定したプレイヤータイプのキャラのリスト（生存：HP > 0）</returns>
    public List<CharacterCtrl> GetMatchPlayerTypeList(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();
        // Living characters only (HP above 0) whose current player type equals the given one, in
        // list order.
        List<CharacterCtrl> chrCtrlList = GetChrList();
        foreach (var ctrl in chrCtrlList)
        {
            if (ctrl.GetPlayerType() != playerType)
            {
                continue;
            }
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }
    // 元の所属プレイヤータイプが一致するキャラを取得
    public List<CharacterCtrl> GetMatchOriginPlayerTypeList(CharacterDefine.PLAYER_TYPE playerType)
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();
        // Same filter as GetMatchPlayerTypeList, but on the original player type.
        List<CharacterCtrl> chrCtrlList = GetChrList();
        foreach (var ctrl in chrCtrlList)
        {
            if (ctrl.GetOriginPlayerType() != playerType)
            {
                continue;
            }
            ctrlList.Add(ctrl);
        }

        return ctrlList;
    }
    #endregion

    #region プレイヤー陣営の現在のHP比率を取得
    /// <summary>
    /// プレイヤー陣営の現在のHP比率を取得(0.0〜1.0)
    /// </summary>
    /// <returns>The party hp rate.</returns>
    /// <param name="playerType">Player type.</param>
    public double GetPartyHpRate(CharacterDefine.PLAYER_TYPE playerType)
    {
        int hp = 0;
        int maxHp = 0;

        // Sums HP and max HP over every character of this current player type, dead ones included.
        // Example: 30/50 and 0/50 give 30/100 = 0.3.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl.GetPlayerType() != playerType) continue;
            hp += ctrl.GetStatus().GetHpValue();
            maxHp += ctrl.GetMaxHp();
        }

        // If no character has this player type, both sums are 0 and the double division gives NaN.
        return ((double)hp) / maxHp;
    }
    #endregion

    #region 敵キャラコントローラリスト取得
    public List<CharacterCtrl> GetEnemyCtrlList()
    {
        List<CharacterCtrl> ctrlList = new List<CharacterCtrl>();

        // Built from GetChrList, so only characters with HP above 0 and not dead are returned,
        // selected by hero type rather than player type.
        List<CharacterCtrl> chrCtrlList = GetChrList();

        foreach (var ctrl in chrCtrlList)
        {
            if (ctrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
            {
                ctrlList.Add(ctrl);
            }
        }

        return ctrlList;
    }
    #endregion

    #region すべての敵が死んだかどうかを調べます
    /// <summary>
    /// すべての敵が死んだかどうかを調べます
    /// </summary>
    public bool IsAllEnemyDead()
    {
        // Returns true when no controller in the enemy list reports IsDead false. An empty list
        // also gives true.
        List<CharacterCtrl> enemyCtrls = GetEnemyCtrlList();
        return !enemyCtrls.Exists(x => !x.IsDead());
    }
    #endregion

    #region 指定したIDから次に生存している敵のハンドルIDを取得
    public int GetNextEnemyHandle(int handle)
    {
        int searchHandle = -1;
        // Only an EnemyCtrl handle becomes the search start. Any other handle, or one that matches
        // nothing, leaves searchHandle at -1, and the first living enemy is returned instead.
        CharacterCtrl ctrl = GetCharacterByHandle(handle);
        if(ctrl != null)
        {
            //指定されたハンドルが敵キャラだったら、次もそこを走査
            if (ctrl is EnemyCtrl)
            {
                searchHandle = handle;
            }
        }

        int retHandle = -1;
        bool isActiveFlg = false;

        // Walks living enemies in list order. Example: living enemies with handles 3, 7 and 9 give
        // 9 for handle 7, and -1 for handle 9, because there is no wrap-around. If the given enemy
        // is dead, its flag is never set and the result is -1.
        foreach (var chr in m_chrList)
        {
            if (!chr.IsDead() && chr is EnemyCtrl)
            {
                if (searchHandle == -1)
                {
                    // 指定されたハンドルが敵でなければ、最初に見つかった生存敵を返す
                    retHandle = chr.GetChrHandle();
                    break;
                }
                // 指定されたハンドルの敵を発見したらフラグを立てる
                else if (chr.GetChrHandle() == searchHandle)
                {
                    isActiveFlg = true;
                    continue;
                }
                else if (isActiveFlg)
                {
                    retHandle = chr.GetChrHandle();
                    break;
                }
            }
        }

        return retHandle;
    }
    #endregion

    #region 死んでないプレイヤータイプセットを取得
    public HashSet<PLAYER_TYPE> GetAlivePlayerTypeSet()
    {
        HashSet<PLAYER_TYPE> set = new HashSet<PLAYER_TYPE>();
        foreach (var chr in m_chrList)
        {
            // Collects the original player type of each living HeroCtrl. Enemies that are not
            // heroes add nothing, and each team appears once.
            if (!chr.IsDead() && chr is HeroCtrl)
            {
                set.Add(chr.GetOriginPlayerType());
            }
        }
        return set;
    }
    #endregion

    #region 指定したHANDLEに従って、最小STEPのリストを返す
    public Dictionary<int, int> GetChainMinStep(int handle)
    {
        // Returns null for an unknown handle. Otherwise it returns a map from handle to the fewest
        // adjacency hops from the starting character.
        var ctrl = GetCharacterByHandle(handle);
        if (ctrl != null)
        {
            Dictionary<int, int> infoDic = new Dictionary<int, int>();
            _GetChainMinStep(ref infoDic, ctrl, 1);
            return infoDic;
        }
        return null;
    }

    /// <summary>
    /// Depth-first walk over living characters in the eight cells around ctrl that the map allows
    /// walking between. A neighbour is recorded and walked further from when it is new, or when
    /// this path reaches it in fewer steps than the value stored before.
    /// </summary>
    void _GetChainMinStep( ref Dictionary<int, int> infoDic, CharacterCtrl ctrl, int step)
    {
        DungeonMapCtrl dungeonCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        int[] mapPos = ctrl.GetMapPosition();
        // Example: A touches B and C, and B touches C. Starting from A, B gets 1, then C gets 2
        // through B. When A's loop reaches C, 1 is less than 2, so C is lowered to 1 and walked
        // again.
        foreach (var cCtrl in GetChrList())
        {
            int[] pos = cCtrl.GetMapPosition();
            int vx = pos[0] - mapPos[0];
            int vz = pos[1] - mapPos[1];

            // 隣接を調べる
            if (Mathf.Abs(vx) <= 1 && Mathf.Abs(vz) <= 1)
            {
                // Only the character being expanded is skipped. The start character is never put
                // in the dictionary at the outset, so a neighbour can reach it and record it with
                // step 2.
                if (vx == 0 && vz == 0) continue;
                if(dungeonCtrl.IsAbleToWalk(pos[0], pos[1], mapPos[0], mapPos[1], true, false, true, null, true, false))
                {
                    // Takes a copy of the keys so the membership test works on a snapshot while
                    // the dictionary is being written further down.
                    List<int> keys = new List<int>(infoDic.Keys);
                    if (!keys.Contains(cCtrl.GetChrHandle()))
                    {
                        infoDic[cCtrl.GetChrHandle()] = step;
                        _GetChainMinStep(ref infoDic, cCtrl, step+1);
                    }
                    else
                    { 
                        int memStep = infoDic[cCtrl.GetChrHandle()];
                        if (memStep > step)
                        {
                            infoDic[cCtrl.GetChrHandle()] = step;
                            _GetChainMinStep(ref infoDic, cCtrl, step + 1);
                        }
                    } 
                }           
            }
        }
    }
    #endregion

    #region すべてのキャラクターの表示描画を行うかどうか一括設定する。
    public void SetVisibleAllCharacter(bool isVisible)
    {
        foreach (var ctrl in m_chrList)
        {
            // Dead characters are skipped, so their models keep whatever visibility they had.
            if (ctrl.IsDead()) continue;
            ctrl.GetModelCtrl().SetVisible(isVisible);
        }
    }
    #endregion

    #region 指定したハンドル以外のキャラクターの表示描画を行うかどうか一括設定する。
    public void SetVisibleExcludeTarget(int excludeHandle, bool isVisible)
    {
        foreach (var ctrl in m_chrList)
        {
            // Same rule as SetVisibleAllCharacter, but the character with excludeHandle keeps its
            // visibility. An unknown handle excludes no one.
            if (ctrl.GetChrHandle() != excludeHandle && !ctrl.IsDead())
            {
                ctrl.GetModelCtrl().SetVisible(isVisible);
            }
        }
    }
    #endregion

    #region すべてのキャラの死亡アニメーションが終了しているかどうかを調べます
    /// <summary>
    /// すべてのキャラの死亡アニメーションが終了しているかどうかを調べます
    /// </summary>
    /// <returns><c>true</c> if this instance is dead animation end; otherwise, <c>false</c>.</returns>
    public bool IsDeadAnimationEnd()
    {
        // Returns true only if every dead character's animator is in the "Dead" state with
        // normalized time at least 1. With no dead characters it returns true. The loop stops at
        // the first one still playing.
        bool ret = true;

        foreach (var ctrl in m_chrList)
        {
            if (ctrl.IsDead() == true)
            {
                // A dead character whose animator has not yet entered "Dead" counts as not
                // finished, just like one part way through the animation.
                if (!ctrl.GetModelCtrl().GetChrAnimator().IsAnimatorStateName("Dead"))
                {
                    ret = false;
                }
                else
                {
                    if(ctrl.GetModelCtrl().GetChrAnimator().GetCurrentNormalizedTime() < 1.0f)
                    {
                        ret = false;
                    }
                }
            }

            if (!ret) break;
        }

        return ret;       
    }
    #endregion

    #region 敵キャラを全滅させます
    /// <summary>
    /// 敵キャラを全滅させます
    /// </summary>
    public void DestroyEnemys()
    {
        for (int i = 0; i < m_chrList.Count; i++)
        {
            CharacterCtrl ctrl = m_chrList[i];
            if (ctrl != null)
            {
                // Either test is enough. A character marked HERO_TYPE_ENEMY but now on a player's
                // side, such as an enemy spawned with another playerType, is also destroyed.
                if (ctrl.GetPlayerType() == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY ||
                    ctrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
                {
                    // Same Destroy, null and RemoveAt sequence as Update. The i-- keeps the loop
                    // from skipping the element that moves into slot i.
                    m_chrList[i].Destroy();
                    m_chrList[i] = null;
                    m_chrList.RemoveAt(i);
                    i--;

                }
            }//end if
        }//next i
    }
    #endregion

    #region 全キャラ削除
    public void DestroyAll()
    {
        // Calls Destroy on each controller and empties the list. Unlike Reload, it leaves the
        // handle counter running.
        for (int i = 0; i < m_chrList.Count; i++)
        {
            CharacterCtrl ctrl = m_chrList[i];
            if (ctrl != null)
            {
                m_chrList[i].Destroy();
                m_chrList[i] = null;
                m_chrList.RemoveAt(i);
                i--;
            }//end if
        }//next i
    }
    #endregion

    #region 指定したプレイヤータイプとヒーロータイプに一致するキャラクターのコントローラを破棄します。
    /// <summary>
    /// 指定したプレイヤータイプとヒーロータイプに一致するキャラクターのコントローラを破棄します。
    /// </summary>
    /// <param name="playerType">プレイヤーのタイプ.</param>
    /// <param name="heroType">ヒーローのタイプ.</param>
    public void DestroyHero(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
    {
        for (int i = 0; i < m_chrList.Count; i++)
        {
            CharacterCtrl ctrl = m_chrList[i];
            // Every match is destroyed, not only the first, so duplicates of the same player type
            // and hero type all go.
            if (ctrl != null && ctrl.GetPlayerType() == playerType && ctrl.GetHeroType() == heroType)
            {
                m_chrList[i].Destroy();
                m_chrList[i] = null;
                m_chrList.RemoveAt(i);
                i--;
            }
        }
    }

    #endregion

    #region 指定したハンドルのキャラクターコントローラを破棄します。
    /// <summary>
    /// 指定したハンドルのキャラクターコントローラを破棄します。
    /// </summary>
    /// <param name="handle">ハンドル.</param>
    public void DestroyByHandle(int handle)
    {
        for (int i = 0; i < m_chrList.Count; i++)
        {
            CharacterCtrl ctrl = m_chrList[i];
            // Keeps scanning after a match, so every controller with this handle is removed.
            if (ctrl != null && ctrl.GetChrHandle() == handle)
            {
                m_chrList[i].Destroy();
                m_chrList[i] = null;
                m_chrList.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

    #region 生存者のうち、最も小さいハンドルを取得
    public int GetMinHandle()
    {
        // Looks only at characters counted alive by GetChrList. If there are none, int.MaxValue is
        // returned.
        var list = GetChrList();
        int retHandle = int.MaxValue;
        foreach(var chr in list)
        {
            if (chr.GetChrHandle() < retHandle)
            {
                retHandle = chr.GetChrHandle();
            }
        }

        return retHandle;
    }
    #endregion

    #region 生存者のうち、最も大きなハンドルを取得
    public int GetMaxHandle()
    {
        // If no character is alive, int.MinValue is returned.
        var list = GetChrList();
        int retHandle = int.MinValue;
        foreach (var chr in list)
        {
            if (chr.GetChrHandle() > retHandle)
            {
                retHandle = chr.GetChrHandle();
            }
        }

        return retHandle;
    }
    #endregion

    #region 指定したハンドルの次のキャラのハンドルを取得
    public int GetNextHandle(int searchHandle)
    {
        List<int> chrHandleList = new List<int>();
        foreach (var chr in GetChrList())
        {
            chrHandleList.Add(chr.GetChrHandle());
        }

        // Sorts the living handles in ascending order. Example: handles {5, 0, 2} with
        // searchHandle 2 return 5. A searchHandle of 5 has no larger handle, so 5 itself is
        // returned and there is no wrap to 0.
        chrHandleList.Sort((a,b)=>{ return a - b; });

        foreach (var h in chrHandleList)
        {
            if (h > searchHandle)
            {
                return h;
            }
        }

        return searchHandle;
    }
    #endregion

    #region 指定したハンドルの前のキャラのハンドルを取得
    public int GetPrevHandle(int searchHandle)
    {
        List<int> chrHandleList = new List<int>();
        foreach (var chr in GetChrList())
        {
            chrHandleList.Add(chr.GetChrHandle());
        }

        // Same idea in descending order. With {5, 0, 2}, searchHandle 2 returns 0, and
        // searchHandle 0 returns 0 unchanged.
        chrHandleList.Sort((a, b) => { return b - a; });

        foreach (var h in chrHandleList)
        {
            if (h < searchHandle)
            {
                return h;
            }
        }

        return searchHandle;
    }
    #endregion

    #region 生存者数取得
    public int GetAliveCount()
    {
        // Counts characters with HP above 0 that are not flagged dead, as defined by GetChrList.
        return GetChrList().Count;
    }
    #endregion

    #region 全てのキャラにあるHP表示を指定した表示にします
    /// <summary>
    /// 全てのキャラにあるHP表示を指定した表示にします
    /// </summary>
    public void SetVisibleAllCharaHpCondition(bool isVisible)
    {
        foreach (var ctrl in m_chrList)
        {
            // Dead characters are skipped, so their HP display keeps its current state.
            if (ctrl.IsDead()) continue;
            ctrl.GetActionCtrl().GetHpConditionCtrl().GetHpConditionObject().SetActive(isVisible);
        }
            
    }
    #endregion

    #region 全てのキャラのマニュピレーターの選択解除処理
    /// <summary>
    /// 全てのキャラのマニュピレーターの選択解除処理
    /// </summary>
    public void ClearSelectAll()
    {
        foreach (var ctrl in m_chrList)
        {
            CharacterOperator op = ctrl.GetOperator();
            // Characters with no operator, or an operator with no manipulator, are skipped. Those
            // that have both get their selection cleared.
            if(op != null)
            { 
                ChrManipurator manip = op.GetManipurator();
                if(manip != null)
                { 
                    manip.ClearSelect();
                }
            }
        }

    }
    #endregion

    #region 大キャラがまだ存在するか
    /// <summary>
    /// 大キャラがまだ存在するか
    /// </summary>
    /// <returns><c>true</c>, if boss exists, <c>false</c> otherwise.</returns>
    public bool IsBoss()
    {
        // Checks the runtime type, not the IsBoss flag that GetBossDeadOrAlive uses. A BossCtrl
        // counts here even when dead.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl is BossCtrl)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 大キャラの Ctrl を取得
    /// <summary>
    /// 大キャラの Ctrl を取得
    /// </summary>
    /// <returns>The boss.</returns>
    public BossCtrl GetBoss()
    {
        // Returns the first BossCtrl in list order, dead or alive, or null.
        foreach (var ctrl in m_chrList)
        {
            if (ctrl is BossCtrl)
            {
                return ctrl as BossCtrl;
            }
        }
        return null;
    }
    #endregion

    #region CANT_WAIT状態のキャラのスキル位置リストの取得
    /// <summary>
    /// CANT_WAIT状態のキャラのスキル位置リストの取得
    /// </summary>
    /// <returns>The cant skill position list.</returns>
    public List<DAMAGE_SEARCH_INFO> GetAllCantSkillPosList()
    {
        List<DAMAGE_SEARCH_INFO> ret = new List<DAMAGE_SEARCH_INFO>();
        List<CharacterCtrl> ctrlList = GetChrList();

        foreach (var ctrl in ctrlList)
        {
            if (ctrl.IsDead()) continue;
            CharacterActionCtrl action = ctrl.GetActionCtrl();
            ChrStateCtrl state = action.GetStateCtrl();
            HeroStateCtrl hero = state as HeroStateCtrl;
            // Only characters whose state controller reports CHR_CANT_STATE_CANT_WAIT add
            // anything. Their skill positions are appended in list order.
            if (state.GetCantState() != CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT) continue;
            var skillParam = hero.GetActionSkillParam();
            ret.AddRange(hero.GetActionSkillPosList(skillParam));
        }

        return ret;
    }
    #endregion

    #region 指定したキャラのコリジョンリストが判定内にあるか？キャラ選択用
    public CharacterCtrl GetCharacterByColliderPosition(int x, int y)
    {
        // Matches a living character when any of its collider cells, cut to ints, equals (x, y).
        // The first match in list order is returned.
        return GetChrList().Find(e => e.GetColliderPositionList().Exists(v => (int)v.x == x && (int)v.y == y));
    }
    #endregion

    #region 全キャラのタッチ表示を隠す
    public void HideAllTouchSprite()
    {
        // Only characters counted alive by GetChrList have their touch display hidden.
        GetChrList().ForEach(x => x.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud(false));
    }
    #endregion

    #region 指定したプレイヤーに属する生存している仲間全員が指示済みかを確認
    /// <summary>
    /// Only living characters of this current player type whose hero type is BUDDY_1 or BUDDY_2 are
    /// checked. With no such buddy the result is true, and the first one without an instruction
    /// makes it false.
    /// </summary>
    public bool HasInstructionAllBuddy(CharacterDefine.PLAYER_TYPE playerType)
    {
        bool hasInstructionAllBuddy = true;
        foreach(var chr in m_chrList)
        {
            if (chr.GetPlayerType() != playerType)
            {
                continue;
            }

            if (chr.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 && chr.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2)
            {
                continue;
            }            

            if (chr.IsDead())
            {
                continue;
            }

            if (!chr.HasInstruction())
            {
                hasInstructionAllBuddy = false;
                break;
            }
        }
        return hasInstructionAllBuddy;
    }
    #endregion

    #region アニメーションの一時停止／再開   

    /// <summary>
    /// アニメーションの一時停止
    /// </summary>
    public void PauseAnimation()
    {
        // Dead characters are included too, so a death animation that is playing also freezes at
        // time scale 0.
        List<CharacterCtrl> ctrlList = GetDeadOrAliveChrList();
        foreach (var ctrl in ctrlList)
        {
            ctrl.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale(0.0f);
        }
    }

    /// <summary>
    /// アニメーションの再開
    /// </summary>
    public void ResumeAnimation()
    {
        List<CharacterCtrl> ctrlList = GetDeadOrAliveChrList();
        foreach (var ctrl in ctrlList)
        {
            // Sets every character's animator, dead or alive, back to a time scale of 1.
            ctrl.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale(1.0f);
        }
    }
    #endregion
    #endregion
}
