// These tests use ChrUtility, CharacterCtrl and ChrActionProperties, which are in the build only once
// the game's core compiles (src/Game.csproj's Compile Remove list no longer names them). Until then
// the test project would not compile with them, so they stand behind this symbol: drop the #if (and
// its ) when exclude.py keeps those three files in the build.

using System.Collections.Generic;
using System.Linq;
using CharacterDefine;
using ChrUtilities;
using InputDefines;
using UnityEngine;
using Xunit;

public class Own2Tests
{
	// As HeroStateCtrl turns a unit toward its target and BulletCtrl/DamageUtility then step the
	// shot along the unit's yaw: the step must lead onto the target's side of the map.
	[Fact]
	public void UnitTurnedTowardTargetShootsTowardIt()
	{
		int[] myPos = { 2, 2 };
		int[] targetPos = { 3, 3 };

		CHR_DIRECTION_TYPE direction = ChrUtility.ConvertToDirectionTypeFromPos(targetPos[0], targetPos[1], myPos[0], myPos[1]);
		Quaternion quaternion = ChrUtility.ConvertToQuaternion(direction);
		int[] step = ChrUtility.ConvertEulerToMapDir(quaternion.eulerAngles.y);

		Assert.Equal(CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_RIGHT, direction);
		Assert.Equal(new[] { 1, 1 }, step);
	}

	// As ChrAI.ThinkingMoveInstruction queues a far move: one input per cell, diagonals first,
	// each step agreeing with the arrow-floor move (MovePosition) and its facing.
	[Fact]
	public void FarMoveIsQueuedAsSingleStepsThatReachTheDestination()
	{
		CharacterCtrl owner = new CharacterCtrl();
		owner.SetMapPosition(new[] { 0, 0 });

		List<CHR_ACTION_TYPE> moveList = ChrUtility.ConvertToInputTypeListFromPos(owner, 2, 3);
		List<INPUT_TYPE> inputs = moveList.Select(ChrUtility.ConvertToInputType).ToList();

		Assert.Equal(new[] { INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT, INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT, INPUT_TYPE.INPUT_TYPE_FRONT }, inputs);

		int[] pos = owner.GetMapPosition();
		foreach (CHR_ACTION_TYPE action in moveList)
		{
			int[] next = ChrUtility.MovePosition(pos, action);
			int[] facing = ChrUtility.ConvertEulerToMapDir(ChrUtility.ToQuaternionFromAction(action).eulerAngles.y);
			Assert.Equal(new[] { next[0] - pos[0], next[1] - pos[1] }, facing);
			pos = next;
		}
		Assert.Equal(new[] { 2, 3 }, pos);
		Assert.Empty(ChrUtility.ConvertToInputTypeListFromPos(owner, 0, 0));
	}

	// Two sources (a special effect and the chicken condition) lock light walls on one unit: the
	// lock holds until both have released it.
	[Fact]
	public void LightWallLockHoldsUntilEveryRequesterReleasesIt()
	{
		ChrActionProperties properties = new ChrActionProperties();
		properties.Initialize();

		properties.RequestLock(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);
		properties.RequestLock(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);
		properties.RequestUnlock(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);
		Assert.True(properties.IsRequestLcoked(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE));

		properties.RequestUnlock(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);
		Assert.False(properties.IsRequestLcoked(LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE));
	}
}

