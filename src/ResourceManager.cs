/*
 * Caches loaded Unity objects by path and counts how many holders each one has, so repeated loads
 * return the same object and freeing happens later in bulk. There are two separate pools: a
 * general one filled by LoadResource, LoadAsset and LoadAssetAsync, and a texture one filled only
 * by LoadSpriteTexture. Each load of a path adds one to its count, and RequestDestroy or
 * RequestDestroyTexture subtracts one. UnLoad or UnLoadSpriteTexture then releases every entry
 * whose count is zero or below. Initialize must run before any load or sweep, because the cache
 * dictionaries stay null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{

    // ロードしたリソースを保存
    private Dictionary<string, ResourceInfo> m_unityObjectMap;
    private Dictionary<string, int> m_countMap;		// クラス側で同じリソースを保持している数 ( 0 になったら削除 )

    /// <summary>
    /// Texture pool, touched only by LoadSpriteTexture, RequestDestroyTexture, UnLoadSpriteTexture
    /// and the quit handler, with its counts kept apart in m_textureCountMap.
    /// </summary>
    private Dictionary<string, ResourceInfo> m_textureObjectMap;
    private Dictionary<string, int> m_textureCountMap;

    /// <summary>
    /// Paths whose async load is still running, each with the callbacks to run when it ends; unlike
    /// the maps above, it exists from construction.
    /// </summary>
    private Dictionary<string, List<System.Action<Object>>> m_requestingAssets = new Dictionary<string, List<System.Action<Object>>>(); // アセットのローディング待ち

    public ResourceManager()
    {
    }

    public static ResourceManager GetInstance()
    {
        return GameManager.GetInstance().GetResourceManager();
    }

    /// <summary>
    /// Must be called before any load or sweep; it also registers the quit handler that zeroes all
    /// counts and frees both pools.
    /// </summary>
    public void Initialize()
    {
        m_unityObjectMap = new Dictionary<string, ResourceInfo>();
        m_countMap = new Dictionary<string, int>();

        m_textureObjectMap = new Dictionary<string, ResourceInfo>();
        m_textureCountMap = new Dictionary<string, int>();        

        // アプリケーション終了時に呼ばれる
        EventManager.GetInstance().onApplicationQuit.Add(_OnApplicationQuit);
    }

    public void Update()
    {

    }

    /// <summary>
    /// A cache hit adds one to the count and returns the stored texture; a miss loads the texture
    /// from an asset bundle and caches it with count 1. A failed load returns null and caches
    /// nothing, so the next call tries again.
    /// </summary>
    public Texture LoadSpriteTexture(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // 存在していたらカウンター足してそれを返す
        if (m_textureObjectMap.ContainsKey(path))
        {
            m_textureCountMap[path] += 1;
            ResourceInfo resourceInfoTmp = m_textureObjectMap[path];
            return resourceInfoTmp.resource as Texture;
        }

        Texture texture = AssetBundleUtility.LoadAsset<Texture>(path);

        if (texture != null)
        {
            // 情報を保存
            ResourceInfo resourceInfo;
            resourceInfo = new ResourceInfo();
            resourceInfo.resource = texture;
            resourceInfo.type = ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE;

            m_textureObjectMap[path] = resourceInfo;
            m_textureCountMap[path] = 1;
        }

        return texture;
    }

    public void LoadAssetAsync(string fileName, System.Action<Object> callback)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            ActionUtility.Call(callback, null);
            return;
        }

        string key = fileName;

        // The count entry is created before any branch so that all three paths below can add one;
        // a first request takes it from 0 to 1.
        if (!m_countMap.ContainsKey(key)) m_countMap[key] = 0;

        // キャッシュが存在していたらそれを返す
        if (m_unityObjectMap.ContainsKey(key))
        {
            m_countMap[key] += 1;
            ResourceInfo resourceInfoTmp = m_unityObjectMap[key];
            ActionUtility.Call(callback, resourceInfoTmp.resource as Object);
            return;
        }
        // ローディング待ち中はコールバック呼び出すだけで終わる
        if (m_requestingAssets.ContainsKey(key))
        {
            // A request made while the same path is loading joins that load: two calls before
            // completion leave count 2 and two queued callbacks.
            m_countMap[key] += 1;
            m_requestingAssets[key].Add(callback);
            return;
        }

        /*
		 * 通信開始
		 */
        // 使用中数を＋１
        m_countMap[key] += 1;

        // ローディング中扱いにして
        m_requestingAssets[key] = new List<System.Action<Object>>();
        m_requestingAssets[key].Add(callback);

        // On completion the result is cached and every queued callback receives it; only then is
        // the path removed from the pending list, so later requests take the cache branch.
        AssetBundleUtility.LoadAssetAsync<Object>(fileName,
           (resource) => {
                // 情報を保存
                ResourceInfo resourceInfo;
               resourceInfo = new ResourceInfo();
               resourceInfo.resource = resource;
               resourceInfo.type = ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE;
               m_unityObjectMap[key] = resourceInfo;
               // Puts back a zero count if a sweep removed the key while the load was pending, so
               // the new cache entry still has a count that UnLoad can find.
               if (!m_countMap.ContainsKey(key)) m_countMap[key] = 0;

                // コールバックを呼び出す
                List<System.Action<Object>> actionList = m_requestingAssets[key];
               ActionUtility.Calls(actionList, resource);

                // ローディング中扱いを解除する
                m_requestingAssets.Remove(key);
           }
       );
    }

    /// <summary>
    /// A cache hit ignores type and returns whatever the path was first loaded as; on a miss, the
    /// type picks Resources.Load or a GameObject bundle load and is stored so that _ReleaseObject
    /// knows how to free the object.
    /// </summary>
    public Object LoadResource(string path, ResourceDefine.LOAD_RESOURCE_TYPE type = ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        Object resource = null;

        // 存在していたらカウンター足してそれを返す
        if (m_unityObjectMap.ContainsKey(path))
        {
            m_countMap[path] += 1;
            resource = m_unityObjectMap[path].resource as Object;
        }
        else
        {
            /// ロードメソッドを切り替える
            switch (type)
            {
                // Unknown type values fall back to Resources.Load, and _ReleaseObject matches no
                // case for them.
                case ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL:
                default:
                    resource = Resources.Load(path);
                    break;
                case ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE:
                    resource = AssetBundleUtility.LoadAsset<GameObject>(path);
                    break;

            }

            if (resource != null)
            {
                // 情報を保存
                ResourceInfo resourceInfo;
                resourceInfo = new ResourceInfo();
                resourceInfo.resource = resource;
                resourceInfo.type = type;

                m_unityObjectMap[path] = resourceInfo;
                m_countMap[path] = 1;
            }
        }

        return resource;
    }

    /// <summary>
    /// On a cache hit the stored object is cast to T, which throws InvalidCastException if the path
    /// was first cached as another type.
    /// </summary>
    public T LoadAsset<T>(string path) where T : Object
    {
        if (string.IsNullOrEmpty(path))
        {
            return default(T);
        }

        // 存在していたらカウンター足してそれを返す
        if (m_unityObjectMap.ContainsKey(path))
        {
            m_countMap[path] += 1;
            ResourceInfo resourceInfoTmp = m_unityObjectMap[path];

            return (T)resourceInfoTmp.resource;
        }

        T tAsset = AssetBundleUtility.LoadAsset<T>(path);

        if (tAsset != null)
        {
            // 情報を保存
            ResourceInfo resourceInfo;

            resourceInfo = new ResourceInfo();
            resourceInfo.resource = tAsset;
            resourceInfo.type = ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE;

            m_unityObjectMap[path] = resourceInfo;
            m_countMap[path] = 1;
        }

        return tAsset;
    }

    /*
   * リソースを解放する
   */
    public void UnLoad()
    {
        // Iterates a copy because entries are removed from m_countMap inside the loop. Example:
        // counts {a: 2, b: 0} release only b, and both of b's entries are removed while a stays.
        Dictionary<string, int> clonemap = new Dictionary<string, int>(m_countMap);

        foreach (KeyValuePair<string, int> item in clonemap)
        {
            int count = item.Value;
            if (count > 0)
            {
                continue;
            }

            string path = item.Key;

            if (m_unityObjectMap.ContainsKey(path))
            {
                _ReleaseObject(m_unityObjectMap[path]);
                m_unityObjectMap.Remove(path);
            }

            // The count entry is removed even when no object is cached under the path.
            m_countMap.Remove(path);
        }
    }

    public void UnLoadSpriteTexture()
    {
        // Same sweep as UnLoad, over the texture pool.
        Dictionary<string, int> clonemap = new Dictionary<string, int>(m_textureCountMap);

        foreach (KeyValuePair<string, int> item in clonemap)
        {
            int count = item.Value;
            if (count > 0)
            {
                continue;
            }

            string path = item.Key;

            if (m_textureObjectMap.ContainsKey(path))
            {
                _ReleaseObject(m_textureObjectMap[path]);
                m_textureObjectMap.Remove(path);
            }

            m_textureCountMap.Remove(path);
        }
    }

    /*
	 * オブジェクトの削除
	 */
    private void _ReleaseObject(ResourceInfo info)
    {
        // The as-cast followed by Unity's null check also returns early for an object that has
        // already been destroyed.
        Object obj = info.resource as Object;
        if (obj == null)
        {
            return;
        }

        switch (info.type)
        {
            // Objects from Resources.Load are only dropped from the cache here;
            // Resources.UnloadUnusedAssets, which SceneManager calls after UnLoad, is what can
            // free them.
            case ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL:
                // 特に何もしないぽ。
                break;
            // The second argument lets DestroyImmediate destroy assets, not only scene objects.
            case ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE:
                // ゲームオブジェクトを削除
                Object.DestroyImmediate(obj, true);
                break;
        }
    }

    /*
	 * 外部から使用しているリソースを解放するリクエストを受け取る。
	 */
    public void RequestDestroy(string path)
    {
        // Only decrements; freeing waits for the next UnLoad. Unknown paths are ignored, and the
        // count is not clamped at zero.
        if (m_countMap.ContainsKey(path))
        {
            m_countMap[path] -= 1;
        }
    }

    public void RequestDestroyTexture(string path)
    {
        if (m_textureCountMap.ContainsKey(path))
        {
            m_textureCountMap[path] -= 1;
        }
    }

    /// <summary>
    /// 無圧縮AssetBundleからディレクトリ名を指定してアセットを取得(暫定)
    /// </summary>
    private Object LoadAtlasAssetsFromLocal(string fileName)
    {
        // Reads a whole bundle file from persistentDataPath and returns the first asset in it that
        // loads as a GameObject, or null.
        string path = Application.persistentDataPath + "/" + fileName;

        Object returnObject = null;

        if (!System.IO.File.Exists(path))
        {
            DebugLog.LogError("[" + path + "]が存在しません。");
            return returnObject;
        }
        
        UnityEngine.AssetBundle bundle = AssetBundle.LoadFromFile(path);
        if (bundle == null)
        {
            DebugLog.LogError("[" + path + "]は無圧縮のAssetBundleではありません。");
            return returnObject;
        }

        string[] assetNames = bundle.GetAllAssetNames();

        foreach (var assetkey in assetNames)
        {
            returnObject = bundle.LoadAsset<GameObject>(assetkey);
            if (returnObject == null)
            {
                continue;
            }

            break;
        }

        // Unload(false) closes the bundle but keeps assets already loaded from it, so returnObject
        // stays usable.
        bundle.Unload(false);

        return returnObject;
    }

    /// <summary>
    /// クライアント側で使用しているOriginalAtlasの数を返す
    /// </summary>
    public string GetTextureCount()
    {
        // Lists the general pool's counts as one "path：count" line each; the texture pool is not
        // included.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        foreach (KeyValuePair<string, int> count in m_countMap)
        {
            sb.AppendLine(count.Key + "：" + count.Value);
        }

        return sb.ToString();
    }

    /*
     * アプリケーション終了時に呼ばれる
	 */
    private void _OnApplicationQuit()
    {
        List<string> keyList = null;

        if (m_countMap != null)
        { // リクエストカウントを消す

            // The keys are copied first because writing values while enumerating the dictionary's
            // own Keys may throw.
            keyList = new List<string>(m_countMap.Keys);

            foreach (var key in keyList)
            {
                m_countMap[key] = 0;
            }
        }

        if (m_textureCountMap != null)
        { // リクエストカウントを消す

            keyList = new List<string>(m_textureCountMap.Keys);

            foreach (var key in keyList)
            {
                m_textureCountMap[key] = 0;
            }
        }

        // With every count now zero, these sweeps release every cached object in both pools,
        // however many holders it had.
        UnLoad();
        UnLoadSpriteTexture();
    }

    /*
	 * 内部クラス
	 */
    struct ResourceInfo
    {
        /// <summary>
        /// Held as object and cast back by each caller; type decides how _ReleaseObject disposes of
        /// it.
        /// </summary>
        public object resource;
        public ResourceDefine.LOAD_RESOURCE_TYPE type;
    }
}
