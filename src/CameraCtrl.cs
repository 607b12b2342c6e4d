/*
 * Defines the camera controller interface as virtual methods with empty bodies or neutral results,
 * so a subclass overrides only what it supports and the rest does nothing. Code that calls through
 * this type has to cope with the defaults below when a method is not overridden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CharacterDefine;

public class CameraCtrl
{
	public CameraCtrl()
	{
	}
	//--------------------------------------------------------------------------
	public virtual void Destroy()
	{
	}
	//--------------------------------------------------------------------------
	public virtual void SetTarget( TargetCtrl target )
	{
	}
	//--------------------------------------------------------------------------
	public virtual GameDefines.CAMERA_TYPE GetPrevCameraType()
	{
		// Reports NORMAL, the same as GetCameraType, since the base keeps no camera type history.
		return GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL;
	}
	//--------------------------------------------------------------------------
	public virtual void SetFocusDistance(float distance, float up, float rotX, float rotY = 0)
	{	
	}
	//--------------------------------------------------------------------------
	public virtual void SetCameraType( GameDefines.CAMERA_TYPE type, bool autocomplete = false )
	{
	}
	//--------------------------------------------------------------------------
	public virtual void SetLockType( CameraDefine.CAMERA_LOCK_TYPE type )
	{
	}
	//--------------------------------------------------------------------------
	public virtual void ReturnCameraType()
	{
	}
	//--------------------------------------------------------------------------
	public virtual void LockCamera( bool locked )
	{
	}
	//--------------------------------------------------------------------------
	public virtual void ZoomeIn( float rate, float duration, CharacterCtrl target = null, Action onEnd = null)
	{
	}
	//--------------------------------------------------------------------------
	public virtual void ZoomeOut( float rate, float waitTime )
	{
	}
	//--------------------------------------------------------------------------
	public virtual bool IsLockCamera()
	{
		// A base controller reports itself unlocked even after LockCamera(true), because
		// LockCamera stores nothing here.
		return false;
	}
	//--------------------------------------------------------------------------
	public virtual void SetFocusOwner( int chrHandle )
	{		
	}

	//--------------------------------------------------------------------------
	public virtual GameDefines.CAMERA_TYPE GetCameraType()
	{
		return GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL;
	}
	//--------------------------------------------------------------------------
	public virtual void SetActive( bool active ){
	}
	//--------------------------------------------------------------------------
	public virtual void Initialize()
	{

	}

	//--------------------------------------------------------------------------
	public virtual void Update()
	{

	}

	//--------------------------------------------------------------------------
	public virtual Camera GetCamera()
	{
		// Null rather than a camera object: callers of GetCamera, GetCameraList and GetCameras
		// must check for null when the controller does not override them.
		return null;
	}
	//--------------------------------------------------------------------------
	public virtual List<Camera> GetCameraList(){
		return null;
	}
	
	//--------------------------------------------------------------------------
	public virtual List<Camera> GetCameras()
	{
		return null;
	}
	//--------------------------------------------------------------------------
	public virtual void SetPosition( UnityEngine.Vector3 pos )
	{
	}

	//--------------------------------------------------------------------------
	public virtual UnityEngine.Vector3 GetPosition()
	{
		// Returns the origin regardless of SetPosition, which stores nothing here.
		return UnityEngine.Vector3.zero;
	}

	//--------------------------------------------------------------------------
	public virtual UnityEngine.Quaternion GetQuaternion()
	{		
		// Identity rotation, unaffected by LookAt, which is empty here.
		return UnityEngine.Quaternion.identity;
	}
	//--------------------------------------------------------------------------
	public virtual void LookAt( Transform trans )
	{

	}
}
