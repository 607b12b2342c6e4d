/*
 * Camera lock modes, by map position or by model position, and the default position and X rotation
 * for the battle award camera.
 */
using UnityEngine;

namespace CameraDefine
{
	public enum CAMERA_LOCK_TYPE
	{
		LOCK_TYPE_MAP_POSITION = 0,
		LOCK_TYPE_MODEL_POSITION,
	}

	static class Constants
	{
		public const float BATTLE_AWARD_DEFAULT_POS_X = 6f;
		public const float BATTLE_AWARD_DEFAULT_POS_Y = 1.5f;
		public const float BATTLE_AWARD_DEFAULT_POS_Z = 0.0f;
		public const float BATTLE_AWARD_DEFAULT_ROT_X = 20f;
	}
}
