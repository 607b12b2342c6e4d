using UnityEngine;

/// <summary>
/// Loading overlay kept as a single instance; Show is a no-op while one exists and Close destroys
/// it.
/// </summary>
public class WaitLoadingWindow : BaseMonoBehaviour
{
	private static WaitLoadingWindow				Instance	= null;
	
	public static void								Show()
	{
		var instance = GetInstance();
		
		// Instance is set in Awake, so a second Show before Close does not stack another overlay.
		if (instance != null) {
			return;
		}
		
		var obj = ResourceUtility.InstantiatePrefab("Scene/WaitLoading/WaitLoadingWindow", true);
		var window = GameObjectUtility.SafeGetComponent<WaitLoadingWindow>(obj);

		Transform camera = obj.transform.FindChild("Camera");
		// Depth 200 draws the overlay camera above cameras with lower depth.
		if(camera != null) camera.GetComponent<Camera>().depth = 200;

		var sceneManager = GameManager.GetInstance().GetSceneManager();

		// 遷移中はロード演出を非表示にしておく
		if(sceneManager.GetIsTransitioning()){
			// Only the effect is hidden during a scene transition; the window itself still blocks.
			var load = obj.FindDeep("load_effect", true);
			if (load != null) {
				load.SetActive(false);
			}
		}
	}

	public static void								Close()
	{
		var instance = GetInstance();
		
		if (instance == null) {
			return;
		}

		// Instance is cleared here so a Show in the same frame creates a new overlay.
		Instance = null;
		Destroy(instance.gameObject);
	}

	#region Util

	/// <summary>
	/// Shows the loading window and executes the specified task,
	/// then close this window.
	/// </summary>
	/// <param name="task">Task.</param>
	/// <param name="callback">When the action execution is completed</param>
	public static void								ExecuteTask( System.Action task, System.Action callback ){
		WaitLoadingWindow.Show();
		
		// The task is wrapped as a coroutine, so Close and the callback run only after it
		// completes.
		System.Collections.IEnumerator coroutine = CoroutineManager.ToCoroutine( task );
		CoroutineManager.ExecuteCoroutine( coroutine, ()=>{
			WaitLoadingWindow.Close();
			ActionUtility.Call( callback );
		});
	}
	#endregion


	private static WaitLoadingWindow				GetInstance()
	{
		return Instance;
	}

	#region Overrides

	public override void							Awake()
	{
		base.Awake();

		// Singleton
		if ( null != Instance ) {
			// A duplicate destroys itself so the existing overlay stays the one Close targets.
			Destroy( gameObject );
			return;

		} else {
			Instance = this;
		}
	}

	#endregion
}
