/*
 * Defines action nodes for characters; the move node carries a destination tile given when it is
 * created.
 */
using CharacterDefine;
using GameDefines;
public abstract class ChrActionNode
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    protected ChrActionNode() {}
}

public class ChrActionNode_Move : ChrActionNode
{
    /////////////////////
    //! 変数定義
    /////////////////////
    int[] m_destination;

    /////////////////////
    //! パブリック
    /////////////////////
    //! コンストラクタ
    public ChrActionNode_Move(){}
    //! インスタンス生成
    public static ChrActionNode_Move CreateInstance(int[] destination)
    {
        ChrActionNode_Move result = new ChrActionNode_Move();
        // The array is kept by reference, so later changes by the caller show through
        // GetDestination.
        result.m_destination = destination;
        return result;
    }
    // 目的地取得
    public int[] GetDestination()
    {
        return m_destination;
    }
}
