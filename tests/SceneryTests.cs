using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneBuilding;

public class SceneryTests : GameTest
{
	private static float BikeX { get { return Master.Chassis.Transform.position.x; } }

	private static void RideTo(float x)
	{
		for (int i = 0; i < 600 && BikeX < x; i++) Wait(1f / 60f);
	}

	private static Transform Named(string name) { return GameObject.Find(name).transform; }

	[Fact]
	public void MarkersAndScenerySpringAsTheBikeRidesPast()
	{
		// Seeded, the run lays Hell's piece with the speed marker, then the scenery piece (markers and props).
		StartRun();
		Assert.Equal(ZoneType.Hell, Master.TrackManager.CurrentZone);
		float speedMarker = Named("Speed Marker").position.x;
		Assert.Equal(800f, Player.TargetSpeed);
		RideTo(speedMarker + 20f);
		Assert.Equal(1000f, Player.TargetSpeed);
		Assert.Equal(1f, Player.Acceleration);

		// Jump the crate at the end of the piece: the shadow stays on the ground and shrinks.
		RideTo(-750f);
		Transform shadow = Named("Shadow");
		float groundShadow = shadow.localScale.x;
		Touch(false);
		Wait(0.1f);
		Release();
		Wait(0.25f);
		Assert.True(Master.Chassis.Transform.position.y > 150f);
		Assert.Equal(0f, shadow.position.y, 1);
		Assert.True(shadow.localScale.x < groundShadow);

		// The scenery piece is laid: its random prop shows one of its candidates. The sign is hidden here so its fade-in shows.
		Renderer sign = Named("Sign").renderer;
		sign.enabled = false;
		sign.material.color = new Color(1f, 1f, 1f, 0f);
		Transform prop = Named("Random Prop");
		Assert.Equal(1, prop.childCount);
		Assert.Contains(prop.GetChild(0).name, new[] { "Bush(Clone)", "Rock(Clone)" });
		Assert.False(prop.renderer.enabled);
		Material lamp = Named("Lamp").renderer.material;
		float lampOpacity = lamp.color.a;

		// The text tip of Hell shows on screen, then fades away.
		RideTo(Named("Jump Tip").position.x - 10f);
		GUIText tip = Named("Screen Text Solid").guiText;
		Assert.Equal("", tip.text);
		Wait(0.1f);
		Assert.Equal("Jump!", tip.text);
		Assert.Equal("Jump!", Named("Screen Text Outline").guiText.text);
		Renderer tipSprite = Named("Jump Tip Sprite").renderer;
		Assert.True(tipSprite.enabled);

		// A tip with no sprite next: its text takes the place of the last, whose sprite goes with it.
		Engine.BeginSceneBuild();
		TextTarget plainTip = Obj("Plain Tip", Named("Master Root"), BikeX + 50f).Add<TextTarget>().Set("allowedZones", new[] { ZoneType.Hell })
			.Set("allowedFloorTypes", new[] { FloorType.Straight }).Set("addToPool", false).Set("text", "Go!");
		Engine.EndSceneBuild();
		plainTip.Activate();
		Wait(0.2f);
		Assert.Equal("Go!", tip.text);
		Assert.False(tipSprite.enabled);

		// Past their markers: the ground shakes then falls, the sign fades in, the passer-by runs off to the right.
		Transform block = Named("Block A");
		float blockY = block.position.y;
		Transform person = Named("Passer-by");
		float personX = person.position.x;
		RideTo(Named("Trigger Marker").position.x + 20f);
		// The ground shakes in place for its half second, then falls.
		Wait(0.3f);
		Assert.InRange(block.position.y, blockY - 1f, blockY + 3f);
		RideTo(Named("Fade Marker").position.x + 20f);
		Assert.True(sign.enabled);
		Assert.True(block.position.y < blockY - 20f);
		RideTo(Named("Person Trigger Marker").position.x + 20f);
		Wait(0.3f);
		Assert.InRange(sign.material.color.a, 0.3f, 0.7f);
		Wait(0.8f);
		Assert.Equal(1f, sign.material.color.a);
		Assert.InRange(person.position.x, personX + 1f, personX + 150f);
		Wait(0.5f);
		Assert.True(block.position.y < blockY - 100f);
		// Reset with its piece while it still falls, the ground stays where it was laid.
		Find<GroundFall>("Crumbling Ground").ManualReset();
		Wait(0.2f);
		Assert.Equal(blockY, block.position.y, 0);
		Assert.Equal("", tip.text);
		Assert.NotEqual(lampOpacity, lamp.color.a);
	}
	[Fact]
	public void HudHelpersFitAFourThreeScreenAndNightVisionShowsOnlyUnderground()
	{
		Boot(() => Screen.SetResolution(1024, 768, true));
		StartRun();

		Camera gui = Master.GUIData.GUICamera;
		Vector3 pause = gui.WorldToViewportPoint(Named("Pause").position);
		Assert.Equal(0.95f, pause.x, 3);
		Assert.Equal(0.92f, pause.y, 3);
		Assert.Equal(38, Named("Souls HUD").guiText.fontSize);
		Assert.Equal(0.75f, Named("Odometer").localScale.x, 3);
		Assert.Equal(0.75f, Named("Odometer").localScale.y, 3);
		Assert.Equal(0.75f, Named("Warning Overlay").localScale.x, 3);

		Renderer nightVision = Named("Night Vision").renderer;
		Assert.False(nightVision.enabled);
		Master.TrackManager.CurrentZone = ZoneType.Underground;
		Master.TrackManager.ApplyCurrentZone();
		Assert.True(nightVision.enabled);
		Master.TrackManager.CurrentZone = ZoneType.CityTop;
		Master.TrackManager.ApplyCurrentZone();
		Assert.False(nightVision.enabled);
	}

	[Fact]
	public void ALoopHoldsJumpAndGrappleFromItsEntryToItsExitAndSwapsItsSplinesAtTheMiddle()
	{
		// Seeded, the run's first piece holds the loop.
		StartRun();
		Transform culling = Named("Loop Culling");
		GameObject entrySpline = culling.GetChild(0).gameObject, exitSpline = culling.GetChild(1).gameObject;
		float entry = Named("Loop Entry").position.x;

		RideTo(entry + 50f);
		Assert.False(PlayerFlags.CanJump);
		Assert.False(PlayerFlags.CanGrapple);
		Assert.True(culling.renderer.enabled);

		// At the middle the rider is also brought in front of the loop.
		RideTo(entry + 350f);
		Assert.False(PlayerFlags.CanJump);
		Assert.True(exitSpline.activeSelf);
		Assert.False(entrySpline.activeSelf);
		Assert.False(culling.renderer.enabled);
		Assert.Equal(-10f, Named("Rider Pivot").position.z);

		RideTo(entry + 650f);
		Assert.True(PlayerFlags.CanJump);
		Assert.True(PlayerFlags.CanGrapple);
		Assert.True(culling.renderer.enabled);
		Assert.True(entrySpline.activeSelf);
		Assert.False(exitSpline.activeSelf);
	}

	private static object Private(Type owner, string type, string value)
	{
		return Enum.Parse(owner.GetNestedType(type, System.Reflection.BindingFlags.NonPublic), value);
	}

	[Fact]
	public void MarkersSwitchTheParallaxAtATransitionTintWithTheHeadlightsAndEscortTheBike()
	{
		StartRun();
		// The next piece is an Underground transition piece, with its parallax marker; the imp is out of the way.
		TrackManager track = Master.TrackManager;
		track.DecorationPool.ManualReset(true, true);
		track.CurrentZone = ZoneType.Underground;
		track.FloorGenerator.AddFloorTypeLock(Find<TrackElement>("Warp Lock"), FloorType.TransitionEnd);
		Transform root = Named("Master Root");
		Engine.BeginSceneBuild();
		GameObject tunnel = Obj("Tunnel", root, -1500f, 200f).Art(300f, 200f);
		Obj("Tunnel Marker", root, -1900f, 400f).Add<FadeTarget>().Set("vertical", false).Set("objectToFade", tunnel.transform)
			.Set("fadeType", Private(typeof(FadeTarget), "FadeType", "Color")).Set("fadeTargetColor", Color.black).Set("fadeDuration", 0.5f)
			.Set("fadeFinishAction", Private(typeof(FadeTarget), "FadeFinishAction", "ToggleHeadlight"));
		// A slower fade with no finish action starts just after the tunnel's and runs past its end.
		Obj("Sign Marker", root, -1870f, 400f).Add<FadeTarget>().Set("objectToFade", Obj("Sign", root, -1500f, 400f).Art(100f, 100f).transform).Set("fadeDuration", 1f);
		CameraTarget escort = Obj("Camera Marker", root, -3000f, 0f).Add<CameraTarget>().Set("viewportPosition", new Vector3(0.5f, 0.5f, 0f));
		Engine.EndSceneBuild();
		Wait(1f / 60f);
		foreach (Target target in root.GetComponentsInChildren<Target>().Where(t => t.name.EndsWith("Marker"))) target.SetOn(true);
		escort.SetViewportByOffset(0.1f, 0f, 0f);
		escort.SetViewportByOffset(0.1f, -0.3f, 0f);
		Assert.Equal(0.7f, escort.ViewportPosition.x, 3);
		Assert.Equal(0.2f, escort.ViewportPosition.y, 3);

		RideTo(-1880f);
		Assert.Equal(Master.Chassis.Transform.position.x, escort.transform.position.x, 0);
		Assert.NotNull(GameObject.Find("Hell Background"));
		Assert.Null(GameObject.Find("Headlight"));
		Wait(0.25f);
		Assert.InRange(tunnel.renderer.material.color.r, 0.3f, 0.7f);
		Wait(0.3f);
		Assert.Equal(Color.black, tunnel.renderer.material.color);
		Assert.NotNull(GameObject.Find("Headlight"));

		escort.SetOn(false);
		Wait(0.2f);
		Assert.True(Master.Chassis.Transform.position.x > escort.transform.position.x + 100f);
		escort.ManualReset();
		Assert.Equal(new Vector3(0.5f, 0.5f, 0f), escort.ViewportPosition);

		float parallax = Named("Parallax Marker").position.x;
		RideTo(parallax - 20f);
		Assert.NotNull(GameObject.Find("Hell Background"));
		RideTo(parallax + 20f);
		Assert.Null(GameObject.Find("Hell Background"));
		Assert.NotNull(GameObject.Find("Underground Background"));
	}

	[Fact]
	public void SpriteSheetsStepThroughTheirTilesAndFlickersBlink()
	{
		StartRun();
		Assert.False(Master.Chassis.Splash.gameObject.activeSelf);
		// A one-shot sheet (as the bike's splash): four tiles of a 2 x 2 sheet, tinted, then hidden.
		Engine.BeginSceneBuild();
		Material sheet = new Material { mainTexture = new Texture2D(256, 256) };
		ControlledMaterialAnimator splash = Obj("Splash Copy").Art(128f, 128f).Add<ControlledMaterialAnimator>()
			.Set("material", sheet).Set("tileSize", new Vector2(128f, 128f)).Set("tileCount", 4);
		Engine.EndSceneBuild();
		splash.gameObject.SetActive(false);
		splash.Play(Color.red);
		Assert.True(splash.gameObject.activeSelf);
		Assert.Equal(Color.red, sheet.color);
		Assert.Equal(new Vector2(0.5f, 0.5f), sheet.mainTextureScale);
		Vector2[] tiles = { new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0f, 0f), new Vector2(0.5f, 0f) };
		for (int i = 0; i < 4; i++)
		{
			// Each tile, the last too, is seen for its interval.
			Assert.Equal(tiles[i], sheet.mainTextureOffset);
			Assert.True(splash.gameObject.activeSelf);
			Wait(0.16f);
		}
		Assert.False(splash.gameObject.activeSelf);
		// Played again, it starts at once on its first tile.
		splash.Play();
		Assert.Equal(tiles[0], sheet.mainTextureOffset);

		// The torch, a looping sheet of three tiles, starts over after its last.
		Material looping = Named("Torch").renderer.sharedMaterial;
		for (int i = 0; i < 20 && looping.mainTextureOffset != tiles[0]; i++) Wait(1f / 60f);
		Wait(0.16f);
		Assert.Equal(tiles[1], looping.mainTextureOffset);
		Wait(0.16f);
		Assert.Equal(tiles[2], looping.mainTextureOffset);
		Wait(0.16f);
		Assert.Equal(tiles[0], looping.mainTextureOffset);

		// The torch's flare ramps in then out (from now, switched off and on); the warning overlay blinks and ends hidden.
		Flare flare = Find<Flare>("Torch Flare");
		flare.gameObject.SetActive(false);
		flare.gameObject.SetActive(true);
		Material flareMaterial = flare.GetComponent<SpriteRenderer>().material;
		Wait(0.4f);
		Assert.InRange(flareMaterial.color.a, 0.4f, 0.6f);
		Wait(0.5f);
		Assert.InRange(flareMaterial.color.a, 0.9f, 1f);
		Wait(0.45f);
		Assert.InRange(flareMaterial.color.a, 0.4f, 0.6f);

		WarningOverlay warning = Find<WarningOverlay>("Warning Overlay");
		warning.StartCoroutine(warning.Flicker(0.2f, 2));
		Wait(0.05f);
		Assert.True(warning.renderer.enabled);
		Wait(0.1f);
		Assert.False(warning.renderer.enabled);
		Wait(0.1f);
		Assert.True(warning.renderer.enabled);
		Wait(0.4f);
		Assert.False(warning.renderer.enabled);
	}

	[Fact]
	public void ARepeatableTilesItsMeshByItsWorldScale()
	{
		// The strip of ground at the start is eight times as wide as its texture.
		Assert.Equal(new Vector2(8f, 1f), Named("Ground Strip").GetComponent<MeshFilter>().mesh.uv[3]);
	}
}
