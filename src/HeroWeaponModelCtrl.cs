/*
 * Builds the hero's weapon mesh from its weapon data, grafts it onto the hero body, and then
 * changes the color, skinned-mesh visibility and layer of the result. Initialize stores the owner
 * and runs the build once; the body model and weapon data must already exist, or it returns early
 * with the renderer arrays still null, which the other methods treat as nothing to change.
 */
using UnityEngine;

public class HeroWeaponModelCtrl
{
    private HeroCtrl m_owner = null;
    private GameObject m_weaponModelObject = null;
    private SkinnedMeshRenderer[] m_modelSkins = null;
    private Renderer[] m_modelRenderers = null;

	public void Initialize( HeroCtrl owner )
    {
        m_owner = owner;

        _CreateWeaponModel();
	}
	
	public void Update()
    {
	}

    void _CreateWeaponModel()
    {
        //装備データ取得
        GameObject heroBodyObject = m_owner.GetModelCtrl().GetBody();
        if ( heroBodyObject == null )
        {
            return;
        }

        WeaponData weaponData = m_owner.GetWeaponData();
        if ( weaponData == null )
        {
            return;
        }

        //武器モデル作成
        // 武器の取り付け位置取得
        GameObject weaponObject = GameObjectExtensions.FindDeep( heroBodyObject, "R_Wep", true );
        // R_Wep is only a locator: the weapon pieces are attached beside it under its parent, and
        // the node itself is destroyed afterwards.
        if ( weaponObject == null )
        {
            DebugLog.LogError( "アタッチ位置が見当たらない" );
            return;
        }

        GameObject weaponModelObject = MahotobiUtility.GetWeaponModel( weaponData.GetModelId() );
        if ( weaponModelObject == null )
        {
            return;
        }
        m_weaponModelObject = GameObject.Instantiate( weaponModelObject ) as GameObject;

        if ( m_weaponModelObject == null )
        {
            return;
        }

        // 武器に装備分のテクスチャをアタッチ
        var tex = MahotobiUtility.GetWeaponTexture( weaponData.GetTextureId() );
        if ( tex != null )
        {
            ModelUtility.SetMaterialsTextureInChildren( m_weaponModelObject, tex, null );
        }

        var shader = Resources.Load( "Shader/WeaponTextureShader" ) as Shader;
        if ( m_weaponModelObject != null )
        {
            m_weaponModelObject.layer = LayerMask.NameToLayer( "Character" );

            Renderer[] rs = m_weaponModelObject.GetComponentsInChildren<Renderer>();
            foreach ( var r in rs )
            {
                r.gameObject.layer = LayerMask.NameToLayer( "Character" );
                // Reading Renderer.material gives each renderer its own material instance, so the
                // shader and later color changes leave the shared asset untouched.
                r.material.shader = shader;
            }
        }

        // The skins include inactive children, while the renderer array takes only active ones, so
        // ChangeColor skips renderers hidden at build time.
        m_modelSkins = m_weaponModelObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );
        m_modelRenderers = m_weaponModelObject.GetComponentsInChildren<Renderer>();

        Transform[] transforms = m_weaponModelObject.GetComponentsInChildren<Transform>( true );
        foreach ( var child in transforms )
        {
            // Every transform, root included, is moved straight under R_Wep's parent, which
            // flattens the model; assigning parent keeps each world pose, and the pieces are no
            // longer children of the objects destroyed below.
            child.parent = weaponObject.transform.parent;
        }

        // Destroying the root and the R_Wep node does not happen until the end of the frame. After
        // that, checks against m_weaponModelObject read as null, so SetLayer does nothing.
        GameObject.Destroy( m_weaponModelObject );
        GameObject.Destroy( weaponObject );
    }
    
    public void ChangeColor( Color color )
    {
        if ( m_modelRenderers != null )
        {
            foreach ( Renderer renderer in m_modelRenderers )
            {
                // Cached entries can be destroyed objects, such as a renderer on the destroyed
                // root, and those compare equal to null here.
                if ( renderer != null )
                {
                    renderer.material.color = color;
                }
            }
        }
    }

    public void SetVisibleOnlySkin( bool visible )
    {
        if ( m_modelSkins == null )
        {
            return;
        }

        foreach ( SkinnedMeshRenderer renderer in m_modelSkins )
        {
            if ( renderer != null )
            {
                renderer.enabled = visible;
            }
        }
    }

    public void SetLayer( int layer )
    {
        if ( m_weaponModelObject != null )
        {
            NGUITools.SetLayer( m_weaponModelObject, layer );
        }
    }
}
