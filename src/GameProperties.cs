/*
 * Stores a small table of integer game values in a five-slot array indexed by
 * GameDefines.GAME_VALUE_TYPE cast to int. Values can be added to, read or overwritten
 * generically, or reached through the party attack helpers, which map the four player types to
 * their own value types. The constructor leaves every slot at zero, and Initialize sets only slot
 * 4. ResetPartyAttackCount zeroes slots 0 through 3 by number.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Ionic.Zlib;

/// <summary>
/// ゲーム用プロパティクラス
/// </summary>
public class GameProperties
{
    /// <summary>
    /// ゲーム値の保持用配列
    /// </summary>
    private int[] m_gameValueArray = new int[ 5 ];

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GameProperties()
    {
        //何もしない
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        // Only slot 4 is written here; the other slots keep whatever they hold, so calling this
        // again does not clear them.
        m_gameValueArray[ 4 ] = 2;
    }

    /// <summary>
    /// ゲーム値の追加
    /// </summary>
    /// <param name="type">ゲーム値の種類</param>
    /// <param name="value">ゲーム値</param>
    public void AddGameValue( GameDefines.GAME_VALUE_TYPE type, int value )
    {
        // An enum value outside 0–4 throws IndexOutOfRangeException, and in the default unchecked
        // context a large sum wraps around instead of failing.
        m_gameValueArray[ (int)type ] += value;
    }

    /// <summary>
    /// ゲーム値の取得
    /// </summary>
    /// <param name="type">ゲーム値の種類</param>
    /// <returns>ゲーム値</returns>
    public int GetGameValue( GameDefines.GAME_VALUE_TYPE type )
    {
        return m_gameValueArray[ (int)type ];
    }

    /// <summary>
    /// パーティアタック回数の加算
    /// </summary>
    /// <param name="playerType">プレイヤーの種類</param>
    public void AddPartyAttackCount( CharacterDefine.PLAYER_TYPE playerType )
    {
        // This starting value is overwritten in every case branch, and unknown types return before
        // it is used.
        GameDefines.GAME_VALUE_TYPE type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_1_ATTACK_COUNT;

        switch ( playerType )
        {
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_1_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_2_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_3_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_4_ATTACK_COUNT; break;
        // Player types other than the four listed are ignored and nothing is counted.
        default: return;
        }
        // For example, two calls with PLAYER_TYPE_PLAYER_2 raise the PLAYER_2 attack count slot
        // from 0 to 2.
        m_gameValueArray[ (int)type ]++;
    }

    /// <summary>
    /// パーティアタック回数の取得
    /// </summary>
    /// <param name="playerType">プレイヤーの種類</param>
    /// <returns>パーティアタック回数</returns>
    public int GetPartyAttackCount( CharacterDefine.PLAYER_TYPE playerType )
    {
        GameDefines.GAME_VALUE_TYPE type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_1_ATTACK_COUNT;

        switch( playerType )
    {
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_1_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_2_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_3_ATTACK_COUNT; break;
        case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4: type = GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_TEAM_PLAYER_4_ATTACK_COUNT; break;
        // Unknown player types report 0 rather than throwing.
        default: return 0;
        }
        return m_gameValueArray[ (int)type ];
    }

    /// <summary>
    /// パーティアタック回数のリセット
    /// </summary>
    public void ResetPartyAttackCount()
    {
        // Slots are cleared by fixed number, so this matches the attack counts only while their
        // enum values are 0 to 3.
        m_gameValueArray[ 0 ] = 0;
        m_gameValueArray[ 1 ] = 0;
        m_gameValueArray[ 2 ] = 0;
        m_gameValueArray[ 3 ] = 0;
    }

    /// <summary>
    /// 値を設定
    /// </summary>
    public void SetValue( GameDefines.GAME_VALUE_TYPE type, int value )
    {
        // Replaces the value outright, unlike AddGameValue, which adds to it.
        m_gameValueArray[ (int)type ] = value;
    }
  
}
