/*
 * Plays story films over the current screen. Show creates the window. Starting it with a resource
 * name or a local file loads and plays one film. Starting it with story IDs plays them one after
 * another: PlayEndCallback tears down the previous film, then either asks the server for the next
 * ID's resource through api/story/play_story or closes the window. _LoadAsset instantiates each
 * loaded film, pops the played ID, and registers PlayEndCallback for the film's end and,
 * optionally, for screen taps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryWindow : BaseMonoBehaviour {
	/// <summary>
	/// Holds the most recently shown window.
	/// </summary>
	private static StoryWindow _instance;
	private CharaMenuComponent m_parent;
	private List<int> m_storyId;
	private GameObject m_blackBoard;
	private Action m_onEndAction;
	private SoundCtrl m_filmSoundCtrl;
	/// <summary>
	/// Only the resource-name overload can turn this off; when false, no tap handler is registered,
	/// so taps do not skip the film.
	/// </summary>
	private bool m_enabledClick = true;
	private GameObject m_storyObject;
	private Script_SpriteStudio_PartsRoot m_root;
	private bool m_isGenerateVoice;
	private int m_voiceFrameNo;
	/// <summary>
	/// True from the server request until the asset arrives; during that time PlayEndCallback does
	/// nothing, so repeated taps cannot send a second request.
	/// </summary>
	private bool m_isLoading;

	public enum LOAD_TYPE {
		API,	//! API との通信
		LOCAL,	//! ローカルデータの読み込み
	}

	public static StoryWindow Show() {
		GameObject obj = ResourceUtility.InstantiatePrefab("Scene/Common/StoryWindow");
		StoryWindow script = obj.GetComponent<StoryWindow>();
		_instance = script;
		return script;
	}

	public static StoryWindow GetInstance() {
		return _instance;
	}

	public override void Start() {
	}

	public override void Update() {
		// Requires m_parent, so the voice plays only for windows started with a
		// CharaMenuComponent; it fires once, at the frame chosen in _LoadAsset.
		if (null != m_root && m_isGenerateVoice && m_root.FrameNoNow == m_voiceFrameNo && null != m_parent) {
			ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
			SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
			HeroParam heroParam = paramManager.GetHeroParam(m_parent.GetCurrentElement().heroId);
			sndMgr.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.STORY);
			m_isGenerateVoice = false;
		}
	}

	/// <summary>ローカルからストーリーの読込</summary>
	/// <param name="fileName">StreamingAssets から見た読込先のファイル名</param>
	public void InitializeFromLocal( string fileName ) {
		AssetBundleUtility.LoadCompressedAssetsOrDownload( fileName , ( UnityEngine.Object obj ) => {
			this.SetActiveUI( false );
			this._LoadAsset( obj );
		} );
	}

	/// <summary>ストーリーを PLAY する</summary>
	public void Initialize(int storyId) {
		List<int> storyIdList = new List<int>();
		storyIdList.Add(storyId);
		this.Initialize(null, storyIdList);
	}

	public void Initialize(List<int> storyId) {
		this.Initialize(null, storyId);
	}

	public void Initialize(string resourceName, bool isSetButtonAction = true) {
		SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
		this.m_enabledClick = isSetButtonAction;
		sndMgr.DestroyBGM();
		AssetBundleUtility.LoadCompressedAssetsOrDownload(resourceName, this._LoadAsset);
	}

	public void Initialize(CharaMenuComponent parent, List<int> storyId) {
		this.m_parent = parent;
		this.m_storyId = storyId;
		// Starts playback: with no film loaded yet, PlayEndCallback has nothing to tear down and
		// goes straight to requesting the first ID, or closes on a null or empty list.
		this.PlayEndCallback(null);
	}

	/// <summary>小編終了時のコールバック処理</summary>
	public void SetEndAction(Action onEndAction) {
		this.m_onEndAction = onEndAction;
	}

	/// <summary>
	/// Serves as the film-end handler, the tap handler and the starter; returns true in every path.
	/// </summary>
	private bool PlayEndCallback(GameObject a) {
		if (this.m_isLoading) {
			return true;
		}
		if (this.m_blackBoard != null) {
			Destroy(this.m_blackBoard);
		}
		if (this.m_storyObject != null) {
			UIUtilities.UIUtility.ReleaseObject(this.m_storyObject);
			Destroy(this.m_storyObject);
		}
		if (this.m_filmSoundCtrl != null) {
			m_filmSoundCtrl.RequestDestroy();
			m_filmSoundCtrl = null;
		}

		if (this.m_storyId != null && this.m_storyId.Count > 0) {
			this.m_isLoading = true;
			// The ID stays in the list here; _LoadAsset removes it once the film is loaded.
			this._RequestPlayStory(this.m_storyId[0]);
		}else {
			this.Close();
		}
		return true;
	}

	//! ストーリー再生完了通知
	private void _RequestPlayStory(int storyId) {
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm parameter = new WWWForm();
		parameter.AddField("session_id", system.GetSessionId());
		parameter.AddField("master_version", system.GetMasterVersion());
		parameter.AddField("hero_story_id", storyId.ToString());
		network.RequestConnection("api/story/play_story", parameter, this._PlayStoryCallback);
	}

	private void _PlayStoryCallback(string json) {
		this.SetActiveUI(false);
		if (null != this.m_parent) {
			this.m_parent.ReloadByJson(json);
		}
		Dictionary<string, object> responseData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		// The server response must contain story_resource_name; that name picks the film to load.
		string resourceName = responseData["story_resource_name"].ToString();

		SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
		sndMgr.DestroyBGM();

		AssetBundleUtility.LoadCompressedAssetsOrDownload(resourceName, this._LoadAsset);
	}

	private void _LoadAsset(UnityEngine.Object resource) {
		// Unity reports a destroyed component as null, so a load that finishes after the window
		// has closed is dropped.
		if (this == null) {
			return;
		}
		this.m_isLoading = false;
		ActionUtility.Calls(EventManager.GetInstance().onPlayStory);

		if (resource == null) {
			this.Close();
			return;
		}

		GameObject storyObject = Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
		if (storyObject == null) {
			DebugLog.LogError("ファイルが存在しないか、不正なファイルです。");
			this.Close();
			return;
		}
		this.m_storyObject = storyObject;

		SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
		this.m_filmSoundCtrl = sndMgr.GenerateSE(SeDefine.Constants.SE_ID_STORY_FILM);
		sndMgr.DestroyBGM();

		storyObject.transform.SetParent(this.gameObject.transform);
		storyObject.transform.localPosition = Vector3.zero;
		storyObject.transform.localRotation = Quaternion.identity;
		storyObject.transform.localScale = Vector3.one;

		// Stays -1 when the film came from a resource name or a local file, which turns the voice
		// off below.
		int storyId = -1;
		if (this.m_storyId != null) {
			storyId = this.m_storyId[0];
			this.m_storyId.RemoveAt(0);
		}

		if (null == storyObject) {
			this.PlayEndCallback(null);
			return;
		}
		Camera camera = storyObject.GetComponent<Camera>();
		if (camera != null) {
			camera.cullingMask = 1 << LayerMask.NameToLayer("TransparentFX");
		}
		this.m_blackBoard = ResourceUtility.InstantiatePrefab("Scene/Common/BlackBoard");
		this.m_root = storyObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
		this.m_root.PlayTimes = 1;
		// Playing once and then calling PlayEndCallback advances to the next ID or closes the
		// window.
		this.m_root.FunctionPlayEnd += this.PlayEndCallback;

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		if (storyId != -1 && paramManager.IsLastStoryByStoryId(storyId)) {
			this.m_isGenerateVoice = true;
			// resource.name is the loaded asset's name, matched against the table in
			// _GetFrameNoBy.
			this.m_voiceFrameNo = this._GetFrameNoBy(resource.name);
		}else {
			this.m_isGenerateVoice = false;
			this.m_voiceFrameNo = 0;
		}

		if (this.m_enabledClick) {
			UIUtilities.UIUtility.SetButtonAction(this.gameObject, "Collider", () => {
				this.PlayEndCallback(null);
			});
		}
	}

	/// <summary>
	/// Runs the end action and restores the hidden UI before destroying the window.
	/// </summary>
	private void Close() {
		this.OnPlayingEnd();
		if (this.m_blackBoard != null) {
			Destroy(this.m_blackBoard);
		}
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
		NGUITools.Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}


	private void OnPlayingEnd() {
		ActionUtility.Call(this.m_onEndAction);
		this.SetActiveUI(true);
	}

	private void SetActiveUI(bool isActive) {
		UserGUIComponent userGUI = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
		// The tarot GUI is toggled only when the user GUI exists.
		if (userGUI != null) {
			userGUI.SetVisible(isActive);
			TarotComponent tarotGUI = TarotComponent.GetInstance();
			if (tarotGUI != null) {
				tarotGUI.gameObject.SetActive(isActive);
			}
		}
	}

	/// <summary>
	/// Maps a film resource name to the frame at which its story voice plays; unknown names give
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
