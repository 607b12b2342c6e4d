/*
 * Shows a before-and-after preview of a hero's stats for a pending point assignment and lets the
 * player accept or cancel it. Show instantiates the prefab at PATH_PREFAB and passes the caller's
 * HeroStatusCalculator and five point deltas to Initialize. Initialize fills the left labels from
 * the current calculator and the right labels from the object returned by DeepCopy, rebuilt with
 * the deltas added. OK reports back to the owning CharaPointAssignmentComponent before closing,
 * and both buttons end in CloseSelf, which restores the main menu's shared sub-window elements.
 */
using UnityEngine;

public class CharaPointConfirmWindow : SubMenuWindow {

    public const string PATH_PREFAB = "Scene/Character/CharaPointConfirmWindow";

    /// <summary>
    /// Left-column labels hold the hero's current values; the matching m_r fields below hold the
    /// preview values.
    /// </summary>
    [SerializeField]
    private UILabel m_lPhyAtk;
    [SerializeField]
    private UILabel m_lPhyDef;
    [SerializeField]
    private UILabel m_lCrt;
    [SerializeField]
    private UILabel m_lMagAtk;
    [SerializeField]
    private UILabel m_lMagDef;
    [SerializeField]
    private UILabel m_lEva;
    [SerializeField]
    private UILabel m_lHp;
    [SerializeField]
    private UILabel m_lAcc;

    [SerializeField]
    private UILabel m_lStr;
    [SerializeField]
    private UILabel m_lInt;
    [SerializeField]
    private UILabel m_lVit;
    [SerializeField]
    private UILabel m_lAgi;
    [SerializeField]
    private UILabel m_lDex;

    /// <summary>
    /// Right-column preview labels, tinted green in Initialize where their text differs from the
    /// left label.
    /// </summary>
    [SerializeField]
    private UILabel m_rPhyAtk;
    [SerializeField]
    private UILabel m_rPhyDef;
    [SerializeField]
    private UILabel m_rCrt;
    [SerializeField]
    private UILabel m_rMagAtk;
    [SerializeField]
    private UILabel m_rMagDef;
    [SerializeField]
    private UILabel m_rEva;
    [SerializeField]
    private UILabel m_rHp;
    [SerializeField]
    private UILabel m_rAcc;

    [SerializeField]
    private UILabel m_rStr;
    [SerializeField]
    private UILabel m_rInt;
    [SerializeField]
    private UILabel m_rVit;
    [SerializeField]
    private UILabel m_rAgi;
    [SerializeField]
    private UILabel m_rDex;

    [SerializeField]
    private MhtbButton m_cancel;
    [SerializeField]
    private MhtbButton m_ok;

    /// <summary>
    /// Component that receives AssignmentConfirmCallback when the player presses OK.
    /// </summary>
    private CharaPointAssignmentComponent m_parent;


    public static CharaPointConfirmWindow Show(CharaPointAssignmentComponent parent, HeroStatusCalculator calc1, int str, int vit, int inte, int agi, int dex)
    {
        // ShowWindow creates the window from the prefab path; the component must sit on its root
        // object for GetComponent to find it.
        GameObject win = ShowWindow(PATH_PREFAB);
        CharaPointConfirmWindow confirmWindow = win.GetComponent<CharaPointConfirmWindow>();

        confirmWindow.Initialize(parent, calc1, str, vit, inte, agi, dex);

        return confirmWindow;
    }

    public void Initialize(CharaPointAssignmentComponent parent, HeroStatusCalculator calc1, int str, int vit, int inte, int agi, int dex)
    {
        // Shared sub-window elements are hidden while this window is open; CloseSelf shows them
        // again.
        GetMainMenu().SetVisibleSubWindowCommons(false);

        m_parent = parent;

        //今のステータスを入れます.
        m_lPhyAtk.text = calc1.GetPhysicalAtk().ToString();
        m_lPhyDef.text = calc1.GetPhysicalDef().ToString();
        m_lCrt.text = calc1.GetCritical().ToString();
        m_lMagAtk.text = calc1.GetMagicAtk().ToString();
        m_lMagDef.text = calc1.GetMagicDef().ToString();
        m_lEva.text = calc1.GetAvoid().ToString();
        m_lHp.text = calc1.GetHp().ToString();
        m_lAcc.text = calc1.GetHit().ToString();

        m_lStr.text = calc1.GetStrPointSum().ToString();
        m_lInt.text = calc1.GetIntPointSum().ToString();
        m_lVit.text = calc1.GetVitPointSum().ToString();
        m_lAgi.text = calc1.GetAgiPointSum().ToString();
        m_lDex.text = calc1.GetDexPointSum().ToString();

        //計算機をコピーして、足した時の値を求めます.

        HeroStatusCalculator temp = FsObjectUtility.DeepCopy(calc1) as HeroStatusCalculator;
        // Deltas are added to the hero parameters of the object returned by DeepCopy rather than
        // through calc1, and Build recomputes that object's stats from them.
        HeroParam parm = temp.GetHeroParam();
        parm.str += str;
        parm.vit += vit;
        parm.intelligence += inte;
        parm.agi += agi;
        parm.dex += dex;

        temp.Build(parm);

        m_rPhyAtk.text = temp.GetPhysicalAtk().ToString();
        m_rPhyDef.text = temp.GetPhysicalDef().ToString();
        m_rCrt.text = temp.GetCritical().ToString();
        m_rMagAtk.text = temp.GetMagicAtk().ToString();
        m_rMagDef.text = temp.GetMagicDef().ToString();
        m_rEva.text = temp.GetAvoid().ToString();
        m_rHp.text = temp.GetHp().ToString();
        m_rAcc.text = temp.GetHit().ToString();
        
        m_rStr.text = temp.GetStrPointSum().ToString();
        m_rVit.text = temp.GetVitPointSum().ToString();
        m_rInt.text = temp.GetIntPointSum().ToString();
        m_rAgi.text = temp.GetAgiPointSum().ToString();
        m_rDex.text = temp.GetDexPointSum().ToString();

        //値が違うならグリーンに色を変更する.
        m_rPhyAtk.color = ((m_lPhyAtk.text != m_rPhyAtk.text) ? Color.green : Color.white);
        m_rPhyDef.color = ((m_lPhyDef.text != m_rPhyDef.text) ? Color.green : Color.white);
        m_rCrt.color = ((m_lCrt.text != m_rCrt.text) ? Color.green : Color.white);
        m_rMagAtk.color = ((m_lMagAtk.text != m_rMagAtk.text) ? Color.green : Color.white);
        m_rMagDef.color = ((m_lMagDef.text != m_rMagDef.text) ? Color.green : Color.white);
        m_rEva.color = ((m_lEva.text != m_rEva.text) ? Color.green : Color.white);
        m_rHp.color = ((m_lHp.text != m_rHp.text) ? Color.green : Color.white);
        m_rAcc.color = ((m_lAcc.text != m_rAcc.text) ? Color.green : Color.white);

        m_rStr.color = ((m_lStr.text != m_rStr.text) ? Color.green : Color.white);
        m_rInt.color = ((m_lInt.text != m_rInt.text) ? Color.green : Color.white);
        m_rVit.color = ((m_lVit.text != m_rVit.text) ? Color.green : Color.white);
        m_rAgi.color = ((m_lAgi.text != m_rAgi.text) ? Color.green : Color.white);
        m_rDex.color = ((m_lDex.text != m_rDex.text) ? Color.green : Color.white);

        // Cancel closes without contacting the parent.
        m_cancel.SetAction(CloseSelf);
        m_ok.SetAction(_Ok);

        OnInitialize();
    }

    private void _Ok()
    {
        //　PointAssignmentComponentのOKを呼び出してCloseCallbackさせます.
        m_parent.AssignmentConfirmCallback();

        // Parent is notified before the window closes, so its network request is started first.
        CloseSelf();
    }

    public override void CloseSelf()
    {
        // Restores what Initialize hid and also turns the background filter on before the base
        // close runs; both OK and cancel pass through here.
        GetMainMenu().SetVisibleSubWindowCommons(true);
        GetMainMenu().SetVisibleBackgroundFilter(true);
        base.CloseSelf();
    }

}
