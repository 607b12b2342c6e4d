/*
 * Keeps an event open while a bullet exists: each Update asks the bullet manager whether the
 * handle set through SetBulletHandle is still valid and ends the event once it is not.
 */
using UnityEngine;

public class EventNode_Bullet : EventNode {
	
	int m_bulletHandle;
	
	public EventNode_Bullet() {
		
		
	}
	
	public override void Begin(){

		base.Begin();
	}
	
	public override void Update () {



		//弾の判定を確認
		BulletManager bulletManager = GameManager.GetInstance().GetBulletManager();
		
		if(!bulletManager.IsValid(m_bulletHandle)){
			
			
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END; 
		}
		
		base.Update();
	}
	
	public void SetBulletHandle(int bulletHandle){
		
		m_bulletHandle = bulletHandle;
	}

}
