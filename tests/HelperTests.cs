/*
 * Exercises helpers in isolation, each fact building its own objects with Obj or Build and then
 * asserting on what a helper returns, prints or changes. The helpers covered are the segment-tag
 * chain, enum descriptions, resource manifests, 2D align and distribute, the speed table, the
 * wizard sphere's orbit, two buttons and some effect scripts. Frame-driven helpers are advanced
 * with Wait or Program input before their state is read. The only shared state reset here is the
 * static rotating flag, which the last fact puts back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneBuilding;

/// <summary>
/// Helpers that nothing in the program calls, through their own rules.
/// </summary>
public class HelperTests : GameTest
{
	/// <summary>
	/// Creates a named object and hands it to the callback between BeginSceneBuild and
	/// EndSceneBuild, so the component adding and field setting in the callback happen inside that
	/// bracket; returns whatever the callback built.
	/// </summary>
	private static T Build<T>(string name, Func<GameObject, T> build)
	{
		Engine.BeginSceneBuild();
		T built = build(Obj(name));
		Engine.EndSceneBuild();
		return built;
	}

	[Fact]
	public void TrackSegmentTagsChainTheTutorialIntoTheTransitionAndKnowTheirNeighbours()
	{
		TrackSegmentTag tag = TrackSegmentTag.TutorialStarter;
		List<TrackSegmentTag> chain = new List<TrackSegmentTag>();
		// The cap of 10 ends the walk if the candidate graph never reaches Transition, which would
		// otherwise loop forever.
		while (tag != TrackSegmentTag.Transition && chain.Count < 10)
		{
			// Each tag on the tutorial path has exactly one candidate, so GetRandomCandidate is
			// deterministic here and the chain order can be asserted.
			Assert.Single(tag.GetCandidates());
			tag = tag.GetRandomCandidate();
			chain.Add(tag);
		}
		Assert.Equal(new[] { TrackSegmentTag.TutorialJump, TrackSegmentTag.TutorialLongJump, TrackSegmentTag.TutorialDoubleJump,
			TrackSegmentTag.TutorialGrapple, TrackSegmentTag.TutorialWrecking, TrackSegmentTag.Transition }, chain);
		// Take(5) leaves out the sixth entry, Transition, which is not a tutorial tag.
		Assert.All(chain.Take(5), t => Assert.True(t.IsTutorial()));
		Assert.False(TrackSegmentTag.Hell.IsTutorial());

		Assert.Equal(new[] { TrackSegmentTag.Starter, TrackSegmentTag.TutorialWrecking, TrackSegmentTag.Hell }, TrackSegmentTag.Transition.GetBeforeCandidates());
		// Clearing the list returned by GetCandidates must not change what the next call returns:
		// Hell still yields Hell and Transition.
		TrackSegmentTag.Hell.GetCandidates().Clear();
		Assert.Equal(new[] { TrackSegmentTag.Hell, TrackSegmentTag.Transition }, TrackSegmentTag.Hell.GetCandidates());
		Assert.Contains(TrackSegmentTag.Hell.GetRandomCandidate(), new[] { TrackSegmentTag.Hell, TrackSegmentTag.Transition });
		// Minimum iterations differ per tag: 10 for CityUndergroundTunnel, 1 for CityGroundLevel.
		Assert.Equal(10, TrackSegmentTag.CityUndergroundTunnel.GetMinimumIterations());
		Assert.Equal(1, TrackSegmentTag.CityGroundLevel.GetMinimumIterations());
	}

	/// <summary>
	/// One value without a Description attribute and one with it, so both lookup paths are checked.
	/// </summary>
	private enum Described
	{
		Plain,
		[Description("Level 2")] Named
	}

	[Fact]
	public void SceneDescriptionsNameTheLevelsAndLeadBackToTheirValues()
	{
		foreach (SceneType scene in Enum.GetValues(typeof(SceneType)))
		{
			// Scene types carry descriptions equal to their names, so each description maps back
			// to its own value.
			Assert.Equal(scene.ToString(), scene.GetDescription());
			Assert.Equal(scene, SceneManager.GetValueFromDescription<SceneType>(scene.GetDescription()));
		}
		// Lookup matches the Description text where one exists ("Level 2") and the name otherwise
		// ("Plain").
		Assert.Equal(Described.Named, SceneManager.GetValueFromDescription<Described>("Level 2"));
		Assert.Equal(Described.Plain, SceneManager.GetValueFromDescription<Described>("Plain"));
		// A described value is no longer found by its name; unknown text throws ArgumentException,
		// and a non-enum type argument throws InvalidOperationException.
		Assert.Throws<ArgumentException>(() => SceneManager.GetValueFromDescription<Described>("Named"));
		Assert.Throws<ArgumentException>(() => SceneManager.GetValueFromDescription<SceneType>("Credits"));
		Assert.Throws<InvalidOperationException>(() => SceneManager.GetValueFromDescription<int>("Menu"));
	}

	[Fact]
	public void ResourceManifestsListEachFolderFilesWithoutExtensionsAndSkipUnknownFolders()
	{
		// The folder manifest mixes CRLF and LF and ends with a newline, so parsing must split on
		// both and drop the empty tail; "Bogus" is not a TrackSegmentTag value and must be
		// skipped.
		Resources.Register("Track Segments/Folders", new TextAsset("Hell\r\nBogus\nPierSegment\n"));
		Resources.Register("Track Segments/Hell/Files", new TextAsset("Lava Pit.prefab\nBridge.prefab"));
		Resources.Register("Track Segments/Bogus/Files", new TextAsset("Ghost.prefab"));
		Resources.Register("Track Segments/PierSegment/Files", new TextAsset("Pier.prefab"));
		Resources.Register("Textures/Files", new TextAsset("sky.png\nsun.png\n"));

		Dictionary<TrackSegmentTag, List<string>> segments = null;
		string printed = Printed(() => segments = ResourceManager.GenerateEnumDictionary<TrackSegmentTag>(ResourceManager.TrackSegmentRoot));

		// Every enum value gets a key, even ones with no folder (Starter below maps to an empty
		// list).
		Assert.Equal(Enum.GetValues(typeof(TrackSegmentTag)).Length, segments.Count);
		// Paths are root/folder/file with the extension removed, kept in manifest order.
		Assert.Equal(new[] { "Track Segments/Hell/Lava Pit", "Track Segments/Hell/Bridge" }, segments[TrackSegmentTag.Hell]);
		Assert.Equal(new[] { "Track Segments/PierSegment/Pier" }, segments[TrackSegmentTag.PierSegment]);
		Assert.Empty(segments[TrackSegmentTag.Starter]);
		// 3 paths = 2 from Hell + 1 from PierSegment; Bogus's Ghost is not counted.
		Assert.Equal(3, segments.Values.Sum(paths => paths.Count));
		Assert.Contains("does not contain: Bogus", printed);
		// Sprite names lose their extensions, and the trailing newline adds no empty entry.
		Assert.Equal(new[] { "sky", "sun" }, ResourceManager.GetSprites(ResourceManager.TextureRoot));
	}

	[Fact]
	public void AlignCopiesTheAnchorAndDistributeSpacesTheRestEvenlyInListOrder()
	{
		// Five transforms at x = 0, 3, 6, 9 and 10 (the last is the exception) and y = their index
		// 0..4.
		Transform[] row = Enumerable.Range(0, 5).Select(i => Obj("T" + i, null, i == 4 ? 10f : 3f * i, i).transform).ToArray();
		row[1].localScale = new Vector3(2f, 3f, 1f);

		// row[1] is the anchor: its y (1) and x scale (2) are copied to all; x positions are left
		// alone, as the next assert shows.
		AlignAndDistribute2D.Align2D(row, row[1], AlignmentType.YTranslation, AlignmentType.XScale);
		Assert.All(row, t => Assert.Equal(new Vector3(2f, 1f, 1f), new Vector3(t.localScale.x, t.position.y, t.localScale.z)));
		Assert.Equal(new[] { 0f, 3f, 6f, 9f, 10f }, row.Select(t => t.position.x));

		// Measured from row[0] at x 0, row[4] at x 10 is furthest.
		Assert.Same(row[4], AlignAndDistribute2D.FindFurthestTransformFrom(row[0], row));
		// With no anchor the ends stay at 0 and 10 and the middle three are spaced evenly in list
		// order: step 10 / 4 = 2.5.
		AlignAndDistribute2D.Distribute2D(row, null, AlignmentType.XTranslation);
		Assert.Equal(new[] { 0f, 2.5f, 5f, 7.5f, 10f }, row.Select(t => t.position.x));

		// Two types at once: each over its own range.
		row[4].SetY(5f);
		// After the align every y is 1; with row[4] raised to 5 the y range is 1..5, giving steps
		// of 1, while the already even x spacing stays 0..10.
		AlignAndDistribute2D.Distribute2D(row, null, AlignmentType.YTranslation, AlignmentType.XTranslation);
		Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f }, row.Select(t => t.position.y));
		Assert.Equal(new[] { 0f, 2.5f, 5f, 7.5f, 10f }, row.Select(t => t.position.x));
	}

	[Fact]
	public void SpeedsAreReadFromTheirTable()
	{
		// The table is an InspectorDictionary component with one entry, key 0 to 1200; GetSpeed
		// reads through it, so key 1, absent, throws KeyNotFoundException.
		Build("Speeds", o => o.Add<InspectorDictionary<SpeedDictionaryEntry, Speed, float>>()
			.Set("entries", new[] { new SpeedDictionaryEntry { Key = (Speed)0, Value = 1200f } }));

		Assert.Equal(1200f, ((Speed)0).GetSpeed());
		Assert.Throws<KeyNotFoundException>(() => ((Speed)1).GetSpeed());
	}

	[Fact]
	public void TheWizardSphereOrbitsItsCentreWithTheSpriteSideAndSizeFollowing()
	{
		// The centre sits at (500, 500) and the stub is its child 100 units out, so the orbit
		// radius is 100.
		Transform centre = Obj("Centre", null, 500f, 500f).transform;
		Transform stub = Obj("Stub", centre, 100f).transform;
		Transform sprite = Obj("Sprite").transform;
		sprite.gameObject.Add<Rigidbody>();
		WizardSphere sphere = new WizardSphere(stub, sprite, 90f);

		Assert.Same(sprite, sphere.Sprite);
		Assert.NotNull(sphere.Rigidbody);
		// 30 frames of 1/60 s: each Orbit keeps the radius at 100 to two decimals, keeps the
		// sprite over the stub in x and y, puts the sprite's z at +1 or -1 by the stub's side, and
		// keeps its x scale within 0.4..1.
		for (int i = 0; i < 30; i++)
		{
			Wait(1f / 60f);
			sphere.Orbit();
			Assert.Equal(100f, Vector3.Distance(stub.position, centre.position), 2);
			Assert.Equal(new Vector2(stub.position.x, stub.position.y), new Vector2(sprite.position.x, sprite.position.y));
			Assert.Equal(stub.position.z > 0f ? 1f : -1f, sprite.position.z);
			Assert.InRange(sprite.localScale.x, 0.4f, 1f);
		}
		// Half a second of orbiting has moved the stub off its start at (600, 500, 0).
		Assert.NotEqual(new Vector3(600f, 500f, 0f), stub.position);

		// Once the stub has a child of its own, that child is taken as the sprite instead of the
		// one passed in.
		Transform child = Obj("Own Sprite", stub).transform;
		Assert.Same(child, new WizardSphere(stub, sprite, 90f).Sprite);
	}

	[Fact]
	public void TheUrlButtonOpensItsSetAddress()
	{
		URLButton button = Build("Link", o => o.Add<URLButton>().Set("url", "https://studio.example/more"));

		// The harness prints the opened address; Trim drops the line ending of the printed line.
		Assert.Equal("OpenURL: https://studio.example/more", Printed(button.OpenURL).Trim());
	}

	[Fact]
	public void TheProgrammableButtonRunsItsHandlerOnlyWhenClickedOnItsTexture()
	{
		Transform parent = Obj("Spawned").transform;
		Transform prefab = Obj("Spawn Prefab").Inactive().transform;
		GUIText meter = Obj("Soul Meter").Add<GUIText>();
		meter.text = "4";
		Build("Programmable", o =>
		{
			// Centred at the screen's middle with zero scale, so only the 100 by 100 pixel inset
			// forms the clickable area.
			o.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
			o.transform.localScale = Vector3.zero;
			o.Add<GUITexture>().pixelInset = new Rect(-50f, -50f, 100f, 100f);
			return o.Add<ProgrammableButton>().Set("index", 1).Set("prefab", prefab).Set("prefabParent", parent).Set("soulMeter", meter);
		});

		// A press at (100, 100) is outside the inset: the handler does not run and the meter keeps
		// "4".
		Program.Press(new Vector3(100f, 100f, 0f));
		Program.Release();
		Assert.Equal("4", meter.text);
		// A press at screen centre runs the handler: the meter text becomes "50" and one copy of
		// the prefab appears under the parent.
		Program.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Program.Release();
		Assert.Equal("50", meter.text);
		Assert.Equal(1, parent.childCount);
	}

	/// <summary>
	/// Records the last speed rate it is given, so forwarding can be observed.
	/// </summary>
	private class SpeedProbe : NcEffectBehaviour
	{
		public float Rate;
		public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { Rate = fSpeedRate; }
	}

	[Fact]
	public void EffectScriptsPassRuntimeSpeedsDestroyTheUnwantedAndTurnTheDemo()
	{
		SpeedProbe probe = Obj("Linked").Add<SpeedProbe>();
		NcDetachObject detach = NcDetachObject.Create(Obj("Effect"), probe.gameObject);
		// With bRuntime false the rate is not forwarded to the linked object; with true it is.
		detach.OnUpdateEffectSpeed(2f, false);
		Assert.Equal(0f, probe.Rate);
		detach.OnUpdateEffectSpeed(2f, true);
		Assert.Equal(2f, probe.Rate);

		NcDontActive unwanted = Obj("Unwanted").Add<NcDontActive>();
		Wait(1f / 60f);
		// Compared with == null because a destroyed Unity object equals null; one frame is enough
		// for NcDontActive to remove itself.
		Assert.True(unwanted == null);

		CFX_Demo_RandomDir randomDir = Build("Random Dir", o => o.Add<CFX_Demo_RandomDir>());
		// The random direction varies only the y angle, within 0..360, and leaves x at 0.
		Assert.InRange(randomDir.transform.eulerAngles.y, 0f, 360f);
		Assert.Equal(0f, randomDir.transform.eulerAngles.x);

		// The camera starts 100 units along x from a centre at the origin; after 1 s x is 100 ×
		// cos 30° ≈ 86.6, i.e. a 30° per second turn.
		CFX_Demo_RotateCamera rotate = Obj("Demo Camera", null, 100f).Add<CFX_Demo_RotateCamera>();
		rotate.rotationCenter = Obj("Centre").transform;
		Wait(1f);
		Assert.Equal(100f * Mathf.Cos(30f * Mathf.Deg2Rad), rotate.transform.position.x, 1);
		// rotating is static and shared across tests, so it is put back to true in finally even if
		// the assert fails.
		CFX_Demo_RotateCamera.rotating = false;
		try
		{
			Vector3 stopped = rotate.transform.position;
			Wait(0.5f);
			Assert.Equal(stopped, rotate.transform.position);
		}
		finally { CFX_Demo_RotateCamera.rotating = true; }
	}
}
