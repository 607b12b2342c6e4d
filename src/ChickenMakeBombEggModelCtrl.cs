/*
 * Builds the bomb egg model at the owner's pose and always applies one fixed texture instead of a
 * colour from the egg's parameters. It then attaches the bomb animator, whose finish check keys on
 * the "Move" state.
 */
using System;
using UnityEngine;
using CharacterDefine;

public class ChickenMakeBombEggModelCtrl : ChickenMakeEggModelCtrl
{

    // コンストラクタ
    public ChickenMakeBombEggModelCtrl()
    {

    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="owner">所有者</param>
    public override void Initialize(CharacterCtrl owner,ChickenMakeEggCtrl eggCtrl)
    {

        m_owner = owner;

        // The texture swap below needs the skins collected here, so the model is created first.
        _CreateEggModel(owner.GetPosition(), owner.GetQuaternion());

        // ボムのため、色は固定
        _ChangeEggColor();

        m_eggAnimatorCtrl = new ChickenMakeBombEggAnimatorCtrl();
        if (m_eggAnimatorCtrl != null)
        {
            m_eggAnimatorCtrl.Initialize(m_owner,this);
        }

    }

    /// <summary>
    /// 色を変更する
    /// </summary>
    void _ChangeEggColor()
    {
        string strAssetName = "Object/Model/Textures/obj3010800";

        // テクスチャは子機テクスチャのため、現在はリソース直接指定
        Texture tex = Resources.Load(strAssetName) as Texture;
     
        // マテリアル差し替え
        foreach (SkinnedMeshRenderer mesh in m_eggModelSkins)
        {
            mesh.material.mainTexture = tex;
        }

    }


}
