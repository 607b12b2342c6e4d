/*
 * Opens a dungeon treasure box for a character. Begin plays Idle, triggers Damage, plays two
 * sounds, attaches an effect to the box body and starts the object's action. Update then waits for
 * the object manager to leave its action and marks the character's action finished before ending.
 * SetObjectHandle must name the box, and an unknown handle ends the node at once.
 */
using UnityEngine;

public class EventNode_TreasureBox : EventNode
{
	int		m_handle = 0;

	public override void Begin()
	{
		DungeonMapObjectManager dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

		DungeonMapObjectCtrl ctrl = dungeonMapObjectManager.GetObjectByHandle(m_handle);
		if(ctrl == null)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		ctrl.GetModelCtrl().GetAnimatorCtrl().PlayAnime("Idle");
		ctrl.GetModelCtrl().GetAnimatorCtrl().SetTrigger("Damage");
		soundManager.GenerateSE(111, 0f);
		soundManager.GenerateSE(255, 0f);

		GameObject model = ctrl.GetModelCtrl().GetGameObject();
		// Inactive children are included, and the effect is attached only to the first transform
		// named Chest_Mob_body; if none is found, no effect is made.
		Transform[] transforms = model.GetComponentsInChildren<Transform>(true);
		foreach(Transform trans in transforms)
		{
			if(trans.name == "Chest_Mob_body")
			{
				SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
				initParam.sfxId = 9100;
				SfxCtrl sfxCtrl = sfxManager.GenerateSfx(initParam);
				sfxCtrl.SetParent(trans);
				break;
			}
		}

		ctrl.SetAction(true);

		// 待っていない時があるので.
		dungeonMapObjectManager.SetRouletteTargetChrHandle(m_chrHandle);

		base.Begin();
	}

	public void SetObjectHandle(int handle)
	{
		m_handle = handle;
	}

	public override void Update()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		DungeonMapObjectManager dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		if(!dungeonMapObjectManager.IsInAction())
		{
			CharacterCtrl charaCtrl = characterManager.GetCharacterByHandle(m_chrHandle);
			if(charaCtrl != null)
			{
				charaCtrl.GetActionCtrl().GetStateCtrl().SetActionEnd(true);
			}
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
		base.Update();
	}
}
