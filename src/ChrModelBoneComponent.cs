/*
 * Makes a character's shadow follow its model's root bone horizontally. Initialize picks the first
 * direct child of the body whose name ends in "Root"; each LateUpdate copies that bone's local x
 * and z onto the shadow, keeping the shadow's own height.
 */
using UnityEngine;

public class ChrModelBoneComponent : BaseMonoBehaviour
{
    CharacterCtrl m_owner = null;
    Transform m_trans;

    public ChrModelBoneComponent()
    {

    }

    public void Initialize( CharacterCtrl owner )
    {
        m_owner = owner;
        GameObject goTmp = m_owner.GetModelCtrl().GetBody();
        for( int i=0; i<goTmp.transform.childCount; ++i )
        {
            Transform trCur = goTmp.transform.GetChild(i);
            if( trCur.name.EndsWith( "Root" ) == true )
            {
                m_trans = trCur;
                break;
            }
        }
    }

    public override void LateUpdate ()
    {
        // Without Initialize or a matching child, the shadow stays where it is.
        if( m_trans != null )
        {
            Vector3 curRootPos = m_trans.localPosition;
            Vector3 offsetRootPos = new Vector3( 0.0f, 0.01f, 0.0f );
            ChrShadowCtrl shadowCtrl = m_owner.GetActionCtrl().GetShadowCtrl();
            Vector3 shadowPos = shadowCtrl.GetShadowObject().transform.localPosition;
            shadowPos.x = ( offsetRootPos.x + curRootPos.x );
            shadowPos.z = ( offsetRootPos.z + curRootPos.z );
            shadowCtrl.GetShadowObject().transform.localPosition = shadowPos;
        }
    }

}
