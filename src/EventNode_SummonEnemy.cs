/*
 * Summons enemies around a living character in one Begin call. It collects free map positions
 * within a radius, shuffles them, and spawns up to a chosen count, each with two effects and a
 * sound. Setters fix the enemy id, radius and count range before Begin, and Update ends the node
 * on its first frame. A missing or dead character ends the node without summoning.
 */
using UnityEngine;
using System.Collections.Generic;
using MapUtilities;
using System.Linq;

public class EventNode_SummonEnemy : EventNode
{
	int						m_chrId		= 0;
	int						m_radius	= -1;
	int						m_min		= -1;
	int						m_max		= -1;

	public override void Begin()
	{
		CharacterManager characterManager			= GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl dungeonMapCtrl				= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);
		if(ctrl == null || ctrl.IsDead())
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		int[] mapPos = ctrl.GetMapPosition();

		// A radius of zero or less, including the default -1, becomes 1.
		if(m_radius <= 0)
		{
			m_radius = 1;
		}
		int generateNum = -1;
		// A count range is used only when m_min is at least 0 and m_max is above 0, with the upper
		// bound passed as m_max + 1. For example, min 1 and max 3 calls Range(1, 4), while the
		// defaults of -1, or a max of 0, give exactly one summon.
		if(m_min >= 0 && m_max > 0)
		{
			generateNum = FSRandom.Range(m_min, m_max + 1);
		}
		else
		{
			generateNum = 1;
		}

		if(dungeonMapCtrl != null)
		{
			List<int[]> posList = null;
			// Bosses use a separate radius search, and positions in the 2x2 block from the boss's
			// own map position (x to x+1, y to y+1) are excluded below.
			if (ctrl.IsBoss())
			{
				posList = MapUtility.GetBossMapPositionListInRadius(mapPos, m_radius);

			}
			else
			{
				posList = MapUtility.GetMapPositionListInRadius(mapPos, m_radius);
			}

            List<int[]> availablePosList = new List<int[]>();

            foreach ( int[] pos in posList )
            {
                if(dungeonMapCtrl.IsAbleToSet(pos))
                {
                    if (ctrl.IsBoss())
                    {
                        bool isNear = true;
                        for (int i = 0; i < 2; i++)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                int[] bossPos = new int[2];
                                bossPos[0] = mapPos[0] + i;
                                bossPos[1] = mapPos[1] + j;

                                if (pos[0] == bossPos[0] && pos[1] == bossPos[1])
                                {
                                    isNear = false;
                                }
                            }
                        }

                        if (isNear)
                        {
                            //重複してないか？
                            bool isDuplication = true;
                            foreach (int[] availablePos in availablePosList)
                            {
                                if (availablePos[0] == pos[0] && availablePos[1] == pos[1])
                                {
                                    isDuplication = false;
                                    break;
                                }
                            }
                            if (isDuplication)
                            {
                                availablePosList.Add(pos);
                            }
                        }
                    }
                    else
                    {
                        //重複してないか？
                        bool isDuplication = true;
                        foreach (int[] availablePos in availablePosList)
                        {
                            if (availablePos[0] == pos[0] && availablePos[1] == pos[1])
                            {
                                isDuplication = false;
                                break;
                            }
                        }
                        if (isDuplication)
                        {
                            availablePosList.Add(pos);
                        }
                    }
                }
            }

			// とりあえず適当に.
			availablePosList = availablePosList.OrderBy(x => FSRandom.Range(0f, 1f)).ToList();

			// Each iteration takes the front position. An iteration that cannot use its position
			// still counts toward generateNum, and the loop stops early once positions run out.
			for(int i  = 0; i < generateNum; i++ )
			{
				if(availablePosList.Count > 0)
				{
					// リストから取り出す.
					int[] pos = availablePosList[0];
					availablePosList.RemoveAt(0);
					// セット可能か確認.
					if(dungeonMapCtrl.IsAbleToSet(pos))
					{
						List<int> list = dungeonMapCtrl.GetGenerateEnemyIdList();
						// A fixed enemy id from SetEnemyId wins when it is above 0; otherwise one
						// is drawn from the map's generate list, and with neither, nothing spawns
						// here.
						if(list.Count > 0 || m_chrId > 0)
						{
							// キャラクターの生成情報作成.
							DungeonMapDefine.GENERATE_ENEMY_INFO generateEnemyInfo = new DungeonMapDefine.GENERATE_ENEMY_INFO();
							if(m_chrId > 0)
							{
								generateEnemyInfo.enemyId = m_chrId;
							}
							else
							{
								generateEnemyInfo.enemyId = list[FSRandom.Range(0, list.Count)];
							}
							generateEnemyInfo.dirType = CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK;
							generateEnemyInfo.x = pos[0];
							generateEnemyInfo.y = pos[1];
							// エフェクト出す.
							SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
							SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
							initParam.sfxId = 35110;
							initParam.pos = new Vector3(pos[0], 0, pos[1]);
							SoundManager.GetInstance().GenerateSE(247, 0, false);
							sfxManager.GenerateSfx(initParam, null);

							// エフェクト出す.
							initParam = new SfxDefines.SFX_INIT_PARAM();
							initParam.sfxId = 36600;
							initParam.pos = new Vector3(pos[0], 0, pos[1]);
							sfxManager.GenerateSfx(initParam, null);

							dungeonMapCtrl.GenerateEnemy(generateEnemyInfo);
						}
					}
				}
				else
				{
					break;
				}
			}
		}

		base.Begin();
	}

	public override void Update()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		base.Update();
	}

	public void SetEnemyId(int chrId)
	{
		m_chrId = chrId;
	}

	public void SetPositionRadius(int radius)
	{
		m_radius = radius;
	}

	public void SetGenerateMin(int min)
	{
		m_min = min;
	}

	public void SetGenerateMax(int max)
	{
		m_max = max;
	}
}
