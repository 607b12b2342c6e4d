/*
 * Summons a random number of enemies with id 2000002 onto movable tiles around the owner.
 * Candidate tiles are gathered first; then for each summon one tile is drawn at random and removed
 * from the list, so no two summons share a tile. Summoning stops early when the candidates run
 * out, and each enemy gets a random facing.
 */
using System.Collections.Generic;
using UnityEngine;

// チキン召喚の効果を行う
// 召喚を行う
public class SpEffect_ChikinSummon : SpEffectNode
{
	
	//
	// public
	//
	public SpEffect_ChikinSummon()
	{
	}
	
	
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterManager			chrManager		= GameManager.GetInstance().GetCharacterManager();
		ParameterManager 			paramMgr		= GameManager.GetInstance().GetParamManager();
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		//情報
		CharacterDefine.CHR_INIT_PARAM initParam;
		initParam = new CharacterDefine.CHR_INIT_PARAM();
		
		// 設定可能な場所でフィルターリングする
		List< int[] > list = new List< int[]>();
		int radius = spEffectParam.value_1;
		int summonNum = spEffectParam.value_2;
		int[] chrMapPos = GetOwner().GetMapPosition();
		// Offsets run from -radius up to radius-1, so radius 2 checks offsets -2 to 1 on each
		// axis, 16 tiles in all, including the owner's own tile when it is movable.
		for( int j = -radius ; j < radius ; j ++ )
		{
			for( int k = -radius ; k < radius ; k ++ )
			{
				if( map.IsAbleToMove( chrMapPos[0]+j, chrMapPos[1]+k ) == true )
				{
					int[] arrNum = new int[2];
					arrNum[0] = chrMapPos[0]+j; 
					arrNum[1] = chrMapPos[1]+k; 
					list.Add(arrNum);
				}
			}
		}

		//召喚数
        int summonRandum = FSRandom.Range(1, summonNum);
		// Count comes from FSRandom.Range(1, summonNum); if the result is not positive, nothing is
		// summoned.
		if( summonRandum > 0 )
		{
			for (int h=0; h<summonRandum; h++) 
			{
				// 抽選
				if (list.Count==0) 
				{
					break;
				}
				int ransuu = FSRandom.Range(0, list.Count);
				int[] numArr = list[ransuu];
				
				// 種類抽選
				initParam.chrId	= 2000002;
				EnemyParam param = paramMgr.GetEnemyParam( initParam.chrId );
				
				if( param != null )
				{
					initParam.animId	= param.anime_id;
					initParam.name		= param.name;
				}
				
				initParam.playerType	= CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY;

				// 情報
				initParam.heroType		= CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY;
                initParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY;

                // Map x becomes world x, map y becomes world z, and height is 0.
                initParam.position = new Vector3(numArr[0], 0, numArr[1]);
                // Range(0, 5) is cast directly to the direction enum.
                CharacterDefine.CHR_DIRECTION_TYPE direction = ( CharacterDefine.CHR_DIRECTION_TYPE )FSRandom.Range( 0, 5 );		// ランダムで方角決定
                Quaternion quatRot = ChrUtilities.ChrUtility.ConvertToQuaternion(direction);

                initParam.rotation = quatRot;
				
				// 召喚
				chrManager.GenerateEnemy( initParam );
				
				// Removing the tile keeps later passes from placing a second enemy on it.
				list.RemoveAt(ransuu);
			}

		}
		
		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}

}
