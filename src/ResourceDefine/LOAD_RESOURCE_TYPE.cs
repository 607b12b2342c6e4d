/*
 * Two ways to load a resource: NORMAL at 0 and BUNDLE, an asset bundle, at 1.
 */
namespace ResourceDefine
{
    // ロードリソースの種類
    public enum LOAD_RESOURCE_TYPE
    {
        LOAD_RESOURCE_TYPE_NORMAL = 0,      // 通常
        LOAD_RESOURCE_TYPE_BUNDLE,          // アセットバンドル
    }
}
