/*
 * Holds two fixed ten-slot flag arrays, the current and previous on-state of each node type,
 * indexed by casting a NodeTypes value to int. A value outside 0 to 9 makes any getter or setter
 * throw an index exception.
 */
using UnityEngine;

public class ChrMotionProperties
{
    //HandKey（攻撃接触判定）をONにするフラグ
    bool[] m_nodes = new bool[10];
    bool[] m_prevNodes = new bool[10];


    public ChrMotionProperties()
	{

	}

    //*************************************************************** public

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
    }
    
    /// <summary>
    /// id番目のノードが有効化どうか調べる
    /// </summary>
    public bool IsActiveNode(CharacterDefine.NodeTypes type)
    {
        return m_nodes[(int)type];
    }

    public bool IsPrevActiveNode(CharacterDefine.NodeTypes type)
    {
        return m_prevNodes[(int)type];
    }

    public void SetActiveNode(CharacterDefine.NodeTypes type, bool flag)
    {
        m_nodes[(int)type] = flag;
    }

    public void SetPrevActiveNode(CharacterDefine.NodeTypes type, bool flag)
    {
        m_prevNodes[(int)type] = flag;
    }

    //*************************************************************** private
}
