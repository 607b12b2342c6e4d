/*
 * Holds the state of the dungeon object debug menu behind a shared instance that GetInstance
 * creates on first use through Generate. Start clears isActive and then destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;	// List<T>を使用するため
using System.Reflection;			// リフレクション

/**
* ダンジョンオブジェクト用デバックメニュー
*/
public class DungeonObjectDebugMenu: BaseMonoBehaviour
{
	private static DungeonObjectDebugMenu _instance;
	public bool isActive;
	private Vector2 m_scrollpos;
	
	//Window全体に関する変数
	private Rect m_windowRect = new Rect(Screen.width / 1.7f, 0, 120, 600);
	//サイズが調整されるまでに何級数か後ののルートがあるので何回か計算させる
	private Vector2 maxSize = new Vector2(400, 600);

	#region 生成
	
	public static void Generate()
	{
		GameObject obj = new GameObject();
		// Overwrites _instance without checking for an existing one; GetInstance calls this only
		// when the instance compares equal to null.
		_instance = obj.AddComponent<DungeonObjectDebugMenu>();
		obj.name = _instance.GetType().Name;
	}
	
	/**
	 * インスタンス取得
	 */
	public static DungeonObjectDebugMenu GetInstance(){
		if(_instance == null){
			Generate();
		}
		return _instance;
	}
	
	/**
	 * スタート
	 */
	public override void Start(){
		base.Start();
		
		this.isActive = false;
		
		// 自分自身のゲームオブジェクトを削除
		Destroy(this.gameObject);
	}
	#endregion
}
