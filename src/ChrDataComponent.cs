/*
 * Unity component that holds the CharacterCtrl passed to Initialize and forwards player-type and
 * hero-type queries to it.
 */
using UnityEngine;

public class ChrDataComponent : MonoBehaviour {

    private CharacterCtrl m_owner;        // キャラデータ所有者

    ~ChrDataComponent()
    {
    }

    /// <summary>
    /// データコンポーネントを初期化する
    /// </summary>
	public void Initialize(CharacterCtrl owner) {
        // Call this first, because GetPlayerType and GetHeroType dereference m_owner without
        // checking for null.
        m_owner = owner;
    }

    /// <summary>
    /// キャラデータ所有者を取得する
    /// </summary>
    public CharacterCtrl GetOwner()
    {
        return m_owner;
    }

    /// <summary>
    /// プレイヤー種別を取得する
    /// </summary>
    public CharacterDefine.PLAYER_TYPE GetPlayerType()
    {
        return m_owner.GetPlayerType();
    }
    
    /// <summary>
    /// 主人公種別を取得する
    /// </summary>
    public CharacterDefine.HERO_TYPE GetHeroType()
    {
        return m_owner.GetHeroType();
    }
}
