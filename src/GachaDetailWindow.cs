/*
 * Opens the gacha detail sub-menu for one GachaParam and shows its banner texture, loaded by the
 * parameter's detail_resource_id; Show stores the data before Initialize reads it.
 */
using UnityEngine;

public class GachaDetailWindow : SubMenuComponent
{
    [SerializeField]
    private UITexture m_texBannar = null;

    private GachaParam m_data = null;

    public static GachaDetailWindow Show(GachaParam gachaParam)
    {
        string prefabName = "Scene/Gacha/GachaDetailWindow";
        GameObject obj = SubMenuBase.ShowWindow(prefabName);
        GachaDetailWindow window = GameObjectUtility.SafeGetComponent<GachaDetailWindow>(obj);
        window.m_data = gachaParam;

        window.Initialize();

        return window;
    }

    public void Initialize()
    {
        m_texBannar.mainTexture = MahotobiUtility.GetGachaBannarTexture(m_data.detail_resource_id);
    }

    public override void OnDestroyMenu()
    {
        base.OnDestroyMenu();
    }
}
