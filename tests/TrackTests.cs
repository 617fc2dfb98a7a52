/*
 * Checks the rules behind the track: floor type choice, floor type locks, pool locks, pool keys
 * and the zone minimum that holds an element out of its pool. StartClearRun resets the obstacle,
 * power-up and decoration pools and locks them so the bike survives while pieces are laid.
 * NextPiece waits for the floor pool's last active segment to change and returns the new one.
 * WaitUntil steps in 1/60-second frames up to a time limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the track rests on: floor type candidates and locks, entity pool locks, pool keys and zone minimums.
/// </summary>
public class TrackTests : GameTest
{
	private static TrackManager Track { get { return Master.TrackManager; } }

	private static FloorGenerator Generator { get { return Track.FloorGenerator; } }

	private static readonly ZoneFloorPair HellStraight = new ZoneFloorPair(ZoneType.Hell, FloorType.Straight);

	private static bool WaitUntil(Func<bool> condition, float seconds)
	{
		// Returns a final check, so a condition met on the last frame still counts.
		for (float t = 0f; t < seconds && !condition(); t += 1f / 60f) Wait(1f / 60f);
		return condition();
	}

	/// <summary>The next piece the generator lays.</summary>
	private static FloorSegment NextPiece()
	{
		// A new piece shows up as a different last active element.
		FloorSegment last = Track.FloorPool.ActiveElements.Last();
		Assert.True(WaitUntil(() => Track.FloorPool.ActiveElements.Last() != last, 10));
		return Track.FloorPool.ActiveElements.Last();
	}

	/// <summary>A run with no obstacles, power-ups or decorations laid, so the bike lives.</summary>
	private static void StartClearRun()
	{
		StartRun();
		Track.ObstaclePool.ManualReset(true, true);
		Track.PowerUpPool.ManualReset(true, true);
		Track.DecorationPool.ManualReset(true, true);
		// Locking after the reset keeps new ones from being laid in later pieces.
		Generator.LockPool(PoolType.Obstacle, PoolType.Powerup, PoolType.Decoration);
	}

	[Fact]
	public void AFloorTypeHoldsBelowItsMinimumChangesAtItsMaximumAndMayChangeBetween()
	{
		for (int i = 0; i < 20; i++)
		{
			// Repeated 20 times so a random choice that could go either way would show. At 1
			// Straight holds, at 6 it must become Fall, and Fall or TransitionEnd at 1 go back to
			// Straight.
			Assert.Equal(FloorType.Straight, FloorType.Straight.GetRandomCandidate(1));
			Assert.Equal(FloorType.Fall, FloorType.Straight.GetRandomCandidate(6));
			Assert.Equal(FloorType.Straight, FloorType.Fall.GetRandomCandidate(1));
			Assert.Equal(FloorType.Straight, FloorType.TransitionEnd.GetRandomCandidate(1));
		}
		HashSet<FloorType> between = new HashSet<FloorType>();
		// At 3 either type may come, and 50 draws are expected to see both.
		for (int i = 0; i < 50; i++) between.Add(FloorType.Straight.GetRandomCandidate(3));
		Assert.Equal(new HashSet<FloorType> { FloorType.Straight, FloorType.Fall }, between);
	}

	[Fact]
	public void TheLatestFloorTypeLockWinsUntilItsOwnerRemovesIt()
	{
		StartClearRun();
		TrackElement warpLock = Find<TrackElement>("Warp Lock"), turbo = Find<TrackElement>("Revive Turbo");
		Generator.AddFloorTypeLock(warpLock, FloorType.Straight);
		// The later lock, turbo's Fall, wins over the warp lock's Straight; once turbo removes it,
		// the warp lock's Straight is in force again.
		Generator.AddFloorTypeLock(turbo, FloorType.Fall);
		Assert.IsAssignableFrom<FallSegment>(NextPiece());

		Generator.RemoveFloorTypeLock(turbo);
		Assert.False(NextPiece() is FallSegment);
	}

	[Fact]
	public void ALockedPoolLaysNothingAndOneUnlockFreesItHoweverOftenItWasLocked()
	{
		StartClearRun();
		Generator.AddFloorTypeLock(Find<TrackElement>("Warp Lock"), FloorType.Straight);
		Generator.LockPool(PoolType.SoulCluster);
		// Locked twice, yet the single unlock below frees the pool: locks are not counted.
		Generator.LockPool(PoolType.SoulCluster);
		Generator.ZoneIterations = 0;
		for (int i = 0; i < 5; i++)
			Assert.DoesNotContain(NextPiece().FloorEntities, e => !(e is TextTarget));

		Generator.UnlockPool(PoolType.SoulCluster);
		List<FloorEntity> laid = new List<FloorEntity>();
		// Nine pieces give the freed pool enough chances to lay a cluster.
		for (int i = 0; i < 9; i++) laid.AddRange(NextPiece().FloorEntities);
		Assert.Contains(laid, e => e is SoulCluster);
		Assert.DoesNotContain(laid, e => e is Obstacle || e is PowerUp || e is Decoration);
	}

	[Fact]
	public void APooledElementIsHandedOutOnceUnderAnyOfItsKeysUntilItIsAddedBack()
	{
		Pool<SoulCluster, ZoneFloorPair> pool = Track.SoulClusterPool;
		ZoneFloorPair hellEnd = new ZoneFloorPair(ZoneType.Hell, FloorType.TransitionEnd);
		List<SoulCluster> taken = new List<SoulCluster>();
		// Draws until the pool runs dry; four distinct clusters are held under HellStraight.
		for (SoulCluster cluster = pool.GetRandom(HellStraight); cluster != null; cluster = pool.GetRandom(HellStraight)) taken.Add(cluster);

		Assert.Equal(4, taken.Distinct().Count());
		// A taken element is handed out under none of its keys, Hell's TransitionEnd included.
		Assert.Null(pool.GetRandom(hellEnd));
		Assert.Null(pool.GetRandom(new ZoneFloorPair(ZoneType.CityTop, FloorType.Straight)));
		Assert.Equal(4, pool.ActiveElements.Count);

		// Adding back deactivates it; it can then be drawn under another of its keys, which
		// activates it, and after that under none.
		pool.Add(taken[0]);
		Assert.False(taken[0].gameObject.activeSelf);
		Assert.Same(taken[0], pool.GetRandom(hellEnd));
		Assert.True(taken[0].gameObject.activeSelf);
		Assert.Null(pool.GetRandom(HellStraight));
		Assert.Null(pool.GetRandom(new ZoneFloorPair(ZoneType.Underground, FloorType.Straight)));
	}

	[Fact]
	public void AnElementWaitsOutOfItsPoolUntilTheZoneTransitionsReachItsMinimum()
	{
		Pool<Obstacle, ZoneFloorPair> pool = Track.ObstaclePool;
		Obstacle crate = pool.Elements.First(e => e.name == "Crate 0");
		crate.Set("minimumZoneIterations", 2);
		// The reset applies the raised minimum, so the crate is held out of the pool.
		pool.ManualReset(true, true);

		Assert.DoesNotContain(crate, pool.Elements);
		// With the crate held out, one other obstacle is all HellStraight gives.
		Obstacle other = pool.GetRandom(HellStraight);
		Assert.NotSame(crate, other);
		Assert.Null(pool.GetRandom(HellStraight));

		// Each new zone counts one transition; at the second the crate's minimum of 2 is met and
		// it returns.
		Track.SetRandomZone();
		Assert.Equal(1, Generator.ZoneTransitions);
		Assert.DoesNotContain(crate, pool.Elements);
		Track.SetRandomZone();
		Assert.Contains(crate, pool.Elements);
		Assert.Same(crate, pool.GetRandom(HellStraight));
	}
}
