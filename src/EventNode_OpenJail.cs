/*
 * Rescues the hero held in a jail cage and plays the release as a coroutine. The hero is marked
 * rescued in dungeon data first. The camera then frames the cage, the cage opens, the hero model
 * and then the cage fade out, a message names the hero, and the cage is destroyed. SetJailObject
 * must be called before Begin, and m_state becomes END only at the coroutine's last step.
 */
using UnityEngine;
using System.Collections;

public class EventNode_OpenJail : EventNode
{
	JailCageObjectCtrl		m_jailObject = null;

	public override void Begin()
	{
		if(m_jailObject == null)
		{
			return;
		}

		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.Coroutine( _Event() );
		base.Begin();
	}

	public void SetJailObject(JailCageObjectCtrl jailObject)
	{
		m_jailObject = jailObject;
	}

	public override void Update()
	{
		base.Update();
	}

	IEnumerator _Event()
	{
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
		CameraManager cameraManager		= GameManager.GetInstance().GetCameraManager();
		ParameterManager paramManager	= GameManager.GetInstance().GetParamManager();
		GameDungeonData dungeonData		= GameManager.GetInstance().GetGameDataManager().GetDungeonData();

		dungeonData.RescueHero(m_jailObject.GetHeroId());

		cameraManager.SetTarget(m_jailObject.GetTargetCtrl());
		
		yield return new WaitForSeconds(0.2f);
		
		ObjectModelCtrl modelCtrl = m_jailObject.GetModelCtrl();
		ObjectAnimatorCtrl animatorCtrl = modelCtrl.GetAnimatorCtrl();
		animatorCtrl.PlayAnime("Open");

		yield return new WaitForSeconds(1f);

		float duration = 0.7f;
		// Starting at 1 when duration is zero or less skips the fade and avoids dividing by zero.
		// Otherwise each frame adds deltaTime/duration; for example, 0.7 s at 60 fps adds about
		// 0.024 per frame, so it takes about 42 frames to reach 1.
		float val = ((duration <= 0f) ? 1f : 0f);
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			m_jailObject.GetHeroModel().SetAlpha(1 - val);
			if (val >= 1f)
			{
				break;
			}
			yield return null;
		}

		HeroParam heroParam = paramManager.GetHeroParam(m_jailObject.GetHeroId());
		object[] msgArgs = {heroParam.name};
		string message = paramManager.GetMessage("IDC_TEXT_0001976", msgArgs);
		guiManager.GenerateTextWindow(message, 2.0f);

		duration = 0.7f;
		val = ((duration <= 0f) ? 1f : 0f);
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			m_jailObject.GetModelCtrl().SetAlpha(1 - val);
			if (val >= 1f)
			{
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1.0f);
		CharacterCtrl chrCtrl = battleManager.GetCurrentCharacter();
		cameraManager.SetTarget(chrCtrl.GetTargetCtrl());
		m_jailObject.RequestDestroy();
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
