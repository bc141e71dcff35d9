/*
 * Builds every object, asset and database the game code expects to find, and registers assets
 * under Resources paths so that code loading by path finds them. Start clears the engine, then
 * builds the parts in a fixed order under an inactive root and activates the root last. Later
 * builders read fields set by earlier ones: BuildDirector reads gameCamera, and BuildAnimationTool
 * reads the director's databases. Wire fills a component's unset object fields with named
 * children. Element packs a level element's data into bytes. RunFrames and RunUntilDone drive time
 * frame by frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using Fibers;
using UnityEngine;

/// <summary>
/// Builds the scene that Unity would load from the game's scene and prefab files, which are not
/// written: the example and the tests both start from it.
/// </summary>
public class Scene
{
	public GameObject root;
	public Camera camera;
	public CameraGradient gradient;
	/// <summary>
	/// Supplies horizon offset 61 and horizon distance 221 as an animation target, on an inactive
	/// object apart from the camera.
	/// </summary>
	public CameraGradient sunsetGradient;
	public Boundable element;
	public BoundableObjectSwitch elementSwitch;
	public GameObject props;
	public UILabel label;
	public UISprite sprite;
	public TextureQuad quad;
	public Transform box;
	public Animation boxAnimation;
	public GameCamera gameCamera;
	public Game game;
	public LevelModule module;
	public Collider player;

	public GameDirector director;
	public CharacterAnimationsTool animationTool;
	public GameMenu menu;
	public BuyCurrencyView shop;
	public BuyButton buyButton;
	public CharacterBoughtView celebration;
	/// <summary>
	/// Parent for a skin shown in the menu. It is created with no parent, outside the root.
	/// </summary>
	public Transform menuSlot;
	public ButtonGroup tabButtons;
	public ButtonGroup sideButtons;

	/// <summary>
	/// A new scene with no saved settings.
	/// </summary>
	public static Scene Build()
	{
		// Deleting every saved preference makes each Build independent of earlier runs and scenes.
		PlayerPrefs.DeleteAll();
		return Start();
	}

	/// <summary>
	/// A new scene that starts from the settings saved so far.
	/// </summary>
	public static Scene Start()
	{
		Engine.Clear();
		Scene scene = new Scene();
		scene.root = new GameObject("Game");
		// In Unity, components on an inactive object get no Awake until it is activated, so the
		// root's director and other components start only after every builder has filled their
		// fields.
		scene.root.SetActive(false);
		scene.root.AddComponent<FiberCtrl>();
		scene.BuildCamera();
		scene.BuildElement();
		scene.BuildProps();
		scene.BuildWidgets();
		scene.BuildLevel();
		scene.BuildDirector();
		scene.BuildAnimationTool();
		// BuildMenu comes last because it sets director.gameMenu and places the button groups
		// under the shop before giving the menu its layer.
		scene.BuildMenu();
		scene.root.SetActive(true);
		scene.game = scene.director.Game;
		return scene;
	}

	/// <summary>
	/// The director on the root object with its databases: two characters with outfits at ranks 0,
	/// 10 and 25, two boards, the ranks and the powerup table.
	/// </summary>
	private void BuildDirector()
	{
		root.AddComponent<ControllerInputManager>();
		// The level-up sound is a child of the root, so it wakes with the root.
		root.AddComponent<SoundManager>().levelUp = Child<AudioSource>(root, "LevelUpSound");
		menuSlot = new GameObject("MenuSlot").transform;
		director = root.AddComponent<GameDirector>();
		director.gameCamera = gameCamera;
		director.missionDatabase = root.AddComponent<MissionDatabase>();
		director.rankDatabase = root.AddComponent<RankDatabase>();
		// Six ranks costing 5 to 30 medals each, 105 in all.
		director.rankDatabase.medalsPerRank.AddRange(new int[] { 5, 10, 15, 20, 25, 30 });

		CharacterDatabase characters = root.AddComponent<CharacterDatabase>();
		// Rookie has no partial purchase identifier. Veteran's identifier, character.veteran, also
		// names a store product in BuildMenu.
		characters.entities.Add(Character("Rookie", CharacterType.Rookie, SpecialAbility.BoostMagnet, null));
		characters.entities.Add(Character("Veteran", CharacterType.Veteran, SpecialAbility.BoostRocket, "character.veteran"));
		characters.powerupValues = new List<CharacterDatabase.PowerupValue>();
		// Five rows of per-level values, with two to four levels each, added in this order. The
		// first row holds 8 and 10.
		foreach (float[] values in new float[][] { new float[] { 8, 10 }, new float[] { 5, 6, 7 }, new float[] { 10, 15, 20 }, new float[] { 4, 5, 6, 7 }, new float[] { 3, 4 } })
		{
			CharacterDatabase.PowerupValue value = new CharacterDatabase.PowerupValue();
			value.valuePerLevel.AddRange(values);
			characters.powerupValues.Add(value);
		}
		director.characterDatabase = characters;

		director.boardDatabase = root.AddComponent<BoardDatabase>();
		foreach (string name in new string[] { "Classic", "Turntable" })
		{
			BoardDefinition board = new BoardDefinition();
			board.id = name.ToLower();
			board.boardClass = name == "Classic" ? BoardDefinition.BoardClass.Standard : BoardDefinition.BoardClass.DJ;
			// Only Turntable gets a partial identifier, board.turntable, which the shop's board
			// offer and a store product share.
			board.PartialIAPIdentifier = name == "Classic" ? null : "board.turntable";
			board.model = new GameObject(name + "Board");
			// The model is registered under Boards/Classic or Boards/Turntable for code that loads
			// boards by path.
			Resources.Add("Boards/" + name, board.model);
			director.boardDatabase.entities.Add(board);
		}
	}

	/// <summary>
	/// Builds a definition with three outfits, a skin registered under both Skins/&lt;name&gt; and
	/// NoMorph/Skins/&lt;name&gt;NoMorph, and Skateboard and DJ animation sets.
	/// partialIAPIdentifier is null for a character with no store product.
	/// </summary>
	private static CharacterDefinition Character(string name, CharacterType type, SpecialAbility ability, string partialIAPIdentifier)
	{
		CharacterDefinition character = new CharacterDefinition();
		character.id = name.ToLower();
		character.Name = name;
		character.SkinName = "Skins/" + name;
		character.Ability = ability;
		character.PartialIAPIdentifier = partialIAPIdentifier;
		character.Outfits = new List<CharacterDefinition.Outfit>();
		string[] outfits = name == "Rookie" ? new string[] { "rookie_street", "rookie_pro", "rookie_gold" } : new string[] { "veteran_classic", "veteran_dj", "veteran_star" };
		for (int i = 0; i < outfits.Length; i++)
		{
			CharacterDefinition.Outfit outfit = new CharacterDefinition.Outfit();
			outfit.ID = outfits[i];
			outfit.Name = outfits[i];
			outfit.Visual = outfits[i];
			// Outfit i takes the i-th minimum rank, so the third outfit needs rank 25.
			outfit.MinimumRank = new int[] { 0, 10, 25 }[i];
			character.Outfits.Add(outfit);
		}

		GameObject skin = new GameObject(name);
		Resources.Add(character.SkinName, skin);
		Resources.Add("NoMorph/" + character.SkinName + "NoMorph", skin);
		GamePlayerSkin skinModel = skin.AddComponent<GamePlayerSkin>();
		skinModel.characterType = type;
		GameObject body = GameObject.CreatePrimitive(PrimitiveType.Cube);
		body.name = "Body";
		body.renderer.material = new Material();
		body.transform.parent = skin.transform;
		skinModel.body = body.renderer;
		skinModel.Shadow = new GameObject("Shadow").transform;
		skinModel.Shadow.parent = skin.transform;

		skinModel.animationPlayer = skin.AddComponent<AnimationPlayer>();
		skinModel.animationPlayer.target = skin.AddComponent<Animation>();
		CharacterAnimationDatabase animations = skin.AddComponent<CharacterAnimationDatabase>();
		skinModel.animationPlayer.database = animations;
		// The Veteran's clips last 1.5 times as long as the Rookie's.
		float pace = type == CharacterType.Rookie ? 1 : 1.5f;
		animations.databases = new CharacterAnimationDatabase.DatabaseReference[]
		{
			AnimationSets(name, "Skateboard", pace, "MainMenuIdle", "LevelUpIdle", "LevelUpClaim"),
			AnimationSets(name, "DJ", pace, "MainMenuIdle", "Scratch")
		};
		return character;
	}

	/// <summary>
	/// Registers a menu set with the named clips and a game set (Run, Jump and a game MainMenuIdle)
	/// for a character; clip lengths grow with the pace.
	/// </summary>
	private static CharacterAnimationDatabase.DatabaseReference AnimationSets(string character, string type, float pace, params string[] menuClips)
	{
		CharacterAnimationDatabase.DatabaseReference reference = new CharacterAnimationDatabase.DatabaseReference();
		reference.databaseType = type;
		reference.MenuDatabase = string.Format("Animations/{0}/{1}Menu", character, type);
		reference.GameDatabase = string.Format("Animations/{0}/{1}Game", character, type);
		Resources.Add(reference.MenuDatabase, AnimationSet(pace, menuClips));
		// Game sets run at half the menu pace and always hold Run, Jump and MainMenuIdle, so each
		// type has a MainMenuIdle in both of its sets.
		Resources.Add(reference.GameDatabase, AnimationSet(pace * 0.5f, "Run", "Jump", "MainMenuIdle"));
		return reference;
	}

	/// <summary>
	/// Clip i lasts pace × (i + 1). For the Rookie, the Skateboard menu set gives MainMenuIdle 1 s,
	/// LevelUpIdle 2 s and LevelUpClaim 3 s, and the game set gives Run 0.5 s, Jump 1 s and
	/// MainMenuIdle 1.5 s.
	/// </summary>
	private static AnimationDatabase AnimationSet(float pace, params string[] clips)
	{
		AnimationDatabase set = new AnimationDatabase();
		for (int i = 0; i < clips.Length; i++)
		{
			AnimationDatabase.AnimationEntry entry = new AnimationDatabase.AnimationEntry();
			entry.name = clips[i];
			entry.clip = new AnimationClip();
			entry.clip.name = clips[i];
			entry.clip.length = pace * (i + 1);
			// Clips whose names end in Idle loop, as does Run. Jump, Scratch and LevelUpClaim play
			// once.
			entry.clip.wrapMode = clips[i].EndsWith("Idle") || clips[i] == "Run" ? WrapMode.Loop : WrapMode.Once;
			set.animations.Add(entry);
		}
		return set;
	}

	/// <summary>
	/// The animation preview tool on the scene's databases, inactive until the host starts it.
	/// </summary>
	private void BuildAnimationTool()
	{
		GameObject go = new GameObject("AnimationPreview");
		go.SetActive(false);
		animationTool = go.AddComponent<CharacterAnimationsTool>();
		animationTool.characterDatabase = director.characterDatabase;
		animationTool.boardDatabase = director.boardDatabase;
		// The skinner sits under the tool's object, so it stays inactive until the tool is
		// activated.
		animationTool.skinner = new GameObject("Skinner").AddComponent<GamePlayerSkinner>();
		animationTool.skinner.transform.parent = go.transform;
	}

	private void BuildCamera()
	{
		// GameSettings and its sky prefab are registered in Resources, under GameSettings and
		// SkyObject, before any component is built.
		GameSettings settings = new GameSettings();
		settings.gradientMaterial = new Material();
		settings.gradientMaterial.name = "Gradient";
		GameObject sky = new GameObject("SkyObject");
		Resources.Add("SkyObject", sky);
		settings.skyObjectPrefab = sky;
		Resources.Add("GameSettings", settings);

		GameObject go = new GameObject("Main Camera");
		go.transform.position = new Vector3(0, 10, -20);
		camera = go.AddComponent<Camera>();
		gradient = go.AddComponent<CameraGradient>();
		gameCamera = go.AddComponent<GameCamera>();

		GameObject sunset = new GameObject("Sunset Gradient");
		sunset.SetActive(false);
		sunsetGradient = sunset.AddComponent<CameraGradient>();
		sunsetGradient.horizonOffset = 61;
		sunsetGradient.horizonDistance = 221;
	}

	/// <summary>
	/// A resizable element whose switch holds two pivot sets of width-ranged objects.
	/// </summary>
	private void BuildElement()
	{
		GameObject go = new GameObject("Element");
		// At x 10 with x scale 2, local bounds centred at (0, 1, 0) with size 2 span x -1 to 1
		// locally, or x 8 to 12 in world space.
		go.transform.position = new Vector3(10, 0, 0);
		go.transform.localScale = new Vector3(2, 1, 1);
		element = go.AddComponent<Boundable>();
		element.Bounds = new Bounds(new Vector3(0, 1, 0), new Vector3(2, 2, 2));
		elementSwitch = go.AddComponent<BoundableObjectSwitch>();
		elementSwitch.pivots = new BoundableObjectSwitch.PivotSwitch[]
		{
			Pivot(go, "Front", new float[] { 0, 2, 4, 8 }, "SmallFront", "MediumFront", "LargeFront"),
			Pivot(go, "Back", new float[] { 0, 3, 8 }, "SmallBack", "LargeBack")
		};
	}

	/// <summary>
	/// widths must hold names.Length + 1 entries, because switch i spans widths[i] to widths[i +
	/// 1]. Front therefore gives 0-2, 2-4 and 4-8, and Back gives 0-3 and 3-8.
	/// </summary>
	private static BoundableObjectSwitch.PivotSwitch Pivot(GameObject parent, string name, float[] widths, params string[] names)
	{
		BoundableObjectSwitch.PivotSwitch pivot = new BoundableObjectSwitch.PivotSwitch();
		pivot.name = name;
		pivot.switches = new BoundableObjectSwitch.Switch[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			pivot.switches[i] = new BoundableObjectSwitch.Switch();
			pivot.switches[i].minWidth = widths[i];
			pivot.switches[i].maxWidth = widths[i + 1];
			pivot.switches[i].gameObject = new GameObject(names[i]);
			pivot.switches[i].gameObject.transform.parent = parent.transform;
		}
		return pivot;
	}

	/// <summary>
	/// Primitives to measure: two cubes, a hidden cube and an object with only a collider.
	/// </summary>
	private void BuildProps()
	{
		props = new GameObject("Props");
		// These are unit cubes: Crate spans y 0 to 1 at the origin, and Tower spans x 2 to 4 and y
		// 0 to 4.
		Primitive("Crate", new Vector3(0, 0.5f, 0), Vector3.one);
		Primitive("Tower", new Vector3(3, 2, 0), new Vector3(2, 4, 2));
		// Placed far off at x -20 with its renderer off, so any measure that counts it stretches
		// far to the left.
		Primitive("Hidden", new Vector3(-20, 0, 0), Vector3.one).renderer.enabled = false;
		GameObject trigger = new GameObject("Trigger");
		trigger.AddComponent<Collider>();
		trigger.transform.position = new Vector3(0, 6, 0);
		trigger.transform.parent = props.transform;
	}

	private GameObject Primitive(string name, Vector3 position, Vector3 scale)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.position = position;
		go.transform.localScale = scale;
		go.transform.parent = props.transform;
		return go;
	}

	private void BuildWidgets()
	{
		GameObject ui = new GameObject("UI");
		label = ui.AddComponent<UILabel>();
		label.text = "Ready";
		label.effectColor = new Color(0, 0, 0, 1);
		sprite = new GameObject("Sprite").AddComponent<UISprite>();
		sprite.spriteName = "star";
		sprite.transform.parent = ui.transform;
		GameObject quadObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quadObject.renderer.material = new Material();
		quad = quadObject.AddComponent<TextureQuad>();
		// A box with a 0.5 s Bounce clip for the real-time animation.
		box = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		boxAnimation = box.gameObject.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip();
		clip.name = "Bounce";
		clip.length = 0.5f;
		boxAnimation.AddClip(clip, clip.name);
	}

	/// <summary>
	/// The level elements' prefabs, and a module holding a building (bounds y 0 to 4), a camera zone
	/// (bounds y 0 to 10 at y 5, camera position 0.3) and a camera location, with a player collider.
	/// </summary>
	private void BuildLevel()
	{
		GameObject building = ElementPrefab("Elements/Building");
		Building buildingTraits = building.AddComponent<Building>();
		buildingTraits.boundable = building.AddComponent<Boundable>();
		buildingTraits.Pivot = new GameObject("Pivot").transform;
		buildingTraits.Pivot.parent = building.transform;

		GameObject zone = ElementPrefab("Elements/CameraZone");
		CameraZone zoneTraits = zone.AddComponent<CameraZone>();
		zoneTraits.boundable = zone.AddComponent<Boundable>();
		// Only the zone prefab gets a collider.
		zone.AddComponent<Collider>();
		zoneTraits.Pivot = new GameObject("Pivot").transform;
		zoneTraits.Pivot.parent = zone.transform;

		ElementPrefab("Elements/CameraLocation").AddComponent<CameraLocation>();

		module = new GameObject("Module").AddComponent<LevelModule>();
		module.elementData.Add(Element("Elements/Building", new Vector3(0, 0, 10), delegate(SerializerHelper data)
		{
			// Each element's bytes are written in the order its traits read them back: bounds for
			// the building, then bounds and 0.3 for the zone.
			data.Save(new Bounds(new Vector3(0, 2, 0), new Vector3(4, 4, 6)));
		}));
		module.elementData.Add(Element("Elements/CameraZone", new Vector3(0, 5, 20), delegate(SerializerHelper data)
		{
			data.Save(new Bounds(new Vector3(0, 5, 0), new Vector3(6, 10, 10)));
			data.Save(0.3f);
		}));
		// The camera location writes nothing, leaving an empty byte array.
		module.elementData.Add(Element("Elements/CameraLocation", new Vector3(0, 3, 30), delegate(SerializerHelper data) { }));

		player = new GameObject("Player").AddComponent<Collider>();
	}

	private static GameObject ElementPrefab(string path)
	{
		GameObject prefab = new GameObject(Path.GetFileName(path));
		Resources.Add(path, prefab);
		return prefab;
	}

	/// <summary>
	/// Runs write against a fresh stream and keeps the bytes as the element's data, so the order of
	/// the writes is the layout that is read back.
	/// </summary>
	public static LevelModule.ElementData Element(string prefab, Vector3 position, Action<SerializerHelper> write)
	{
		LevelModule.ElementData element = new LevelModule.ElementData();
		element.prefab = prefab;
		element.position = position;
		MemoryStream data = new MemoryStream();
		write(new SerializerHelper(data));
		// ToArray copies all written bytes, whatever the stream's position.
		element.data = data.ToArray();
		return element;
	}

	/// <summary>
	/// The menu with the currency shop (its row templates, a board offer, two tabs), a message box,
	/// the token info view and a price button; the app store sells all but the large bucks pack.
	/// </summary>
	private void BuildMenu()
	{
		// A new store is made on every Start, so products from an earlier scene don't remain.
		Store.Instance = new Store();
		foreach (string product in new string[] { "character.veteran:€2.29", "coins.small:€1.09:consumable", "coins.large:€5.49:consumable", "bucks.small:€1.09:consumable", "board.turntable:€3.29", "removeads:€3.29" })
		{
			string[] parts = product.Split(':');
			// parts[0] is appended to the prefix, parts[1] is the price shown, and a third part
			// marks a consumable. So coins.small sells at €1.09 as a consumable, while removeads
			// sells at €3.29 as a non-consumable.
			Store.Instance.AddProduct("com.example.runner." + parts[0], parts[1], parts.Length > 2);
		}

		menu = new GameObject("Menu").AddComponent<GameMenu>();
		director.gameMenu = menu;
		shop = Child<BuyCurrencyView>(menu.gameObject, "BuyCurrencyView");
		shop.gameObject.SetActive(false);
		// These fields are set before the shop is wired, and Wire leaves set fields alone, so they
		// keep these templates.
		shop.itemCoinsPrefab = Wire(Child<BuyCurrencyItem>(shop.gameObject, "CoinsItem")).gameObject;
		shop.itemBucksPrefab = Wire(Child<BuyCurrencyItem>(shop.gameObject, "BucksItem")).gameObject;
		BuyBoardItem board = Wire(Child<BuyBoardItem>(shop.gameObject, "TurntableOffer"));
		board.partialIAPIdentifier = "board.turntable";
		shop.boardItems = new BuyBoardItem[] { board };
		shop.tabs = new GameObject[] { new GameObject("CoinsTab"), new GameObject("BucksTab") };
		// Wire fills only GameObject and Component fields, so arrays such as tabs and descriptions
		// are set by hand.
		shop.descriptions = new UILabel[0];
		Wire(shop);
		// coinsRoot and bucksRoot exist only after Wire(shop), as plain children. The grids are
		// added to them here.
		shop.coinsRoot.AddComponent<UIGrid>();
		shop.bucksRoot.AddComponent<UIGrid>();
		Wire(Child<MessageBoxView>(menu.gameObject, "MessageBoxView")).gameObject.SetActive(false);
		Child<TokenInfoView>(menu.gameObject, "TokenInfoView").gameObject.SetActive(false);
		buyButton = Wire(Child<BuyButton>(menu.gameObject, "BuyButton"));

		celebration = Child<CharacterBoughtView>(menu.gameObject, "CharacterBoughtView");
		celebration.gameObject.SetActive(false);
		Wire(celebration);
		// shareButton was created by Wire(celebration). Its prefab is a wired ShareButton
		// registered as UI/ShareButton, and the background's prefab is set the same way.
		celebration.shareButton.prefab = Wire(Prefab<ShareButton>("UI/ShareButton")).gameObject;
		celebration.background.prefab = Wire(Prefab<CelebrationBackground>("UI/CelebrationBackground")).gameObject;

		Camera uiCamera = Child<Camera>(root, "UI Camera");
		// The UI camera sees only layer 5, which is the layer the menu and everything under it
		// gets at the end.
		uiCamera.cullingMask = 1 << 5;
		uiCamera.gameObject.AddComponent<UICamera>();
		tabButtons = Buttons("TabButtons", ButtonGroup.GroupType.HORIZONTAL, new Vector3(-3, -1, 10), new Vector3(-1, -1, 10), new Vector3(1, -1, 10));
		sideButtons = Buttons("SideButtons", ButtonGroup.GroupType.VERTICAL, new Vector3(4, -1, 10), new Vector3(4, 1, 10));
		NGUITools.SetLayer(menu.gameObject, 5);
	}

	/// <summary>
	/// A group of cube buttons in the shop, entered at the button closest to the selection.
	/// </summary>
	private ButtonGroup Buttons(string name, ButtonGroup.GroupType type, params Vector3[] positions)
	{
		// The group goes under the shop. Its buttons are cubes named from the group and an index,
		// such as TabButtons0, placed at the given world positions.
		ButtonGroup group = Child<ButtonGroup>(shop.gameObject, name);
		group.groupType = type;
		group.behaviorOnEnter = AbstractGroup.BehaviorOnEnter.GO_TO_CLOSEST;
		group.selectionRoots.Add(group.transform);
		for (int i = 0; i < positions.Length; i++)
		{
			GameObject button = GameObject.CreatePrimitive(PrimitiveType.Cube);
			button.name = name + i;
			button.transform.position = positions[i];
			button.transform.parent = group.transform;
		}
		return group;
	}

	/// <summary>
	/// Registers the object under the path, then adds the component, so that object is what loads
	/// from the path.
	/// </summary>
	private static T Prefab<T>(string path) where T : Component, new()
	{
		GameObject prefab = new GameObject(Path.GetFileName(path));
		Resources.Add(path, prefab);
		return prefab.AddComponent<T>();
	}

	private static T Child<T>(GameObject parent, string name) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Gives each unset object, transform or component field a child of the field's name, as the
	/// prefab would have it.
	/// </summary>
	public static T Wire<T>(T component) where T : Component
	{
		// Only public fields are visited.
		foreach (FieldInfo field in component.GetType().GetFields())
		{
			Type type = field.FieldType;
			// Skips fields that are already set and fields of any type other than GameObject or a
			// Component type.
			if (field.GetValue(component) != null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				continue;
			}
			GameObject child = new GameObject(field.Name);
			child.transform.parent = component.transform;
			object value = child;
			// A Transform field takes the child's own transform, since Unity gives each object
			// exactly one.
			if (type == typeof(Transform))
			{
				value = child.transform;
			}
			else if (type != typeof(GameObject))
			{
				// Other component types are added to the child and wired in turn, so their own
				// unset fields get children too.
				value = Wire(child.AddComponent(type));
			}
			field.SetValue(component, value);
		}
		return component;
	}

	/// <summary>
	/// A game-service client pointed at the stand-in service.
	/// </summary>
	public static CloudInterface Cloud(GameService service, string sharedSecret)
	{
		// The client uses the service's Url with fixed app, version, device and environment
		// values.
		return new CloudInterface(service.Url, "com.example.runner", "1.0", sharedSecret, "device-1", "production");
	}

	/// <summary>
	/// Runs a routine on the fibers, with frames of 10 ms, until it ends (at most 10 s).
	/// </summary>
	public static void RunUntilDone(IEnumerator routine)
	{
		// Each pass sleeps 10 ms of real time, then runs a 0.01 s frame. After 1000 passes the
		// loop stops whether or not the fiber has finished, so a caller can't assume it did.
		Fiber fiber = FiberCtrl.Pool.Run(routine);
		for (int i = 0; i < 1000 && !fiber.IsFinished; i++)
		{
			Thread.Sleep(10);
			Engine.RunFrame(0.01f);
		}
	}

	/// <summary>
	/// Runs frames of the given length.
	/// </summary>
	public static void RunFrames(int count, float deltaTime)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame(deltaTime);
		}
	}
}
