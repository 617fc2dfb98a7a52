// The game's three scenes (Loading, Menu, Master) as the engine loads them from the project: the real components with
// their serialized fields set, blank placeholder art, prefabs as templates under an inactive holder, and the inspector
// data filled in plainly. Register makes them loadable by level name.
using System.Collections.Generic;
using Game;
using UnityEngine;
using static SceneBuilding;

public static partial class Scenes
{
	// Menu buttons and the HUD are seen through cameras of their own; everything else through the main camera.
	private static readonly Dictionary<Transform, Camera> viewers = new Dictionary<Transform, Camera>();

	public static void Register()
	{
		viewers.Clear();
		// The project's layer collision matrix: the magnet's reach feels only souls.
		for (int layer = 0; layer < 32; layer++)
			if (layer != SoulLayer) Physics.IgnoreLayerCollision(MagnetLayer, layer);
		Application.RegisterLevel(SceneType.Loading.GetDescription(), BuildLoading);
		Application.RegisterLevel(SceneType.Menu.GetDescription(), BuildMenu);
		Application.RegisterLevel(SceneType.Master.GetDescription(), BuildMaster);
	}

	/// <summary>
	/// The camera that shows the object: the one registered for it or a parent, the camera it hangs under, or the main one.
	/// </summary>
	public static Camera CameraOf(GameObject gameObject)
	{
		for (Transform transform = gameObject.transform; transform != null; transform = transform.parent)
		{
			if (viewers.TryGetValue(transform, out Camera camera)) return camera;
			if (transform.GetComponent<Camera>() != null) return transform.GetComponent<Camera>();
		}
		return Camera.main;
	}

	private static T Asset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	private static GameObject Button(string name, Transform parent, float x, float y, ButtonType type)
	{
		return Button<Button>(name, parent, x, y, type).gameObject;
	}

	private static T Button<T>(string name, Transform parent, float x, float y, ButtonType type) where T : Button
	{
		GameObject gameObject = Obj(name, parent, x, y, -10f).Sprite(160f, 60f).Box(160f, 60f).Tagged(Tag.Button);
		T button = gameObject.Add<T>();
		button.Type = type;
		return button;
	}

	// ---- Loading: the bar, the services that live through the whole game, and the scene manager ----

	private static void BuildLoading()
	{
		Obj("Scene Manager").Add<SceneManager>().Set("currentScene", SceneType.Loading);
		Obj("Application").Add<ApplicationInitialization>();

		GameObject sound = Obj("Sound Manager");
		List<AudioTypeDictionaryEntry> samples = new List<AudioTypeDictionaryEntry>();
		foreach (AudioType type in System.Enum.GetValues(typeof(AudioType)))
		{
			bool music = type == AudioType.Game || type == AudioType.Menu;
			AudioClip clip = new AudioClip { name = type.ToString() };
			AudioSample sample = new AudioSample().Set("clip", clip).Set("pool", music ? AudioSourcePoolType.Music : AudioSourcePoolType.Effects)
				.Set("loop", music || type == AudioType.TrainLoop);
			samples.Add(new AudioTypeDictionaryEntry { Key = type, Value = sample });
		}
		sound.Add<InspectorDictionary<AudioTypeDictionaryEntry, AudioType, AudioSample>>().Set("entries", samples);
		sound.Add<SoundManager>();

		GameObject social = Obj("Social");
		social.Add<SocialController>()
			.Set("leaderboard", Asset<Leaderboard>("Distance").Set("id", "distance").Set("androidId", "CgkI_distance"))
			.Set("achievements", new Achievement[]
			{
				Asset<GrappleAchievement>("Grapple 10").Set("id", "grapple10").Set("androidId", "CgkI_grapple10").Set("requirement", 10),
				Asset<ObstacleAchievement>("Wreck 10").Set("id", "wreck10").Set("androidId", "CgkI_wreck10").Set("requirement", 10),
				Asset<DistanceAchievement>("Ride 100").Set("id", "ride100").Set("androidId", "CgkI_ride100").Set("requirement", 100),
			});
		social.Add<FacebookController>();

		GameObject root = Obj("Loading Root");
		Camera camera = Cam("Loading Camera", root.transform, 0f, 0f, -100f);
		camera.tag = "MainCamera";
		// The bar grows from the pivot, its left edge.
		GameObject bar = Obj("Load Bar", Obj("Load Bar Pivot", root.transform, -500f, -200f).transform).Art(1000f, 20f);
		bar.transform.localScale = new Vector3(0f, 1f, 1f);
		root.Add<LoadingSceneController>()
			.Set("mainSceneCamera", camera)
			.Set("scenes", new[] { SceneType.Menu, SceneType.Master })
			.Set("loadBar", bar.transform);
	}

	// ---- Menu: the main menu with its index, section pane, settings and store pages ----

	private static void BuildMenu()
	{
		Transform root = Obj("Menu Root").transform;
		Camera camera = Cam("Menu Camera", root, 0f, 0f, -100f);
		camera.tag = "MainCamera";

		// The store lists lie far to the right, seen through the slider camera in a window of the screen.
		Camera sliderCamera = Cam("Slider Camera", root, 10000f, 0f, -100f, 160f);
		sliderCamera.rect = new Rect(0.5f, 0.2f, 0.45f, 0.5f);
		SliderCamera slider = sliderCamera.gameObject.Add<SliderCamera>();
		GameObject[] overlays = new GameObject[4];
		string[] overlayNames = { "Insufficient Funds", "Item Bought", "Loading", "Could Not Connect" };
		for (int i = 0; i < overlays.Length; i++)
		{
			overlays[i] = Obj(overlayNames[i], sliderCamera.transform, 0f, 0f, 100f).Inactive();
			Text(overlayNames[i] + " Text", overlays[i].transform, 0f, 40f, overlayNames[i]);
			Button("Close " + overlayNames[i], overlays[i].transform, 0f, -60f, ButtonType.CloseNotifications);
		}
		slider.Set("insufficient", overlays[0]).Set("itemBought", overlays[1]).Set("loading", overlays[2]).Set("couldNotConnect", overlays[3]);

		Transform menuObject = Obj("Main Menu", root).transform;
		GameObject logo = Obj("Logo", menuObject, -250f, 150f).Sprite(400f, 200f);
		Button("Play", menuObject, -250f, -150f, ButtonType.Ride);

		// The index hangs from the top edge by its pivot: closed, its tab shows below the edge and its buttons lie above
		// it; open, it is mirrored across the middle of the screen (as Index does), so its buttons show too.
		Transform toggle = Obj("Index Panel", menuObject, -480f, 0f).Art(120f, 300f).transform;
		Transform pivot = Obj("Index Pivot", toggle, 0f, 100f).transform;
		Button indexTab = Button<Button>("Index", toggle, 0f, 0f, ButtonType.Index);
		Button settingsButton = Button<Button>("Settings", toggle, 0f, 260f, ButtonType.Settings);
		Button storeButton = Button<Button>("Store", toggle, 0f, 160f, ButtonType.Store);
		GameObject indexBackground = Obj("Index Background", toggle).Art(120f, 300f);
		Index index = new Index().Set("toggleButton", toggle).Set("positionPivot", pivot)
			.Set("indexButtons", new[] { settingsButton, storeButton }).Set("background", indexBackground.transform);

		// The section pages, on the right half of the screen.
		Transform tire = Obj("Section Tire", menuObject, 300f, 0f).Art(600f, 640f).transform;
		Transform sections = Obj("Sections", menuObject).transform;

		MenuSection settings = Obj("Settings Section", sections, 280f, 0f).Add<MenuSection>().Set("type", MenuSectionType.Settings);
		AudioSliderButton music = Slider<AudioSliderButton>("Music", settings.transform, 150f, camera, PlayerPreference.MusicVolume)
			.Set("poolType", AudioSourcePoolType.Music);
		AudioSliderButton effects = Slider<AudioSliderButton>("Effects", settings.transform, 70f, camera, PlayerPreference.EffectsVolume)
			.Set("poolType", AudioSourcePoolType.Effects);
		SwapButton swap = Button<SwapButton>("Swap Controls", settings.transform, 0f, -10f, ButtonType.SwapControls);
		swap.Set("firstElement", Obj("Jump Side", swap.transform, -60f, -50f).transform)
			.Set("secondElement", Obj("Action Side", swap.transform, 60f, -50f).transform)
			.Set("preference", PlayerPreference.SwappedControls);
		CheckBox tutorialCheckBox = Button<CheckBox>("Play Tutorial", settings.transform, 0f, -150f, ButtonType.PlayTutorial);
		tutorialCheckBox.ClickedTexture = new Sprite { name = "checked" };
		tutorialCheckBox.UnclickedTexture = new Sprite { name = "unchecked" };

		MenuSection store = Obj("Store Section", sections, 280f, 0f).Add<MenuSection>().Set("type", MenuSectionType.Store);
		Button("Currency", store.transform, 0f, 150f, ButtonType.StoreCurrency);
		Button("Multiplier", store.transform, 0f, 50f, ButtonType.StoreMultiplier);
		Button("Skins", store.transform, 0f, -50f, ButtonType.StoreSkins);

		// Balance pages start hidden: hiding them needs the slider camera's item list.
		MenuSection currency = Page<SliderMenuSection>("Currency Section", sections, MenuSectionType.StoreCurrency, slider, out Transform currencyItems);
		StoreAssets assets = StoreAssets.Instance;
		for (int i = 0; i < assets.Packs.Length; i++)
			Button<StoreButton>(assets.Packs[i].name + " Buy", currencyItems, 0f, 100f - 100f * i, ButtonType.StoreButton).Set("item", assets.Packs[i]);

		QuantityMenuSection quantities = Page<QuantityMenuSection>("Multiplier Section", sections, MenuSectionType.StoreMultiplier, slider, out Transform goodsItems);
		List<QuantityListItem> quantityItems = new List<QuantityListItem>();
		for (int i = 0; i < assets.SingleUse.Length; i++)
		{
			StoreSingleUseVG good = assets.SingleUse[i];
			QuantityListItem item = Obj(good.name + " Item", goodsItems, 0f, 100f - 100f * i).Add<QuantityListItem>();
			StoreButton buy = Button<StoreButton>(good.name + " Buy", item.transform, 80f, 0f, ButtonType.StoreButton).Set("item", good);
			item.Set("item", good).Set("buy", buy.gameObject).Set("quantity", Text(good.name + " Quantity", item.transform, -80f, 0f));
			quantityItems.Add(item);
		}
		quantities.Set("items", quantityItems.ToArray());

		EquippableMenuSection skins = Page<EquippableMenuSection>("Skins Section", sections, MenuSectionType.StoreSkins, slider, out Transform skinItems);
		List<EquippableListItem> skinList = new List<EquippableListItem>();
		for (int i = 0; i < assets.Skins.Length; i++)
		{
			StoreVirtualGood skin = assets.Skins[i];
			EquippableListItem item = Obj(skin.name + " Item", skinItems, 0f, 100f - 100f * i).Add<EquippableListItem>();
			GameObject[] states = new GameObject[3];
			ButtonType[] types = { ButtonType.StoreButton, ButtonType.StoreEquip, ButtonType.StoreUnequip };
			string[] names = { " Buy", " Equip", " Unequip" };
			for (int j = 0; j < 3; j++)
				states[j] = Button<EquippableStoreButton>(skin.name + names[j], item.transform, 80f, 0f, types[j]).Set("item", skin).Set("listItem", item).gameObject;
			item.Set("item", skin).Set("section", skins).Set("buy", states[0]).Set("equip", states[1]).Set("unequip", states[2]);
			skinList.Add(item);
		}
		skins.Set("items", skinList.ToArray());

		MenuSectionPane pane = new MenuSectionPane().Set("sectionTire", tire)
			.Set("sections", new MenuSection[] { settings, store, currency, quantities, skins });
		MainMenu mainMenu = menuObject.gameObject.Add<MainMenu>()
			.Set("menuCamera", camera).Set("sectionPane", pane).Set("index", index)
			.Set("tutorialCheckBox", tutorialCheckBox).Set("logo", logo.transform).Set("logoHiddenPosition", new Vector3(-250f, 600f, 0f))
			.Set("sliderCamera", slider);

		root.gameObject.Add<MenuSceneController>().Set("mainSceneCamera", camera).Set("menu", mainMenu).Set("everyplayUIElements", new GameObject[0]);

		Obj("Store").Add<Store>()
			.Set("categories", new[] { Asset<StoreVirtualCategory>("Goods").Set("name", "Goods").Set("goods", new List<StoreVirtualGood>(assets.Goods)) })
			.Set("currency", assets.Currency).Set("currencyPacks", assets.Packs).Set("virtualGoods", assets.Goods)
			.Set("nonConsumableItems", new StoreNonConsumableItem[0]).Set("sliderCamera", slider);
	}

	private static T Slider<T>(string name, Transform parent, float y, Camera camera, PlayerPreference preference) where T : SliderButton
	{
		// Sliders have no menu handler of their own.
		T slider = Button<T>(name, parent, 0f, y, ButtonType.SwapControls);
		slider.GetComponent<SpriteRenderer>().Size = new Vector3(300f, 40f, 1f);
		slider.GetComponent<BoxCollider>().size = new Vector3(300f, 40f, 100f);
		GameObject knob = Obj(name + " Knob", slider.transform).Art(40f, 40f);
		return slider.Set("slider", knob.transform).Set("borderWidth", 5f).Set("sliderOffsetPreference", preference).Set("camera", camera);
	}

	/// <summary>
	/// A store page: its balance, a back button, and a list seen through the slider camera.
	/// </summary>
	private static T Page<T>(string name, Transform parent, MenuSectionType type, SliderCamera slider, out Transform items) where T : SliderMenuSection
	{
		GameObject page = Obj(name, parent, 280f, 0f).Inactive();
		Button("Back " + name, page.transform, -200f, 250f, ButtonType.Back);
		Transform content = Obj(name + " Content", page.transform, 0f, -40f).transform;
		GameObject list = Obj(name + " Items", page.transform).Box(300f, 600f, false, 10f);
		list.transform.position = new Vector3(10000f, 0f, 10f);
		viewers[list.transform] = slider.GetComponent<Camera>();
		items = list.transform;
		return page.Add<T>().Set("type", type).Set("balance", Text(name + " Balance", page.transform, 0f, 250f))
			.Set("sliderCamera", slider).Set("itemCollider", list.GetComponent<BoxCollider>()).Set("contentPane", content);
	}
}
