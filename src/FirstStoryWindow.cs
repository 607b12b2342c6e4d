/*
 * Plays a user's not-yet-viewed hero stories, one hero at a time. Show keeps only the stories
 * whose user status is 0. If any remain, it instantiates the window, which runs the UpdateStory
 * coroutine. For each story, UpdateStory opens a selection list of that hero's stories and waits
 * until button clicks fill m_playList. It then plays the queued entries through PlayStory and
 * reports completion to the server with _RequestFinishStory. m_isPlaying is shared: PlayStory sets
 * it while a film runs, and the film's end event, a load failure or a screen tap clear it.
 * UpdateStory also reuses it as its loop exit flag after reporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FirstStoryWindow : BaseMonoBehaviour {
	/// <summary>
	/// Stories chosen in the selection list, waiting to be played in order; UpdateStory drains it
	/// one entry at a time.
	/// </summary>
	private Queue<HeroStoryParam> m_playList = new Queue<HeroStoryParam>();
	/// <summary>
	/// The full list passed to Show, including entries with nonzero status; _RequestFinishStory
	/// looks up each story's status here.
	/// </summary>
	private List<UserHeroStoryParam> m_userStoryList;
	private GameObject m_blackBoard;
	private bool m_isPlaying;
	private int m_heroId;
	private SoundCtrl m_filmSoundCtrl;
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private UILabel m_message;
	[SerializeField]
	private GameObject m_storySelectWindow;
	private Script_SpriteStudio_PartsRoot m_root;
	private bool m_isGenerateVoice;
	/// <summary>
	/// Frame of the playing animation at which Update starts the story voice; it only matters while
	/// m_isGenerateVoice is set.
	/// </summary>
	private int m_voiceFrameNo;

	public override void Awake() {
		base.Awake();
		this.m_storySelectWindow.SetActive(false);
	}

	public override void Update() {
		// Fires once per film: the flag is cleared after the voice starts, so later matching
		// frames do nothing.
		if (null != m_root && m_isGenerateVoice && m_root.FrameNoNow == m_voiceFrameNo) {
			ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
			SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
			HeroParam heroParam = paramManager.GetHeroParam(m_heroId);
			sndMgr.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.STORY);
			m_isGenerateVoice = false;
		}
	}

	public static void Show(List<UserHeroStoryParam> userStoryList) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<int> storyIdList = new List<int>();
		foreach (UserHeroStoryParam userStory in userStoryList) {
			// Only status 0 entries are shown; if every entry is nonzero, no window is created at
			// all.
			if (userStory.status != 0) {
				continue;
			}
			HeroStoryParam heroStoryParam = paramManager.GetHeroStoryParam(userStory.story_id);
			storyIdList.Add(heroStoryParam.id);
		}
		if (storyIdList.Count == 0) {
			return;
		}
		GameObject go = ResourceUtility.InstantiatePrefab("Scene/Common/FirstStoryWindow");
		FirstStoryWindow script = go.GetComponent<FirstStoryWindow>();
		// Must be set before Initialize, because the coroutine started there reaches
		// _RequestFinishStory, which reads this list.
		script.m_userStoryList = userStoryList;
		script.Initialize(storyIdList);
	}

	public void Initialize(List<int> storyIdList) {
		UIUtilities.UIUtility.SetButtonAction(this.gameObject, "Collider", () => { this.OnClickScreen(); });
		StartCoroutine(UpdateStory(storyIdList));
	}

	/// <summary>
	/// Keeps one story per hero, the one with the highest hero_index; when indexes are equal, the
	/// first one seen stays. For a hero with stories at indexes 1, 4 and 2, the result holds only
	/// the index 4 story.
	/// </summary>
	private List<HeroStoryParam> Filter(List<int> storyIdList) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<int, HeroStoryParam> uniqueStoryDict = new Dictionary<int, HeroStoryParam>();
		foreach (int storyId in storyIdList) {
			HeroStoryParam story = paramManager.GetHeroStoryParam(storyId);
			int heroId = story.hero_id;
			if (uniqueStoryDict.ContainsKey(heroId)) {
				if (uniqueStoryDict[heroId].hero_index < story.hero_index) {
					uniqueStoryDict[heroId] = story;
				}
			} else {
				uniqueStoryDict.Add(heroId, story);
			}
		}
		List<HeroStoryParam> uniqueStoryList = new List<HeroStoryParam>();
		foreach (HeroStoryParam story in uniqueStoryDict.Values) {
			uniqueStoryList.Add(story);
		}
		return uniqueStoryList;
	}

	private IEnumerator UpdateStory(List<int> storyIdList) {
		foreach (HeroStoryParam story in storyIdList.Select(storyId => GameManager.GetInstance().GetParamManager().GetHeroStoryParam(storyId))) {

			// limitStory is the unviewed story itself, so buttons past its hero_index are shown
			// disabled.
			this._ShowStorySelectWindow(story, GameManager.GetInstance().GetParamManager().GetHeroStoryParamListByHeroId(story.hero_id));

			this.m_isPlaying = false;
			// Polls once per frame until a selection has been played and reported; an empty queue
			// just keeps waiting for a button click.
			while (!this.m_isPlaying) {
				if (this.m_playList.Count != 0) {
					HeroStoryParam heroStoryParam = this.m_playList.Dequeue();
					yield return StartCoroutine(this.PlayStory(heroStoryParam));
					// Completion is reported only after the last queued story plays, and the
					// report always returns true, so this ends the wait for the current story.
					if (this.m_playList.Count == 0 && this._RequestFinishStory(heroStoryParam)) {
						// この if 文に入ったらループ終了フラグを立てる
						this.m_isPlaying = true;
					}
				}
				yield return null;
			}
		}
		// 終了処理
		this.DestroySelf();
		yield break;
	}

	private void _ShowStorySelectWindow(HeroStoryParam limitStory, List<HeroStoryParam> heroStoryList) {
		this.m_storySelectWindow.SetActive(true);
		this.m_grid.Clear();

		foreach (HeroStoryParam story in heroStoryList) {

			HeroStoryParam _buttonValue = story;
			EventDelegate.Callback action = () => {
				this._OnClickStoryButton(_buttonValue, limitStory.hero_index, heroStoryList);
			};
			// Example: with limitStory at index 3, stories at indexes 1 to 3 are clickable and
			// index 4 onward is greyed out.
			bool enabled = story.hero_index <= limitStory.hero_index;
			this._AddButton(story, action, enabled);
		}
		// Items are added at local position zero; the grid lays them out and the scroll view
		// returns to its start.
		this.m_grid.repositionNow = true;
		this.m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	private void _AddButton(HeroStoryParam storyParam, EventDelegate.Callback action, bool enabled) {
		FirstStoryListItem item = FirstStoryListItem.CreateInstance(storyParam);
		item.SetEnabled(enabled);
		item.OnClickPlayButton = () => {
			if (action != null) {
				action();
			}
		};

		Transform trans = item.gameObject.transform;
		trans.parent = m_grid.transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
	}

	private void _OnClickStoryButton(HeroStoryParam selectedStory, int limitIndex, List<HeroStoryParam> heroStoryList) {
		MainMenuScene mainMenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		mainMenu.SetActiveMainIconList(false);
		// Enqueues the selected story and every later one up to the limit, in list order;
		// selecting index 2 with limit 4 queues indexes 2, 3 and 4.
		foreach (HeroStoryParam story in heroStoryList) {
			if (story.hero_index < selectedStory.hero_index) {
				continue;
			}
			if (limitIndex < story.hero_index) {
				continue;
			}
			m_playList.Enqueue(story);
		}
	}

	private IEnumerator PlayStory(HeroStoryParam story) {
		Resources.UnloadUnusedAssets();
		// Set before loading so the WaitWhile below also covers the asynchronous load; every
		// failure branch in the callback clears it, which ends the wait.
		this.m_isPlaying = true;
		this.m_heroId = story.hero_id;
		this.m_storySelectWindow.SetActive(false);

		GameObject storyObject = null;
		AssetBundleUtility.LoadCompressedAssetsOrDownload(
			story.resource_name,
			(UnityEngine.Object asset) => {
				if (asset == null) {
					this.m_isPlaying = false;
					return;
				}
				storyObject = Instantiate(asset) as GameObject;
				// The loaded asset is destroyed once it has been copied into the scene; the true
				// argument is what allows DestroyImmediate to remove an asset.
				DestroyImmediate(asset, true);
				if (storyObject == null) {
					this.m_isPlaying = false;
					return;
				}
				Camera camera = storyObject.GetComponent<Camera>();
				if (camera != null) {
					camera.cullingMask = 1 << LayerMask.NameToLayer("TransparentFX");
				}
				this.m_blackBoard = ResourceUtility.InstantiatePrefab("Scene/Common/BlackBoard");
				this.m_root = storyObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
				this.m_root.PlayTimes = 1;
				// Playing once and then clearing the flag is how a finished film ends the
				// WaitWhile in the coroutine.
				this.m_root.FunctionPlayEnd += (GameObject) =>
				{
					this.m_isPlaying = false;
					return true;
				};

				ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
				// The voice is scheduled only for the hero's last story; other films play without
				// it.
				if (paramManager.IsLastStoryByStoryId(story.id)) {
					this.m_isGenerateVoice = true;
					this.m_voiceFrameNo = this._GetFrameNoBy(story.resource_name);
				}else {
					this.m_isGenerateVoice = false;
					this.m_voiceFrameNo = 0;
				}
			});
		// Waits until the film ends, the load fails or OnClickScreen skips it; cleanup follows at
		// the end of that frame.
		yield return new WaitWhile(() => this.m_isPlaying);
		yield return new WaitForEndOfFrame();
		if (this.m_root != null) {
			UIUtilities.UIUtility.ReleaseObject(this.m_root);
			UnityEngine.Object.DestroyImmediate(this.m_root, true);
			this.m_root = null;
		}
		if(storyObject != null) {
			Destroy(storyObject);
		}
		if (this.m_blackBoard != null) {
			Destroy(this.m_blackBoard);
		}
		this.m_blackBoard = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Always returns true. Restores the menu BGM, choosing the second track when a dungeon select
	/// or battle menu instance exists. Then sends the ids of this hero's stories up to the played
	/// index whose user status is 0 to api/story/fin_play_story_first as a JSON array.
	/// </summary>
	private bool _RequestFinishStory(HeroStoryParam story) {
		if (this.m_blackBoard != null) {
			Destroy(this.m_blackBoard);
		}
		SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
		if (DungeonSelectMenuComponent.GetInstance() != null || BattleMenuComponent.GetInstance() != null) {
			sndMgr.GenerateBGM("bgm_m02.wav");
		} else {
			sndMgr.GenerateBGM("bgm_m01.wav");
		}
		if (this.m_filmSoundCtrl != null) {
			m_filmSoundCtrl.RequestDestroy();
			m_filmSoundCtrl = null;
		}

		ParameterManager paramManager = ParameterManager.GetInstance();
		List<HeroStoryParam> heroStoryList = paramManager.GetHeroStoryParamListByHeroId(story.hero_id);
		List<int> requestStoryIdList = new List<int>();
		foreach (HeroStoryParam heroStory in heroStoryList) {
			if (heroStory.hero_index > story.hero_index) {
				continue;
			}
			UserHeroStoryParam userHeroStory = this.m_userStoryList.Find(e => e.story_id == heroStory.id);
			if (userHeroStory.status != 0) {
				continue;
			}
			requestStoryIdList.Add(heroStory.id);
		}

		MainMenuScene mainMenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		mainMenu.SetActiveMainIconList(true);
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm parameter = new WWWForm();
		parameter.AddField("session_id", system.GetSessionId());
		parameter.AddField("master_version", system.GetMasterVersion());
		string array = MiniJSON.Json.Serialize(requestStoryIdList);
		parameter.AddField("hero_story_id_list", array);
		network.RequestConnection("api/story/fin_play_story_first", parameter, null, null, true, null, false);
		return true;
	}

	/// <summary>
	/// A tap skips the current film only while one is loaded: m_root and the blackboard both exist
	/// only between a successful load and the cleanup in PlayStory, so taps on the selection list
	/// are ignored.
	/// </summary>
	private void OnClickScreen() {
		if (this.m_root == null) {
			return;
		}
		if (this.m_blackBoard == null) {
			return;
		}
		this.m_isPlaying = false;
	}

	/// <summary>
	/// Re-shows the main menu icons hidden by _OnClickStoryButton before the window is destroyed.
	/// </summary>
	private void DestroySelf() {
		this.m_userStoryList = null;
		this.m_playList = null;
		this.m_blackBoard = null;
		this.m_filmSoundCtrl = null;
		this.m_grid = null;
		this.m_message = null;
		this.m_storySelectWindow = null;
		this.m_root = null;
		MainMenuScene mainMenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		mainMenu.SetActiveMainIconList(true);
		NGUITools.Destroy(this.gameObject);
	}

	/// <summary>
	/// Maps a film resource name to the frame at which its story voice plays; any other name gives
	/// -1.
	/// </summary>
	private int _GetFrameNoBy(string resName) {
		switch (resName) {
			case "story_arisa_06":
				return 6429;
			case "story_emiria_05":
				return 2983;
			case "story_guri_05":
				return 4221;
			case "story_izou_05":
				return 5537;
			case "story_monika_05":
				return 4500;
			case "story_aresu_05":
				return 3717;
			case "story_randoruhu_05":
				return 4781;
			default:
				break;
		}
		return -1;
	}
}
