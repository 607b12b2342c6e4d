/*
 * Counts the characters whose player type differs from the owner's and stores that count in the AI
 * variable whose index is the first action value.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。


public class StateAction_FloorEnemyCount : StateAction
{
	
	public StateAction_FloorEnemyCount()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		// 代入先の変数
		int variable = int.Parse(values[0]);

		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();

		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> listCtrl = chrManager.GetChrList();

		int count = 0;
		// Every character on another side counts, whatever its HP or charm state. The owner never
		// counts, since it shares its own player type.
		foreach (CharacterCtrl ctrl in listCtrl)
		{
			// 自分自身はカウントしない
			if (ctrl.GetPlayerType() != owner.GetPlayerType())
			{
				++count;
			}
		}

		ai.SetVariable(variable, count);
	}

	public override bool IsEnd()
	{
		return false;
	}
}
