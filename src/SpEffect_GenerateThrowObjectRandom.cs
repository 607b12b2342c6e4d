/*
 * Scatters a random number of throw objects of one id on free tiles within a radius of the owner.
 * Candidate tiles are filtered by IsAbleToSet, shuffled, and then taken from the front one at a
 * time. Placement stops early when the candidates run out, and nothing is placed without an active
 * map.
 */
using System.Collections.Generic;
using System.Linq;

// 投擲オブジェクト生成(ランダムで設置)
public class SpEffect_GenerateThrowObjectRandom : SpEffectNode
{
	//
	// public
	//
	public SpEffect_GenerateThrowObjectRandom()
	{
	}

	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		DungeonMapObjectManager mgr = GameManager.GetInstance().GetDungeonMapObjectManager();
		DungeonMapCtrl			map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		SpeffectParam			effectParam	= GetSpEffectParam();

		int[]					pos = GetOwner().GetMapPosition();
		int	throwId				= effectParam.value_1;
		int	radius				= effectParam.value_2;
		int num_min				= effectParam.value_3;
		int num_max				= effectParam.value_4;
		// The upper bound is num_max + 1, so value_3 of 1 and value_4 of 3 call Range(1, 4).
		int	num					= FSRandom.Range( num_min, num_max + 1 );

		if ( map != null )
		{
			// セット候補座標取得
			List< int[] > posList = MapUtilities.MapUtility.GetMapPositionListInRadius( pos, radius );
			List< int[] > setPosList = new List< int[] >();
			foreach( int[] p in posList )
			{
				if( map.IsAbleToSet( p ) )
				{
					setPosList.Add( p );
				}
			}

			// 候補リストをシャッフル
			setPosList = setPosList.OrderBy( x => FSRandom.Range( 0.0f, 1.0f ) ).ToList();

			// num分だけ投擲オブジェクトをセット
			for( int i = 0; i < num; i++ )
			{
				// When there are fewer settable tiles than num, the loop stops once they are used
				// up.
				if( setPosList.Count > 0 )
				{
					int[] setPos = setPosList[ 0 ];
					setPosList.RemoveAt( 0 );
					mgr.GenerateThrrowObjectCtrl( throwId, setPos );
				}
				else
				{
					break;
				}
			}
		}

		base.BeginSpEffect( triggerChr );
	}
}
