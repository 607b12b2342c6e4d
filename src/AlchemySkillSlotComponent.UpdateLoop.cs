using UnityEngine;
using System;
using System.Collections;

public partial class AlchemySkillSlotComponent
{
	/// <summary>
	/// リールを回し、止める
	/// ストップが押されるまで回し(reverse の二回目は押さずに止まる)、予兆演出のあと止め演出で m_stopIndex に止めて
	/// endCallback に止まった位置を渡す
	/// </summary>
	private IEnumerator _UpdateLoop( Action<int> endCallback, bool reverse = false )
	{
		float moveVal = m_height / 3.0f;
		float size = m_height;

		float dir = 1.0f;

		if( reverse == true )
		{
			dir = -1.0f;
		}

		// The stop effect is chosen before _showEffect, which clears m_premium and m_expectation
		// once its portent has played.
		int selectType = ( System.DateTime.Now.Millisecond % 2 == 0 ) ? 0 : 1;
		bool isDecoy = ( m_expectation == 2 && reverse == false );
		bool isPremium = ( m_premium > 0 || m_expectation == 1 );

		// 回す(ストップ待ち)
		m_slotStop = false;
		float spinTime = 0.0f;
		while ( true )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale * dir, size, null, ( c ) =>
			{
				SoundManager.GetInstance().GenerateSE(SeDefine.Constants.SE_ID_SKILL_SLOT_ROLL, 0.0f);
			});

			// The reversed second spin of a decoy stops by itself after a second.
			spinTime += Time.deltaTime;
			if ( m_slotStop == true || ( reverse == true && spinTime >= 1.0f ) )
			{
				break;
			}

			yield return null;
		}

		// 予兆演出の間も回し続ける
		bool effectEnd = false;
		_showEffect( () =>
		{
			effectEnd = true;
		});
		while ( effectEnd == false )
		{
			_Moving( ref m_itemList, moveVal * Time.timeScale * dir, size, null );
			yield return null;
		}

		// 止め演出
		IEnumerator co = null;
		if ( reverse == true )
		{
			co = _StopEffect_Unknown( size, selectType );
		}
		else if ( isDecoy == true )
		{
			co = _SlotEffect_TwoSelections( moveVal * dir, size, selectType );
		}
		else if ( isPremium == true )
		{
			co = _SlotEffect_CenterStop( moveVal * dir, size, selectType );
		}
		else
		{
			co = _SlotEffect_HighSpeed( size );
		}
		while ( co.MoveNext() ) yield return null;

		_SetCenter( ref m_itemList, m_stopIndex, size );

		if ( endCallback != null )
		{
			endCallback( m_stopIndex );
		}
	}
}
