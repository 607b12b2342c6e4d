/*
 * Keeps a character's action state in three fixed arrays indexed by casting FLAG_TYPE, VALUE_TYPE
 * and LOCK_TYPE: nineteen flags, thirty-two integers and six lock requests. Initialize must run
 * before any lock call, since the lock slots stay null until then, and it also resets every flag
 * and value. An enum value beyond an array's size throws IndexOutOfRangeException.
 */
using UnityEngine;
using CharacterDefine;

public class ChrActionProperties
{
    private SimpleLock[] m_lockRequests = new SimpleLock[6];
    private bool[] m_flagSet = new bool[19];
    private int[] m_valueSet = new int[32];

    public ChrActionProperties()
    {

    }

    /// <summary>
    /// プロパティ初期化
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < 6; i++)
        {
            m_lockRequests[i] = new SimpleLock();
            if (m_lockRequests[i] != null)
            {
                m_lockRequests[i].Initialize();
            }
        }
        for (int i = 0; i < 32; i++)
        {
            m_valueSet[i] = 0;
        }
        for (int i = 0; i < 19; i++)
        {
            m_flagSet[i] = false;
        }
    }

    /// <summary>
    /// フラグが立っていることをチェックする。
    /// </summary>
    public bool IsFlagSet(FLAG_TYPE type)
    {
        return m_flagSet[(int)type];
    }

    /// <summary>
    /// フラグを設定する。
    /// </summary>
    /// <param name="type"> フラグの種類 </param>
    /// <param name="flag"> フラグ </param>
    public void FlagSet(FLAG_TYPE type, bool flag)
    {
        m_flagSet[(int)type] = flag;
    }

    /// <summary>
    /// 値を加算する。
    /// </summary>
    public void AddValue(VALUE_TYPE type, int value)
    {
        // Addition is unchecked by default in C#, so a sum past int.MaxValue wraps to a negative
        // value.
        m_valueSet[(int)type] += value;
    }

    /// <summary>
    /// 値を設定する。
    /// </summary>
    public void SetValue(VALUE_TYPE type, int value)
    {
        m_valueSet[(int)type] = value;
    }

    /// <summary>
    /// 値を返す。
    /// </summary>
    /// <param name="type"> 値の種類 </param>
    /// <returns> 値 </returns>
    public int GetValue(VALUE_TYPE type)
    {
        return m_valueSet[(int)type];
    }

    public bool IsRequestLcoked(LOCK_TYPE type)
    {
        // The locking state lives in each SimpleLock; this class only picks the slot.
        return m_lockRequests[(int)type].IsRequestLocked();
    }

    public void RequestLock(LOCK_TYPE type)
    {
        m_lockRequests[(int)type].RequestLock();
    }

    public void RequestUnlock(LOCK_TYPE type)
    {
        m_lockRequests[(int)type].RequestUnlock();
    }
}
