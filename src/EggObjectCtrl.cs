/*
 * Treasure egg whose texture is chosen by egg color. Once its damage animation ends, it starts the
 * item roulette held by the base object. Initialize passes the treasure item group and isRoulette
 * to the base, and ItemRouletteCtrl later reads the group back through GetTreasureItemGroupId.
 */
using UnityEngine;
using DungeonMapDefine;
using CharacterDefine;

public class EggObjectCtrl : DungeonMapObjectCtrl {
	/************/
	/* メンバー */

	// 卵の情報
	private ChickenEggRateParam m_param;
	/************/
	/* メソッド */
	public void Initialize(int[] mapPosition,int handle,ChickenEggRateParam param) {
		// マネージャー取得
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		// 卵の情報
		m_param = param;
		DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DUNGEON_MAP_OBJECT_INIT_PARAM();
		initParam.handle = handle;
		initParam.mapPosition = new int[]{mapPosition[0],mapPosition[1]};
		initParam.modelFileName = "obj3010800";
		// 卵の色に応じてテクスチャを変更
		switch((EGG_COLOR_TYPE)param.egg_type) {
		case EGG_COLOR_TYPE.EGG_COLOR_WHITE:
			{
				initParam.textureFileName = "obj3010800";
				break;
			}
		case EGG_COLOR_TYPE.EGG_COLOR_SILVER:
			{
				initParam.textureFileName = "obj3010800_silver";
				break;
			}
		case EGG_COLOR_TYPE.EGG_COLOR_GOLD:
			{
				initParam.textureFileName = "obj3010800_gold";
				break;
			}
		case EGG_COLOR_TYPE.EGG_COLOR_RAINBOW:
			{
				initParam.textureFileName = "obj3010800_rainbow";
				break;
			}
		// An unknown egg_type only logs an error and leaves textureFileName unset.
		default:
			{
				DebugLog.LogError("未実装の卵です。 ID:" + param.egg_type);
				break;
			}
		}
		initParam.animatorFileName = "EggAnimationController";
		initParam.itemGroupid = param.treasure_item_rate_group_id;
		initParam.isRoulette = true;

		base.Initialize(initParam);
		// Update waits for this Damage clip to finish before it starts the roulette.
		GetModelCtrl().GetAnimatorCtrl().SetTrigger("Damage");

		soundManager.GenerateSE (110,0f,false);
	}
	// 更新 
	public override void Update() {
		ObjectAnimatorCtrl animatorCtrl = GetModelCtrl().GetAnimatorCtrl();
		// アニメーション終了後、ルーレット開始
		if(animatorCtrl.IsDamageFinish()){
			ItemRouletteCtrl rouletteCtrl = GetItemRouletteCtrl();
			// The IsStart check keeps later frames from starting the roulette again.
			if(rouletteCtrl != null && !rouletteCtrl.IsStart()){
				rouletteCtrl.Start();
			}
		}
		// 親の機能を呼び出し
		base.Update();
	}

	public override bool IsInAction() {
		// Always true, so the egg counts as in action for as long as it exists.
		return true;
	}

	// 宝箱から出てくるアイテムのグループID
	public override int GetTreasureItemGroupId(){
		return m_param.treasure_item_rate_group_id;
	}
	
}
