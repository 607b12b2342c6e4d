/*
 * Loading step between matching and the online battle. Initialize shows the loading UI and a movie
 * background object and sets the ad scene type. StartLoad requests generation of the online battle
 * scene. WaitLoad sends a loading-finished sync once that scene has initialized. FinishLoad
 * switches scenes when syncs plus disconnects reach four, enabling the battle state manager first.
 * Dispose destroys both objects before the base cleanup.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オンラインマッチングのロードシーン
/// </summary>
public class OnlineMatchingLoadScene : LoadingScene {

	private GameObject m_nowLoadingObject;
	private GameObject m_movieBgObject;

	/// <summary>
	/// 初期化
	/// </summary>
	public override IEnumerator Initialize()
	{

		// ローディング画面の読み込み
		var nowLoadingObjectBase = Resources.Load ("UI/NowLoading/NowLoading");
		// Both objects are kept in fields so Dispose can destroy them; the as-cast yields null if
		// the loaded asset is not a GameObject.
		m_nowLoadingObject = Object.Instantiate (nowLoadingObjectBase, Vector3.zero, Quaternion.identity) as GameObject;

		// バトルの開始を制御しておくオブジェクト
		var movieBgObjectBase = Resources.Load ("Movie/MovieBg");
		m_movieBgObject = Object.Instantiate (movieBgObjectBase, Vector3.zero, Quaternion.identity) as GameObject;

		sceneType = NetworkDefine.AD_SCENE_TYPE.MATCHING;

		return base.Initialize();
	}

	/// <summary>
	/// 読み込み開始
	/// </summary>
	/// <returns></returns>
	public override bool StartLoad()
	{
		// マッチング画面の生成をリクエスト
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		sceneManager.GenerateNextScene(GameDefines.SCENE_TYPE.SCENE_TYPE_ONLINE_BATTLE);

		return true;
	}

	/// <summary>
	/// 読み込み更新
	/// </summary>
	/// <returns></returns>
	public override bool UpdateLoad()
	{
		return true;
	}

	/// <summary>
	/// 読み込み待機
	/// </summary>
	/// <returns></returns>
	public override bool WaitLoad()
	{
		GameManager		gameManager = GameManager.GetInstance();
		SceneManager	sceneManager = gameManager.GetSceneManager();

		if (sceneManager.IsNextSceneInitialized() == true)
		{
			// 通信が切れてまったく読み込みが終わらない場合があるので両画面の読み込みが終わってから同期依頼を送る
			GameNetworkSocketIO socketIO = GameManager.GetInstance().GetNetworkSocketIO();
			// Sent only after the battle scene has finished initializing, so the sync reports a
			// real finished load.
			socketIO.RequestLoadingFinishSync();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 読み込み終了
	/// </summary>
	public override void FinishLoad()
	{
		GameManager		gameManager = GameManager.GetInstance();
		SceneManager	sceneManager = gameManager.GetSceneManager();

		if (sceneManager.IsNextSceneInitialized() == true)
		{
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			// 同期が４つたまったらゲームスタートにする
			int loadingSyncNum = battleData.GetLoadingFinishSyncNum() + battleData.GetDisconnectNum(); // 切断した場合
			// The count must equal exactly 4. For example, 3 finished syncs plus 1 disconnect give
			// 4 and start the battle, while 3 syncs alone keep waiting.
			if (loadingSyncNum == 4)
			{
				// バトル開始をしていい状態にする
				battleData.SetIsBattleStart();
				BattleStateManager	battleStateManager = gameManager.GetBattleStateManager();
				if (battleStateManager != null)
				{
					// Re-enables the state manager that _BattleStart left inactive, so battle
					// events can run once the scene changes.
					battleStateManager.SetActiveState(true);
				}

				// シーンを切り替える
				sceneManager.NextScene();
			}
		}
	}

	/// <summary>
	/// リソースを解放する
	/// </summary>
	public override void Dispose()
	{
		// ローディング画面の読み込み
		NGUITools.Destroy(m_nowLoadingObject);
		// The fields are cleared after destroying, so the objects are no longer referenced from
		// here.
		m_nowLoadingObject = null;

		// バトルの開始を制御しておくオブジェクト
		NGUITools.Destroy(m_movieBgObject);
		m_movieBgObject = null;

		base.Dispose();
	}
}
