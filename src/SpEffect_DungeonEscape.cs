// ダンジョン脱出

public class SpEffect_DungeonEscape : SpEffectNode
{
	public SpEffect_DungeonEscape()
	{
	}
	
	/// <summary>
	/// Opens a confirmation window with _DungeonEscape as its callback; the base call follows at
	/// once, without waiting for the player's answer.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
        guiMgr.GenerateConfirmWindow( "IDC_TEXT_0000143", _DungeonEscape, "IDC_TEXT_0000209", "IDC_TEXT_0000206", false );
		base.BeginSpEffect( triggerChr );
	}
	
	/// <summary>
	/// On a yes answer, closes the current window and then queues a stage-clear event marked as an
	/// escape; on a no answer, nothing happens.
	/// </summary>
	private void _DungeonEscape( bool isEscape )
	{
		if ( isEscape == true )
		{
			BattleStateManager	battleMgr	= GameManager.GetInstance().GetBattleStateManager();
			EventNode_StageClear	evtNode		= new EventNode_StageClear();

			// ウィンドウ削除
			WindowManager.GetInstance().CloseCurrentWindow();

			evtNode.SetIsEscape( true );
			battleMgr.AddEvent( evtNode );
		}
	}
	
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}
}
