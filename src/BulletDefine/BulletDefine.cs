/*
 * Bullet lifecycle states, the arrow bullet id, and the parameters for spawning a bullet: handles,
 * map cell, rotation and trap type.
 */
using UnityEngine;
using CharacterDefine;
using DamageDefines;

namespace BulletDefine
{
	public enum BULLET_STATE
	{
		BULLET_STATE_NONE = 0,
		BULLET_STATE_MOVE,
		BULLET_STATE_FINISH
	}

	public struct BULLET_INIT_PARAM
	{
		public int				bulletId;
		public int				bulletHandle;
		public int				chrHandle;
		/// <summary>
		/// An array field, so copies of this struct share one array.
		/// </summary>
		public int[]			mapPosition;
		public Quaternion		quaternion;
		public BulletParam		param;
		public DAMAGE_TRAP_TYPE	trapType;
	}

	internal static class Constants
	{
		public const int BULLET_ARROW_ID = 9003000;
	}
}
