/// <summary>
/// Queues a focus shot on the current player's character at the start of a turn. It takes the
/// player hero if that hero is present and alive, else buddy 1, else buddy 2. The camera is offset
/// from that character by a fixed vector turned by the character's yaw, and is tilted further on X.
/// While the shot runs, every character's HP display is hidden, and it is shown again when the shot
/// ends.
/// </summary>
public class CameraWork_YourTurn : CameraWork
{
	//=========================================================================
	/** メンバ変数の宣言 */
	private UnityEngine.GameObject m_uiObj;

	//=========================================================================
	public CameraWork_YourTurn(){}

	//=========================================================================
	/** The public Method of this instance. */

	//=========================================================================
	// 初期化処理
	public override void Start()
	{
		BattleStateManager                  battleStateMng                           = GameManager.GetInstance().GetBattleStateManager();

		base.Start();
		SetDefaultCamaraSpeed(6.0f);

		AddCharaFocusCameraWork(/* player type  */ battleStateMng.GetCurrentPlayerType());
	}

	//=========================================================================
	/** The private Method of this instance. */

	//==============================================================================
	/*
        キャラにフォーカスを当てたカメラワーク処理を登録する
    */
	//==============================================================================
	private void	AddCharaFocusCameraWork(CharacterDefine.PLAYER_TYPE playerType)
	{
		GameManager		gameMng							= GameManager.GetInstance();
		CharacterManager	chrManager					= gameMng.GetCharacterManager();
		CharacterCtrl		chr;

		// 現在のプレイヤーのマスターキャラを取得(死亡してたらバディ１をうつす)
		chr	= chrManager.GetHeroAsChar(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		if( chr == null || chr.IsDead() == true ){
			 chr	= chrManager.GetHeroAsChar(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
		 }

		 // それでもキャラがいなかったらバディ２
		 if( chr == null || chr.IsDead() == true ){
			 // This last choice is used even if dead, since only null stops the shot below.
			 chr	= chrManager.GetHeroAsChar(playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2);
		 }

		 // キャラが１キャラもいないのならバグです！
		 if( chr == null ){
			 // With no character found, no task is added and the turn gets no focus shot.
			 return;
		 }

		 /* オフセット値 */
		 UnityEngine.Quaternion temp = chr.GetQuaternion();

		CharaFocusCameraWork charaFocusCamWorkInfo = new CharaFocusCameraWork(/* target chara  */ chr	);
		UnityEngine.Vector3			DeffUnit       = new UnityEngine.Vector3(0.6f, 0.8f, 1.7f);
		// Only yaw is kept, so the character's pitch and roll don't tilt the offset; e.g. a yaw of
		// 90 turns (0.6, 0.8, 1.7) into (1.7, 0.8, -0.6).
		UnityEngine.Vector3         Offset         = UnityEngine.Quaternion.Euler(0f, temp.eulerAngles.y, 0f) * DeffUnit;
		
		// The offset is added on top of the position the constructor set from the character.
		charaFocusCamWorkInfo.posX     += Offset.x;
		charaFocusCamWorkInfo.posY     += Offset.y;
		charaFocusCamWorkInfo.posZ     += Offset.z;
		charaFocusCamWorkInfo.rotX     += 12;

		AddTask(			/* CameraWork*       */ charaFocusCamWorkInfo,
							/* On BeginFunc      */ delegate(){																
															// The HP displays stay hidden for the whole shot.
															chrManager.SetVisibleAllCharaHpCondition(false);	/* すべてのキャラＨＰ表示状態を非表示にする */	
														},
							/* On EndFunc        */ delegate(){																
															// The end callback makes the HP displays visible
															// again.
															chrManager.SetVisibleAllCharaHpCondition(true);		/* すべてのキャラＨＰ表示状態を表示する	    */
														});
	}
};
