/*
 * A move task aiming at (3, 1, 3), leaving rotation unchanged, with default speed and duration.
 */
using UnityEngine;

public class CenteringCameraWork : CameraWorkTask {

	public CenteringCameraWork(){
		posX = 3;
		posY = 1;
		posZ = 3;
    }
}
