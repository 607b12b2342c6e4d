/*
 * Queues pending main-menu popups and opens one per ShowWindow call. AddWindow stores a window
 * type with an optional argument, handle and tutorial chapter. It skips an entry whose type and
 * handle are already queued and places new entries in front of any queued TutorialWindow entry.
 * ShowWindow scans the queue, opens the first entry it recognizes, then removes the head of the
 * queue. A notice calls ShowWindow again from its confirm button, which chains to the next popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ShowWindowNoticeData {
	public MainMenuDefine.NOTICE_TYPE type { get; set; }
    /// <summary>
    /// Arguments substituted into the notice message; Generate gives an empty list or a list
    /// holding attr.
    /// </summary>
    public List<string> attribute { get; set; }

	public static ShowWindowNoticeData Generate(MainMenuDefine.NOTICE_TYPE type) {
		ShowWindowNoticeData data = new ShowWindowNoticeData()
		{
            type = type,
            attribute = new List<string>(),
		};
		return data;
	}

	public static ShowWindowNoticeData Generate(MainMenuDefine.NOTICE_TYPE type, string attr) {
		ShowWindowNoticeData data = new ShowWindowNoticeData()
		{
			type = type,
			attribute = new List<string>() { attr },
		};
		return data;
	}
}

public class ShowWindowTask {

	private List<TaskData> m_queue = new List<TaskData>();
	private class TaskData {
        public Type classType;
        public object arg;
		public int handle;
		public int chapter;	// チュートリアルのチャプター(シナリオ)ID
	}

    public void ShowWindow() {
		
        // The loop stops at the first entry it opens; an entry of an unrecognized type is passed
        // over and the scan moves on to the next one.
        foreach (TaskData data in this.m_queue) {
            object obj = data.arg;
            if (data.classType == typeof(StampWindow)) {
                MainMenuScene main = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
                main.ShowSubWindow("Scene/Stamp/StampWindow");
                break;
            }
            if (data.classType == typeof(MissionWindow)) {
                MainMenuScene main = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
                main.ShowSubWindow("Scene/Mission/MissionWindow");
                break;
            }
            if (data.classType == typeof(AdWindow)) {
                AdWindow.Show(obj as AdParam);
                break;
            }
            if (data.classType == typeof(AnnouncementWindow)) {
                AnnouncementWindow.Show(obj as AnnouncementDefine.AnnouncementData);
                break;
            }
            if (data.classType == typeof(FirstStoryWindow)) {
                FirstStoryWindow.Show(obj as List<UserHeroStoryParam>);
                break;
            }
			if (data.classType == typeof(TutorialWindow)) {
				// チュートリアルが開かれていない場合の正常フロー
				if (TutorialWindow.GetInstance() == null) {
					GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
					TutorialWindow script = TutorialWindow.Generate();
					// A chapter of 0 means none was given, so the user's saved tutorial chapter is
					// used.
					script.SetChapter(data.chapter != 0 ? data.chapter : userData.user.tutorial_chapter);
					break;
				} else {
					// 想定外だが、チュートリアル中にチュートリアルを開く処理をされた場合の例外処理
					GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
					TutorialWindow script = TutorialWindow.Generate();
					// This branch has no break, so after opening the tutorial the scan continues
					// to later entries.
					script.SetChapter(data.chapter != 0 ? data.chapter : userData.user.tutorial_chapter);
				}
			}

			if (data.classType == typeof(ShowWindowNoticeData)) {
				GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
                ShowWindowNoticeData noticeDataExtend = (ShowWindowNoticeData)data.arg;

				// Picks the message ID by notice type; any other type gives null.
				string messageID = EnumExtensions.Match<string>(noticeDataExtend.type)
					.Pattern(MainMenuDefine.NOTICE_TYPE.NOTICE_TYPE_TITLE, "IDC_TEXT_0000144")
					.Pattern(MainMenuDefine.NOTICE_TYPE.NOTICE_TYPE_SUPPORT, "IDC_TEXT_0000145")
					.Pattern(MainMenuDefine.NOTICE_TYPE.NOTICE_TYPE_ONLINE_BATTLE, "IDC_TEXT_0000298")
					.Pattern(MainMenuDefine.NOTICE_TYPE.NOTICE_TYPE_AUTO_BATTLE, "IDC_TEXT_0000301")
					.Default(null);

				ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
				string message = paramMgr.GetMessage(messageID, noticeDataExtend.attribute.ToArray());
				string confirmMessage = paramMgr.GetMessage("IDC_TEXT_0000010");

				guiMgr.GenerateWindow(
					message,
					confirmMessage,
					() => {
						this.ShowWindow();
					},
					false
				);
				break;
			}
        }
        // Removes the entry at index 0 whether or not an entry was opened above.
        _Dequeue();
    }

    public void AddWindow(Type p, int handle = 0, object args = null, int chapter = 0) {
        // Entries are unique per type and handle; adding the same pair again is ignored, so
        // queuing one type twice needs different handles.
        int index = this.m_queue.FindIndex(o => o.classType == p && o.handle == handle);
        if (index != -1) {
            return;
        }

        TaskData data = new TaskData();
        data.classType = p;
        data.arg = args;
        data.handle = handle;
		data.chapter = chapter;

		// TutorialWindow は優先度を上げる
		int tutorialWindowIndex = this.m_queue.FindIndex(o => o.classType == typeof(TutorialWindow));
		// Example: with Stamp and Tutorial queued, adding Mission gives Stamp, Mission, Tutorial,
		// which keeps the tutorial behind later additions.
		if (0 <= tutorialWindowIndex) {
			this.m_queue.Insert(tutorialWindowIndex, data);
		} else {
			this.m_queue.Add(data);
		}
    }

	public void AddNotice(ShowWindowNoticeData data) {
		// Gives each notice a handle one above the highest queued notice handle, so notices never
		// collide in AddWindow. The first notice gets 0; with handles 0 and 1 queued, the next
		// gets 2.
		int handle = 0;
		var noticeList = this.m_queue.Where(o => o.classType == typeof(ShowWindowNoticeData)).ToList();
        if (0 < noticeList.Count) {
			handle = noticeList.Max(o => o.handle) + 1;
		}
		this.AddWindow(typeof(ShowWindowNoticeData), handle, data);
	}

    public bool IsQueue() {
        bool b = this.m_queue != null && 0 < this.m_queue.Count;
        return b;
    }

    private void _Dequeue() {
        if (0 < this.m_queue.Count) {
            this.m_queue.RemoveAt(0);
        }
    }
}
