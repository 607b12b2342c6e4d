/*
 * Runs timed animation events for one character. LoadActionFile reads a JSON ".ae" file from
 * persistent data and builds a begin and an end keyframe for each recognised event node. It stores
 * them sorted, keyed by the Animator hash of "Base Layer.<node>". The caller pushes clip playback
 * state through SetClipList or SetClipInfo. UpdateEvent then fires each unexecuted keyframe once
 * the matching clip's animeTime reaches it, and FinishActionEvent or FinishAllActionEvent clear
 * isExecute so events can play again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ActionEventCtrl {
	public ActionEventCtrl() {}

    // Methods
    public virtual void Initialize(CharacterCtrl owner)
    {
        // The owner is checked by UpdateEvent and handed to every node that _CreatActionEvent
        // builds, so Initialize must run before LoadActionFile.
        this.m_owner = owner;
    }

    public void UpdateEvent()
    {
		foreach( ActionEventDefine.ACTION_EVENT_INFO action_info in m_actionEventList ){
		foreach( ActionEventDefine.CLIP_INFO clip_info in m_clipInfoList ){
			// A clip drives an event only when both its name and its state hash match; two
			// matching clip entries would walk the same keyframes twice in one frame.
			if( clip_info.clipName == action_info.animeName && clip_info.hash == action_info.hash ){
				if(m_owner.IsDead()==false){
					float anim_time = clip_info.animeTime;
							foreach( ActionEventKeyFrame keyframe in action_info.timeList ){
								// Loop SFX nodes get Update every frame while the owner is alive,
								// whether or not their keyframe has fired yet.
								if( keyframe.GetActionType() == ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_LOOP )
									keyframe.node.Update();
								if( keyframe.isExecute == false ){
									// With animeTime 0.5, every unexecuted keyframe at or below
									// 0.5 fires this frame, in timeList order.
									if( anim_time >= keyframe.time ){
										keyframe.ExecuteEvent();
									}
								}
							}
				}
			}
		}
		}
    }

    /// <summary>
    /// The clip loop only repeats the reset per clip entry; with an empty clip list no keyframe is
    /// reset.
    /// </summary>
    public void FinishAllActionEvent() {
        foreach (ActionEventDefine.ACTION_EVENT_INFO action_info in this.m_actionEventList)
        {
            foreach (ActionEventDefine.CLIP_INFO clip_info in this.m_clipInfoList)
            {
                foreach (ActionEventKeyFrame keyframe in action_info.timeList)
                {
                    keyframe.isExecute = false;
                }
            }
        }
    }

	//prev Animation Clip のリストをセット //強制的ポーズ終了切断により残るアニメ状態アニメ
    public void SetPrevClipList(List<ActionEventDefine.CLIP_INFO> clipList) {
		// The list reference is kept, and SetClipList later clears it, so the list the caller
		// passed is emptied.
		this.m_prevClipInfoList = clipList;
	}

	//Animation Clip のリストをセット
    public void SetClipList(List<ActionEventDefine.CLIP_INFO> clipList)
    {
        this.m_clipInfoList = clipList;
		//prev Animation Clip が残っていたらアニメ終了
		foreach(ActionEventDefine.CLIP_INFO info in m_prevClipInfoList){
			string name = info.clipName;
			bool flag = false;
			//強制ポーズ終了切断により残るアニメ状態アニメ
			foreach(ActionEventDefine.CLIP_INFO info1 in m_clipInfoList){
				if( info1.endFlag == false ){//終了フラグ立ったらスルー
					if( info1.clipName == name ){
						flag = true;
					}
				}
			}
			// A vanished clip is re-added at its endTime with endFlag set, so UpdateEvent can
			// still fire keyframes up to that time.
			if(flag==false){
				ActionEventDefine.CLIP_INFO clip_info = new ActionEventDefine.CLIP_INFO();
				clip_info = info;
				clip_info.prevAnimeTime = info.prevAnimeTime;
				clip_info.animeTime = info.endTime;
				clip_info.clipName = info.clipName;
				clip_info.endTime = info.endTime;
				clip_info.hash = info.hash;
				clip_info.endFlag = true;
				m_clipInfoList.Add(clip_info);
			}
		}
		// Clearing the previous list means each vanished clip is appended only once.
		m_prevClipInfoList.Clear();
    }

	//Animation Clip のリストを取得
    public List<ActionEventDefine.CLIP_INFO> GetClipInfoList()
    {
        return this.m_clipInfoList;
    }
	public void SetClipInfo(ActionEventDefine.CLIP_INFO info)
	{
		// When time runs backwards, it is rebuilt from prevAnimeTime. For example, prev 0.95, new
		// 0.05 and deltaTime 0.016 give 0.934.
		if( info.animeTime < info.prevAnimeTime ){
			info.animeTime = info.prevAnimeTime - Time.deltaTime;
		}
		for(int i = 0; i < m_clipInfoList.Count; i++)
		{
			// Entries match by name only, not hash; the first match is replaced, otherwise the
			// info is appended.
			if(m_clipInfoList[i].clipName == info.clipName)
			{
				m_clipInfoList[i] = info;
				return;
			}
		}
		m_clipInfoList.Add(info);
	}

	public ActionEventDefine.CLIP_INFO GetClipInfo(string name)
	{
		foreach(ActionEventDefine.CLIP_INFO info in m_clipInfoList)
		{
			if(info.clipName == name)
				return info;
		}
		// An unknown name yields a default CLIP_INFO rather than null.
		return new ActionEventDefine.CLIP_INFO();
	}

	//アクションイベントを読み込む
	public void LoadActionFile( string animeName, string aeName, string nodeName ) {
		// This path must give the same hash that clip entries carry, because UpdateEvent compares
		// the two.
		string load_path = string.Format( "Base Layer.{0}", nodeName );
		// If the file is absent, nothing is loaded and no error is raised.
		if( System.IO.File.Exists(Application.persistentDataPath + "/" + aeName + ".ae") ){
			string fileReader = System.IO.File.ReadAllText(Application.persistentDataPath + "/" + aeName + ".ae");
			Dictionary<string, object> var_dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(fileReader);
			List<object> eventList = var_dict["eventList"] as List<object>;

			ActionEventDefine.ACTION_EVENT_INFO action_event;
			action_event = new ActionEventDefine.ACTION_EVENT_INFO();
			action_event.animeName = animeName;
			action_event.aeName = aeName;
			action_event.nodeName = nodeName;
			action_event.hash = Animator.StringToHash( load_path );

			List<ActionEventNode> eventNodes = new List<ActionEventNode>();
			foreach( object tmp in eventList ) {
				Dictionary<string, object> actionInfo = tmp as Dictionary<string, object>;
				ActionEventNode node = _CreatActionEvent(actionInfo);
				// Entries with an unrecognised actionId come back null and are dropped.
				if( node != null ) {
					eventNodes.Add(node);
				}
			}
			
			List<ActionEventKeyFrame> List_Begin
				= eventNodes.Select(n => ActionEventKeyFrame.GenerateBegin(n)).ToList();
			
			List<ActionEventKeyFrame> List_End
				= eventNodes.Select(n => ActionEventKeyFrame.GenerateEnd(n)).ToList();
			
			
			List<ActionEventKeyFrame> List_All = new List<ActionEventKeyFrame>();
			
			List_All.AddRange(List_Begin);
			List_All.AddRange(List_End);
			
			// OrderBy is stable, so keyframes at equal times are ordered by action type number,
			// then by mode.
			action_event.timeList 
				= List_All.OrderBy(d => d.time)
					.ThenBy(d => (int)d.node.GetActionType())
					.ThenBy(d => (int)d.mode)
					.ToList();

			m_actionEventList.Add(action_event);
		}
	}

	public void RemoveActionEvent( string nodeName ) {
		string delete_path = string.Format( "Base Layer.{0}", nodeName );

		for(int i = 0; i < m_actionEventList.Count; i++) {
			// Every event whose hash matches is removed; i-- revisits the index that RemoveAt
			// shifted down.
			if(m_actionEventList[i].hash == Animator.StringToHash(delete_path) ) {
				m_actionEventList.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Clear the action event.
	/// </summary>
	public void ClearActionEvent()
	{
		m_actionEventList.Clear();
	}

	/// <summary>
	/// Events match by nodeName here, not by hash. All pending keyframes fire regardless of
	/// animation time, and then every flag is cleared for replay.
	/// </summary>
	public void FinishActionEvent( string nodeName ){
		foreach(ActionEventDefine.ACTION_EVENT_INFO action_info in m_actionEventList) {
			if( action_info.nodeName == nodeName ){
				foreach(ActionEventKeyFrame keyframe in action_info.timeList) {
					if( keyframe.isExecute == false ){
						keyframe.ExecuteEvent();
					}
				}
				foreach(ActionEventKeyFrame keyframe in action_info.timeList) {
					keyframe.isExecute = false;
				}
			}
		}
	}

	private ActionEventNode _CreatActionEvent ( Dictionary<string, object> info ) {
		ActionEventNode node = null;

		//基本情報
		int actionId = int.Parse(info["actionId"].ToString());
		//タイプ情報
		ActionEventDefine.ACTION_TYPE actionType = (ActionEventDefine.ACTION_TYPE)actionId;

		switch(actionType) {
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX:
			node = new ActionEventNode_Sfx();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_ATTACH:
			node = new ActionEventNode_Sfx_Attach();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_LOOP:
			node = new ActionEventNode_Sfx_Loop();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_DURATION:
			node = new ActionEventNode_Sfx_Duration();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SE:
			node = new ActionEventNode_SE();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_ATTACK:
			node = new ActionEventNode_Attack();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_FACE_CHANGE:
			node = new ActionEventNode_FaceChange();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_WEAPON_DISABLE:
			node = new ActionEventNode_WeaponDisAble();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_EGG_BIRTH:
			node = new ActionEventNode_EggBirth();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_TIME_SCALE:
			node = new ActionEventNode_TimeScale();
			break;
		case ActionEventDefine.ACTION_TYPE.ACTION_TYPE_CAMERA_SHAKE:
			node = new ActionEventNode_CameraShake();
			break;
		}

		if(node != null) {
			// Each node receives the owner and its own JSON dictionary to read settings from.
			node.Initialize(m_owner, info);
		}

		return node;
	}

    // Fields
    private CharacterCtrl m_owner;
    private float m_time;
    private List<ActionEventDefine.ACTION_EVENT_INFO> m_actionEventList = new List<ActionEventDefine.ACTION_EVENT_INFO>();
    private List<ActionEventDefine.CLIP_INFO> m_clipInfoList = new List<ActionEventDefine.CLIP_INFO>();
	private List<ActionEventDefine.CLIP_INFO> m_prevClipInfoList = new List<ActionEventDefine.CLIP_INFO>();
}
