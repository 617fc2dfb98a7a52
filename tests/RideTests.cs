/*
 * Plays the run itself: starts a ride, strips the generated track down to plain floor, places
 * pooled entities ahead of the bike, touches either half of the screen and waits on flags, modes,
 * counters and HUD text. ClearTheWay, Ride and PlaceAhead form the common setup, and WaitUntil
 * polls at 60 steps a second. Locked reads the floor generator's private lockedPools set by
 * reflection. Death facts share Crash, LayFallPiece and ReviveAndCountACluster. Revive facts first
 * give Revive items through the Soomla inventory and refresh LocalStoreInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The run: riding, jumping, the grapple and the wrecking ball, souls, power-ups, hazards, death and the tutorial.
/// </summary>
public class RideTests : GameTest
{
	private static TrackManager Track { get { return Master.TrackManager; } }

	private static Vector3 Bike { get { return Master.Chassis.Transform.position; } }

	/// <summary>
	/// Straight floor only, nothing in the way: the floor lock and pool locks the warp takes, the pool resets the revive does.
	/// </summary>
	private static void ClearTheWay()
	{
		// Reset first sends the already laid entities back to their pools, then the locks stop new
		// ones; the Warp Lock element keys the floor-type lock to Straight.
		Track.ObstaclePool.ManualReset(true, true);
		Track.PowerUpPool.ManualReset(true, true);
		Track.DecorationPool.ManualReset(true, true);
		Track.FloorGenerator.LockPool(PoolType.Obstacle, PoolType.Powerup, PoolType.Decoration);
		Track.FloorGenerator.AddFloorTypeLock(Find<TrackElement>("Warp Lock"), FloorType.Straight);
	}

	/// <summary>A run past its start wheelie, with the way cleared.</summary>
	private static void Ride()
	{
		StartRun();
		ClearTheWay();
		Wait(2);
	}

	/// <summary>Puts an entity from its pool ahead of the bike, as the generator places it on a piece.</summary>
	private static T PlaceAhead<T>(T entity, float distance, float height = 0f) where T : FloorEntity
	{
		// x is relative to the bike, while y is absolute, so height is measured from 0.
		entity.Transform.SetX(Bike.x + distance);
		entity.Transform.SetY(height);
		// The key records the current zone and straight floor, as a laid entity carries; Activate
		// comes last, after the entity is placed.
		entity.CurrentKey = new ZoneFloorPair(Track.CurrentZone, FloorType.Straight);
		entity.Activate();
		return entity;
	}

	private static bool WaitUntil(Func<bool> condition, float seconds)
	{
		// Waits 1/60 s per step until the condition holds or the time is spent (2 s is at most 120
		// steps); the final check lets a condition met on the last step count.
		for (float t = 0f; t < seconds && !condition(); t += 1f / 60f) Wait(1f / 60f);
		return condition();
	}

	private static string SoulsHud { get { return Find<GUIText>("Souls HUD").text; } }

	/// <summary>Whether the generator holds the pool back, as it does while the pool is locked.</summary>
	private static bool Locked(PoolType pool)
	{
		// Depends on the private field name lockedPools; renaming it breaks this lookup.
		FieldInfo field = typeof(FloorGenerator).GetField("lockedPools", BindingFlags.NonPublic | BindingFlags.Instance);
		return ((HashSet<PoolType>)field.GetValue(Track.FloorGenerator)).Contains(pool);
	}

	[Fact]
	public void RideStartsWithAWheelieAndLaysAnEndlessTrackZoneByZone()
	{
		Click("Play");
		Wait(3);
		// The first tap during the start is the wheelie jump, and input stays off until it ends.
		Touch(false);
		Release();
		Assert.Equal("jump", Player.Animation.CurrentClip);
		Assert.False(PlayerFlags.CanReceiveInput);
		ClearTheWay();
		float startSpeed = Player.CurrentSpeed;
		// The first piece is remembered so its later, larger left bound shows that pieces are
		// reused further along.
		FloorSegment firstPiece = Track.FloorPool.ActiveElements[0];
		float firstPieceX = firstPiece.LeftBound;
		Transform hellHills = GameObject.Find("Hell Hills").transform;
		float hillsX = hellHills.position.x;

		Wait(2);
		Assert.Equal("ride", Player.Animation.CurrentClip);
		Assert.True(PlayerFlags.CanReceiveInput);
		Assert.True(Player.CurrentSpeed > startSpeed + 500f);
		// Up to 40 s for the first zone change, then up to 5 s for the Hell parallax to go.
		Assert.True(WaitUntil(() => Track.FloorGenerator.ZoneTransitions == 1, 40));
		Assert.True(WaitUntil(() => GameObject.Find("Hell Parallax") == null, 5));

		Assert.Equal(PlayerModeType.Riding, Player.GetCurrentMode());
		Assert.NotEqual(ZoneType.Hell, Track.CurrentZone);
		Assert.NotNull(GameObject.Find(Track.CurrentZone + " Parallax"));
		Assert.True(hellHills.position.x > hillsX + 5000f);
		Assert.True(firstPiece.LeftBound > firstPieceX + 10000f);
		Assert.True(Master.Chassis.TravelledDistance > 350);
		// The odometer must show the full travelled distance to whole units.
		Assert.Equal(Master.Chassis.FullTravelledDistance, Master.GUIData.Odometer.Distance, 0);
		// The camera leads the bike by 100 to 500 units.
		Assert.InRange(Master.MainCamera.Transform.position.x - Bike.x, 100f, 500f);
	}

	[Fact]
	public void JumpLongJumpAndDoubleJumpFromTheRightHalf()
	{
		Ride();
		float ground = Bike.y;
		Touch(false);
		Release();
		Assert.True(PlayerFlags.Jumping);
		float tapHeight = 0f;
		// The peak height is kept as the largest rise seen until the bike lands.
		WaitUntil(() => { tapHeight = Mathf.Max(tapHeight, Bike.y - ground); return PlayerFlags.Grounded && !PlayerFlags.Jumping; }, 3);
		Assert.False(PlayerFlags.Jumping);
		Assert.True(tapHeight > 50f);

		// Holding the touch through the jump must reach higher than a tap.
		Touch(false);
		float heldHeight = 0f;
		WaitUntil(() => { heldHeight = Mathf.Max(heldHeight, Bike.y - ground); return PlayerFlags.Grounded && !PlayerFlags.Jumping; }, 3);
		Release();
		Assert.True(heldHeight > tapHeight);

		// A second tap 0.3 s after the first makes a double jump, played with the glide clip.
		Touch(false);
		Release();
		Wait(0.3f);
		Touch(false);
		Release();
		Assert.True(PlayerFlags.DoubleJumping);
		Assert.Equal("glide", Player.Animation.CurrentClip);
		Assert.True(WaitUntil(() => PlayerFlags.Grounded && !PlayerFlags.Jumping, 5));
		Assert.False(PlayerFlags.DoubleJumping);
		Assert.Equal(PlayerModeType.Riding, Player.GetCurrentMode());
	}

	[Fact]
	public void SwappedControlsJumpFromTheLeftHalf()
	{
		PlayerPreference.SwappedControls.SetBool(true);
		Ride();
		// Swapped, the right half gives the wrecking ball instead of a jump; the left half jumps
		// once the ball has ended.
		Touch(false);
		Release();
		Assert.False(PlayerFlags.Jumping);
		Assert.Equal(PlayerModeType.WreckingBall, Player.GetCurrentMode());
		Wait(1);
		Touch(true);
		Release();
		Assert.True(PlayerFlags.Jumping);
	}

	[Fact]
	public void GrappleThrownInTheAirSwingsOnAHookInReachAndLaunchesTheBike()
	{
		Ride();
		int grapples = Singleton<SocialController>.Instance.GrappleCount;
		// Waits up to 30 s for a hook ahead of the bike and less than 500 units away.
		Assert.True(WaitUntil(() => Track.HookablePool.ActiveElements.Any(h => h.Zone.transform.position.x - Bike.x < 500f && h.Zone.transform.position.x > Bike.x), 30));
		Touch(false);
		Release();
		Wait(0.2f);
		// Jump first, then the action in the air, which throws the grapple.
		Touch(true);
		Release();
		Assert.True(WaitUntil(() => Player.GetCurrentMode() == PlayerModeType.Swinging, 1));
		Assert.True(PlayerFlags.Hooked);
		Assert.True(WaitUntil(() => Player.GetCurrentMode() == PlayerModeType.Riding, 5));
		// The swing ends with an upward velocity above 500.
		Assert.True(Master.Chassis.Rigidbody.velocity.y > 500f);
		Assert.False(PlayerFlags.Hooked);
		Assert.Equal(grapples + 1, Singleton<SocialController>.Instance.GrappleCount);
	}

	[Fact]
	public void WreckingBallBoostsWithNoHookInReachAndWrecksACrate()
	{
		Ride();
		int wrecks = Singleton<SocialController>.Instance.WreckingCount, obstacles = Singleton<SocialController>.Instance.ObstacleCount;
		// A crate 400 ahead; with no hook in reach the action gives the wrecking ball, adding 500
		// speed until it ends.
		PlaceAhead(Track.ObstaclePool.GetSpecific<Destructible>(), 400f);
		Touch(true);
		Release();
		Assert.Equal(PlayerModeType.WreckingBall, Player.GetCurrentMode());
		Assert.Equal(500f, Player.StaticSpeedIncrement);
		Assert.Equal(wrecks + 1, Singleton<SocialController>.Instance.WreckingCount);
		Wait(1);
		// Within a second the crate is wrecked and counted, and the speed increment is back to 0.
		Assert.Equal(obstacles + 1, Singleton<SocialController>.Instance.ObstacleCount);
		Assert.Equal(PlayerModeType.Riding, Player.GetCurrentMode());
		Assert.Equal(0f, Player.StaticSpeedIncrement);
	}

	[Fact]
	public void SoulsCollectedCountOnTheHudTimesTheMultiplier()
	{
		Ride();
		int socialSouls = Singleton<SocialController>.Instance.SoulCount;
		// One cluster is 4 souls; with the multiplier at 2 the second adds 8, for 12 in all.
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 400f);
		Wait(1);
		Assert.Equal("4", SoulsHud);
		Player.SoulMultiplier = 2;
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 400f);
		Wait(1);
		Assert.Equal("12", SoulsHud);
		Assert.Equal(12, Player.SoulsCollected);
		Assert.Equal(socialSouls + 12, Singleton<SocialController>.Instance.SoulCount);
	}

	[Fact]
	public void TurboIsCollectedSpeedsTheBikeUntilItsMeterRunsOut()
	{
		Ride();
		float speed = Player.CurrentSpeed;
		// The meter object exists while the turbo runs; after 4 s the speed is over twice the
		// start and the bike wrecks through things.
		PlaceAhead(Track.PowerUpPool.GetSpecific<PowerUpTurbo>(), 300f);
		Assert.True(WaitUntil(() => Player.CurrentPowerUp != null, 2));
		Assert.NotNull(GameObject.Find("Power Up Meter(Clone)"));
		Wait(4);
		Assert.True(Player.CurrentSpeed > speed * 2f);
		Assert.True(PlayerFlags.Wrecking);
		// The turbo ends within 15 s, and 4 s later the bike is back under 1.5 times the start
		// speed.
		Assert.True(WaitUntil(() => Player.CurrentPowerUp == null, 15));
		Wait(4);
		Assert.Null(GameObject.Find("Power Up Meter(Clone)"));
		Assert.False(PlayerFlags.Wrecking);
		Assert.False(Master.Chassis.CanGoThroughThings);
		Assert.True(Player.CurrentSpeed < speed * 1.5f);
		// Ended, it lets power-ups be laid again, and leaves the obstacles locked as the test locked them.
		Assert.False(Locked(PoolType.Powerup));
		Assert.True(Locked(PoolType.Obstacle));
		// Ended, it is not ended again when the bike dies.
		Assert.DoesNotContain("couldn't be started", Printed(Crash));
	}

	[Fact]
	public void DoubleSoulDoublesTheMultiplierFromItsCollectionUntilTheBikeDies()
	{
		// Two revives, one for each death below that is revived.
		Soomla.StoreInventory.GiveItem(StoreAssets.Instance.Revive.ItemId, 2);
		LocalStoreInfo.UpdateBalances();
		Ride();
		PlaceAhead(Track.PowerUpPool.GetSpecific<PowerUpDoubleSoul>(), 300f);
		Assert.Equal(1, Player.SoulMultiplier);
		Assert.True(WaitUntil(() => Player.CurrentPowerUp != null, 2));
		// The multiplier reaches 2 only some time after collection.
		Wait(3);
		Assert.Equal(2, Player.SoulMultiplier);
		// The bike dies with the meter nearly run out; revived, it counts 1 a soul.
		Wait(7);
		Crash();
		Assert.Equal(1, Player.SoulMultiplier);
		Assert.Null(Player.CurrentPowerUp);
		// 4 souls from one cluster means the multiplier is back to 1.
		Assert.Equal(4, ReviveAndCountACluster());

		// A fall ends it too.
		PlaceAhead(Track.PowerUpPool.GetSpecific<PowerUpDoubleSoul>(), 300f);
		Assert.True(WaitUntil(() => Player.SoulMultiplier == 2, 5));
		// A gap piece kills the bike and must end the power-up as a crash does.
		LayFallPiece<FallSegment>();
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 10));
		Assert.Equal(4, ReviveAndCountACluster());

		// The ended power-up does not end again at the next death.
		Crash();
		Assert.Equal(1, Player.SoulMultiplier);
	}

	/// <summary>Revives the dead bike and, once the revive's turbo has landed, clears the way and counts a soul cluster.</summary>
	private static int ReviveAndCountACluster()
	{
		// 2.5 s for the revive button to appear, then 5 s for the revive's turbo to land before
		// the way is cleared.
		Wait(2.5f);
		Click("Revive");
		Wait(5);
		ClearTheWay();
		Track.SoulClusterPool.ManualReset(true, true);
		// Soul clusters are reset and locked too, so only the placed cluster is counted.
		Track.FloorGenerator.LockPool(PoolType.SoulCluster);
		Wait(2);
		int souls = Player.SoulsCollected;
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 400f);
		Wait(1);
		return Player.SoulsCollected - souls;
	}

	[Fact]
	public void MagnetPullsSoulsOutOfReach()
	{
		Ride();
		// A cluster 150 up is out of reach without the magnet: the HUD stays at 0.
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 300f, 150f);
		Wait(1);
		Assert.Equal("0", SoulsHud);
		PowerUp magnet = PlaceAhead(Track.PowerUpPool.GetSpecific<PowerUpMagnet>(), 300f);
		// It stands on the piece under it, which releases it once left behind, while the meter runs on.
		FloorSegment piece = Track.FloorPool.ActiveElements.First(p => p.LeftBound <= magnet.Transform.position.x && magnet.Transform.position.x < p.RightBound);
		// Added to the piece's entities so the magnet is released with the piece, not when its
		// meter ends.
		piece.FloorEntities.Add(magnet);
		Assert.True(WaitUntil(() => Player.CurrentPowerUp != null, 2));
		Assert.True(WaitUntil(() => !piece.gameObject.activeSelf, 8));
		// With the magnet running, a cluster 600 ahead at the same height is pulled in: 4 souls.
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 600f, 150f);
		Wait(1.5f);
		Assert.Equal("4", SoulsHud);
	}

	[Fact]
	public void CrashingIntoACrateKillsTheBike()
	{
		Ride();
		// Riding into a crate without wrecking kills within 2 s and drops the speed to 0.
		PlaceAhead(Track.ObstaclePool.GetSpecific<Destructible>(), 300f);
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 2));
		Assert.Equal(PlayerModeType.Dead, Player.GetCurrentMode());
		Assert.Equal(0f, Player.CurrentSpeed);
		Assert.Contains(Player.Animation.CurrentClip, new[] { "soul_gameover", "dead_thread" });
	}

	[Fact]
	public void ADroppedBarrelFallsThenRollsOnTowardTheBike()
	{
		Ride();
		// 1500 ahead and 500 up; after falling 1.2 s its body must move more than 150 units toward
		// the bike in 0.5 s.
		Obstacle barrel = PlaceAhead(Track.ObstaclePool.GetSpecific<RollingBarrel>(), 1500f, 500f);
		barrel.Drop();
		Wait(1.2f);
		Transform body = barrel.Transform.GetChild(0);
		float x = body.localPosition.x;
		Wait(0.5f);
		Assert.True(body.localPosition.x < x - 150f);
	}

	[Fact]
	public void AWreckedAngelShieldUsedAgainAtOnceComesBackWhole()
	{
		Ride();
		Obstacle shield = PlaceAhead(Track.ObstaclePool.GetSpecific<TrainAngelShield>(), 800f, 300f);
		shield.Drop();
		Wait(1.2f);
		int obstacles = Singleton<SocialController>.Instance.ObstacleCount;
		// The left-half action wrecks the shield, shown by the obstacle count rising.
		Touch(true);
		Release();
		Assert.True(WaitUntil(() => Singleton<SocialController>.Instance.ObstacleCount > obstacles, 2));
		// Reset and reactivated straight away, the angel must be fully opaque again.
		shield.ManualReset();
		shield.Activate();
		Wait(1);
		Assert.Equal(1f, Find<SpriteRenderer>("Angel").color.a);
	}

	[Fact]
	public void AWreckingBikePassesThroughAWreckableEnemyThatKillsItOtherwise()
	{
		Ride();
		Decoration imp = Track.DecorationPool.Elements.First(e => e.name == "Imp");
		// Taking the Imp from its pool by name places it directly, without waiting for the
		// generator to choose it.
		Track.DecorationPool.Get(imp);
		imp.gameObject.SetActive(true);
		PlaceAhead(imp, 300f);
		Touch(true);
		Release();
		Assert.Equal(PlayerModeType.WreckingBall, Player.GetCurrentMode());
		Wait(1);
		Assert.True(Bike.x > imp.Transform.position.x);
		Assert.False(PlayerFlags.Dead);

		// Placed ahead again and met without wrecking, the same imp kills the bike.
		PlaceAhead(imp, 300f);
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 2));
		Assert.Equal(PlayerModeType.Dead, Player.GetCurrentMode());
	}

	/// <summary>
	/// Lays the one Hell floor piece of the fall type that is not the given one next: the other is taken from the pool.
	/// </summary>
	private static void LayFallPiece<T>() where T : FloorSegment
	{
		// First throws if no inactive Hell fall piece of another type is free.
		FloorSegment other = Track.FloorPool.Elements.First(e => e.name.StartsWith("Hell") && e is FallSegment && e.GetType() != typeof(T) && !e.gameObject.activeSelf);
		Track.FloorPool.Get(other);
		// With the other piece taken out, the Fall lock can only lay a piece of type T.
		Track.FloorGenerator.AddFloorTypeLock(Find<TrackElement>("Warp Lock"), FloorType.Fall);
	}

	[Fact]
	public void LavaSinksTheBike()
	{
		Ride();
		LayFallPiece<SinkingSegment>();
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 10));
		// The bike splashes once, in the lava's colour.
		Assert.True(Master.Chassis.Splash.gameObject.activeSelf);
		// The splash takes the lava's red.
		Assert.Equal(Color.red, Master.Chassis.Splash.renderer.sharedMaterial.color);
		float y = Bike.y;
		Wait(2);
		Assert.False(Master.Chassis.Splash.gameObject.activeSelf);
		// Over 2 s the dead bike sinks more than 30 units.
		Assert.True(Bike.y < y - 30f);
		Assert.Equal(PlayerModeType.Dead, Player.GetCurrentMode());
	}

	[Fact]
	public void AGapDropsTheBikeToItsDeath()
	{
		Ride();
		LayFallPiece<FallSegment>();
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 10));
		// Not sinking tells a gap death from lava; the bike ends more than 300 below the camera.
		Assert.False(PlayerFlags.Sinking);
		Assert.True(Bike.y < Master.MainCamera.Transform.position.y - 300f);
		Assert.Equal(PlayerModeType.Dead, Player.GetCurrentMode());
	}

	[Fact]
	public void GameOverShowsTheRunCreditsTheSoulsAndReportsTheDistance()
	{
		Ride();
		// One cluster (4 souls) before the crash, then 3 s for the game over screen.
		PlaceAhead(Track.SoulClusterPool.GetSpecific<SoulCluster>(), 300f);
		Wait(1);
		PlaceAhead(Track.ObstaclePool.GetSpecific<Destructible>(), 300f);
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 2));
		int distance = Master.Chassis.TravelledDistance;
		Wait(3);

		Assert.Equal(distance.ToString(), Find<TextMesh>("Distance").text);
		Assert.Equal("4", Find<TextMesh>("Souls Collected").text);
		Assert.Equal("4", Find<TextMesh>("Total Souls").text);
		// The run's 4 souls are added to the currency balance.
		Assert.Equal(4, LocalStoreInfo.CurrencyBalance);
		Assert.True(Find<SpriteRenderer>("New Record").enabled);
		// The final distance is among the scores reported to Social.
		Assert.Contains(distance, Social.ReportedScores.Values.SelectMany(s => s));
		foreach (string button in new[] { "Ride Again", "Back To Menu", "Open Store", "Share" })
			Assert.NotNull(GameObject.Find(button));

		Click("Ride Again");
		Wait(1);
		Assert.Null(GameObject.Find("Game Over"));
		Assert.Equal(PlayerModeType.Riding, Player.GetCurrentMode());
		Assert.Equal(0, Player.SoulsCollected);
		// The souls collected on the last ride, back in their pool, are not collected again where they were.
		Touch(false);
		Release();
		ClearTheWay();
		// Soul clusters are locked after the restart so that none are laid anew.
		Track.FloorGenerator.LockPool(PoolType.SoulCluster);
		Wait(3);
		Assert.Equal(0, Player.SoulsCollected);
	}

	[Fact]
	public void TheTutorialOverlayShowsTheHintsAndATouchSkipsIt()
	{
		Click("Play");
		Wait(3);
		Assert.NotNull(GameObject.Find("Tutorial"));
		// By default the action hint sits on the left.
		Assert.True(GameObject.Find("Action Side").transform.localPosition.x < 0f);
		Assert.False(Find<GUIText>("Souls HUD").enabled);
		Touch(false);
		Release();
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.True(Find<GUIText>("Souls HUD").enabled);
		Assert.Equal("jump", Player.Animation.CurrentClip);
	}

	[Fact]
	public void TheTutorialHintsSwapWithTheControls()
	{
		PlayerPreference.SwappedControls.SetBool(true);
		Click("Play");
		Wait(3);
		Assert.True(GameObject.Find("Action Side").transform.localPosition.x > 0f);
		Assert.True(GameObject.Find("Jump Side").transform.localPosition.x < 0f);
	}

	[Fact]
	public void WithTheTutorialOnTheScriptedTrackIsLaid()
	{
		// A new player, who never opened the settings, has it on.
		PlayerPrefs.DeleteKey(PlayerPreference.ShowTutorial.ToString());
		StartRun();
		Assert.True(Find<GUIText>("Souls HUD").enabled);
		// Each piece as it is laid, with what stands on it.
		List<FloorSegment> laid = new List<FloorSegment>();
		List<FloorEntity[]> entities = new List<FloorEntity[]>();
		// Snapshots each new piece's entities when first seen, until three pieces are laid or 10 s
		// pass.
		Assert.True(WaitUntil(() =>
		{
			foreach (FloorSegment piece in Track.FloorPool.ActiveElements.Except(laid).ToList())
			{
				laid.Add(piece);
				entities.Add(piece.FloorEntities.ToArray());
			}
			return laid.Count >= 3;
		}, 10));
		// The scripted start lays a soul cluster, then a decoration, then a fall piece.
		Assert.Contains(entities[0], e => e is SoulCluster);
		Assert.Contains(entities[1], e => e is Decoration);
		Assert.IsAssignableFrom<FallSegment>(laid[2]);
	}

	private static void Crash()
	{
		// Assumes a ride without wrecking; a crate 300 ahead must kill within 2 s.
		PlaceAhead(Track.ObstaclePool.GetSpecific<Destructible>(), 300f);
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 2));
	}

	[Fact]
	public void AReviveItemBringsTheBikeBackInsteadOfGameOver()
	{
		Soomla.StoreInventory.GiveItem(StoreAssets.Instance.Revive.ItemId, 1);
		LocalStoreInfo.UpdateBalances();
		Ride();
		Crash();
		Wait(2.5f);
		Assert.NotNull(GameObject.Find("Revive"));
		// Clicking spends the item, hides the button and resumes riding.
		Click("Revive");
		Assert.Null(GameObject.Find("Revive"));
		Assert.Equal(0, Soomla.StoreInventory.GetItemBalance(StoreAssets.Instance.Revive.ItemId));
		Assert.Equal(PlayerModeType.Riding, Player.GetCurrentMode());
		float distance = Master.Chassis.FullTravelledDistance;
		Wait(5);
		Assert.False(PlayerFlags.Dead);
		Assert.True(PlayerFlags.CanCollide);
		// Over 5 s the bike stays alive, collides again and covers more than 20 units.
		Assert.True(Master.Chassis.FullTravelledDistance > distance + 20f);
		Assert.Null(GameObject.Find("Game Over"));
	}

	[Fact]
	public void AMeteorStillToFallHoldsTheSoulsBackUntilTheReviveClearsIt()
	{
		Soomla.StoreInventory.GiveItem(StoreAssets.Instance.Revive.ItemId, 1);
		LocalStoreInfo.UpdateBalances();
		Ride();
		// A meteor 6000 ahead locks soul clusters while it is still to fall; the revive must lift
		// that lock.
		PlaceAhead(Track.ObstaclePool.GetSpecific<Meteor>(), 6000f);
		Assert.True(Locked(PoolType.SoulCluster));
		Crash();
		Wait(2.5f);
		Click("Revive");
		Wait(5);
		Assert.False(Locked(PoolType.SoulCluster));
	}

	[Fact]
	public void AnUntouchedReviveButtonGivesWayToGameOver()
	{
		Soomla.StoreInventory.GiveItem(StoreAssets.Instance.Revive.ItemId, 1);
		LocalStoreInfo.UpdateBalances();
		Ride();
		Crash();
		Wait(2.5f);
		Assert.NotNull(GameObject.Find("Revive"));
		// After 3.5 s more the untouched button times out into game over, and the item is not
		// spent.
		Wait(3.5f);
		Assert.Null(GameObject.Find("Revive"));
		Assert.NotNull(GameObject.Find("Game Over"));
		Assert.Equal(1, Soomla.StoreInventory.GetItemBalance(StoreAssets.Instance.Revive.ItemId));
	}

	[Fact]
	public void TheDistanceStopsWhenTheBikeFallsDead()
	{
		Ride();
		LayFallPiece<FallSegment>();
		Assert.True(WaitUntil(() => PlayerFlags.Dead, 10));
		int distance = Master.Chassis.TravelledDistance;
		float x = Bike.x;
		Wait(3);
		// After a fall death the bike's x stays within 0.1, and both the shown and stored distance
		// stay fixed.
		Assert.Equal(x, Bike.x, 1);
		Assert.Equal(distance.ToString(), Find<TextMesh>("Distance").text);
		Assert.Equal(distance, Master.Chassis.TravelledDistance);
	}
}
