/*
 * Plays the battle-start introduction. Start queues a three-second close-up of each of the four
 * players' heroes at a slower default speed, followed by a short lift and a return to the starting
 * pose. Each close-up's handlers start and stop the hero's BattleStart animation and the name
 * panel. The work ends early on the panel's skip flag or when synced and disconnected players
 * together reach 4. Because handledOnFinished is set, its OnFinishedPlaying restores the HP
 * displays, returns the last hero to Idle, runs onFinished and hands the camera to player 1's
 * target.
 */
using CharacterDefine;
using UnityEngine;
using System.Collections.Generic;

public class CameraWork_BattleStart : CameraWork
{

	BattleStartUIComponent m_battleStartUI;
	const string PATH_SPST_GAMESTART = "UI/BattleStart/SpriteStudio/GameStart";
	Transform mDefaultCamera;
	CharacterCtrl m_currentChara;

	List<SfxCtrl> m_sfxList = new List<SfxCtrl>();

	public override void Start()
	{
		base.Start();
	
		// デフォルトのカメラより速度を遅めに
		SetDefaultCamaraSpeed(3);
		
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		
		AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
		AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
		AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);

		charaManager.SetVisibleAllCharaHpCondition (false);

		// Read only when the work finishes, so setting it here makes the base class leave
		// onFinished to the override.
		handledOnFinished = true;
	}

	public override void Update()
	{
		// The skip is checked every frame before the base step, so it also ends the work mid-task,
		// and a work that the base step has ended (its queue empty, or a skip seen as a task starts)
		// is not ended a second time.
		if(IsSkip())
		{
			EndTask();
			EndWork();
			return;
		}

		base.Update();
	}

	void AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE playerType){
		var gameManager = GameManager.GetInstance();
		var charaManager = gameManager.GetCharacterManager();
		var chara = charaManager.GetHeroAsChar(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		var quat = chara.GetQuaternion();
		
//		キャラをフォーカス
		var task = new CharaFocusCameraWork(chara);
		// Places the camera 2.2 units in front of the hero and turns it back toward the hero,
		// replacing the rotY set by CharaFocusCameraWork. For example, a hero at (5, 0, 3) with
		// yaw 90 gives a camera at (7.2, 1.5, 3) with rotY 270, tilted down 13 degrees.
		var offset = Quaternion.Euler(0, quat.eulerAngles.y, 0) * new Vector3(0f, 0f, 2.2f);
		task.posX += offset.x;
		task.posY = 1.5f;
		task.posZ += offset.z;
		task.rotX = 13;
		task.rotY = quat.eulerAngles.y + 180 ;
		// Each close-up ends by time, not on arrival.
		task.duration = 3;

		AddTask( task, ()=>{
			OnStartTask(chara);
		},()=>{
			OnEndTask();
		});

		// このままだと、カメラの目の前のものが隠れてしまって見えなので
		if(playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4)
		{
			// カメラを一回静止させて、少し上に上げる
			var nextTask = CreateDefaultCameraWorkTask ();
			// A vertical offset is unchanged by a yaw rotation, so the lift targets posY 1.5 + 4 =
			// 5.5 at the starting pose's X and Z.
			offset = Quaternion.Euler(0, quat.eulerAngles.y, 0) * new Vector3(0f, 4, 0f);
			nextTask.posY = task.posY + offset.y;
			nextTask.duration = 0.8f;
			nextTask.speed = 3;
			AddTask(nextTask);

			// ゆっくりデフォルト位置に戻る
			nextTask = CreateDefaultCameraWorkTask();
			nextTask.duration = 2f;
			nextTask.speed =5;
			AddTask(nextTask);
		}
	}

	private bool IsSkip()
	{
		// タップで終了
		if( m_battleStartUI != null && m_battleStartUI.m_skipFlag )
		{
			return true;
		}
		
		// 全員のタイムラインが合致したら終了
		var battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		
		// Skipping happens when the synced count plus the disconnected count equals exactly 4.
		int connectionOkPlayerNum = battleData.GetBattleStartSyncNum() + battleData.GetDisconnectNum();
		
		// 全員の準備が整ったら終了
		if( connectionOkPlayerNum == 4 )
		{
			return true;
		}

		return false;
	}

	private void OnStartTask (CharacterCtrl chara)
	{
		// Checked again as each close-up begins, so a skip seen there ends the work before any
		// animation or panel starts.
		if (IsSkip())
		{
			EndTask();
			EndWork();
			return;
		}

		m_currentChara = chara;

//		アニメを再生
		chara.GetModelCtrl().GetChrAnimator().PlayAnime("BattleStart");

		// 名前の入った UI を生成
		if( m_battleStartUI == null ){
			// The panel is created on the first close-up and reused for the later ones.
			m_battleStartUI = ResourceUtility.InstantiatePrefab("UI/BattleStart/CharaFocusUI", true).GetComponent<BattleStartUIComponent>();
		}

		var battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		string userName = battleData.GetUserName(chara.GetPlayerType());
		int ratingPoint = battleData.GetRatingPoint(chara.GetPlayerType());
		string titleName = battleData.GetTitle(chara.GetPlayerType()).name;
		string tournamentTitleName = battleData.GetTournamentTitle(chara.GetPlayerType()).name;
		bool isPromoted = battleData.IsPromotedTitleInNextVictory(chara.GetPlayerType());

		m_battleStartUI.PlayAnim(chara.GetPlayerType(), userName, ratingPoint, titleName, tournamentTitleName, isPromoted);
	}

	private void OnEndTask()
	{
		// m_currentChara keeps the last focused hero after the task ends, which OnFinishedPlaying
		// uses for the Idle return.
		if(m_currentChara !=  null)
		{
			m_currentChara.GetModelCtrl().GetChrAnimator().GetActionEventCtrl().FinishActionEvent("BattleStart");
		}


		// 名前の入ったアニメを止める
		if( m_battleStartUI != null ){
			m_battleStartUI.StopAnim();
		}
	}

	protected override void OnFinishedPlaying()
	{
		base.OnFinishedPlaying();

		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		foreach( var sfx in m_sfxList ){
			sfx.RequestDestroy();
		}

		if( m_battleStartUI != null ){
			NGUITools.Destroy(m_battleStartUI.gameObject);
		}

		var charaManager = GameManager.GetInstance().GetCharacterManager();
		charaManager.SetVisibleAllCharaHpCondition (true);

//		もどってきてからのアニメーション Idle みたいなの再生するように
		if(m_currentChara != null)
		{
			// The Idle wait runs on the game manager's coroutine runner because the base call
			// destroys this component's object.
			GameManager.GetInstance ().GetCoroutineManager ().Coroutine (
				_EndWait()
			);
		}

		// Runs here because handledOnFinished stopped the base class from running it.
		EventDelegate.Execute(onFinished);
//		あとはこちらに任せても大丈夫
		cameraManager.SetTarget( charaManager.GetPlayerCtrl(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).GetTargetCtrl() );
	}

	System.Collections.IEnumerator _EndWait (){
		m_currentChara.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");

//		アニメがIdleになるまで待機
		while (m_currentChara.GetMotionProperties().IsActiveNode(CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE) == false) {
			yield return null;
		}

		m_currentChara.GetModelCtrl().GetChrAnimator().GetActionEventCtrl().FinishActionEvent("BattleStart");
	}
}
