/*
 * An overhead player tag. Generate instantiates the HUD prefab, parents it to the owner's model
 * body and scales it. Initialize then colours and labels it from the owner's player type, and
 * Update turns it each frame to match the active camera's rotation.
 */
using UIUtilities;
using UnityEngine;

public class PlayerHudComponent : MonoBehaviour
{
	[SerializeField]
	UILabel		m_playerLabel;
	[SerializeField]
	UILabel		m_triangleLabel;

	CharacterCtrl	m_owner;


	// ====================================
	// public メソッド
	// ====================================

	static public PlayerHudComponent Generate(CharacterCtrl owner)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("DamageHud/PlayerHud"),new Vector3(0,1.5f,0),Quaternion.identity);

		if(go != null)
		{
			PlayerHudComponent	comp = go.GetComponent<PlayerHudComponent>();

			go.transform.parent = owner.GetModelCtrl().GetBody().transform;
			// Dividing by the body's y scale cancels that scale. With localScale.y 2, scale is 0.6
			// and local height is 0.8, which the body's scale turns back into 1.2 and 1.6 relative
			// to the body's parent.
			float scale = (1.2f)/(owner.GetModelCtrl().GetBody().transform.localScale.y);
			float h = (1.6f)/(owner.GetModelCtrl().GetBody().transform.localScale.y);
			go.transform.localScale = new Vector3(scale,scale,scale);
			go.transform.localPosition = Vector3.up * h;

			comp.Initialize(owner);

			return comp;
		}
		return null;
	}

	public void	Initialize(CharacterCtrl owner)
	{
		m_owner = owner;
		m_playerLabel.color = _PlayerColor(m_owner.GetPlayerType());
		// Player 3, for example, gets the label "3P" in the same green as its triangle.
		m_playerLabel.text = _PlayerName(m_owner.GetPlayerType()) + "P";
		m_triangleLabel.color = _PlayerColor(m_owner.GetPlayerType());
	}

	Color	_PlayerColor(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Player types not listed fall back to red, the same colour as player 1.
		Color	col = Color.red;

		switch(playerType)
		{
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:		col = Color.red;break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:		col = new Color(0.99f,0.89f,0.09f);break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:		col = new Color(0.39f,0.99f,0.21f);break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:		col = new Color(0.12f,0.37f,0.99f);break;
		}

		return col;
	}

	string _PlayerName(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Unlisted types are named "1", like the colour default.
		string name = "1";
		switch(playerType)
		{
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:		name = "1";break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:		name = "2";break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:		name = "3";break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:		name = "4";break;
		}
		return name;
	}

	// ====================================
	// MonoBehaviour メソッド
	// ====================================

	// ====================================
	public void	Start ()
	{
	}

	// ====================================
	public void	Update ()
	{
		CameraManager	cameraManager = GameManager.GetInstance().GetCameraManager();
		CameraCtrl		cameraCtrl = cameraManager.GetActiveCamera();
		
		// Copying the camera rotation keeps the HUD facing the view. With no active camera, the
		// HUD keeps its last rotation.
		if(cameraCtrl != null)
		{
			Camera			camera = cameraCtrl.GetCamera();
			this.transform.rotation = camera.transform.rotation;
		}
	}

}
