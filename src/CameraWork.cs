/*
 * Plays a queue of scripted camera moves on this object's own transform. Start hides the game's
 * active camera. Each Update takes the next task when none is playing, eases position and rotation
 * toward its target, and ends the task once its duration has passed or, without a duration, once a
 * frame changes nothing. Start and end handlers are kept per task instance. When the queue is
 * empty the active camera is shown again, onFinished runs unless handledOnFinished is set, and
 * this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// カメラワークスタッフです。
/// カメラを直接操作しているため、ネットワークデータと齟齬が生じる可能性があります
/// </summary>
public class CameraWork : BaseMonoBehaviour
{
	private Queue<CameraWorkTask> m_tasks = new Queue<CameraWorkTask>();
	private bool m_isPlaying = false;
	private CameraWorkTask m_playingTask = null;
	private float m_elapsedTime = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public bool handledOnFinished = false;
	private UnityEngine.Transform m_defaultTransform;
	private float m_defaultCamaraSpeed = 7f;

	private Dictionary<CameraWorkTask, System.Action> m_startHandlers = new Dictionary<CameraWorkTask, System.Action>();
	private Dictionary<CameraWorkTask, System.Action> m_endHandlers = new Dictionary<CameraWorkTask, System.Action>();

	/// <summary>
	/// The new object is destroyed together with the component when the work finishes.
	/// </summary>
	public static T Play<T>() where T: CameraWork{
		var prefab = ResourceUtility.InstantiatePrefab("Camera/ProductCamera");
		var ret = prefab.AddComponent<T>();
		return ret;
	}

	/// <summary>
	/// The given object receives the component and is destroyed with it when the work finishes.
	/// </summary>
	public static T Play<T>(GameObject camera) where T: CameraWork{
		var ret = camera.AddComponent<T>();
		return ret;
	}

	public override void Start()
	{
		base.Start();
		m_isPlaying = true;

//		普通のカメラを無効にする
		var camera = GameManager.GetInstance().GetCameraManager().GetActiveCamera();
		camera.SetActive(false);

		// Keeps the Transform itself, not a copy of its values, so CreateDefaultCameraWorkTask
		// reads the pose at the time it is called.
		m_defaultTransform = transform;
	}

	//----------------------------------------------------
	public override void Update()
	{
		if( m_isPlaying == false )
		{
			return;
		}
		
		//時間計測
		m_elapsedTime += Time.deltaTime;
		
		if( m_playingTask == null && m_tasks.Count == 0  )
		{
			OnFinishedPlaying();
			return;
		}
		else if( m_playingTask == null && m_tasks.Count > 0 )
		{
			// A task starts only on a frame with none playing, so after one ends the next starts
			// on a later frame.
			m_playingTask = m_tasks.Dequeue();
			ActionUtility.Call( m_startHandlers.Get(m_playingTask) );
		}
		
		//カメラを動かすのと、カメラが同座標になったかどうかのチェック
		Vector3 pos = transform.position;
		Vector3 movedPos = MoveCamera();
		
		Vector3 rotation = transform.localRotation.eulerAngles;
		Vector3 rotatedRotation = RotateCamera();
		
		//場所に到着するか、一定時間が経過したら終了
		if( m_playingTask != null && m_playingTask.duration > 0.0f )
		{
			// A positive duration ends the task by time alone, whether or not the target was
			// reached.
			if( m_elapsedTime > m_playingTask.duration )
			{
				OnFinishedTask();
			}
		}
		else if( pos == movedPos && rotation == rotatedRotation )
		{
			// Without a duration, the task ends on the first frame that leaves position and
			// rotation exactly unchanged, which needs the easing to settle within float precision.
			// A task whose position and rotation are all zero ends on its first frame.
			OnFinishedTask();
		}
	}

	public void EndWork()
	{
		OnFinishedPlaying();
	}

	public void EndTask()
	{
		OnFinishedTask();
	}

	private void OnFinishedTask()
	{
		ActionUtility.Call( m_endHandlers.Get(m_playingTask) );
		// Reset so that the next task's duration is counted from zero.
		m_elapsedTime = 0.0f;
		m_playingTask = null;
	}

	protected virtual void OnFinishedPlaying()
	{
		// Stops Update from running again before the object is destroyed.
		m_isPlaying = false;
		
		//普通のカメラに戻す
		CameraCtrl camera = GameManager.GetInstance().GetCameraManager().GetActiveCamera();

		if(camera != null)
		{
			camera.SetActive(true);
		}
		
		if ( handledOnFinished == false )
		{
			// A subclass that sets handledOnFinished runs onFinished itself.
			EventDelegate.Execute(onFinished);
		}
		NGUITools.Destroy (gameObject);
	}
	
	//----------------------------------------------------
	public UnityEngine.Vector3 GetCameraPosition()
	{
		return transform.position;
	}
	//----------------------------------------------------
	public void SetCameraPosition( UnityEngine.Vector3 pos )
	{
		transform.position = pos;
	}
	//----------------------------------------------------
	public UnityEngine.Quaternion GetCameraQuaternion()
	{
		return transform.rotation;
	}
	//----------------------------------------------------
	public void SetCameraQuaternion( UnityEngine.Quaternion quat )
	{
		transform.rotation = quat;
	}

	/// <summary>
	/// カメラワークを追加する。
	/// </summary>
	//----------------------------------------------------
	public void AddTask( CameraWorkTask task, Action onStart = null, Action onEnd = null ){
		m_tasks.Enqueue( task );
		if( onStart != null ){
			// Dictionary.Add throws if the same task instance is added twice with a handler.
			m_startHandlers.Add( task, onStart );
		}
		if( onEnd != null ){
			m_endHandlers.Add( task, onEnd );
		}
	}

	public void SetDefaultCamaraSpeed(float speed)
	{
		m_defaultCamaraSpeed = speed;
	}

	//----------------------------------------------------
	private UnityEngine.Vector3 MoveCamera()
	{
		// All-zero coordinates mean the task does not move the camera, so the world origin cannot
		// be used as a target.
		if(m_playingTask == null || m_playingTask.posX == 0.0f && m_playingTask.posY == 0.0f && m_playingTask.posZ == 0.0f)
		{
			return transform.position;
		}
		
		Vector3 prevPos = transform.position;
		float speed = GetCameraSpeed() * UnityEngine.Time.deltaTime;
		// The lerp factor is speed times frame time, so each frame closes a fixed share of the
		// remaining gap. Speed 7 at 60 frames per second closes about 12 percent. Lerp clamps the
		// factor at 1, which snaps to the target once speed times frame time reaches 1.
		float x = Mathf.Lerp(prevPos.x, m_playingTask.posX, speed);
		float y = Mathf.Lerp(prevPos.y, m_playingTask.posY, speed);
		float z = Mathf.Lerp(prevPos.z, m_playingTask.posZ, speed);
		Vector3 pos = new Vector3(x, y, z);
		transform.position = pos;
		return pos;
	}
	//----------------------------------------------------
	private UnityEngine.Vector3 RotateCamera()
	{
		if(m_playingTask == null || m_playingTask.rotX == 0.0f && m_playingTask.rotY == 0.0f && m_playingTask.rotZ == 0.0f)
		{
			return transform.localRotation.eulerAngles;
		}

		Vector3 prevRot = transform.localRotation.eulerAngles;
		float speed = GetCameraSpeed() * UnityEngine.Time.deltaTime;
		// LerpAngle takes the shorter way around, so 350 toward 10 passes through 0.
		float x = Mathf.LerpAngle(prevRot.x, m_playingTask.rotX, speed);
		float y = Mathf.LerpAngle(prevRot.y, m_playingTask.rotY, speed);
		float z = Mathf.LerpAngle(prevRot.z, m_playingTask.rotZ, speed);
		Quaternion rot = Quaternion.Euler(x, y, z);
		transform.localRotation = rot;
		// Returns the angles after the round trip through Quaternion.Euler, which is what Update
		// compares with the previous frame.
		return rot.eulerAngles;
	}

	private float GetCameraSpeed()
	{
		// A task's default speed of -1 falls back to the work's speed, which is 7 unless
		// SetDefaultCamaraSpeed changed it.
		if(m_playingTask.speed <= 0f)
		{
			return m_defaultCamaraSpeed;
		}else{
			return m_playingTask.speed;
		}
	}

	public CameraWorkTask CreateDefaultCameraWorkTask()
	{
		var pos = m_defaultTransform.position;
		var rot = m_defaultTransform.localRotation.eulerAngles;
		return new CameraWorkTask(){
			posX = pos.x, 
			posY = pos.y, 
			posZ = pos.z, 
			rotX = rot.x, 
			rotY = rot.y, 
			rotZ = rot.z, 
		};
	}	
}
