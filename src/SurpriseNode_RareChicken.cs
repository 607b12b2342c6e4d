/*
 * Spawns one rare chicken enemy through the character manager, then calls the base BeginSurprise
 * and EndSurprise in the same frame.
 */
using System.Collections;

/// <summary>
/// レアチキン降臨時の処理.
/// </summary>
public class SurpriseNode_RareChicken : SurpriseNode
{
  /// <summary>
  /// コンストラクタ。
  /// </summary>
  public SurpriseNode_RareChicken()
  {
  }

  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    CharacterManager mgr = GameManager.GetInstance().GetCharacterManager();
    // With no character manager, the coroutine yields once and stops, so no enemy is spawned and
    // neither the base call nor EndSurprise runs.
    if( mgr == null)
    {
      yield return 0;
      yield break;
    }

    // エネミー生成.
    mgr.GenerateEnemy( ENEMY_ID.RARE_CHICKEN, CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY);

    base.BeginSurprise();
    EndSurprise();
    yield break;
  }

  /// <summary>
  /// サプライズ発生中.
  /// </summary>
  public override void UpdateSurprise()
  {
    base.UpdateSurprise();
  }

  /// <summary>
  /// サプライズ終了.
  /// </summary>
  public override void EndSurprise()
  {
    base.EndSurprise();
    return;	
  }
}
