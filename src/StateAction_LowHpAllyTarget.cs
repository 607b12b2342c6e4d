/*
 * Targets the character on the owner's side that has the lowest current HP, scanning the whole
 * character list.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;             // INPUT_TYPEを見るために入れてます。

public class StateAction_LowHpAllyTarget : StateAction
{
	StateDefine.ACTION_TYPE_ENUM	m_actionType;

	public StateAction_LowHpAllyTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();

		CharacterManager chrManager		= GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl lowHpChara			= null;
		List<CharacterCtrl> listCtrl	= chrManager.GetChrList();
		CharacterCtrl owner					= ai.GetOwner();
		int hp							= System.Int32.MaxValue;

		// The owner itself and characters at zero HP are included. Because the test is <=, the
		// last listed of several tied characters wins.
		foreach (CharacterCtrl ctrl in listCtrl)
		{
			// 敵なら無視する
			if (ctrl.GetPlayerType() != owner.GetPlayerType())
			{
				continue;
			}

			ChrStatus status = ctrl.GetStatus();
			if (status.GetHpValue() <= hp)
			{
				lowHpChara = ctrl;
				hp = status.GetHpValue();
			}
		}

		// When no character matches, the AI's previous target is left in place rather than
		// cleared.
		if ( lowHpChara != null )
		{
			ai.SetTarget( lowHpChara.GetTargetCtrl() );
		}
	}

	public override bool IsEnd()
	{
		return false;
	}
}
