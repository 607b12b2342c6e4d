/*
 * Spawns damage HUD components and keeps them in step with their info records. GenerateDamageHud
 * gives each HUD a new depth, used as its ID, and stacks its height by how many records share its
 * map position. StopHud and PlayHud first prune HUDs whose animation has ended, removing both
 * component and info by depth, then act on the HUDs left.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//************************************************************************************************
// DamageHudManager
//************************************************************************************************
public class DamageHudManager
{
    /// <summary>
    /// Stack height wraps after this many HUDs at one position.
    /// </summary>
    private const int MAX_COUNT = 8;

    /// <summary>
    /// Only ever increases, so every HUD created here gets a distinct depth.
    /// </summary>
    private int m_lastDepth;

    private List<DamageDefines.DAMAGE_HUD_INFO> m_damageList = new List<DamageDefines.DAMAGE_HUD_INFO>();

    private List<DamageHudComponent> m_damageHudList = new List<DamageHudComponent>();

    public DamageHudManager()
    {
    }

    public static DamageHudManager GetInstance()
    {
        return GameManager.GetInstance().GetDamageHudManager();
    }

    //============================================================
    // 初期化処理
    //============================================================
    public void Initialize()
    {
    }

    //============================================================
    // 更新処理
    //============================================================
    public void Update()
    {
    }

    public void StopHud()
    {
        var tmp = _GetDamageHudList();

        foreach (var hud in tmp)
        {
            hud.Stop();
        }
    }

    public void PlayHud()
    {
        var tmp = _GetDamageHudList();

        foreach (var hud in tmp)
        {
            hud.Play();
        }
    }

    private List<DamageHudComponent> _GetDamageHudList()
    {

        // Loops over a copy because matching entries are removed from m_damageHudList while
        // looping.
        var list = new List<DamageHudComponent>(m_damageHudList);

        //! 終了したら削除
        foreach (var co in list.Where(e => e.IsEndAnimation))
        {
            m_damageHudList.RemoveWhere(e => e.Info.depth == co.Info.depth);

            m_damageList.RemoveWhere(e => e.depth == co.Info.depth);
        }

        // Returns the live list, not the copy.
        return m_damageHudList;
    }

    public void GenerateDamageHud(DamageDefines.DAMAGE_HUD_INFO info)
    {
        // Only info records not yet pruned count, so stacking depends on when StopHud or PlayHud
        // last ran.
        var sameInfoPosList = m_damageList.FindAll(e => FsArrayUtility.IntEquals(e.pos, info.pos));

        // Three records already at this position give 0.2 * 3 = 0.6; eight give 0.2 * (8 % 8) = 0
        // and start the stack again.
        info.y = 0.2f * (sameInfoPosList.Count % MAX_COUNT);

        m_lastDepth++;

        info.depth = m_lastDepth;

        m_damageList.Add(info);

        var co = DamageHudComponent.StartCutIn(info);

        m_damageHudList.Add(co);
    }

}
