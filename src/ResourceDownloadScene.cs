/*
 * Fetches the resource list for the attribute's download phase, checks each entry against versions
 * saved on the device, and shows the download UI only when something is out of date. Initialize
 * waits for the first survey to close, sends the list request, then polls m_downloadEnd, which the
 * list callback and the error callback both set. When the UI reports completion, the server
 * resource version is saved per phase and the phase is marked finished. _OpenMainMenuScene then
 * disposes the scene, runs onEndDownload and opens the main menu if none exists. While no phase
 * has ever finished, the opening movie plays alongside the download UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リソースダウンロードのシーン.
/// </summary>
public class ResourceDownloadScene : SceneCtrl
{
    /// <summary>
    /// シーン用のオブジェクト.
    /// </summary>
    private GameObject m_SceneObj;

    /// <summary>
    /// 次のシーンのシーンコントロール.
    /// </summary>
    private SceneCtrl m_nextScene;
    
    /// <summary>
    /// オープニングを再生するオブジェクト.
    /// </summary>
    private GameObject m_movieObject;
    
    /// <summary>
    /// オープニングのフラグ.
    /// </summary>
    private bool m_isMoviePlay;
    
    /// <summary>
    /// シーンのアトリビュート.
    /// </summary>
    private ResourceDownloadSceneAttribute m_attr;
    
    /// <summary>
    /// Raw resource_version value from the list reply. It is saved as a string and parsed as an int
    /// into the per-phase version map.
    /// </summary>
    private object m_version;
    
    /// <summary>
    /// Set by the list callback or by the error callback; Initialize polls it.
    /// </summary>
    private bool m_downloadEnd;
    
    /// <summary>
    /// Set only by the error callback, so a reply without resource_list still counts as success.
    /// </summary>
    private bool m_isError;

    /// <summary>
    /// オープニングを飛ばすフラグ.
    /// </summary>
    private bool m_isSkipOp;

    /// <summary>
    /// ダウンロードリストのデータ.
    /// </summary>
    private List<NetworkDefine.DOWNLOAD_INFO> m_downloadList = new List<NetworkDefine.DOWNLOAD_INFO>();


    /// <summary>
    /// 次のシーンを生成する.
    /// </summary>
    /// <param name="phase">Phase.</param>
    /// <param name="onEndDownload">On end download.</param>
    public static void GenerateNextScene(ResourceDownloadDefine.PHASE phase, System.Action onEndDownload)
    {
        // The phase picks which resource set is listed and the key its version is saved under.
        // onEndDownload runs after the scene has disposed itself.
        ResourceDownloadSceneAttribute attr = new ResourceDownloadSceneAttribute();
        attr.phase = phase;
        attr.onEndDownload = onEndDownload;
        SceneManager.GetInstance().GenerateNextScene(GameDefines.SCENE_TYPE.SCENE_TYPE_RESOURCE_DOWNLOAD, attr);
    }

    /// 初期化.
    public override IEnumerator Initialize()
    {
        m_attr = attribute as ResourceDownloadSceneAttribute;
        CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();
        // Base initialization is started through the coroutine manager instead of being yielded,
        // so this method does not wait for it.
        coManager.Coroutine(base.Initialize());
        //最後に管理しているシーン.
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

        //アンケートの待機処理をしている.
        GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
        while (infoData.IsShowingFristEnquete() == true)
        {
            yield return null;
        }

        //ダウンロードデータをサーバーから受信.
        m_isError = false;
        _RequestResourceDownload(() =>
        {
            m_isError = true;
            m_downloadEnd = true;
        });

        while (m_downloadEnd == false)
        {
            yield return null;
        }
        // Transitioning is cleared once the list request has completed, before the error path and
        // the success path split.
        sceneManager.SetIsTransitioning(false);
        //エラーがなければダウンロードの実施.
        if (m_isError)
        {
            //エラー処理.
            WindowUtility.GenerateToTitleErrorWindow();

            yield break;
        }

        m_isError = false;
        //ダウンロードデータがあればリソースダウンロードシーンを表示する.
        if (m_downloadList.Count > 0)
        {
            m_SceneObj = ResourceUtility.InstantiatePrefab("Scene/ResourceDownload/ResourceDownloadScene");
            ResourceDownloadComponent resCo = m_SceneObj.GetComponent<ResourceDownloadComponent>();
            resCo.SetData(m_downloadList, () =>
            {
                //セーブデータに保存する用のデータ.
                SaveDataUtility.SetString("resource_version", m_version.ToString());

                // Versions are kept as one JSON object keyed by phase enum name. For example, for
                // a phase named P with server version 12, entry P becomes 12 and the other phases'
                // entries are kept.
                string versions = SaveDataUtility.GetString("KEY_RESOURCE_VERSION", string.Empty);

                Dictionary<string, object> vers = null;
                if (!string.IsNullOrEmpty(versions))
                {
                    vers = MiniJSON.Json.Deserialize(versions) as Dictionary<string, object>;
                }
                else
                {
                    vers = new Dictionary<string, object>();
                }

                string key = System.Enum.GetName(typeof(ResourceDownloadDefine.PHASE), m_attr.phase);

                vers[key] = int.Parse(m_version.ToString());

                string json_string = MiniJSON.Json.Serialize(vers);

                SaveDataUtility.SetString("KEY_RESOURCE_VERSION", json_string.ToString());
                // The finished phase stored here is read just below with a default of -1. The
                // opening is started only while no phase has ever been stored.
                SaveDataUtility.SetInt("KEY_FINISHED_RESOURCE_PHASE", (int)m_attr.phase);

                coManager.Coroutine(_OpenMainMenuScene());
            });
            int phase = SaveDataUtility.GetInt("KEY_FINISHED_RESOURCE_PHASE", -1);
            if (phase < 0)
            {
                coManager.Coroutine(OpeningCoroutine());
            }
        }
        else
        {
            // Nothing to download, so go on to the main menu directly.
            coManager.Coroutine(_OpenMainMenuScene());
        }
        yield return null;
    }

    /// <summary>
    /// オープニングの流れを行うコルーチン.
    /// </summary>
    /// <returns>The coroutine.</returns>
    private IEnumerator OpeningCoroutine()
    {
        //マルチメディアプレイヤーでUWPではコルーチンが上手く動かないので、リソースダウンロード完了後に動かす.
        while (true)
        {
            // Each frame: if the movie exists, wait for it to end or be skipped, then destroy it
            // and show the tips, leaving the loop only once the download component is found. If no
            // movie has started and this scene is the scene manager's next scene, wait for the
            // survey and start it. m_isMoviePlay keeps it from starting twice.
            if (m_movieObject != null)
            {
                MediaPlayerCtrl mediaplayerCtrl = m_movieObject.GetComponent<MediaPlayerCtrl>();
                if (mediaplayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END || m_isSkipOp)
                {
                    MediaPlayerCtrlUtility.DestroyMovie(m_movieObject);
                    m_movieObject = null;

                    ResourceDownloadComponent resDlComp = m_SceneObj.GetComponent<ResourceDownloadComponent>();
                    if (resDlComp != null)
                    {
                        resDlComp.SetVisibleTips();
                        break;
                    }
                }
            }
            else if (m_movieObject == null && !m_isMoviePlay)
            {
                //リソースダウンロードのシーンの時に起動させるように移動.
                SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
                //リソースダウンロードシーンでオープニングを再生する.
                if (sceneManager.GetNextScene() is ResourceDownloadScene)
                {
                    GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
                    //アンケートの待機処理をしている.
                    while (infoData.IsShowingFristEnquete() == true)
                    {
                        yield return null;
                    }

                    PlayOpening();
                }
            }
            yield return null;

        }
    }
    
    /// <summary>
    /// リソースのダウンロードリストをサーバーから受信する.
    /// </summary>
    /// <param name="err">Error.</param>
    void _RequestResourceDownload(System.Action err)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        string versions = SaveDataUtility.GetString("KEY_RESOURCE_VERSION", string.Empty);
        Dictionary<string, object> vers = null;
        if (!string.IsNullOrEmpty(versions))
        {
            vers = MiniJSON.Json.Deserialize(versions) as Dictionary<string, object>;
        }
        int resVer = 0;
        string key = System.Enum.GetName(typeof(ResourceDownloadDefine.PHASE), m_attr.phase);
        if ((vers != null) && (vers.ContainsKey(key)))
        {
            // Sends 0 when no version has been saved for this phase.
            resVer = int.Parse(vers[key].ToString());
        }

        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());
        form.AddField("resource_version", resVer);
        form.AddField("phase", (int)m_attr.phase);
        form.AddField("platform_type", ((int)ResourceUtility.GetCurrentPlatformType()).ToString());

        network.RequestConnection("api/resource/list_info_top",
                                  form, _RequestBinaryDownload, err);
    }

    /// <summary>
    /// リソースのダウンロードリストを読み込む.
    /// </summary>
    /// <param name="json">Json.</param>
    void _RequestBinaryDownload(string json)
    {
        Dictionary<string, object> response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
        // m_version stays null when resource_version is missing.
        response.TryGetValue("resource_version", out m_version);
        var results = (IList)response["resource_list"];
        // A null resource_list ends the request with an empty list, which leads straight to the
        // main menu.
        if (results == null)
        {
            m_downloadEnd = true;
            return;
        }
        m_downloadList.Clear();
        Dictionary<string, int> vers = new Dictionary<string, int>();
        foreach (Dictionary<string, object> item in results)
        {
            NetworkDefine.DOWNLOAD_INFO dl = new NetworkDefine.DOWNLOAD_INFO(item);
            // A resource is skipped when the int saved under its resource_id equals the listed
            // version. For example, saved 3 with listed 3 is skipped, listed 4 is queued, and an
            // id with nothing saved is queued.
            if (SaveDataUtility.HasKey(dl.resource_id.ToString()) && SaveDataUtility.GetInt(dl.resource_id.ToString(), 0) == dl.resource_version)
            {
                //ダウンロード済みの時は何もしない.
            }
            else
            {
                //ダウンロードしていない.
                m_downloadList.Add(dl);
            }
            vers[dl.resource_id.ToString()] = dl.resource_version;
        }
        m_downloadEnd = true;

    }


    /// <summary>
    /// 次に移行するシーンを呼ぶ.
    /// </summary>
    /// <returns>
    /// The main menu scene.
    /// </returns>
    private IEnumerator _OpenMainMenuScene()
    {
        // Waits half a second, then disposes this scene before calling onEndDownload, so its
        // objects are gone before the callback and the main menu creation.
        yield return new WaitForSeconds(0.5f);

        //最後のシーンを呼ぶ.
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        Dispose();

        ActionUtility.Call(m_attr.onEndDownload);

        // The main menu is created with isStartUp only when MainMenuScene.GetInstance returns
        // null.
        if (MainMenuScene.GetInstance() == null)
        {
            MainMenuSceneAttribute attr = new MainMenuSceneAttribute();
            attr.isStartUp = true;
            sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attr, true);
        }
    }

    /// <summary>
    /// 開放.
    /// </summary>
    public override void Dispose()
    {
        //ダウンロードの破棄.
        base.Dispose();
        // Unity's bool conversion treats destroyed objects as false, so objects already destroyed
        // are skipped.
        if (m_SceneObj)
        {
            Object.Destroy(m_SceneObj);
        }
        if (m_movieObject)
        {
            Object.Destroy(m_movieObject);
        }
        m_movieObject = null;
    }


    /// <summary>
    /// シーンのアクション起動のオンオフの設定.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public override void SetActive(bool isActive)
    {
        if (m_SceneObj != null)
        {
            int layerId = -1;
            if (isActive)
            {
                layerId = LayerMask.NameToLayer("CommonWindow");
            }
            else
            {
                layerId = LayerMask.NameToLayer("Default");
            }
            // 全ての子供レイヤー変更
            foreach (Transform child in m_SceneObj.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = layerId;
            }
        }
    }

    /// <summary>
    /// プレイのオプションを再生する.
    /// </summary>
    public void PlayOpening()
    {
        // Marks the opening as started first, so OpeningCoroutine does not start it again.
        m_isMoviePlay = true;

        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.DestroyBGM();
        Object pstMovie = Resources.Load("Movie/MoviePrefab");
        m_movieObject = Object.Instantiate(pstMovie, Vector3.zero, Quaternion.identity) as GameObject;
        //オープニングファイルのダウンロード確認.
        string movieFilePath = Application.persistentDataPath + "/" + GameDefines.Constants.OPENING_MOVIE_FILE;
        if (System.IO.File.Exists(movieFilePath))
        {
            MediaPlayerCtrl mediaplayerCtrl = GameObjectUtility.SafeGetComponent<MediaPlayerCtrl>(m_movieObject);
            mediaplayerCtrl.m_strFileName = "file://" + movieFilePath;
            mediaplayerCtrl.OnVideoFirstFrameReady += () =>
            {
            };
            // Autoplay is on here. When the file is missing, the skip flag makes OpeningCoroutine
            // destroy the movie object on its next pass.
            mediaplayerCtrl.m_bAutoPlay = true;
        }
        else
        {
            //ダウンロードされていないときはオープニングを飛ばす.
            m_isSkipOp = true;
        }
    }
}
