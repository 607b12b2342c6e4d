using System.Collections.Generic;
using System.Linq;
using CharacterDefine;
using ChrUtilities;
using InputDefines;
using UnityEngine;
using Xunit;

public class BattleUnitTests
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

