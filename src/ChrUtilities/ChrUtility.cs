/*
 * Converts between character directions, map steps, actions, inputs and skill numbers. Directions
 * map to 16 angles through one table ordered clockwise from front, so both angle-to-direction and
 * direction-to-angle depend on that order. Walk actions map to unit steps on the map, and a walk
 * route is built by choosing one step toward the goal, applying it and repeating until no step is
 * left. Unmatched values fall back to a NONE value, a zero step, angle 0 or index -1.
 */
using UnityEngine;
using System.Collections.Generic;
using CharacterDefine;
using InputDefines;

namespace ChrUtilities
{
	/// <summary>
	/// キャラクター用の向き・座標・アクション変換ユーティリティ
	/// マップ座標は +x が右、+y が前（ワールドの +z）。向きは前が Y 回転 0 度、右が 90 度。
	/// </summary>
	public class ChrUtility
	{
		//--------------------------
		// 向き
		//--------------------------
		/// <summary>
		/// 向きを回転に変換（16 方向、22.5 度刻み）
		/// </summary>
		public static Quaternion ConvertToQuaternion(CHR_DIRECTION_TYPE type)
		{
			// Example: RIGHT is index 4 in the table, giving 4 * 22.5 = 90 degrees about Y.
			return Quaternion.Euler(0.0f, _GetDirectionAngle(type), 0.0f);
		}

		/// <summary>
		/// 自分の位置(myX,myY)から標的の位置(targetX,targetY)を向く向きを取得
		/// 同じ位置の時は前
		/// </summary>
		public static CHR_DIRECTION_TYPE ConvertToDirectionTypeFromPos(int targetX, int targetY, int myX, int myY)
		{
			int dx = targetX - myX;
			int dy = targetY - myY;
			if (dx == 0 && dy == 0)
			{
				return CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT;
			}

			// Y 回転の角度（前 0 度、右 90 度）を 22.5 度刻みに丸める
			float angle = Mathf.Atan2(dx, dy) * Mathf.Rad2Deg;
			int step = Mathf.RoundToInt(angle / 22.5f);
			// Atan2 gives -180 to 180, so steps run from -8 to 8; the double modulo maps them into
			// 0 to 15, so -1 becomes 15 (FRONT_FRONT_LEFT) and both -8 and 8 become 8 (BACK).
			step = ((step % 16) + 16) % 16;

			// The table is built anew on every call; its 16 entries match the wrapped step range.
			CHR_DIRECTION_TYPE[] table = _GetDirectionTable();
			return table[step];
		}

		/// <summary>
		/// (fromX,fromY)から(toX,toY)を向く回転を取得
		/// </summary>
		public static Quaternion ConvertPosToQuaternion(int fromX, int fromY, int toX, int toY)
		{
			// The callee takes the target first, so from and to change places here.
			return ConvertToQuaternion(ConvertToDirectionTypeFromPos(toX, toY, fromX, fromY));
		}

		/// <summary>
		/// Y 回転から単位ベクトル（XZ 平面）を取得
		/// </summary>
		public static Vector3 ConvertEulerToUnitVector3(float eulerY)
		{
			// A Y rotation of 90 turns forward (0,0,1) into (1,0,0), the map's right.
			return Quaternion.Euler(0.0f, eulerY, 0.0f) * Vector3.forward;
		}

		/// <summary>
		/// Y 回転からマップ上の 1 マスの移動量を取得（斜めは 45 度付近）
		/// </summary>
		public static int[] ConvertEulerToMapDir(float eulerY)
		{
			Vector3 vec = ConvertEulerToUnitVector3(eulerY);
			// Rounding gives -1, 0 or 1 per axis: 45 degrees gives (0.71, 0.71) and so (1,1),
			// while 22.5 gives (0.38, 0.92) and so (0,1).
			return new int[] { Mathf.RoundToInt(vec.x), Mathf.RoundToInt(vec.z) };
		}

		//--------------------------
		// 移動アクション
		//--------------------------
		/// <summary>
		/// (fromX,fromY)から(toX,toY)へ 1 マス進む歩きアクションを取得
		/// 同じ位置の時は無し
		/// </summary>
		public static CHR_ACTION_TYPE ConvertToInputTypeFromPos(int toX, int toY, int fromX, int fromY)
		{
			// Only the signs count, so any distance gives one step toward the target, diagonal
			// while both axes still differ.
			int sx = System.Math.Sign(toX - fromX);
			int sy = System.Math.Sign(toY - fromY);

			if (sy > 0)
			{
				if (sx > 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK;
				if (sx < 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK;
				return CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK;
			}
			if (sy < 0)
			{
				if (sx > 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK;
				if (sx < 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK;
				return CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK;
			}
			if (sx > 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK;
			if (sx < 0) return CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK;

			return CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		}

		/// <summary>
		/// キャラクターの位置から(x,y)へ 1 マス進む歩きアクションを取得
		/// キャラクター無しで移動判定する（DungeonMapCtrl._IsAbleToMove）時は無し
		/// </summary>
		public static CHR_ACTION_TYPE ConvertToInputTypeFromPos(CharacterCtrl owner, int x, int y)
		{
			if (owner == null)
			{
				return CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
			}
			int[] pos = owner.GetMapPosition();
			return ConvertToInputTypeFromPos(x, y, pos[0], pos[1]);
		}

		/// <summary>
		/// キャラクターの位置から(x,y)までの歩きアクションを 1 マスずつ並べて取得
		/// 着くまで斜めに詰め、残りをまっすぐ進む。同じ位置の時は空
		/// </summary>
		public static List<CHR_ACTION_TYPE> ConvertToInputTypeListFromPos(CharacterCtrl owner, int x, int y)
		{
			List<CHR_ACTION_TYPE> list = new List<CHR_ACTION_TYPE>();
			// Unlike the overload above, this one reads the owner's position directly, so owner
			// must not be null.
			int[] pos = owner.GetMapPosition();

			CHR_ACTION_TYPE action = ConvertToInputTypeFromPos(x, y, pos[0], pos[1]);
			// Each step cuts every non-zero difference by one, so the loop always ends; from (0,0)
			// to (3,1) gives FRONT_RIGHT, then RIGHT twice.
			while (action != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE)
			{
				list.Add(action);
				pos = MovePosition(pos, action);
				action = ConvertToInputTypeFromPos(x, y, pos[0], pos[1]);
			}

			return list;
		}

		/// <summary>
		/// キャラクターの位置から目的地までの歩きアクションを取得
		/// </summary>
		public static List<CHR_ACTION_TYPE> ConvertToInputTypeListFromPos(CharacterCtrl owner, int[] destination)
		{
			// destination must hold at least x and y, in that order.
			return ConvertToInputTypeListFromPos(owner, destination[0], destination[1]);
		}

		/// <summary>
		/// 歩きアクションで 1 マス進めた位置を取得（歩き以外は同じ位置）
		/// </summary>
		public static int[] MovePosition(int[] pos, CHR_ACTION_TYPE actionType)
		{
			int[] dir = _GetWalkDir(actionType);
			// A new array is returned and pos is left unchanged; a non-walk action returns the
			// same coordinates.
			return new int[] { pos[0] + dir[0], pos[1] + dir[1] };
		}

		/// <summary>
		/// 歩きアクションの向きの回転を取得（歩き以外は前）
		/// </summary>
		public static Quaternion ToQuaternionFromAction(CHR_ACTION_TYPE actionType)
		{
			int[] dir = _GetWalkDir(actionType);
			// The step is fed in as a target from (0,0), reusing the angle rounding; BACK_LEFT's
			// (-1,-1) gives -135 degrees, step -6 wrapped to 10, which is BACK_LEFT at 225
			// degrees, and a non-walk (0,0) gives front.
			return ConvertToQuaternion(ConvertToDirectionTypeFromPos(dir[0], dir[1], 0, 0));
		}

		/// <summary>
		/// 歩きアクションか
		/// </summary>
		public static bool IsWalk(CHR_ACTION_TYPE actionType)
		{
			// These are the same eight actions that _GetWalkDir gives a step for, so every walk it
			// accepts moves by one square.
			switch (actionType)
			{
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
					return true;
			}
			return false;
		}

		//--------------------------
		// 入力
		//--------------------------
		/// <summary>
		/// アクションを入力に変換（対応する入力が無い時は入力しない）
		/// </summary>
		public static INPUT_TYPE ConvertToInputType(CHR_ACTION_TYPE actionType)
		{
			// Any action not listed gives INPUT_TYPE_NONE, so nothing is input for it.
			switch (actionType)
			{
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:		return INPUT_TYPE.INPUT_TYPE_FRONT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:	return INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:		return INPUT_TYPE.INPUT_TYPE_RIGHT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:	return INPUT_TYPE.INPUT_TYPE_BACK_RIGHT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:			return INPUT_TYPE.INPUT_TYPE_BACK;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:	return INPUT_TYPE.INPUT_TYPE_BACK_LEFT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:			return INPUT_TYPE.INPUT_TYPE_LEFT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:	return INPUT_TYPE.INPUT_TYPE_FRONT_LEFT;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:		return INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:			return INPUT_TYPE.INPUT_TYPE_SKILL_1;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:			return INPUT_TYPE.INPUT_TYPE_SKILL_2;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:			return INPUT_TYPE.INPUT_TYPE_SKILL_3;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:			return INPUT_TYPE.INPUT_TYPE_SKILL_4;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:			return INPUT_TYPE.INPUT_TYPE_SKILL_SP;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM:			return INPUT_TYPE.INPUT_TYPE_USE_ITEM;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE:				return INPUT_TYPE.INPUT_TYPE_IDLE;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE:		return INPUT_TYPE.INPUT_TYPE_BUDDY_1_MOVE_MISSION;
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE:		return INPUT_TYPE.INPUT_TYPE_BUDDY_2_MOVE_MISSION;
			}
			return INPUT_TYPE.INPUT_TYPE_NONE;
		}

		/// <summary>
		/// 入力をスキルタイプに変換（スキル入力以外は無し）
		/// </summary>
		public static SKILL_TYPE ConvertToSkillType(INPUT_TYPE inputType)
		{
			switch (inputType)
			{
				// Walks and inputs such as USE_ITEM or IDLE give SKILL_TYPE_NONE, so this is not
				// the reverse of ConvertToInputType.
				case INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK:	return SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
				case INPUT_TYPE.INPUT_TYPE_SKILL_1:			return SKILL_TYPE.SKILL_TYPE_SKILL_1;
				case INPUT_TYPE.INPUT_TYPE_SKILL_2:			return SKILL_TYPE.SKILL_TYPE_SKILL_2;
				case INPUT_TYPE.INPUT_TYPE_SKILL_3:			return SKILL_TYPE.SKILL_TYPE_SKILL_3;
				case INPUT_TYPE.INPUT_TYPE_SKILL_4:			return SKILL_TYPE.SKILL_TYPE_SKILL_4;
				case INPUT_TYPE.INPUT_TYPE_SKILL_SP:		return SKILL_TYPE.SKILL_TYPE_SKILL_SP;
			}
			return SKILL_TYPE.SKILL_TYPE_NONE;
		}

		//--------------------------
		// スキル
		//--------------------------
		/// <summary>
		/// ステートマシンのスキル番号の並び（StateDefine.ACTION_TYPE_ENUM の通常攻撃、スキル1～4、必殺技の順）
		/// 0:通常攻撃、1～4:スキル1～4、5:SPスキル
		/// </summary>
		private static readonly SKILL_TYPE[] STATE_SKILL_TABLE = new SKILL_TYPE[]
		{
			SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK,
			SKILL_TYPE.SKILL_TYPE_SKILL_1,
			SKILL_TYPE.SKILL_TYPE_SKILL_2,
			SKILL_TYPE.SKILL_TYPE_SKILL_3,
			SKILL_TYPE.SKILL_TYPE_SKILL_4,
			SKILL_TYPE.SKILL_TYPE_SKILL_SP,
		};

		/// <summary>
		/// スキルタイプからステートマシンのスキル番号を取得（無い時は -1）
		/// </summary>
		public static int GetStateSkillIndexByType(SKILL_TYPE skillType)
		{
			// Any type missing from the table, such as SKILL_TYPE_NONE, gives -1.
			return System.Array.IndexOf(STATE_SKILL_TABLE, skillType);
		}

		/// <summary>
		/// ステートマシンのスキル番号からスキルタイプを取得（範囲外は無し）
		/// </summary>
		public static SKILL_TYPE GetSkillTypeByStateIndex(int index)
		{
			// Checking both ends keeps an index outside 0 to 5, such as -1 or 6, from reading past
			// the table.
			if (index < 0 || index >= STATE_SKILL_TABLE.Length)
			{
				return SKILL_TYPE.SKILL_TYPE_NONE;
			}
			return STATE_SKILL_TABLE[index];
		}

		/// <summary>
		/// 武器の種類からカードの種類を取得（カードの無い武器は無し）
		/// </summary>
		public static BattleDefine.CARD_TYPE ToCardFromWeapon(WEAPON_TYPE weaponType)
		{
			switch (weaponType)
			{
				case WEAPON_TYPE.WEAPON_TYPE_WAND:		return BattleDefine.CARD_TYPE.CARD_TYPE_WAND;
				case WEAPON_TYPE.WEAPON_TYPE_SWORD:		return BattleDefine.CARD_TYPE.CARD_TYPE_SWORD;
				case WEAPON_TYPE.WEAPON_TYPE_LANCE:		return BattleDefine.CARD_TYPE.CARD_TYPE_LANCE;
				case WEAPON_TYPE.WEAPON_TYPE_HAMMER:	return BattleDefine.CARD_TYPE.CARD_TYPE_HAMMER;
				case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:	return BattleDefine.CARD_TYPE.CARD_TYPE_SCYTHE;
			}
			return BattleDefine.CARD_TYPE.CARD_TYPE_NONE;
		}

		//--------------------------
		// 内部
		//--------------------------
		/// <summary>
		/// 22.5 度刻みの向き（0 度＝前から右回り）
		/// </summary>
		private static CHR_DIRECTION_TYPE[] _GetDirectionTable()
		{
			// Index i stands for i * 22.5 degrees clockwise from front, so this order decides both
			// angle conversions; index 12, LEFT, is 270 degrees.
			return new CHR_DIRECTION_TYPE[]
			{
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_FRONT_RIGHT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_RIGHT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_RIGHT_RIGHT_FRONT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_RIGHT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_RIGHT_RIGHT_BACK,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_RIGHT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_BACK_RIGHT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_BACK_LEFT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_LEFT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_LEFT_LEFT_BACK,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_LEFT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_LEFT_LEFT_FRONT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_LEFT,
				CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_FRONT_LEFT,
			};
		}

		private static float _GetDirectionAngle(CHR_DIRECTION_TYPE type)
		{
			int index = System.Array.IndexOf(_GetDirectionTable(), type);
			// A direction missing from the table is treated as front, angle 0.
			return index < 0 ? 0.0f : index * 22.5f;
		}

		/// <summary>
		/// Steps are (x, y) with +y forward, the same axes that ConvertToDirectionTypeFromPos reads
		/// as front being 0 degrees.
		/// </summary>
		private static int[] _GetWalkDir(CHR_ACTION_TYPE actionType)
		{
			switch (actionType)
			{
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:		return new int[] { 0, 1 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:	return new int[] { 1, 1 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:		return new int[] { 1, 0 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:	return new int[] { 1, -1 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:			return new int[] { 0, -1 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:	return new int[] { -1, -1 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:			return new int[] { -1, 0 };
				case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:	return new int[] { -1, 1 };
			}
			return new int[] { 0, 0 };
		}
	}
}
