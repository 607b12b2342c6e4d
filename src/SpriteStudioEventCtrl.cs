/*
 * Plays a queue of SpriteStudio animation segments on a self-created full-view object, then
 * destroys that object. Initialize creates the host and attaches this component; the caller queues
 * segments with AddEvent and calls Play, which creates the _UpdateEvent iterator that Update steps
 * once per frame. _UpdateEvent loads the animation prefab and plays each queued event's frame
 * range with its textures and sounds. It removes each event when its animation stops. Touches
 * handled by _OnNext can cut a skippable event short or end a loop. Every exit of _UpdateEvent
 * invokes the end callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteStudioEventCtrl : MonoBehaviour
{
	public enum GENERATE_MODE
	{
		ASSET_BUNDLE,
		RAW_DATA,
	}

	/// <summary>
	/// Stays null until _UpdateEvent finds the loaded animation's root, so _OnNext ignores touches
	/// before then.
	/// </summary>
	Script_SpriteStudio_PartsRoot m_sriteStudioRoot = null;

	System.Action m_endCallback = null;
	/// <summary>
	/// Created by Play and advanced by Update. It is null before Play and again after the queue has
	/// finished.
	/// </summary>
	IEnumerator m_enumrator = null;

	/// <summary>
	/// Set by _OnNext only while the head event is skippable. The play loop reads it in the same
	/// Update call and breaks, otherwise clearing it each frame.
	/// </summary>
	bool m_skip = false;
	/// <summary>
	/// Subtracted from each event's endFrame to form OffsetFrameEnd: endFrame 60 with max 100 gives
	/// -40.
	/// </summary>
	int m_maxFrame;
	/// <summary>
	/// While true, Update returns at once, freezing both touch handling and playback.
	/// </summary>
	bool m_stop;
	GENERATE_MODE m_mode;

	Camera m_camera;
	/// <summary>
	/// While true, touches never end a looping event; only skippable events react.
	/// </summary>
	bool m_eternal = false;

	/// <summary>
	/// Captured from the root's material table the first time an event brings textures. Those
	/// materials receive the swapped textures and are destroyed once the queue is done.
	/// </summary>
	Material[] m_materialTableChange;

	/// <summary>
	/// The pending events. Index 0 is the one playing, and it is removed only after its animation
	/// stops.
	/// </summary>
	List<SpriteStudioEvent> m_eventList = new List<SpriteStudioEvent>();

	string m_prefabPath = string.Empty;

    /// <summary>
    /// Loads the host prefab from Resources, instantiates it at the origin, attaches this
    /// component, and passes in the path, max frame, mode and the host's Camera. Returns null if
    /// loading or instantiating fails. Nothing plays until Play is called.
    /// </summary>
    public static SpriteStudioEventCtrl Initialize(string path, int max, GENERATE_MODE mode = GENERATE_MODE.ASSET_BUNDLE)
	{
		Object asset = (Object) Resources.Load("SpriteStudio/SpriteStudioFullView");

		if(asset == null)
		{
			return null;
		}

		GameObject instance = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;

		if (instance == null)
		{
			return null;
		}

		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		instance.transform.localScale = Vector3.one;

		SpriteStudioEventCtrl ctrl = instance.AddComponent<SpriteStudioEventCtrl>();

		ctrl.SetPrefabPath(path);
		ctrl.SetMaxFrame(max);
        ctrl.SetMode(mode);
        ctrl.SetCamera(instance.GetComponent<Camera>());

		return ctrl;
	}

	void Update()
	{
		if (m_stop)
		{
			return;
		}

		// The touch is handled before MoveNext, so a touch takes effect in the same frame's step.
		if (FsInput.GetTouch(0) == FsTouchType.Began)
		{
			_OnNext();
		}

		if (m_enumrator != null)
		{
			m_enumrator.MoveNext();
		}
	}

	void OnDestroy()
	{
	}

	public void SetPrefabPath(string path)
	{
		m_prefabPath = path;
	}

	public void SetMaxFrame(int max)
	{
		m_maxFrame = max;
	}

	public void SetMode(GENERATE_MODE mode)
	{
		m_mode = mode;
	}

	public void SetCamera(Camera c)
	{
		m_camera = c;
	}

	public void SetCameraClearFlags(CameraClearFlags flag)
	{
		// The host may lack a Camera component, in which case this does nothing.
		if (m_camera != null)
		{
			m_camera.clearFlags = flag;
		}
	}

	public void Play(System.Action callback)
	{
		m_endCallback = callback;

		// Only the first Play creates the iterator. A later call while playback runs only replaces
		// the end callback.
		if(m_enumrator == null)
		{
			m_enumrator = _UpdateEvent();
		}
	}

	public void AddEvent(SpriteStudioEvent ev)
	{
		m_eventList.Add(ev);
	}

	public void SetStop(bool b)
	{
		m_stop = b;
	}

	public void SetEternal(bool b)
	{
		m_eternal = b;
	}

	/// <summary>
	/// On a touch, a skippable head event requests a skip. A non-skippable looping event, unless
	/// eternal, is switched to single play and has loop cleared, so it stops after its current
	/// pass.
	/// </summary>
	void _OnNext()
	{
        if (m_sriteStudioRoot == null)
		{
			return;
		}

        if (m_eventList.Count > 0)
		{
			// スキップは最優先される。
			if (m_eventList[0].skip)
			{
				if (!m_skip)
				{
					m_skip = true;
				}
			}
			else if (!m_eternal)
			{
				if(m_eventList[0].loop)
				{
					m_sriteStudioRoot.PlayTimes = 1;
					m_eventList[0].loop = false;
				}
			}
		}
	}

	/// <summary>
	/// Returns early, after invoking the end callback, if the path is empty or if loading,
	/// instantiating or finding the root fails. Those exits skip the cleanup at the end, so the
	/// host object remains.
	/// </summary>
	IEnumerator _UpdateEvent()
	{
		if (string.IsNullOrEmpty(m_prefabPath))
		{
			if ( m_endCallback != null )
				m_endCallback.Invoke();
			yield break;
		}

		bool loadEnd = false;
		Object resSpriteStudio = null;

		if (m_mode == GENERATE_MODE.ASSET_BUNDLE)
		{
			// The asset-bundle load reports back through this callback. loadEnd makes the loop
			// below wait frame by frame until the callback fires, while the Resources branch
			// finishes at once.
			AssetBundleUtility.LoadCompressedAssetFromPersistentData(m_prefabPath, (o) => { loadEnd = true; resSpriteStudio = o; });
		}
		else
		{
			resSpriteStudio = Resources.Load(m_prefabPath);
			loadEnd = true;
		}

		while(loadEnd == false)
		{
			yield return null;
		}


		if (resSpriteStudio == null)
		{
			if ( m_endCallback != null )
				m_endCallback.Invoke();
			yield break;
		}

		GameObject spriteStudio = Instantiate(resSpriteStudio, Vector3.zero, Quaternion.identity) as GameObject;

		if (spriteStudio == null)
		{
			if ( m_endCallback != null )
				m_endCallback.Invoke();
			yield break;
		}

		Transform v = transform.FindChild("View");
		// The instance goes under the host's View child when there is one, otherwise to the scene
		// root. Its local transform is reset after parenting.
		spriteStudio.transform.parent = (v != null ? v : null);
		spriteStudio.transform.localPosition = Vector3.zero;
		spriteStudio.transform.localRotation = Quaternion.identity;
		spriteStudio.transform.localScale = Vector3.one;

		yield return null;
		

		m_sriteStudioRoot = Library_SpriteStudio.UtilityParts.InstanceGetRoot(spriteStudio);

		if (m_sriteStudioRoot == null)
		{
			if ( m_endCallback != null )
				m_endCallback.Invoke();
			yield break;
		}

		// 初期設定ではシーンのはじめだけを再生
		m_sriteStudioRoot.OffsetFrameStart		= 0;
		m_sriteStudioRoot.OffsetFrameEnd		= 1;
		// アニメーションを停止
		m_sriteStudioRoot.AnimationStop();

		var soundManager = GameManager.GetInstance().GetSoundManager();
		while ( m_eventList.Count > 0 )
		{
			var ssEvent = m_eventList[0];

			// The begin callback runs before the event's frame range, textures and sounds are
			// applied.
			if ( ssEvent.begincallback != null ) {
				ssEvent.begincallback.Invoke();
			}

			m_sriteStudioRoot.OffsetFrameStart = ssEvent.startFrame;
			m_sriteStudioRoot.OffsetFrameEnd = ssEvent.endFrame - m_maxFrame;
			m_sriteStudioRoot.PlayTimes = ssEvent.loop ? 0 : 1;

			if ( ssEvent.texData != null ) {
				// The table is captured once and reused, so textures swapped by an earlier event
				// stay until a later event replaces them.
				if ( m_materialTableChange == null ) {
					m_materialTableChange = m_sriteStudioRoot.TableMaterial;
				}
				foreach ( var t in ssEvent.texData.dic ) {
					foreach ( var m in m_materialTableChange ) {
						// Matching is by name prefix, so one key can retexture several materials.
						if ( m != null && m.name.StartsWith(t.Key) ) {
							m.mainTexture = t.Value;
						}
					}
				}
			}

			m_sriteStudioRoot.AnimationPlay();

			var soundCtrlList = new List<SoundCtrl>();
			if ( ssEvent.soundData != null ) {
				foreach ( var s in ssEvent.soundData.soundList ) {
					SoundDefines.CREATE_SOUND_INIT_PARAM initParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
					initParam.id = s.id;
					initParam.isLoop = false;
					initParam.startTime = s.startTime;
					initParam.delay = s.delay;
					initParam.voiceType = s.voiceType;
					// Sounds never loop. voiceType 0 plays a sound effect that honours startTime;
					// any other value plays a voice of that group, and startTime is not passed on.
					if ( s.voiceType == 0 ) {
						initParam.soundType = SoundDefines.SoundType.SOUND_TYPE_SE;
						var cs = soundManager.GenerateSound(initParam);
						if ( s.endDestroy ) {
							soundCtrlList.Add(cs);
						}
					} else {
						initParam.soundType = SoundDefines.SoundType.SOUND_TYPE_VOICE;
						var cs = soundManager.GenerateVoice(initParam.voiceType, initParam.id, initParam.delay);
						if ( s.endDestroy ) {
							soundCtrlList.Add(cs);
						}
					}
				}
			}

			// Each frame while the animation plays, a pending skip breaks out only for a skippable
			// event. Any other skip flag is dropped before yielding.
			while ( m_sriteStudioRoot.AnimationCheckPlay() ) {
				if (m_skip && ssEvent.skip) {
					break;
				}
				m_skip = false;
				yield return null;
			}
			m_skip = false;

			if (soundCtrlList.Count > 0) {
				foreach ( var cs in soundCtrlList ) {
					cs.RequestDestroy();
				}
			}

			// Removing the head makes the next event index 0 for both this loop and _OnNext.
			m_eventList.Remove(ssEvent);
		}

		if ( m_endCallback != null ) {
			m_endCallback.Invoke();
		}

		// Cleared after the callback, so a Play call made from inside the callback does not start
		// a new iterator.
		m_enumrator = null;

		// The swapped material table is destroyed first, then the host object together with this
		// component.
		if(m_materialTableChange != null)
		{
			for (int i = 0; i < m_materialTableChange.Length; ++i)
			{
				DestroyImmediate(m_materialTableChange[i], true);
			}
		}

		Destroy(gameObject);
	}
}
