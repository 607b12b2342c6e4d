/*
 * Moves a character cell by cell in the direction of m_actionType as a per-frame state machine.
 * Begin checks the character still exists and tells the dungeon camera an action begins. Each step
 * then either runs the action, object-effect and panel-effect phases, or, when the next cell holds
 * characters, adds a pushing event, knocks the line of characters back and waits for that to
 * finish. After m_value steps the condition, special-effect and end phases run, and the camera is
 * told the action finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventNode_ArrowMove : EventNode
{



	/// <summary>
	/// Direction of travel; both the one-cell step and the facing are derived from it.
	/// </summary>
	CharacterDefine.CHR_ACTION_TYPE m_actionType;

	ARROW_MOVE_STATE m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_MOVE_BEGIN;

	/// <summary>
	/// Number of cells to move, set through SetValue before the event runs.
	/// </summary>
	int m_value = 0;

	/// <summary>
	/// Steps completed so far, counted in the panel-effect phase.
	/// </summary>
	int m_count =0;



	/// <summary>
	/// Handles of the characters ahead that were sent into knockback; filled in the move-begin
	/// phase and polled in the knockback-check phase.
	/// </summary>
	List<int> m_knockHandleList;


	
	enum ARROW_MOVE_STATE{



		ARROW_MOVE_STATE_MOVE_BEGIN,
		ARROW_MOVE_STATE_WAIT_ACTION,
		ARROW_MOVE_STATE_OBJECT_EFFECT,
		ARROW_MOVE_STATE_PANEL_EFFECT,
		ARROW_MOVE_STATE_CONDITION_BEGIN,
		ARROW_MOVE_STATE_SP_EFFECT_BEGIN,
		ARROW_MOVE_STATE_END,

		/// <summary>
		/// Entered instead of the action phases when the next cell is occupied; it ends the event
		/// once the knockback is over, so no further steps are taken.
		/// </summary>
		ARROW_MOVE_STATE_KNOCKBACK_CHECK,
	}

	public EventNode_ArrowMove() {
		
		
	}

	public override void Begin(){


	

		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		
		CharacterCtrl tmpChr = charaManager.GetCharacterByHandle(m_chrHandle);
		
		// Returning before base.Begin keeps the state at END, since base.Begin would overwrite it
		// with UPDATE.
		if(tmpChr==null){

			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			
			return;
		}


		CameraManager camManager = GameManager.GetInstance().GetCameraManager();
		CameraCtrl activeCamera = camManager.GetActiveCamera();
		if(activeCamera is DungeonCamera)
		{
			DungeonCamera dungeonCamera = activeCamera as DungeonCamera;
			dungeonCamera.OnBeginAction(tmpChr);
		}
		base.Begin();
	}


	public void SetActionType(CharacterDefine.CHR_ACTION_TYPE actionType){

		m_actionType = actionType;


	}

	public void SetValue(int value){

		m_value = value;


	}
	
	public override void Update () {

		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();


		CharacterCtrl tmpChr = characterManager.GetCharacterByHandle(m_chrHandle);



		DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		
		// The character may have been removed since Begin, so the event ends instead of using it.
		if(tmpChr==null){
			
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			
			return;
		}
		
		
		// While the character is mid-jump no phase advances; the same phase is retried next frame.
		if(tmpChr.GetActionCtrl().GetMovementCtrl().IsJump()){
			
			return;
		}

		ChrStateCtrl stateCtrl = tmpChr.GetActionCtrl().GetStateCtrl();
		switch(m_arrowMoveState)
		{

		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_MOVE_BEGIN:
		{

			//方向転換


			int[] pos = tmpChr.GetMapPosition();

			

			// nextPos starts as a copy of pos and is stepped one cell along m_actionType; pos
			// keeps the origin cell for the wall checks below.
			int[] nextPos = new int[2];
			nextPos[0] = pos[0];
			nextPos[1] = pos[1];

			nextPos = ChrUtilities.ChrUtility.MovePosition(nextPos,m_actionType);

			if(mapCtrl.IsAbleToWalk(pos[0],pos[1],nextPos[0],nextPos[1],tmpChr,false,true,false))
			{

				tmpChr.SetQuaternion(ChrUtilities.ChrUtility.ToQuaternionFromAction(m_actionType));

				CharacterCtrl targetChr = characterManager.GetCharacterByPosition(nextPos[0],nextPos[1]);

				if(targetChr!=null)
				{

					// lightWallEnable is false only when a wall blocks the step and the
					// LIGHT_WALL_DISSABLE lock is requested; then no pushing event is added and
					// the loop below records nobody.
					bool wallBlock = mapCtrl.IsBlockWall(pos[0],pos[1],nextPos[0],nextPos[1],false);

					ChrActionProperties actionPropertise = tmpChr.GetActionProperties();

		
					bool lightWallBreak = actionPropertise.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_BREAK);

					bool lightWallDisable = actionPropertise.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);
					
					bool lightWallEnable = !wallBlock || !lightWallDisable;
					//突進
					if(lightWallEnable)
					{
						EventNode_CharaPushing eventPushing = new EventNode_CharaPushing();
						eventPushing.SetCollidedChara(targetChr);
						eventPushing.SetChrHandle(tmpChr.GetChrHandle());
						eventPushing.PushFactor(EventNode_CharaPushing.PUSH_FACTOR.ARROW_PANEL);
						eventPushing.SetTriggerChr(tmpChr);
						
						BattleStateManager sManager = BattleStateManager.GetInstance();
						sManager.AddEvent(eventPushing);
						
					}



					// Walks forward through consecutive occupied cells, recording each character
					// that can be knocked back; it stops at the first empty cell or the first
					// character that cannot be. With characters one and two cells ahead and the
					// third cell empty, both handles are recorded.
					m_knockHandleList = new List<int>();

					while(targetChr!=null)
					{

						if(lightWallEnable && targetChr.GetActionCtrl().GetKnockBackCtrl().IsAbleToKnockBack(tmpChr.GetChrHandle(),1,tmpChr.GetQuaternion(),false))
						{



							if(lightWallBreak)
							{
								mapCtrl.DestroyLightWallWalk(pos[0],pos[1],nextPos[0],nextPos[1]);
							}

							m_knockHandleList.Add(targetChr.GetChrHandle());
						 		nextPos = ChrUtilities.ChrUtility.MovePosition(nextPos,m_actionType);
							targetChr = characterManager.GetCharacterByPosition(nextPos[0],nextPos[1]);
						}else{

							targetChr = null;

						}
						
					}

					// Knockback is requested with the mover's facing turned 180 degrees about the
					// y axis, so a yaw of 90 becomes 270.
					Quaternion q = tmpChr.GetQuaternion();
					Vector3 v = q.eulerAngles;
					Quaternion newQ = Quaternion.Euler(v.x,v.y+180.0f,v.z);
					foreach(int knockHandleIndex in m_knockHandleList)
					{
						
						CharacterCtrl chr2 =characterManager.GetCharacterByHandle(knockHandleIndex);
						
						chr2.GetActionCtrl().GetKnockBackCtrl().RequestknockBack(tmpChr.GetChrHandle(),1,newQ,false);
						
					}
					

					m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_KNOCKBACK_CHECK;


				}else{
				


					// If the state controller refuses the action, the phase stays MOVE_BEGIN and
					// the call is retried next frame.
					if(stateCtrl.CallAction(m_actionType))
					{
					
						m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_WAIT_ACTION;

					}
				}
			}else{

				//壊れるライトウォール
				if(mapCtrl.IsBlockWall(pos[0],pos[1],nextPos[0],nextPos[1],false))
				{

					// A blocked step turns the character toward the wall, plays Idle with a Damage
					// trigger and destroys the light wall there, but the character does not move.
					tmpChr.SetQuaternion(ChrUtilities.ChrUtility.ToQuaternionFromAction(m_actionType));
					tmpChr.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");
					tmpChr.GetModelCtrl().GetChrAnimator().SetTrigger("Damage");
					mapCtrl.DestroyLightWallWalk(pos[0],pos[1],nextPos[0],nextPos[1]);
				}

				// A non-walkable next cell always ends the event, whether or not a wall was
				// destroyed; any remaining steps are dropped.
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;

				CameraManager camManager = GameManager.GetInstance().GetCameraManager();
				CameraCtrl activeCamera = camManager.GetActiveCamera();
				if(activeCamera is DungeonCamera)
				{
					DungeonCamera dungeonCamera = activeCamera as DungeonCamera;
					dungeonCamera.OnFinishAction(tmpChr);
				}



			}

			
			break;
		}



		// This phase and the four after it each poll the state controller and advance only once it
		// reports the phase done.
		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_WAIT_ACTION:

				if(stateCtrl.WaitAction())
				{


					m_arrowMoveState =ARROW_MOVE_STATE.ARROW_MOVE_STATE_OBJECT_EFFECT;
				}
			break;
		
		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_OBJECT_EFFECT:
			if(stateCtrl.ObjectEffectBegin())
			{



				m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_PANEL_EFFECT;
			}
			break;
		
		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_PANEL_EFFECT:

			if(stateCtrl.PanelEffectBegin())
			{
				// Each finished panel effect counts one step: with m_value 3, steps one and two
				// return to MOVE_BEGIN and step three goes on to CONDITION_BEGIN. An m_value of 0
				// or less still allows one step, since m_count is 1 at the first check.
				m_count++;
				if(m_count>=m_value)
				{
					

					m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_CONDITION_BEGIN;


				}else{



					m_arrowMoveState = ARROW_MOVE_STATE.ARROW_MOVE_STATE_MOVE_BEGIN;

				}

			}
			break;

		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_CONDITION_BEGIN:
			if(stateCtrl.ConditionBegin())
			{
				m_arrowMoveState =  ARROW_MOVE_STATE.ARROW_MOVE_STATE_SP_EFFECT_BEGIN;
			}
			break;


		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_SP_EFFECT_BEGIN:
			
			if(stateCtrl.SpEffectBegin())
			{
				
				m_arrowMoveState =  ARROW_MOVE_STATE.ARROW_MOVE_STATE_END;
				
			}
			break;

		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_END:
			if(stateCtrl.End()){
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;

				CameraManager camManager = GameManager.GetInstance().GetCameraManager();
				CameraCtrl activeCamera = camManager.GetActiveCamera();
				if(activeCamera is DungeonCamera)
				{
					DungeonCamera dungeonCamera = activeCamera as DungeonCamera;
					dungeonCamera.OnFinishAction(tmpChr);
				}
			}
			break;

		case ARROW_MOVE_STATE.ARROW_MOVE_STATE_KNOCKBACK_CHECK:


			// Characters that no longer exist count as finished; the event ends once no recorded
			// character is still in knockback.
			bool knockBackEnd = true;

			foreach(int knockHandleIndex in m_knockHandleList)
			{
				
				CharacterCtrl chr2 =characterManager.GetCharacterByHandle(knockHandleIndex);

				if(chr2 != null){

					if(chr2.GetActionCtrl().GetKnockBackCtrl().IsKnockBackAction())
					{

						knockBackEnd = false;
					}
				}
				
			}

			if(knockBackEnd){

				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				
				CameraManager camManager = GameManager.GetInstance().GetCameraManager();
				CameraCtrl activeCamera = camManager.GetActiveCamera();
				if(activeCamera is DungeonCamera)
				{
					DungeonCamera dungeonCamera = activeCamera as DungeonCamera;
					dungeonCamera.OnFinishAction(tmpChr);
				}

			}

			break;


		}


		base.Update();
	}

}
