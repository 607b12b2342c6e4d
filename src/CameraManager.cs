/*
 * Holds the game's camera controllers and a "CameraWrapper" GameObject. Every command is forwarded
 * only to the first controller in the list, and does nothing while the list is empty. Initialize
 * must run before GenerateDungeonCamera, because the dungeon camera objects are parented under the
 * wrapper. Shaking the wrapper therefore moves all of those cameras together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class CameraManager
{

  private GameObject m_cameraWrapper;

	/// <summary>
	/// Index 0 is treated as the active camera by every forwarding method and by GetActiveCamera.
	/// </summary>
	private	List<CameraCtrl>	m_cameraList = new List<CameraCtrl>();

  public CameraManager()
  {

  }

	public	static CameraManager GetInstance()
	{
		if( null == GameManager.GetInstance() )
		{
			return null;
		}

		return GameManager.GetInstance().GetCameraManager();
	}

  public void Initialize()
  {
    m_cameraWrapper = new GameObject();
    m_cameraWrapper.name = "CameraWrapper";
  }

  public void Update()
  {
    foreach( var cc in m_cameraList )
    {
      cc.Update();
    }
  }

  public void GenerateDungeonCamera()
  {
    var camera = new DungeonCamera();
    if( camera != null )
    {
      camera.Initialize();
      m_cameraList.Add( camera );
    }

    // Parenting under the wrapper lets ShakeCamera move these cameras without touching each
    // transform.
    foreach( var c in camera.GetCameraList() )
    {
      c.transform.SetParent( m_cameraWrapper.transform );
    }
  }

  public void DestroyAll()
  {
    // i is never incremented. RemoveAt shifts the remaining entries down, so index 0 is destroyed
    // on each pass until Count reaches zero.
    for( int i = 0 ; i < m_cameraList.Count ; )
    {
      m_cameraList[i].Destroy();
      m_cameraList[i] = null;
      m_cameraList.RemoveAt(i);
    }
  }

  public void ZoomeIn(float rate=0.7f , float duration=0.1f , CharacterCtrl target = null, Action onEnd=null )
  {
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].ZoomeIn(rate,duration,target,onEnd);
    }
	}

	public void ZoomeOut(float rate=0.7f , float delay=0.0f)
	{
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].ZoomeOut(rate,delay);
    }
	}

  public void SetTarget( TargetCtrl target )
  {
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].SetTarget( target );
    }
  }

  public void ReturnCameraType()
  {
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].ReturnCameraType();
    }
  }

  public void SetCameraType( GameDefines.CAMERA_TYPE type, bool autocomplete = false )
  {
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].SetCameraType( type,autocomplete );
    }
  }

  public void SetLockType( CameraDefine.CAMERA_LOCK_TYPE type )
  {
    if( m_cameraList.Count > 0 )
    {
      m_cameraList[0].SetLockType( type );
    }
  }

	public void	SetActive( bool active )
	{
    if( m_cameraList.Count > 0 )
	  {
      m_cameraList[0].SetActive( active );
	  }
	}

  public CameraCtrl GetActiveCamera()
  {
    return m_cameraList.Count > 0 ? m_cameraList[0] : null;
  }

  public void ShakeCamera( float value = 0.1f , float time = 0.2f , float delay = 0.0f , bool isLocal = true )
  {
    if( null != m_cameraWrapper )
    {
      // Shakes x and y by the same amount. With the defaults, the offset is 0.1 in local space for
      // 0.2 seconds, with no delay.
      FSiTween.ShakePosition(m_cameraWrapper, FSiTween.Hash(
        "islocal", isLocal,
        "x",value,
        "y",value,
      	"time", time,
      	"delay",delay));
    }
  }

  public ActingCamera GetActingCamera()
  { 
  	// Looks for an ActingCamera on the wrapper object rather than on the controllers in the list.
  	return GameObjectUtility.SafeGetComponent<ActingCamera>(m_cameraWrapper);
  }
}
