// The Master scene: the bike and its modes, the track with its floor pieces and the entities laid on them per zone, the
// camera, the parallax, the HUD with the pause, revive, booster and game-over menus, and the tutorial overlay.
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;
using static SceneBuilding;

public static partial class Scenes
{
	/// <summary>
	/// Layer numbers that objects are put on; a mask is 1 shifted left by the layer, so GroundLayer
	/// 8 gives the mask 256 used by the controller, the chassis and the grapple hook. BikeLayer
	/// goes to the chassis, MagnetLayer to the magnet template and SoulLayer to the soul template.
	/// </summary>
	private const int GroundLayer = 8, BikeLayer = 9, MagnetLayer = 10, SoulLayer = 11;
	/// <summary>
	/// The three zones in the order the parallax setups and floor pieces are made. This one array
	/// goes to the warp lock, the track manager's active zones and most entities, while zone-only
	/// things build their own one-element arrays.
	/// </summary>
	private static readonly ZoneType[] Zones = { ZoneType.CityTop, ZoneType.Underground, ZoneType.Hell };

	/// <summary>
	/// Builds the whole Master scene under one root, and the order of calls matters. BuildHud must
	/// run before the player controller is set up, because it fills gui's odometer, which is read
	/// there. The dead mode is set up last, once BuildHud has returned the game-over menu and
	/// BuildEntities the revive turbo.
	/// </summary>
	private static void BuildMaster()
	{
		// Read once and shared: BuildHud takes its revive, multiplier and booster items from it,
		// and the dead mode takes its revive item.
		StoreAssets assets = StoreAssets.Instance;
		// The tables go on their own object with no parent, outside the Master root.
		BuildTables();

		GameObject root = Obj("Master Root");
		MasterSceneController controller = root.Add<MasterSceneController>();
		MasterGUIData gui = new MasterGUIData();
		// The main camera starts near the chassis's x of -2284, and 400 units in front of the
		// track plane.
		Camera mainCamera = Cam("Main Camera", root.transform, -2000f, 168f, -400f);
		mainCamera.tag = "MainCamera";
		// Only the ground layer counts as ground here, the mask 1 << 8 = 256; the mask of layers
		// ignored while grounded is 0, so it holds no layer at all.
		controller.Set("guiData", gui).Set("mainSceneCamera", mainCamera)
			.Set("groundMask", (LayerMask)(1 << GroundLayer)).Set("ignoreIfGroundedMask", (LayerMask)0);
		Obj("Fade", root.transform).Add<Fade>();
		// Inactive holder for templates. Everything made under it is inactive in the hierarchy, so
		// the rider, soul, power-up collection, meter, morph, magnet, flames and blur are not live
		// objects.
		Transform prefabs = Obj("Prefabs", root.transform).Inactive().transform;
		MainCamera cameraControl = mainCamera.gameObject.Add<MainCamera>();
		// The vignette is a new blank 256 by 256 texture, and the luminance is green.
		mainCamera.gameObject.Add<NightVisionShader>().Set("vignette", new Texture2D(256, 256)).Set("luminance", Color.green);

		// The bike: a body that physics moves, with the wheels the ground rays start from.
		GameObject chassisObject = Obj("Chassis", root.transform, -2284f, 50f).Art(150f, 80f).Box(100f, 100f);
		// Tagged as the player, on the bike layer 9.
		chassisObject.Tagged("Player", BikeLayer);
		chassisObject.Add<Rigidbody>().mass = 1f;
		// Checked against the ground layer alone, the same 256 mask the controller uses.
		chassisObject.Add<DontGoThroughThings>().Set("layerMask", (LayerMask)(1 << GroundLayer));
		// The wheel offsets are local to the chassis: 45 forward and 45 back, each 20 below its
		// centre.
		Transform wheelFront = Obj("Front Wheel", chassisObject.transform, 45f, -20f).Art(40f, 40f).transform;
		Transform wheelRear = Obj("Rear Wheel", chassisObject.transform, -45f, -20f).Art(40f, 40f).transform;
		// Sits on the front wheel's exact spot, 45 by -20, but is larger: 60 against 40.
		Transform wheelWrecking = Obj("Wrecking Wheel", chassisObject.transform, 45f, -20f).Art(60f, 60f).transform;
		// The headlight and exhaust start inactive, 75 units ahead of and behind the chassis
		// centre.
		Transform headlight = Obj("Headlight", chassisObject.transform, 75f, 10f).Art(40f, 20f).Inactive().transform;
		Transform exhaust = Obj("Exhaust", chassisObject.transform, -75f, -10f).Art(40f, 20f).Inactive().transform;
		// The rider's bone animation is placed under this pivot at the chassis origin. BuildFloor
		// gives the same pivot to the Hell loop's teleport.
		Transform riderPivot = Obj("Rider Pivot", chassisObject.transform).transform;
		// The splash is made inactive under the chassis, and its animator is handed to the
		// chassis.
		chassisObject.Add<Chassis>().Set("splash", Animation("Splash", chassisObject.transform).GetComponent<ControlledMaterialAnimator>());
		// The camera holds its target a quarter of the way across the screen and halfway up. The
		// kraken's hit box is sized against this 0.25.
		Obj("Camera Target", chassisObject.transform).Add<CameraTarget>().Set("manualActivation", true)
			.Set("viewportPosition", new Vector3(0.25f, 0.5f, 0f));
		// Found among the chassis's children, where the line above has just put it.
		cameraControl.Set("target", chassisObject.GetComponentInChildren<CameraTarget>());

		// The shadow hangs from the root, not the chassis, so it does not move with the chassis's
		// transform. The ray that places it is the chassis's child.
		Shadow shadow = Obj("Shadow", root.transform).Art(150f, 12f).Add<Shadow>();
		ShadowRay shadowRay = Obj("Shadow Ray", chassisObject.transform).Add<ShadowRay>().Set("playerShadow", shadow);
		// The shadow and its ray refer to each other. The largest size equals the shadow's 150 by
		// 12 art, and the smallest is 40 by 4.
		shadow.Set("shadowRay", shadowRay).Set("maxSize", new Vector2(150f, 12f)).Set("minSize", new Vector2(40f, 4f));

		// The rider, a bone animation made from its prefab at start; its bones carry the wheels and the arm.
		GameObject rider = Obj("Rider", prefabs).Art(150f, 150f);
		// These bones are the rider's children at the wheels' offsets, and 40 above its centre.
		Obj("front wheel", rider.transform, 45f, -20f);
		Obj("back wheel", rider.transform, -45f, -20f);
		Obj("ombro", rider.transform, 0f, 40f);
		// The component sits on the inactive template, and the player controller gets it as its
		// prefab.
		BoneAnimation boneAnimation = rider.Add<BoneAnimation>();
		// Every landing the rider plays ends: the plain one, each skin's and each power-up layer's.
		foreach (string layer in new[] { "", "_red", "_gold", "Fat", "Magnet" })
			boneAnimation.ClipLengths["land" + layer] = 0.3f;

		// The HUD lies far below the track, seen through its own camera.
		Camera guiCamera = Cam("GUI Camera", root.transform, 0f, -10000f, -100f);
		// Every HUD object is parented to the GUI camera's transform, 10000 below the track.
		Transform hud = guiCamera.transform;
		// Sized 1136 by 640, the screen size the HUD art uses, and handed to the player controller
		// as its warp.
		SpriteRenderer warp = Obj("Warp", hud, 0f, 0f, 50f).Sprite(1136f, 640f).GetComponent<SpriteRenderer>();

		// One object carries the controller and all four modes. Only the dead mode is kept, to
		// receive its menu and revive items once the HUD and entities exist.
		GameObject player = Obj("Player", root.transform);
		PlayerController playerController = player.Add<PlayerController>();
		player.Add<RidingMode>();
		player.Add<SwingingMode>();
		player.Add<WreckingBallMode>();
		DeadMode deadMode = player.Add<DeadMode>();

		// The grapple: the gun follows the chassis, the hook flies from its muzzle.
		Transform gun = Obj("Gun", root.transform, -2284f, 90f).transform;
		// The muzzle sits 30 ahead of the gun and 10 above it.
		Transform muzzle = Obj("Muzzle", gun, 30f, 10f).transform;
		// Placed at the muzzle's point: the gun's -2284, 90 plus the muzzle's 30, 10 gives -2254,
		// 100.
		GameObject hook = Obj("Grapple", root.transform, -2254f, 100f).Art(20f, 20f);
		// A trigger sphere of radius 10, half the hook's 20-wide art.
		hook.Add<SphereCollider>().radius = 10f;
		hook.GetComponent<SphereCollider>().isTrigger = true;
		// Like the chassis, the hook is checked against the ground layer only.
		hook.Add<DontGoThroughThings>().Set("layerMask", (LayerMask)(1 << GroundLayer));
		GameObject arm = Obj("Arm", root.transform).Art(40f, 10f);
		// The chain and its preview are separate 1 by 4 strips under the root, not under the hook.
		hook.Add<Grapple>().Set("gun", gun).Set("arm", arm.transform).Set("armRenderer", arm.GetComponent<Renderer>()).Set("muzzle", muzzle)
			.Set("chain", Obj("Chain", root.transform).Art(1f, 4f).transform).Set("chainPreview", Obj("Chain Preview", root.transform).Art(1f, 4f).transform)
			.Set("grappleRenderer", hook.GetComponent<Renderer>());

		// The track: pools of pieces and entities, the souls, and the generator that lays them.
		GameObject track = Obj("Track", root.transform);
		// The manager and the generator share the track object, and the manager is linked to the
		// generator below.
		TrackManager trackManager = track.Add<TrackManager>();
		FloorGenerator generator = track.Add<FloorGenerator>();
		// Allowed in every zone and kept out of the pool; the player controller gets it as its
		// dummy track element.
		TrackElement warpLock = Obj("Warp Lock", track.transform).Add<TrackElement>().Set("allowedZones", Zones).Set("addToPool", false);
		// The soul template is inactive under the prefabs holder, with a trigger sphere of radius
		// 20 over its 30-wide art.
		GameObject soul = Obj("Soul", prefabs).Art(30f, 30f);
		soul.layer = SoulLayer;
		soul.Add<SphereCollider>().isTrigger = true;
		soul.GetComponent<SphereCollider>().radius = 20f;
		soul.Add<Soul>();
		// The pool is given the template, a tally of 60, and a root 100000 units left of the
		// origin, far from the track.
		trackManager.Set("soulPool", new SoulPool().Set("prefab", soul.GetComponent<Soul>()).Set("root", Obj("Souls", root.transform, -100000f).transform).Set("tally", 60))
			.Set("activeZones", Zones).Set("floorGenerator", generator);
		// Sets 16 iterations per zone. The tutorial runs five scripted segments in order: souls,
		// then decoration on straights, a fall with decoration, then an obstacle and a power-up on
		// straights.
		generator.Set("iterationsPerZone", 16).Set("tutorialSequence", Asset<ScriptedSequence>("Tutorial").Set("segments", new[]
		{
			Scripted(FloorType.Straight, FloorType.Straight, PoolType.SoulCluster),
			Scripted(FloorType.Straight, FloorType.Straight, PoolType.Decoration),
			Scripted(FloorType.Fall, FloorType.Fall, PoolType.Decoration),
			Scripted(FloorType.Straight, FloorType.Straight, PoolType.Obstacle),
			Scripted(FloorType.Straight, FloorType.Straight, PoolType.Powerup),
		}));

		BuildParallax(root.transform);
		// BuildHud also fills gui with the HUD's parts, which the player controller set-up below
		// reads.
		GameOverMenu gameOver = BuildHud(gui, guiCamera, assets);

		// A base speed of 800 with acceleration 3; a straight's speed marker later asks for 1000
		// at acceleration 1.
		playerController.Set("boneAnimationPrefab", boneAnimation).Set("boneAnimationPivot", riderPivot)
			.Set("frontWheelTransform", wheelFront).Set("rearWheelTransform", wheelRear).Set("wreckingWheelTransform", wheelWrecking)
			.Set("headlightTransform", headlight).Set("exhaustTransform", exhaust)
			.Set("moveSpeed", 800f).Set("defaultAcceleration", 3f).Set("odometer", gui.Odometer).Set("playerShadow", shadow)
			.Set("dummyTrackElement", warpLock).Set("warp", warp);

		// Takes the rider pivot for the Hell loop's teleport.
		BuildFloor(root.transform, riderPivot);
		// The turbo returned here is the one that revives, held out of the pool.
		PowerUpTurbo reviveTurbo = BuildEntities(root.transform, prefabs);
		deadMode.Set("gameOverMenu", gameOver).Set("powerUpTurbo", reviveTurbo).Set("reviveItem", assets.Revive);
		// The train, barrels, angel shield and kraken are made last.
		BuildZoneEntities(root.transform);
	}

	/// <summary>
	/// One tutorial segment: the floor actually laid, the floor type used as its key, and the pool
	/// its entity comes from. Every tutorial segment above passes the same type for both.
	/// </summary>
	private static ScriptedSegment Scripted(FloorType real, FloorType key, PoolType pool)
	{
		return new ScriptedSegment().Set("realFloorType", real).Set("keyFloorType", key).Set("floorEntityType", pool);
	}

	/// <summary>
	/// The inspector tables: floor type rules, the rider's clip names, sprite state names.
	/// </summary>
	private static void BuildTables()
	{
		GameObject tables = Obj("Tables");
		// Each rule gives the minimum and maximum run length, then the types the floor may turn
		// into. A straight runs 2 to 6 pieces, then stays straight or falls. A fall lasts 1 piece
		// and leads to straight or fall. A transition end or a custom piece lasts 1 and leads to
		// straight.
		tables.Add<InspectorDictionary<FloorTypeDictionaryEntry, FloorType, FloorTypeData>>().Set("entries", new[]
		{
			FloorRule(FloorType.Straight, 2, 6, FloorType.Straight, FloorType.Fall),
			FloorRule(FloorType.Fall, 1, 1, FloorType.Straight, FloorType.Fall),
			FloorRule(FloorType.TransitionEnd, 1, 1, FloorType.Straight),
			FloorRule(FloorType.Custom, 1, 1, FloorType.Straight),
		});
		// Clip names in the order of PlayerAnimationType's numbers: index 0 gives "ride" and index
		// 12 gives "monowheel". Inserting a name would shift every later key by one.
		string[] clips = { "ride", "jump", "land", "glide", "wall_jump", "jump_fat", "glide_fat", "wrecking_to_jump", "wrecking_ball",
			"soul_gameover", "dead_thread", "toasted_gameover", "monowheel" };
		List<PlayerAnimationTypeDictionaryEntry> clipEntries = new List<PlayerAnimationTypeDictionaryEntry>();
		// The key is the position cast to the enum, so the order of the array is the mapping.
		for (int i = 0; i < clips.Length; i++) clipEntries.Add(new PlayerAnimationTypeDictionaryEntry { Key = (PlayerAnimationType)i, Value = clips[i] });
		tables.Add<InspectorDictionary<PlayerAnimationTypeDictionaryEntry, PlayerAnimationType, string>>().Set("entries", clipEntries);
		List<SpriteAnimationDictionaryEntry> states = new List<SpriteAnimationDictionaryEntry>();
		// Every value of the enum maps to its own name in lower case; a value named, say, Run
		// would map to "run".
		foreach (SpriteAnimationType type in System.Enum.GetValues(typeof(SpriteAnimationType)))
			states.Add(new SpriteAnimationDictionaryEntry { Key = type, Value = type.ToString().ToLower() });
		tables.Add<InspectorDictionary<SpriteAnimationDictionaryEntry, SpriteAnimationType, string>>().Set("entries", states);
	}

	/// <summary>
	/// Minimum and maximum are run lengths in pieces; the candidates are the floor types that may
	/// come next.
	/// </summary>
	private static FloorTypeDictionaryEntry FloorRule(FloorType type, int minimum, int maximum, params FloorType[] candidates)
	{
		FloorTypeData data = new FloorTypeData().Set("minimumIterations", minimum).Set("maximumIterations", maximum).Set("transitionCandidates", candidates);
		return new FloorTypeDictionaryEntry { Key = type, Value = data };
	}

	/// <summary>
	/// A sprite-sheet animation that plays once and hides; hidden until it plays.
	/// </summary>
	private static GameObject Animation(string name, Transform parent)
	{
		// Builds 128-square art, inactive until played. The animator steps through 4 tiles of 128
		// by 128 on the renderer's shared material.
		GameObject gameObject = Obj(name, parent).Art(128f, 128f).Inactive();
		gameObject.Add<ControlledMaterialAnimator>().Set("material", gameObject.GetComponent<Renderer>().sharedMaterial)
			.Set("tileSize", new Vector2(128f, 128f)).Set("tileCount", 4);
		return gameObject;
	}

	private static void BuildParallax(Transform root)
	{
		// Placed at y 20000, while the track is near y 0 and the HUD at -10000, so the three
		// cameras look at regions far apart.
		Camera parallaxCamera = Cam("Parallax Camera", root, 0f, 20000f, -100f);
		GameObject manager = Obj("Parallax", root);
		manager.Add<ParallaxManager>().Set("parallaxCamera", parallaxCamera);
		foreach (ZoneType zone in Zones)
		{
			// One setup per zone, named after the zone, such as "Hell Parallax".
			GameObject setup = Obj(zone + " Parallax", manager.transform);
			GameObject background = Obj(zone + " Background", setup.transform).Art(1136f, 640f);
			// The hills sit 250 above the background and 200 behind it.
			Transform layer = Obj(zone + " Hills", setup.transform, 0f, 250f, 200f).transform;
			// Three 1200-wide segments placed end to end at x 0, 1200 and 2400, 3600 in all.
			for (int i = 0; i < 3; i++)
				Obj(zone + " Hills " + i, layer, 1200f * i).Art(1200f, 300f).Add<ParallaxSegment>();
			// The layer moves at a relative speed of 0.5 and is allowed only in its own zone.
			layer.gameObject.Add<ParallaxLayer>().Set("allowedZones", new[] { zone }).Set("relativeSpeed", 0.5f);
			setup.Add<ParallaxSetup>().Set("type", zone).Set("background", background);
		}
	}

	/// <summary>
	/// The default depth is 90; the tutorial overlay passes 120.
	/// </summary>
	private static GameObject Touchable(string name, Transform parent, float x, float y, float width, float height, float z = 90f)
	{
		return Obj(name, parent, x, y, z).Sprite(width, height).Box(width, height, false, 20f).Tagged(Tag.Touchable);
	}

	private static Index MenuIndex(Index index, string name, Transform parent)
	{
		// The index toggle stands 250 up, with its pivot 30 below it. It starts with no index
		// buttons and uses the toggle itself as its background.
		Transform toggle = Obj(name + " Index", parent, 0f, 250f).Art(100f, 60f).transform;
		return index.Set("toggleButton", toggle).Set("positionPivot", Obj(name + " Index Pivot", toggle, 0f, -30f).transform)
			.Set("indexButtons", new Button[0]).Set("background", toggle);
	}

	/// <summary>
	/// The HUD under the GUI camera: souls, odometer, pause, boosters, revive, texts, tutorial, and the pause and
	/// game-over menus.
	/// </summary>
	private static GameOverMenu BuildHud(MasterGUIData gui, Camera guiCamera, StoreAssets assets)
	{
		Transform hud = guiCamera.transform;
		GUIText souls = Obj("Souls HUD", hud, -460f, 280f, 100f).Add<GUIText>();
		// Set to size 32, with a size adjuster added after.
		souls.fontSize = 32;
		souls.gameObject.Add<FontSizeAdjuster>();
		// Placed 60 left of the soul count, at the same height.
		SpriteRenderer soulsIcon = Obj("Souls Icon", hud, -520f, 280f, 100f).Sprite(40f, 40f).GetComponent<SpriteRenderer>();
		// Covers the full screen, 1136 by 640, at depth 150.
		NightVision nightVision = Obj("Night Vision", hud, 0f, 0f, 150f).Art(1136f, 640f).Add<NightVision>();
		// A full-screen warning, hidden until it blinks, stretched to the screen's width.
		GameObject warningOverlay = Obj("Warning Overlay", hud, 0f, 0f, 140f).Art(1136f, 640f);
		// The renderer is switched off, so the overlay starts hidden.
		warningOverlay.GetComponent<Renderer>().enabled = false;
		warningOverlay.Add<AspectRatioStretcher>();
		warningOverlay.Add<WarningOverlay>();

		GameObject odometerObject = Obj("Odometer", hud, -100f, 280f, 100f);
		// Five digits 30 apart, at x 0, 30, 60, 90 and 120 inside the odometer.
		OdometerDigit[] digits = new OdometerDigit[5];
		for (int i = 0; i < digits.Length; i++)
		{
			GameObject digit = Obj("Digit " + i, odometerObject.transform, 30f * i).Art(30f, 40f);
			// Each digit's mesh maps the full texture width and a tenth of its height, from v 0 to
			// 0.1.
			digit.Add<MeshFilter>().sharedMesh = new Mesh { uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 0.1f), new Vector2(1f, 0.1f) } };
			digits[i] = digit.Add<OdometerDigit>();
		}
		Odometer odometer = odometerObject.Add<Odometer>().Set("digits", digits);
		odometerObject.Add<AspectRatioScaler>();

		// Inactive until the pause button opens it.
		GameObject pauseMenu = Obj("Pause Menu", hud, 0f, 0f, 80f).Inactive();
		// An 80-square touchable near the top right. The adjuster then places it by viewport, 95%
		// across and 92% up.
		PauseButton pause = Touchable("Pause", hud, 510f, 270f, 80f, 80f).Add<PauseButton>().Set("pauseMenu", pauseMenu);
		pause.gameObject.Add<ViewportPositionAdjuster>().Set("camera", guiCamera).Set("viewportPosition", new Vector3(0.95f, 0.92f, 0f));
		// The buttons run Resume, then Restart as a Ride button, then Quit as a Menu button, 100
		// apart from the top.
		Button("Resume", pauseMenu.transform, 0f, 100f, ButtonType.Resume);
		Button("Restart", pauseMenu.transform, 0f, 0f, ButtonType.Ride);
		Button("Quit", pauseMenu.transform, 0f, -100f, ButtonType.Menu);
		// The pause menu keeps the GUI camera, the button that opens it and its own index.
		pauseMenu.Add<PauseMenu>().Set("menuCamera", guiCamera).Set("pauseButton", pause).Set("index", MenuIndex(new Index(), "Pause", pauseMenu.transform));

		// Inactive like the pause menu, at the same depth of 80.
		GameObject gameOverObject = Obj("Game Over", hud, 0f, 0f, 80f).Inactive();
		Transform gameOverRoot = gameOverObject.transform;
		// Ride Again and Share Replay are kept so the menu can reach them. The other three buttons
		// sit in a row at y -180, 200 apart.
		GameObject rideAgain = Button("Ride Again", gameOverRoot, 0f, -80f, ButtonType.Ride);
		Button("Back To Menu", gameOverRoot, -200f, -180f, ButtonType.Menu);
		Button("Open Store", gameOverRoot, 0f, -180f, ButtonType.Store);
		Button("Share", gameOverRoot, 200f, -180f, ButtonType.ShareOnFacebook);
		GameObject shareReplay = Button("Share Replay", gameOverRoot, 200f, -80f, ButtonType.ShareReplay);
		// The pane has no sections. The three texts step down by 50 from y 150, and the record
		// badge sits 250 right of the distance.
		GameOverMenu gameOver = gameOverObject.Add<GameOverMenu>().Set("menuCamera", guiCamera)
			.Set("sectionPane", new MenuSectionPane().Set("sectionTire", Obj("Game Over Tire", gameOverRoot).Art(10f, 10f).transform).Set("sections", new MenuSection[0]))
			.Set("index", MenuIndex(new GameOverIndex(), "Game Over", gameOverRoot)).Set("shareReplayButton", shareReplay)
			.Set("distance", Text("Distance", gameOverRoot, 0f, 150f)).Set("soulsCollected", Text("Souls Collected", gameOverRoot, 0f, 100f))
			.Set("totalSouls", Text("Total Souls", gameOverRoot, 0f, 50f))
			.Set("newRecord", Obj("New Record", gameOverRoot, 250f, 150f).Sprite(120f, 60f).GetComponent<SpriteRenderer>())
			.Set("rideAgain", rideAgain.GetComponent<SpriteRenderer>());

		// Starts inactive, 160 square and 300 right of centre.
		ReviveButton revive = Touchable("Revive", hud, 300f, 0f, 160f, 160f).Inactive().Add<ReviveButton>().Set("reviveItem", assets.Revive);
		// The multiplier has a ratio of 2, and the skip button carries a distance of 500 with the
		// booster item.
		MultiplierButton multiplier = Touchable("Soul Multiplier", hud, 500f, 120f, 100f, 100f).Add<MultiplierButton>()
			.Set("multiplier", assets.Multiplier).Set("ratio", 2);
		SkipDistanceButton skip = Touchable("Skip Distance", hud, 500f, 0f, 100f, 100f).Add<SkipDistanceButton>()
			.Set("booster", assets.Booster).Set("distance", 500);

		// Covers the whole 1136 by 640 screen at depth 120.
		GameObject tutorial = Touchable("Tutorial", hud, 0f, 0f, 1136f, 640f, 120f);
		// The two sides sit at -284 and 284, the centres of the left and right halves of the 1136
		// width.
		Tutorial tutorialBackground = tutorial.Add<Tutorial>()
			.Set("actionSide", Obj("Action Side", tutorial.transform, -284f, 0f).Art(200f, 100f).transform)
			.Set("jumpSide", Obj("Jump Side", tutorial.transform, 284f, 0f).Art(200f, 100f).transform);

		// Two texts under one object, a solid one and an outline.
		GameObject screenTextObject = Obj("Screen Text", hud, 0f, 0f, 100f);
		ScreenText screenText = screenTextObject.Add<ScreenText>()
			.Set("solid", Obj("Screen Text Solid", screenTextObject.transform).Add<GUIText>())
			.Set("outline", Obj("Screen Text Outline", screenTextObject.transform).Add<GUIText>());

		// gui gets every HUD part, and the multiplier and skip buttons share one array of
		// touchables.
		gui.Set("currentSoulsHUD", souls).Set("currentSoulsImgHUD", soulsIcon).Set("gui", hud).Set("guiCamera", guiCamera)
			.Set("nightVision", nightVision).Set("nonGUITextures", Obj("Non GUI Textures", hud, -400f, 200f, 100f).transform)
			.Set("pauseButton", pause.gameObject).Set("realPositionMarker", Obj("Real Position Marker", hud).transform)
			.Set("reviveButton", revive).Set("screenText", screenText)
			.Set("warning", Obj("Warning", hud, 0f, 200f, 100f).Sprite(200f, 60f).GetComponent<SpriteRenderer>())
			.Set("gameOverMenu", gameOver).Set("tutorial", tutorial).Set("tutorialBackground", tutorialBackground)
			.Set("multiplierButtons", new Touchable[] { multiplier, skip }).Set("odometer", odometer);
		return gameOver;
	}

	// ---- the track: floor pieces per zone and floor type, laid end to end by their pivots ----

	private static T Piece<T>(string name, Transform parent, ZoneType zone, FloorType type, float width, string tag = "Ground",
		System.Action<Transform> fill = null) where T : FloorSegment
	{
		// What stands on a piece is placed at its origin, three quarters of its length in: so nothing stands in the
		// bike's way before it can jump when the first piece is laid under it.
		float origin = width * 0.75f;
		// The piece sits 50 below zero and its pivots 50 above its centre, so both pivots lie on
		// the top face of the 100-high box. For a 2560 piece the origin is 1920 in, so the entry
		// is at -1920 and the exit at 640.
		GameObject piece = Obj(name, parent, 0f, -50f);
		// Art, a box and the ground layer are added only when a tag is given. The box is shifted
		// to span entry to exit: for 2560 its centre is 1280 - 1920 = -640, so it covers -1920 to
		// 640. A null tag leaves a gap with no box.
		if (tag != null) piece.Art(width, 100f).Box(width, 100f).Tagged(tag, GroundLayer).GetComponent<BoxCollider>().center = new Vector3(width / 2f - origin, 0f, 0f);
		Transform entry = Obj("Entry Pivot", piece.transform, -origin, 50f).transform;
		Transform exit = Obj("Exit Pivot", piece.transform, width - origin, 50f).transform;
		// What stands on the piece wakes before it, as the piece leaves for its pool as it wakes.
		if (fill != null) fill(piece.transform);
		piece.Add<TrackSegment>().Set("entryPivot", entry).Set("exitPivot", exit);
		// The segment type added last gets its single zone and its floor type.
		return piece.Add<T>().Set("allowedZones", new[] { zone }).Set("floorType", type);
	}

	private static void BuildFloor(Transform root, Transform rider)
	{
		Transform floor = Obj("Floor", root).transform;
		// The ground the bike stands on before the track is laid, with an animated torch and its flare, and a strip of
		// ground that repeats its texture along its length.
		Transform platform = Obj("Start Platform", floor, -2284f, -50f).Art(2048f, 100f).Box(2048f, 100f).Tagged(Tag.Ground, GroundLayer).transform;
		// The torch stands 600 along the platform and 130 above its centre; its animator runs 3
		// tiles of 128.
		GameObject torch = Obj("Torch", platform, 600f, 130f).Art(30f, 60f);
		torch.Add<MaterialAnimator>().Set("material", torch.GetComponent<Renderer>().sharedMaterial).Set("tileSize", new Vector2(128f, 128f)).Set("tileCount", 3);
		Obj("Torch Flare", torch.transform, 0f, 40f).Sprite(60f, 60f).Add<Flare>();
		GameObject strip = Obj("Ground Strip", platform, 0f, 45f).Art(256f, 10f);
		// The 256-wide strip is scaled 8 times to 2048, the platform's width.
		strip.transform.localScale = new Vector3(8f, 1f, 1f);
		strip.Add<MeshFilter>().sharedMesh = new Mesh { uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) } };
		strip.Add<Repeatable>();
		// The warning of the Underground trap: a screen picture at the right edge (its position is in viewport units).
		GUITexture trapWarning = Obj("Trap Warning", root, 0.95f, 0.5f).Add<GUITexture>();
		// Switched off until a trap shows it.
		trapWarning.enabled = false;
		// Each zone gets five straights, a right edge, two falls and two transition ends, named
		// after the zone, such as "Hell Straight 0".
		foreach (ZoneType zone in Zones)
		{
			// Straights 0 and 3 carry a hook, straight 1 a speed marker and straight 2 the
			// scenery.
			for (int i = 0; i < 5; i++)
			{
				System.Action<Transform> fill = null;
				if (i == 0 || i == 3) fill = piece => Hook(piece, zone);
				if (i == 1) fill = piece => Obj("Speed Marker", piece, -1000f, 100f).Add<SpeedTarget>().Set("speed", 1000f).Set("acceleration", 1f);
				if (i == 2) fill = Scenery;
				// The += keeps the speed marker and adds the loop, so Hell's straight 1 carries
				// both.
				if (i == 1 && zone == ZoneType.Hell) fill += piece => TrackLoop(piece, rider);
				// Straight 4 has no other fill, so only Underground's straight 4 carries anything.
				if (i == 4 && zone == ZoneType.Underground) fill = piece => Trap(piece, trapWarning);
				Piece<FloorSegment>(zone + " Straight " + i, floor, zone, FloorType.Straight, 2560f, Tag.Ground, fill);
			}
			// The right edge is a plain ground straight with nothing on it.
			Piece<RightEdge>(zone + " Right Edge", floor, zone, FloorType.Straight, 2560f);
			// A null tag gives a 400-wide gap with no art and no box.
			Piece<FallSegment>(zone + " Gap", floor, zone, FloorType.Fall, 400f, null);
			// Hell's second fall is lava; the other zones get a second plain gap.
			if (zone == ZoneType.Hell)
			{
				// Beside its solid box, the lava's surface: a trigger just above it that the chassis rolls into and splashes.
				SinkingSegment lava = Piece<SinkingSegment>("Hell Lava", floor, zone, FloorType.Fall, 400f, Tag.Lava).Set("color", Color.red).Set("audioType", AudioType.NullAudioType);
				// Read from the one box that Piece added, before the second box exists.
				BoxCollider solid = lava.GetComponent<BoxCollider>();
				// The second box, at index 1, is a trigger of the same size lifted 10 above the
				// solid one.
				lava.gameObject.Box(solid.size.x, solid.size.y, true).GetComponents<BoxCollider>()[1].center = solid.center + new Vector3(0f, 10f, 0f);
			}
			else
				Piece<FallSegment>(zone + " Gap 2", floor, zone, FloorType.Fall, 400f, null);
			// A transition piece switches the parallax to its zone as the bike passes its marker.
			for (int i = 0; i < 2; i++)
				Piece<TransitionEnd>(zone + " Transition End " + i, floor, zone, FloorType.TransitionEnd, 2560f, Tag.Ground,
					piece => Obj("Parallax Marker", piece, -1900f, 100f).Add<ParallaxTarget>().Set("zoneType", zone));
		}
		// Two middle transition pieces, for Hell only, on the custom floor type, whose rule lasts
		// one piece and leads to a straight.
		for (int i = 0; i < 2; i++)
			Piece<TransitionMiddle>("Transition Middle " + i, floor, ZoneType.Hell, FloorType.Custom, 2560f);
	}

	/// <summary>
	/// Markers and props: a sign that fades in, ground that shakes and falls, a passer-by who runs when the bike passes.
	/// </summary>
	private static void Scenery(Transform piece)
	{
		// The sign stands 400 back from the origin and 200 up.
		GameObject sign = Obj("Sign", piece, -400f, 200f).Art(120f, 80f);
		// Reading .material gives this sign its own material instance, so the zero opacity does
		// not reach other renderers.
		sign.GetComponent<Renderer>().material.SetOpacity(0f);
		// The fade marker at -1200 lies 800 before the sign and fades it to full opacity over 1
		// second.
		Obj("Fade Marker", piece, -1200f, 100f).Add<FadeTarget>().Set("objectToFade", sign.transform).Set("fadeDuration", 1f).Set("fadeTargetOpacity", 1f);
		GameObject ground = Obj("Crumbling Ground", piece, -1700f, 60f);
		// The crumbling ground is two 80-wide blocks side by side, the second at x 80.
		ground.Add<GroundFall>().Set("blocks", new[] { Obj("Block A", ground.transform).Art(80f, 40f).transform, Obj("Block B", ground.transform, 80f).Art(80f, 40f).transform })
			.Set("fallSpeed", 0.1f).Set("duration", 0.5f).Set("timeGap", 0.05f).Set("smoothness", 1f).Set("distance", 5f).Set("speed", 0.5f);
		GameObject person = Obj("Passer-by", piece, -300f, 90f).Art(40f, 80f);
		// The boundaries are the passer-by's first two children, which GetChild(0) and GetChild(1)
		// rely on. They lie 150 to either side, from -450 to -150 in the piece.
		Obj("Left Boundary", person.transform, -150f);
		Obj("Right Boundary", person.transform, 150f);
		person.Add<Person>().Set("leftBoundary", person.transform.GetChild(0)).Set("rightBoundary", person.transform.GetChild(1)).Set("triggered", true).Set("oneShot", true);
		// An inactive holder for the prop candidates, a bush and a rock.
		Transform props = Obj("Props", piece).Inactive().transform;
		Transform[] candidates = { Obj("Bush", props).Art(100f, 60f).transform, Obj("Rock", props).Art(80f, 50f).transform };
		GameObject prop = Obj("Random Prop", piece, -800f, 80f).Art(90f, 60f);
		// The random prop spawns from its own position at -800.
		prop.Add<RandomSceneElement>().Set("spawnPivot", prop.transform).Set("candidates", candidates).Set("interactible", false);
		Obj("Lamp", piece, -600f, 250f).Art(30f, 60f).Add<Flicker>();
		// The ground's trigger at -1900 lies 20 past the entry pivot at -1920; the passer-by's
		// trigger at -1000 is 700 before the passer-by.
		GameObject trigger = Obj("Trigger Marker", piece, -1900f, 100f);
		trigger.Add<TriggerTarget>().Set("triggerableGameObject", ground);
		Obj("Person Trigger Marker", piece, -1000f, 100f).Add<TriggerTarget>().Set("triggerableGameObject", person);
	}

	/// <summary>
	/// A loop: jump and grapple are held from its entry to its exit; at its middle it swaps its splines, hides its front
	/// and brings the rider in front of it.
	/// </summary>
	private static void TrackLoop(Transform piece, Transform rider)
	{
		// The 400-square culling art is centred over the loop's middle at -1500.
		GameObject culling = Obj("Loop Culling", piece, -1500f, 250f).Art(400f, 400f);
		GameObject entrySpline = Obj("Loop Entry Spline", culling.transform);
		// The exit spline starts inactive while the entry spline is active.
		GameObject exitSpline = Obj("Loop Exit Spline", culling.transform).Inactive();
		// The middle, entry and exit are each 20 by 400 triggers. The entry at -1800 and the exit
		// at -1200 lie 300 to either side of the middle.
		Loop loop = Obj("Loop Middle", piece, -1500f, 100f).Box(20f, 400f, true).Add<Loop>();
		// The teleport is given the rider pivot passed in from BuildMaster.
		loop.gameObject.Add<LoopTeleport>().Set("chopper", rider);
		EnterLoop enter = Obj("Loop Entry", piece, -1800f, 100f).Box(20f, 400f, true).Add<EnterLoop>().Set("loop", loop).Set("loopCulling", culling);
		Obj("Loop Exit", piece, -1200f, 100f).Box(20f, 400f, true).Add<ExitLoop>().Set("loop", loop).Set("loopCulling", culling);
		// The loop is linked back to its entry, after the entry was made.
		loop.Set("culling", culling.transform).Set("entrySpline", entrySpline).Set("exitSpline", exitSpline).Set("enterLoop", enter);
	}

	/// <summary>
	/// A trap: passing its trigger switches on the enemy ahead and blinks the warning until the enemy is near.
	/// </summary>
	private static void Trap(Transform piece, GUITexture warning)
	{
		// The enemy waits inactive at +500, 140 before a 2560 piece's exit at 640. The trigger at
		// -1900 lies 2400 before the enemy.
		GameObject enemy = Obj("Trap Enemy", piece, 500f, 100f).Art(60f, 80f).Box(60f, 80f, true).Inactive();
		enemy.Add<Enemy>();
		Obj("Trap Trigger", piece, -1900f, 100f).Box(20f, 400f, true).Add<TrapTrigger>().Set("enemies", new[] { enemy }).Set("warning", warning);
	}

	private static void Hook(Transform piece, ZoneType zone)
	{
		// Placed 600 back from the origin and 400 up, with a trigger sphere of radius 600.
		GameObject hook = Obj("Hook", piece, -600f, 400f);
		SphereCollider sphere = hook.Add<SphereCollider>();
		sphere.radius = 600f;
		sphere.isTrigger = true;
		// The hook point is the hook's own child at its centre. It is limited to its zone and
		// cannot be hooked while grounded.
		hook.Add<HookableZone>().Set("allowedZones", new[] { zone }).Set("zone", sphere)
			.Set("hookablePoint", Obj("Hook Point", hook.transform).transform).Set("hookableWhileGrounded", false);
	}

	// ---- what stands on the pieces ----

	private static T Entity<T>(this GameObject gameObject, ZoneType[] zones, params FloorType[] types) where T : FloorEntity
	{
		// Adds T and sets its zones and the floor types it may stand on, then returns the
		// component, not the object.
		return gameObject.Add<T>().Set("allowedZones", zones).Set("allowedFloorTypes", types);
	}

	private static List<Vector3> Row(int count, float y)
	{
		List<Vector3> positions = new List<Vector3>();
		// Places count points 100 apart, centred on 0: a count of 4 gives x -150, -50, 50 and 150,
		// and 3 gives -100, 0 and 100, all at height y.
		for (int i = 0; i < count; i++) positions.Add(new Vector3(100f * i - 50f * (count - 1), y, 0f));
		return positions;
	}

	/// <summary>
	/// Returns the turbo that revives the player, kept out of the pool.
	/// </summary>
	private static PowerUpTurbo BuildEntities(Transform root, Transform prefabs)
	{
		Transform entities = Obj("Entities", root).transform;
		FloorType straight = FloorType.Straight;

		// Four clusters of four souls, 60 up, on straights and transition ends in every zone.
		for (int i = 0; i < 4; i++)
			Obj("Soul Cluster " + i, entities).Entity<SoulCluster>(Zones, straight, FloorType.TransitionEnd).Set("soulPositions", Row(4, 60f));
		for (int i = 0; i < 2; i++)
			Obj("Crate " + i, entities, 0f, 40f).Art(80f, 80f).Box(80f, 80f, true).Entity<Destructible>(Zones, straight).Set("soulPositions", Row(3, 60f));
		for (int i = 0; i < 2; i++)
			Obj("Tombstone " + i, entities, 0f, 40f).Art(60f, 80f).Entity<Decoration>(Zones, straight);
		// The imp is a wreckable enemy, placed as a decoration on Hell straights only.
		GameObject imp = Obj("Imp", entities, 0f, 50f).Art(60f, 80f).Box(60f, 80f, true);
		imp.Add<Enemy>().Set("wreckable", true);
		imp.Entity<Decoration>(new[] { ZoneType.Hell }, straight);
		// The only entity made here for fall pieces, 150 up.
		Obj("Fall Arrow", entities, 0f, 150f).Art(50f, 50f).Entity<FallHelper>(Zones, FloorType.Fall);

		GameObject tip = Obj("Jump Tip", entities);
		Obj("Jump Tip Sprite", tip.transform).Sprite(100f, 100f).Add<Animator>();
		// Hell only: shows "Jump!" centred at 70% height, with a fade delay of 1.
		tip.Entity<TextTarget>(new[] { ZoneType.Hell }, straight).Set("text", "Jump!").Set("viewportPosition", new Vector3(0.5f, 0.7f, 0f)).Set("fadeDelay", 1f);

		// The meteor is for CityTop and Underground straights. Its ground part has a 160 by 100
		// box inside 200 by 120 art, and its falling part sits 300 back and 600 up with a trigger
		// sphere of 50.
		GameObject meteor = Obj("Meteor", entities);
		GameObject groundMeteor = Obj("Ground Meteor", meteor.transform, 0f, 60f).Art(200f, 120f).Box(160f, 100f, true);
		Indestructible crater = groundMeteor.Add<Indestructible>();
		GameObject fallingMeteor = Obj("Falling Meteor", meteor.transform, -300f, 600f).Art(120f, 120f);
		fallingMeteor.Add<SphereCollider>().radius = 50f;
		fallingMeteor.GetComponent<SphereCollider>().isTrigger = true;
		meteor.Entity<Meteor>(new[] { ZoneType.CityTop, ZoneType.Underground }, straight).Set("groundMeteor", groundMeteor.transform)
			.Set("fallingMeteor", fallingMeteor.transform).Set("indestructible", crater)
			.Set("explosionAnimator", Animation("Meteor Explosion", meteor.transform).GetComponent<ControlledMaterialAnimator>()).Set("fallingSpeed", 1f);

		// The power-ups and what their collection shows.
		GameObject collection = Obj("Power Up Collection", prefabs);
		collection.Add<PowerUpCollection>().Set("textRenderer", Obj("Power Up Text", collection.transform).Sprite(300f, 80f).GetComponent<SpriteRenderer>());
		Transform morph = Obj("Morph", prefabs).Art(150f, 150f).transform;
		GameObject meter = Obj("Power Up Meter", prefabs).Art(40f, 200f);
		meter.Add<PowerUpMeter>().Set("emptyPivot", Obj("Empty", meter.transform).Art(40f, 200f).transform).Set("morphAnimationPrefab", morph);
		// The magnet template is on layer 10, with a trigger sphere of radius 300.
		GameObject magnet = Obj("Magnet", prefabs);
		magnet.layer = MagnetLayer;
		magnet.Add<SphereCollider>().radius = 300f;
		magnet.GetComponent<SphereCollider>().isTrigger = true;
		magnet.Add<Magnet>();
		Transform flames = Obj("Flames", prefabs).Art(100f, 40f).transform;
		Transform blur = Obj("Blur", prefabs).Art(1136f, 640f).transform;
		// Made under the root, not the prefabs holder, so it is active.
		Transform powerUpRoot = Obj("Power Up Root", root).transform;

		// Each power-up sits 70 up, with a trigger sphere of 40 over its 60-wide art, and is
		// allowed on straights only. All share the collection, meter, morph and root above, and
		// each text sprite is named after its power-up.
		PowerUp MakePowerUp<T>(string name, ZoneType[] zones) where T : PowerUp
		{
			GameObject powerUp = Obj(name, entities, 0f, 70f).Art(60f, 60f);
			powerUp.Add<SphereCollider>().radius = 40f;
			powerUp.GetComponent<SphereCollider>().isTrigger = true;
			return powerUp.Entity<T>(zones, straight).Set("collectionPrefab", collection.GetComponent<PowerUpCollection>())
				.Set("meterPrefab", meter.GetComponent<PowerUpMeter>()).Set("textSprite", new Sprite { name = name })
				.Set("morphAnimationPrefab", morph).Set("powerUpRoot", powerUpRoot);
		}
		// The turbo gets flames and blur, the magnet power-up the magnet template, and the double
		// soul nothing more.
		MakePowerUp<PowerUpTurbo>("Turbo", Zones).Set("flamesPrefab", flames).Set("blurPrefab", blur);
		MakePowerUp<PowerUpMagnet>("Magnet Power Up", Zones).Set("magnetPrefab", magnet.GetComponent<Magnet>());
		MakePowerUp<PowerUpDoubleSoul>("Double Soul", Zones);
		// The revive turbo waits out of sight, awake, as ForceCollect needs it.
		PowerUp reviveTurbo = MakePowerUp<PowerUpTurbo>("Revive Turbo", Zones).Set("flamesPrefab", flames).Set("blurPrefab", blur).Set("addToPool", false);
		// Parked 20000 left of the origin.
		reviveTurbo.transform.position = new Vector3(-20000f, 70f, 0f);
		// Built by MakePowerUp<PowerUpTurbo>, so the cast holds.
		return (PowerUpTurbo)reviveTurbo;
	}

	/// <summary>
	/// What a zone shows past its transition: the underground train with its wagons and their obstacles, the kraken.
	/// </summary>
	private static void BuildZoneEntities(Transform root)
	{
		Transform entities = Obj("Zone Entities", root).transform;
		ZoneType[] underground = { ZoneType.Underground };

		// Two barrels with kinematic bodies, which physics forces do not move, on custom floors in
		// Underground. Each has a body and a top as separate pieces.
		for (int i = 0; i < 2; i++)
		{
			GameObject barrel = Obj("Barrel " + i, entities, 0f, 30f).Box(60f, 60f);
			barrel.Add<Rigidbody>().isKinematic = true;
			barrel.Entity<RollingBarrel>(underground, FloorType.Custom)
				.Set("barrel", Obj("Barrel Body", barrel.transform).Art(60f, 60f).transform)
				.Set("top", Obj("Barrel Top", barrel.transform).Art(60f, 20f).transform);
		}
		// The shield's 100 by 120 box holds the angel, legs, crater, shield art and dust.
		GameObject shield = Obj("Angel Shield", entities, 0f, 60f).Box(100f, 120f, true);
		GameObject angel = Obj("Angel", shield.transform).Sprite(80f, 120f);
		angel.Add<Animator>();
		// Its destination is 60 up, with three souls in a row.
		shield.Entity<TrainAngelShield>(underground, FloorType.Custom).Set("angel", angel.transform)
			.Set("legs", Obj("Legs", shield.transform).Sprite(60f, 40f).GetComponent<SpriteRenderer>())
			.Set("crater", Obj("Crater", shield.transform).Sprite(120f, 30f).GetComponent<SpriteRenderer>())
			.Set("shield", Obj("Shield", shield.transform).Art(120f, 140f)).Set("dust", Animation("Dust", shield.transform).GetComponent<ControlledMaterialAnimator>())
			.Set("destination", new Vector3(0f, 60f, 0f)).Set("soulPositions", Row(3, 60f));

		// The train art is 600 wide; its three wheels sit at -200, 0 and 200, 70 below.
		GameObject train = Obj("Train", entities, 0f, 80f).Art(600f, 160f);
		Transform wheels = Obj("Train Wheels", train.transform, 0f, -70f).transform;
		for (int i = 0; i < 3; i++) Obj("Train Wheel " + i, wheels, -200f + 200f * i).Art(40f, 40f);
		// Only zones are set on the train. Its entry pivot at -300 is the left end of its art;
		// speed is 0.1 and wheel speed -300.
		Train trainComponent = train.Add<Train>().Set("allowedZones", underground).Set("wheelRoot", wheels)
			.Set("entryPivot", Obj("Train Entry Pivot", train.transform, -300f, 0f).transform).Set("speed", 0.1f).Set("wheelSpeed", -300f);
		for (int i = 0; i < 4; i++)
		{
			// 1 + i % 2 alternates 1, 2, 1, 2 over the four wagons.
			TrainWagonType type = (TrainWagonType)(1 + i % 2);
			// All four wagons start at the train's origin.
			GameObject wagon = Obj("Wagon " + i, train.transform).Art(500f, 140f);
			Transform[] wagonWheels = { Obj("Wagon Wheel A", wagon.transform, -150f, -70f).Art(40f, 40f).transform, Obj("Wagon Wheel B", wagon.transform, 150f, -70f).Art(40f, 40f).transform };
			Transform pivot = Obj("Obstacle Pivot", wagon.transform, 0f, 100f).transform;
			// The entry and exit pivots at -250 and 250 are the ends of the 500-wide wagon. Only
			// even wagons, 0 and 2, get a gate, and obstacles and drops share the pivot 100 above.
			wagon.Add<TrainWagon>().Set("train", trainComponent).Set("wheels", wagonWheels).Set("type", type)
				.Set("entryPivot", Obj("Wagon Entry Pivot", wagon.transform, -250f, 0f).transform)
				.Set("exitPivot", Obj("Wagon Exit Pivot", wagon.transform, 250f, 0f).transform)
				.Set("gate", i % 2 == 0 ? Obj("Gate", wagon.transform, -20f, 0f).Art(100f, 120f).transform : null)
				.Set("obstaclePivot", pivot).Set("dropPivot", pivot);
		}

		// The kraken is for CityTop only, 150 up.
		GameObject kraken = Obj("Kraken", entities, 0f, 150f);
		// Its hit box is the body alone: following at 0.15 of the screen, it stays clear of the bike at 0.25, on 4:3 screens too.
		GameObject tentacles = Obj("Kraken Sprites", kraken.transform).Art(300f, 300f).Box(60f, 300f, true);
		tentacles.Add<Enemy>();
		// The left and right renderers are 10-wide strips at -150 and 150, the edges of the
		// 300-wide sprites.
		kraken.Add<Kraken>().Set("allowedZones", new[] { ZoneType.CityTop })
			.Set("leftRenderer", Obj("Kraken Left", kraken.transform, -150f, 0f).Art(10f, 300f).GetComponent<Renderer>())
			.Set("rightRenderer", Obj("Kraken Right", kraken.transform, 150f, 0f).Art(10f, 300f).GetComponent<Renderer>())
			.Set("spriteRoot", tentacles);
	}
}
