/*
 * A move task starting at a hero's position, facing opposite its yaw turned 15 degrees further,
 * with no pitch.
 */
using UnityEngine;
using CharacterDefine;
public class CharaFocusCameraWork  : CameraWorkTask {

	public CharaFocusCameraWork(CharacterCtrl chara){
		var pos = chara.GetPosition();
		var quat = chara.GetQuaternion();
		posX = 			pos.x;
		posY = 			pos.y;
		posZ = 			pos.z;
		rotY = 	quat.eulerAngles.y + 180 + 15;
		rotZ = 0;

    }
}
