/*
 * Runs a short dodge for one character. RequestAvoid picks a direction, spawns a smoke effect and
 * enters the moving state. Each Update then offsets the owner from its regular position along a
 * sine curve until AVOID_TIME has passed. ResetAvoid ends the dodge by snapping back to the
 * regular position and may restore the facing saved at the request. Initialize must be called
 * first, because every other method reads the owner.
 */
using UnityEngine;

public class ChrAvoidCtrl {

  /// <summary>
  /// Length of one dodge in seconds. _UpdateMove divides elapsed time by it, so the offset peaks at
  /// 0.125 s and is back near zero at 0.25 s.
  /// </summary>
  public const float AVOID_TIME = 0.25f;

  //持ち主.
  private CharacterCtrl m_owner;

  //移動方向ベクトル.
  private Vector3 m_moveVector;

  //経過時間.
  private float m_time;

  //回避状態.
  CharacterDefine.CHR_AVOID_STATE m_avoidState;

  /// <summary>
  /// Owner rotation captured in RequestAvoid before it may turn the owner. ResetAvoid puts it back
  /// only when the owner's cant state is CHR_CANT_STATE_CANT_WAIT.
  /// </summary>
  private Quaternion m_quat;

  /// <summary>
  /// コンストラクタ.
  /// </summary>
  public ChrAvoidCtrl() {
  }

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="chrCtrl"></param>
  public void Initialize( CharacterCtrl chrCtrl ) {
    m_owner = chrCtrl;
  }

  /// <summary>
  /// 更新
  /// </summary>
  public void Update( ) {
    switch( m_avoidState ) {
      case CharacterDefine.CHR_AVOID_STATE.CHR_AVOID_STATE_NONE:
        break;

      case CharacterDefine.CHR_AVOID_STATE.CHR_AVOID_STATE_MOVING:
        _UpdateMove();
        break;
    }
  }

  /// <summary>
  /// 回避要求.
  /// triggerHandleがオーナーと同じなら適当な方向に回避する.
  /// </summary>
  /// <param name="triggerHandle">トリガーとなったキャラクターハンドル.</param>
  /// <returns></returns>
  public bool RequestAvoid( int triggerHandle ) {
    CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
    CharacterCtrl chrCtrl = chrMgr.GetCharacterByHandle( triggerHandle );

    //回避要求が来たらリセット.
    ResetAvoid();

    //煙をだす.
    SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();

    SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
    param.sfxId = 11200;
    param.pos = m_owner.GetPosition() - Vector3.up * 0.5f;
    param.layerName = "Sfx";
    sfxMgr.GenerateSfx( param, null, null );

    m_quat = m_owner.GetQuaternion();

    //対象のキャラクターの位置を見て移動ベクトルを決める.
    if ( chrCtrl != null && triggerHandle != m_owner.GetChrHandle() ) {

      //相手から自分への方向ベクトル.
      Vector3 myPos = m_owner.GetPosition();
      Vector3 otherPos = chrCtrl.GetPosition();
      // Normalized, so before any halving the push is one unit pointing from the trigger character
      // toward the owner.
      this.m_moveVector = ( myPos - otherPos ).normalized;

      //このキャラの座標をマス情報に.
      int[] myPosArray = m_owner.GetMapPosition();

      //位置の情報からマス移動タイプに.
      int[] otherPosArray = chrCtrl.GetMapPosition();
      CharacterDefine.CHR_DIRECTION_TYPE type =
        ChrUtilities.ChrUtility.ConvertToDirectionTypeFromPos( otherPosArray[0], otherPosArray[1], myPosArray[0], myPosArray[1] );

      //タイプから回転情報へ.
      Quaternion directionQuaternion = ChrUtilities.ChrUtility.ConvertToQuaternion( type );

      //自分をそっちに向かせる.
      m_owner.SetQuaternion ( directionQuaternion );

    } else {
      // キャラ前方から.
      this.m_moveVector = -1.0f * ChrUtilities.ChrUtility.ConvertEulerToUnitVector3( m_owner.GetQuaternion().eulerAngles.y );
    }

    //ボスは調整値無し.
    if ( !m_owner.IsBoss() ) {
      //移動量調整.
      m_moveVector /= 2.0f;
    }

    //移動開始.
    m_avoidState = CharacterDefine.CHR_AVOID_STATE.CHR_AVOID_STATE_MOVING;
    m_time = 0.0f;
    return true;
  }

  /// <summary>
  /// 回避移動.
  /// </summary>
  private void _UpdateMove() {

    Vector3 position = m_owner.GetRegularPosition();
    float percentage = m_time / AVOID_TIME;
    // The sine over 0 to π rises and then falls. At m_time 0.0625 the fraction is 0.25 and the
    // offset is about 0.71 of m_moveVector. Y stays at the regular height.
    Vector3 vec = Mathf.Sin ( percentage * Mathf.PI ) * m_moveVector;
    m_owner.SetPosition( new Vector3 ( position.x + vec.x, position.y, position.z + vec.z ) );
    // Time advances after positioning, so the first frame of a dodge is drawn at zero offset.
    m_time += Time.deltaTime;
    if ( m_time > AVOID_TIME ) {
      //処理終わったらリセット.
      ResetAvoid();
    }
  }

  /// <summary>
  /// 回避リセット.
  /// </summary>
  public void ResetAvoid() {
    if ( m_avoidState == CharacterDefine.CHR_AVOID_STATE.CHR_AVOID_STATE_MOVING ) {
      // This runs only while moving, so calling ResetAvoid when idle leaves position and rotation
      // untouched.
      m_owner.SetPosition( m_owner.GetRegularPosition() );

      ChrStateCtrl stateCtrl = m_owner.GetActionCtrl().GetStateCtrl();
      if ( stateCtrl.GetCantState() == CharacterDefine.CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT ) {
        m_owner.SetQuaternion( m_quat );
      }

      m_avoidState = CharacterDefine.CHR_AVOID_STATE.CHR_AVOID_STATE_NONE;
    }
  }
}
