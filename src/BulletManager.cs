/*
 * Keeps the live bullets in a list. Each frame it moves them, checks them for hits against
 * characters, map objects and damage-trigger panels, then removes the ones that asked to be
 * destroyed. Each new bullet gets the next handle, and GenerateBullet also queues an
 * EventNode_Bullet carrying that handle with the battle state manager.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class BulletManager  {

	/// <summary>
	/// Last handle given out. It is incremented before use, so the first bullet gets 1.
	/// </summary>
	private int m_bulletHandle = 0; 
	List<BulletCtrl> m_bulletList = new List<BulletCtrl>(); 


	public BulletManager()
	{
	}

	public void Initialize()
	{

	}

	public void Update()
	{

		CharacterManager chrMng = GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		DungeonMapObjectManager objMng = GameManager.GetInstance().GetDungeonMapObjectManager();


		// Bullets update before the hit tests, so hits use this frame's positions.
		for (int i = 0; i < m_bulletList.Count; i++)
		{
			BulletCtrl bulletCtrl = m_bulletList[i];
			bulletCtrl.Update();
		}

		// When no map is active this return also skips the removal sweep, so bullets already
		// flagged for destruction stay in the list until a later frame.
		if ( mapCtrl == null ) return; 



		List<CharacterCtrl> chrList = chrMng.GetChrList();
		List<MapPanel> panelList = mapCtrl.GetPanelList();
		foreach (BulletCtrl bullet in m_bulletList)
		{

			if (bullet.IsRequestDestroy()) continue;
			int[] bulletPos = bullet.GetPosition();

			CharacterCtrl bulletParent = chrMng.GetCharacterByHandle(bullet.GetChrHandle());
			foreach (CharacterCtrl chr in chrList)
			{
				int[] chrPos = chr.GetMapPosition();

				// Typeが同じなら味方同士なので無視
				if (bulletParent != null && chr.GetPlayerType() == bulletParent.GetPlayerType() && (!chr.IsCharm())) continue;
				if (bulletParent != null && chr.GetChrHandle() == bulletParent.GetChrHandle() ) continue;

				// 衝突したか調べる
				bool bHit = false;

				if (chr.IsBoss())
				{
					// A boss covers two by two tiles from its map position; a boss at (3,5) is hit
					// by a bullet at (4,6).
					for (int i = 0; i < 2; i++)
					{
						for (int j = 0; j < 2; j++)
						{
							int[] bossPos = { chrPos[0] + i, chrPos[1] + j };
							if (bossPos[0] == bulletPos[0] && bossPos[1] == bulletPos[1])
								bHit = true;
						}
					}
				}
				else
				{
					if (chrPos[0] == bulletPos[0] && chrPos[1] == bulletPos[1])
						bHit = true;
				}

				if (!bHit) continue;

				// The loop keeps going after a hit, so one bullet can hit several targets in one
				// frame.
				bullet.OnHitAttack();
			}


			List<DungeonMapObjectCtrl> objList = objMng.GetObjectList();
			foreach (DungeonMapObjectCtrl obj in objList)
			{
				int[] objPos = obj.GetMapPosition();

				if (objPos != null && bulletPos != null && objPos[0] == bulletPos[0] && objPos[1] == bulletPos[1] && obj.IsCollideBullet())
				{
					bullet.OnHitAttack(); ;
				}
			}


			// ダメージトリガーチェック
			foreach (MapPanel panel in panelList)
			{
				if (panel == null)continue;

				int[] panelPos = panel.GetPos();

				if (panel.IsDamageTrigger() &&
					panelPos[0] == bulletPos[0] &&
					panelPos[1] == bulletPos[1])
				{
					panel.OnDamage(bullet.GetChrHandle());
					bullet.OnHitAttack();
				}
			}



		}

		for (int i = 0; i < m_bulletList.Count; i++)
		{
			if (m_bulletList[i].IsRequestDestroy())
			{
				m_bulletList[i].Destroy();
				m_bulletList[i] = null;
				m_bulletList.RemoveAt(i);
				// Step back because RemoveAt shifts the next bullet into slot i.
				i--;
			}
		}


	}


	public bool IsValid(int bulletHandle)
	{
		foreach (BulletCtrl bulletCtrl in m_bulletList)
		{
			// Returns false once the bullet has been removed in Update.
			if (bulletCtrl.GetBulletHandle() == bulletHandle) return true;
		}
		return false;
	}

	

	public bool IsEmpty()
	{
		return m_bulletList.Count == 0;
	}




	public void GenerateBullet(BulletDefine.BULLET_INIT_PARAM info)
	{
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

		BulletCtrl bullet = new BulletCtrl();
		if (bullet != null)
		{
			m_bulletHandle++;
			info.bulletHandle = m_bulletHandle;
			bullet.Initialize(info);
			m_bulletList.Add(bullet);

			EventNode_Bullet node = new EventNode_Bullet();
			node.SetBulletHandle(m_bulletHandle);
			battleStateManager.AddEvent(node);
		}
	}



}
