/*
 * Plays a one-time floor start cut-in: a prefab is loaded and instantiated, and a coroutine fades
 * a backdrop sprite and a mission label in and out before calling the caller's callback.
 * StartCutIn runs the callback at once when the prefab, instance or component can't be obtained,
 * so the caller still gets it. After the callback the coroutine sets m_isDelete, and Update
 * destroys the object on a later frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorStartComponent : MonoBehaviour
{
    private const string PATH_SPST_FLOOR_START = "UI/FloorStart/FloorStart";

    [SerializeField]
    private Script_SpriteStudio_PartsRoot	m_spriteStudio	= null;

    [SerializeField]
    private UIPanel							m_missionLabel	= null;

    [SerializeField]
    private UISprite						m_fadeSprite	= null;

    private System.Action					m_callback		= null;

    private IEnumerator						m_coroutine		= null;

    /// <summary>
    /// Set at the end of the effect; Update destroys the object when it sees the flag.
    /// </summary>
    private bool							m_isDelete		= false;

    /// <summary>
    /// カットイン開始.
    /// </summary>
    public static void
    StartCutIn( System.Action act )
    {
        UnityEngine.Object obj = Resources.Load( PATH_SPST_FLOOR_START );
        // Each failure path still runs the callback, so the caller's flow continues without the
        // cut-in.
        if( obj == null ) {
            if( act != null ) {
                act();
            }
            return;
        }

        GameObject go = Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;
        if( go == null ) {
            if( act != null ) {
                act();
            }
            return;
        }

        FloorStartComponent fs = go.GetComponent<FloorStartComponent>();
        if( fs == null ) {
            if( act != null ) {
                act();
            }
            return;
        }

        // The callback must be set before StartEffect, because the coroutine reads m_callback when
        // it ends.
        fs.SetCallback( act );
        fs.StartEffect();
    }

    /// <summary>
    /// 開始関数.
    /// </summary>
    private void
    Start()
    {
    }

    /// <summary>
    /// 更新関数.
    /// </summary>
    private void
    Update()
    {
        if( m_isDelete ) {
            UnityEngine.Object.Destroy( gameObject );
            m_isDelete = false;
        }
    }

    /// <summary>
    /// 終了時コールバック設定.
    /// </summary>
    public void
    SetCallback( System.Action callback )
    {
        m_callback = callback;
    }

    /// <summary>
    /// エフェクト開始.
    /// </summary>
    public void
    StartEffect()
    {
        // Stops a running effect so that a restart does not leave an earlier coroutine driving the
        // same sprites.
        if( m_coroutine != null ) {
            StopCoroutine( m_coroutine );
            m_coroutine = null;
        }

		m_coroutine = _UpdateEffect();
        StartCoroutine( m_coroutine );
    }

    /// <summary>
    /// エフェクト処理.
    /// </summary>
    private IEnumerator
    _UpdateEffect()
    {
        SoundManager		 soundManager = GameManager.GetInstance().GetSoundManager();
        CharacterManager     chrManager   = GameManager.GetInstance().GetCharacterManager();

        // On a boss floor only, plays a voice from the player hero's voice group.
        if( chrManager.IsBoss() ) {
            HeroCtrl heroCtrl = chrManager.GetPlayer() as HeroCtrl;
            if( heroCtrl != null ) {
                HeroParam heroParam = heroCtrl.GetHeroParam();
                soundManager.GenerateVoice(
                        heroParam.voice_group_id,
                        5,
                        0.0f );
            }
        }

		m_fadeSprite.alpha = 0.0f;
        m_missionLabel.alpha = 0.0f;
		bool ssdEnd = true;
		m_spriteStudio.gameObject.SetActive( false );
		m_spriteStudio.PlayTimes = 1;
		m_spriteStudio.FunctionPlayEnd = ( g ) =>
		{
			ssdEnd = true;
			return true;
		};

        float duration = 0.5f;
		// Each phase is a 0.5 second ramp: val grows by deltaTime/0.5, about 0.033 per frame at 60
		// fps, so roughly 30 frames, and the loop breaks without yielding once val reaches 1.
		float val = duration <= 0.0f ? 1.0f : 0.0f;
		while( val < 1.0f ) {
			val += Time.deltaTime / duration;
			// Halved, so the backdrop reaches about 0.5 alpha, not full.
			m_fadeSprite.alpha = val/2.0f;

			if( val >= 1.0f )
				break;

			yield return null;
		}

		duration = 0.5f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while( val < 1.0f ) {
			val += Time.deltaTime / duration;
			m_missionLabel.alpha = val;

			if( val >= 1.0f )
				break;

			yield return null;
		}

        // The timeline runs backdrop in 0.5 s, label in 0.5 s, hold 1.5 s, label out 0.5 s and
        // backdrop out 0.5 s, about 3.5 s in total.
        yield return new WaitForSeconds( 1.5f );

		duration = 0.5f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while( val < 1.0f ) {
			val += Time.deltaTime / duration;
			m_missionLabel.alpha = 1.0f - val;

			if( val >= 1.0f )
				break;

			yield return null;
		}

		duration = 0.5f;
		val = duration <= 0.0f ? 1.0f : 0.0f;
		while( val < 1.0f ) {
			val += Time.deltaTime / duration;
			m_fadeSprite.alpha = (1.0f-val)/2.0f;

			if( val >= 1.0f )
				break;

			yield return null;
		}

		while( !ssdEnd )
			yield return null;

        // コールバック
        if( m_callback != null ) {
            m_callback();
        }

        m_isDelete = true;
        m_coroutine = null;
    }
}
