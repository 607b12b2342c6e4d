/*
 * A map object for a treasure box. Its model texture depends on the treasure type, and it always
 * has a roulette. When it takes player-side, non-trap damage from a known character, it opens
 * exactly once and queues an event on the battle manager. Outside the dungeon scene, Update starts
 * the roulette after the damage animation ends. Bullets collide with it, and its action flag is
 * kept in m_isAttacked.
 */
using UnityEngine;

public class TreasureBoxObjectCtrl : DungeonMapObjectCtrl
{
	private TreasureRateParam m_param;
	private bool m_isAttacked;
	private bool m_isOpen;

	/// <summary>
	/// This is an overload, not an override. It builds the base init parameters itself and then
	/// calls base.Initialize, so the target registration and panel height from the base also apply.
	/// </summary>
	public void Initialize( int[] mapPosition, int handle, TreasureRateParam param )
	{
		m_param = param;
		m_isAttacked = false;
		m_isOpen = false;

		DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam
			= new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();
		initParam.handle = handle;
		initParam.mapPosition = new int[] {mapPosition[0], mapPosition[1]};
		initParam.modelFileName = "obj7000000";

		// A treasure type outside the four cases leaves textureFileName unset.
		switch( ( DungeonMapDefine.TREASURE_TYPE )param.treasure_type )
		{
			case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_WOOD:
				initParam.textureFileName = "tex_obj7000000_wood";
				break;
			case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_SILVER:
				initParam.textureFileName = "tex_obj7000000_blue";
				break;
			case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_GOLD:
				initParam.textureFileName = "tex_obj7000000_gold";
				break;
			case DungeonMapDefine.TREASURE_TYPE.TREASURE_TYPE_RAINBOW:
				initParam.textureFileName = "tex_obj7000000_rainbow";
				break;
		}

		initParam.animatorFileName = "TreasureBoxAnimationController";
		initParam.isRoulette = true;

		base.Initialize( initParam );

		GameObject model = GetModelCtrl().GetGameObject();
		// Turning the model to face Vector3.back happens after base.Initialize, because the model
		// exists only after that call.
		model.transform.rotation = Quaternion.LookRotation(Vector3.back);
	}

	public override void Update()
	{
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

		// Only outside the dungeon scene: once the damage animation has finished, the roulette is
		// started, and IsStart prevents a second start on later frames.
		if (GetModelCtrl().GetAnimatorCtrl().IsDamageFinish() == true)
		{
			if (sceneManager.GetScene() as DungeonScene == null)
			{
				ItemRouletteCtrl itemRouletteCtrl = GetItemRouletteCtrl();
				if(itemRouletteCtrl != null)
				{
					if(itemRouletteCtrl.IsStart() == false)
					{
						itemRouletteCtrl.Start();
					}
				}
			}
		}

		base.Update();
	}

	//ダメージを受けた
	public override void OnDamage( DamageDefines.DAMAGE_INFO info )
	{
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

		// Damage counts only when it has no trap type and does not come from the enemy side, and
		// the character handle must resolve to a character.
		if( info.trapType == DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE
		&&  info.playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY )
		{
			CharacterCtrl chrCombatFoot = charaManager.GetCharacterByHandle( info.chrHandle );

			if( chrCombatFoot != null && m_isOpen == false )
			{
				// The box is marked open before the event is queued, so any later hit does
				// nothing.
				m_isOpen = true;

				//ダンジョンの場合はマネージャーを分ける
				if( sceneManager.GetScene() as DungeonScene != null )
				{
					EventNode_DungeonTreasureBox dungeonBox = new EventNode_DungeonTreasureBox();
					dungeonBox.SetObjectHandle( GetHandle() );
					dungeonBox.SetChrHandle( info.chrHandle );
					// In the dungeon scene the event gets priority 101; the other event is queued
					// without a priority call.
					dungeonBox.SetPriority( 101 );
					battleManager.AddEvent( dungeonBox );
				}
				else
				{
					EventNode_TreasureBox treasure = new EventNode_TreasureBox();
					treasure.SetObjectHandle( GetHandle() );
					treasure.SetChrHandle( info.chrHandle );
                    battleManager.AddEvent(treasure);
				}
			}
		}

		base.OnDamage( info );
	}

	public override void SetAction( bool action )
	{
		// The flag only records what the caller sets; IsInAction reports it back.
		m_isAttacked = action;
	}

	public override bool IsInAction()
	{
		return m_isAttacked;
	}
	
	public override int GetTreasureItemGroupId()
	{
		return m_param.treasure_item_rate_group_id;
	}

	public override bool IsCollideBullet()
	{
		// Unlike the base default, bullets collide with a treasure box.
		return true;
	}
}
