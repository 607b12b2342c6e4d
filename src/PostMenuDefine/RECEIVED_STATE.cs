/*
 * Receipt state for the post menu: NOT_RECEIVED at 0 and ALREADY_RECEIVED at 1.
 */
namespace PostMenuDefine
{
    // 受け取り状態
    public enum RECEIVED_STATE
    {
        NOT_RECEIVED = 0,       // 未受け取り
        ALREADY_RECEIVED,       // 受け取り済み
    }
}
