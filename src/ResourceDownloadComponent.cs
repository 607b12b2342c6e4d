/*
 * Drives a resource download screen. SetData receives the list of downloads and an end callback,
 * starts one request per entry, and fills a paged carousel of tips or tutorial items to show while
 * the user waits. Each finished or skipped entry runs DownloadBinaryCallback, which bumps a shared
 * counter and redraws the progress label and bar; when the counter reaches the total, the end
 * callback runs. Tip items and their pager dots are added in pairs, so m_bannerTransformList,
 * m_pagerActiveList and m_pagerNormalList share indices. m_nowTips indexes all three while the
 * arrow buttons page left or right with wrap-around.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIUtilities;

public class ResourceDownloadComponent : BaseMonoBehaviour   {

        private const float PAGER_X = 0.0f;
        private const float PAGER_Y = 0.0f;
        private const float PAGER_Z = 0.0f;

        [SerializeField]
        private UICenterOnChild m_centerOnChild;
        [SerializeField]
        private UIWrapContent m_wrapContent;
        [SerializeField]
        private UIScrollView m_scrollView;
        [SerializeField]
        private UITable m_table;
        [SerializeField]
        private UISprite m_progressBarForeground;
        [SerializeField]
        private UILabel m_progressLabel;
        [SerializeField]
        private UIGrid m_goactiveGrid;
        [SerializeField]
        private UIGrid m_gonormalGrid;
        [SerializeField]
        private MhtbButton m_left;
        [SerializeField]
        private MhtbButton m_right;

        private List<Transform> m_bannerTransformList = new List<Transform>();
        private List<GameObject> m_tipsList = new List<GameObject>();
        private List<GameObject> m_pagerActiveList = new List<GameObject>();
        private List<GameObject> m_pagerNormalList = new List<GameObject>();
        /// <summary>
        /// Entries to fetch, replaced wholesale by SetData; its count sets the total that progress
        /// is compared against.
        /// </summary>
        private List<NetworkDefine.DOWNLOAD_INFO> m_downloadList = new List<NetworkDefine.DOWNLOAD_INFO>();
        /// <summary>
        /// Holds the needed total and the running completed count; each _RequestBinaryDownload call
        /// replaces it with a fresh object.
        /// </summary>
        private DownloadInfo m_downloadInfo;
        /// <summary>
        /// Index of the centred tip, shared by the banner list and both pager lists; reset to 0
        /// whenever the tips are rebuilt.
        /// </summary>
        private int m_nowTips;
        private float m_effectStartPosX;
        /// <summary>
        /// Run when the completed count reaches the total; while it is null, completion only
        /// updates the display.
        /// </summary>
        private Action m_endCallback = null;
        /// <summary>
        /// 初期処理
        /// 
        /// </summary>
        public override void Awake()
        {
                base.Awake();
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        /// 
        public void Start()
        {
                // The label starts at 0 of 0 and the bar at width 76, the same width the progress
                // formula gives at zero progress.
                ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
                m_progressLabel.text = parameterManager.GetMessage("IDC_TEXT_0000039", 0, 0);
                m_progressBarForeground.width = 76;
                // The left arrow pages back and the right arrow pages forward; both do nothing
                // while there is at most one tip.
                m_left.SetAction(new EventDelegate.Callback(SetBeforeTips));
                m_right.SetAction(new EventDelegate.Callback(SetNextTips));
        }

        /// <summary>
        /// ダウンロードデータの受け取り
        /// </summary>
        public void SetData(List<NetworkDefine.DOWNLOAD_INFO> info, Action endCallback)
        {
                // Downloads are requested before the tips are built. Entries already at the saved
                // version complete synchronously, so if every entry is cached, the end callback
                // fires before _SetTipsData runs.
                m_downloadList = info;
                m_endCallback = endCallback;
                _RequestBinaryDownload();
                _SetTipsData();
        }

        /// <summary>
        /// バイナリダウンロードを要求
        /// </summary>
        private void _RequestBinaryDownload()
        {
                GameNetwork network = GameManager.GetInstance().GetNetwork();

                m_downloadInfo = new DownloadInfo();
                m_downloadInfo.needDownloadResourceCount = m_downloadList != null ? m_downloadList.Count : 0;

                Application.targetFrameRate = 30;
                network.InitDownload();

                // The skip test compares the version saved under the resource id, used as a string
                // key, with the entry's resource_version. For example, id 105 saved with 3 and an
                // entry at version 3 counts as done without a request, while an entry at version 4
                // is requested.
                foreach (NetworkDefine.DOWNLOAD_INFO download in m_downloadList)
                {
                        /*リソースバージョンが同じだったら通信を飛ばして完了したものとする*/
                        if (SaveDataUtility.HasKey(download.resource_id.ToString()) && SaveDataUtility.GetInt(download.resource_id.ToString()) == download.resource_version)
                        {
                                DownloadBinaryCallback();
                                continue;
                        }

                        // The same callback serves both paths, so cached and downloaded entries
                        // move the counter identically.
                        network.RequestDownloadBinary(download, DownloadBinaryCallback);
                }
        }

        /// <summary>
        /// バイナリダウンロードのコールバック
        /// </summary>
        private void DownloadBinaryCallback() 
        {
                // Completion is detected only by count, not by which entry finished, so each entry
                // must produce exactly one call for the count to land on the total.
                m_downloadInfo.downloadedCount++;
                ActionUtility.Call<DownloadInfo>(_OnProgressHandler, m_downloadInfo);
        }

        /// <summary>
        /// プログレスを呼び出す
        /// </summary>
        private void _OnProgressHandler(DownloadInfo info)
        {
                ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
                // Float division gives the fraction done; for 3 of 4, progress is 0.75.
                float progress = (float)info.downloadedCount / (float)info.needDownloadResourceCount;

                m_progressLabel.text = parameterManager.GetMessage("IDC_TEXT_0000039", info.downloadedCount, info.needDownloadResourceCount);
                // Bar width runs from the base of 76 up to 1487 + 76 = 1563 at full. For 3 of 4,
                // (int)(1487 × 0.75) = 1115, so the width is 1191.
                m_progressBarForeground.width = (int)(1487.0f * progress) + 76;

                // Equality rather than greater-or-equal, so the end callback runs once, when the
                // count lands exactly on the total.
                if (info.downloadedCount == info.needDownloadResourceCount)
                {
                        if (m_endCallback != null)
                        {
                                Application.targetFrameRate = 30;
                                m_endCallback();
                        }
                }
        }

        /// <summary>
        /// Tipsデータのリセット
        /// </summary>
        private void ResetTipsData()
        {
                // Pager dots and tip objects are destroyed and all four lists cleared together, so
                // their indices stay aligned for the next build; m_tipsList holds the same objects
                // as the banner list, so it only needs clearing.
                m_pagerActiveList.ForEach(x => NGUITools.Destroy(x));
                m_pagerActiveList.Clear();
                m_pagerNormalList.ForEach(x => NGUITools.Destroy(x));
                m_pagerNormalList.Clear();


                m_bannerTransformList.ForEach(x => NGUITools.Destroy(x));
                m_bannerTransformList.Clear();
                m_tipsList.Clear();
                m_nowTips = 0;
        }

        /// <summary>
        /// Tipsデータを取得し、保存する
        /// </summary>
        public void _SetTipsData()
        {
                ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
                HelpManager helpManager = GameManager.GetInstance().GetHelpManager();

                // Clearing first makes a repeated call rebuild the carousel rather than append to
                // it.
                ResetTipsData();

                List<TipsParam> tipsList = parameterManager.GetTipsParamList();

                var panel = m_scrollView.GetComponent<UIPanel>();

                m_table.Clear();

                // A missing phase key yields -1, which selects the first-launch branch; any saved
                // phase of 0 or more shows the tutorial pages instead.
                int finishedPhase = SaveDataUtility.GetInt("KEY_FINISHED_RESOURCE_PHASE", -1);

                if (finishedPhase < 0)
                {
                        // 初回起動あたし
                        // Tips

                        foreach (TipsParam tipsParam in tipsList)
                        {
                                TipsItemCompornent tipsItemCompornent = TipsItemCompornent.CreateInstance(tipsParam);
                                _AddTips(tipsItemCompornent.gameObject);
                        }

                        // In this branch the tips are built, but the scroll panel is fully
                        // transparent and both arrows are hidden, so nothing can be seen or paged;
                        // SetVisibleTips reverses all three.
                        panel.alpha = 0;

                        m_left.gameObject.SetActive(false);
                        m_right.gameObject.SetActive(false);
                }
                else
                {
                        // チュートリアル
                        List<TutorialParam> paramList = helpManager.GetFindParamList(HelpDefine.SCENE_TYPE.SCENE_TYPE_RESOURCE_DOWNLOAD, 0, 0);
                        // Tutorial items for the resource download scene fill the carousel in the
                        // order the help manager returns them.
                        foreach (var param in paramList)
                        {
                                var itemCompornent = ResourceTutorialItemCompornent.CreateInstance(param);
                                _AddTips(itemCompornent.gameObject);
                        }

                        // Here the carousel is made visible at once, which also moves the items to
                        // another layer and requests the BGM.
                        SetVisibleTips();
                }

                // Viewインフォメーション
                m_goactiveGrid.gameObject.SetActive(false);
                // The normal grid is hidden too, so in either branch no pager dot shows, although
                // _AddTips and the paging methods still keep the dot states current.
                m_gonormalGrid.gameObject.SetActive(false);
        }

        /// <summary>
        /// 枚数追加
        /// </summary>
        /// <param name="listItem"></param>
        private void _AddTips(GameObject listItem)
        {
                // Each item is parented under the wrap content and placed at its local position;
                // the sort, table reposition and scroll reset below then lay out the whole set
                // again after every addition.
                listItem.transform.parent = m_wrapContent.transform;
                listItem.transform.localScale = Vector3.one;
                listItem.transform.localPosition = m_wrapContent.transform.localPosition;

                /*カメラにTipsが含まれるように強制的に変更*/
                foreach (Transform transform in listItem.GetComponentsInChildren<Transform>(true))
                {
                        transform.gameObject.layer = LayerMask.NameToLayer("Default");
                }

                // Both lists get the same object, and a pager pair is added below, keeping index i
                // of every list on the same tip.
                m_bannerTransformList.Add(listItem.transform);
                m_tipsList.Add(listItem);

                m_wrapContent.SortBasedOnScrollMovement();

                m_table.Reposition();
                m_scrollView.ResetPosition();


                // One active and one normal dot are created per tip; the pair is toggled so that
                // only one of them shows.
                GameObject goActive = ResourceUtility.InstantiatePrefab("Scene/MainMenu/cmn_pager.active");
                GameObject goNormal = ResourceUtility.InstantiatePrefab("Scene/MainMenu/cmn_pager.normal");

                m_goactiveGrid.AddChild(goActive.transform);
                m_gonormalGrid.AddChild(goNormal.transform);

                // depth
                UISprite activeSprite = goActive.GetComponent<UISprite>();
                activeSprite.depth = 5;
                UISprite normalSprite = goNormal.GetComponent<UISprite>();
                normalSprite.depth = 5;

                // position
                goActive.transform.localPosition = new Vector3(PAGER_X + m_pagerActiveList.Count * 38, PAGER_Y, PAGER_Z);
                goActive.transform.localScale = Vector3.one;
                // Dots sit 38 units apart in the order they were added. Count is read before the
                // new pair is appended, so the third tip's dots go to x = 2 × 38 = 76.
                goNormal.transform.localPosition = new Vector3(PAGER_X + m_pagerActiveList.Count * 38, PAGER_Y, PAGER_Z);
                goNormal.transform.localScale = Vector3.one;


                // Both dots start hidden; the branch below then shows the active dot for the first
                // tip and the normal dot for every later one.
                goActive.SetActive(false);
                goNormal.SetActive(false);
                m_pagerActiveList.Add(goActive);
                m_pagerNormalList.Add(goNormal);

                if (m_pagerActiveList.Count == 1) // 1個目
                {
                        m_pagerActiveList[0].SetActive(true);
                        m_pagerNormalList[0].SetActive(false);
                }
                else
                {
                        m_pagerActiveList[m_pagerActiveList.Count - 1].SetActive(false);
                        m_pagerNormalList[m_pagerNormalList.Count - 1].SetActive(true);
                }
        }

        /// <summary>
        /// Tipsをめくる
        /// </summary>
        public void SetNextTips()
        {
                // With zero or one tip there is nothing to page to, and the pager lists hold at
                // most one pair.
                if (m_bannerTransformList.Count <= 1)
                {
                        return;
                }

                int before = m_nowTips;

                m_nowTips++;

                // Past the last tip the index wraps to 0: with 3 tips, stepping forward from index
                // 2 gives 3, which resets to 0.
                if (m_nowTips >= m_bannerTransformList.Count)
                {
                        m_nowTips = 0;
                }

                m_centerOnChild.CenterOn(m_bannerTransformList[m_nowTips]);
                // The previous tip's dot switches to normal and the new tip's dot to active, so
                // the single active dot follows the centred tip.
                m_pagerActiveList[before].SetActive(false);
                m_pagerNormalList[before].SetActive(true);
                m_pagerActiveList[m_nowTips].SetActive(true);
                m_pagerNormalList[m_nowTips].SetActive(false);
        }

        /// <summary>
        /// Tipsを戻す
        /// </summary>
        public void SetBeforeTips()
        {
                if (m_bannerTransformList.Count <= 1)
                {
                        return;
                }

                int before = m_nowTips;

                m_nowTips--;

                // Before the first tip the index wraps to the last: with 3 tips, stepping back
                // from 0 gives -1, which becomes 2.
                if (m_nowTips < 0)
                {
                        m_nowTips = m_bannerTransformList.Count - 1;
                }

                m_centerOnChild.CenterOn(m_bannerTransformList[m_nowTips]);
                m_pagerActiveList[before].SetActive(false);
                m_pagerNormalList[before].SetActive(true);
                m_pagerActiveList[m_nowTips].SetActive(true);
                m_pagerNormalList[m_nowTips].SetActive(false);
        }

        /// <summary>
        /// Tips表示
        /// </summary>
        public void SetVisibleTips()
        {
                var panel = m_scrollView.GetComponent<UIPanel>();
                // Full alpha undoes the transparent panel set in the first-launch branch of
                // _SetTipsData.
                panel.alpha = 1;

                var grid = m_wrapContent.GetComponent<UIGrid>();
                grid.Reposition();

                // Every tip object and all its children, inactive ones included, move to the
                // CommonWindow layer, replacing the Default layer that _AddTips gave them.
                foreach (GameObject obj in m_tipsList)
                {
                        foreach (Transform transform in obj.GetComponentsInChildren<Transform>(true))
                        {
                                transform.gameObject.layer = LayerMask.NameToLayer("CommonWindow");
                        }
                }

                m_left.gameObject.SetActive(true);
                m_right.gameObject.SetActive(true);

                // BGM
                SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
                // Showing the tips also requests the download-screen BGM, once per call.
                soundManager.GenerateBGMFromRowData("bgm_m12.wav");
        }
}
