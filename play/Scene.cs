/*
 * Builds the whole game scene in code: Build passes BuildObjects to EngineLoop.LoadScene.
 * BuildObjects creates the camera, then the engine singletons with their item, mode, level and
 * rank definitions, then the audio player, colour theme and swipe input, then the ride objects and
 * vehicles, the levels, the menus and the header. Each builder stores what it makes in a static
 * field of Scene, and later builders read those fields to wire references. A builder that ran
 * before the one it reads from would hand out null, so the order of calls in BuildObjects matters.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the editor holds it: the singletons with their definitions, the camera,
/// the levels, the bike with its vehicles, the start gate, the goal, the timer, and the menus,
/// every field wired as in the inspector. Build loads it; the menu manager shows the main menu
/// on the first frame.
/// </summary>
public static partial class Scene
{
	/// <summary>
	/// Each of these is filled once by its builder below and read by the builders that follow, so
	/// it stays null until its own builder has run.
	/// </summary>
	public static Camera MainCamera;
	public static MenuManager MenuManager;
	public static LevelManager LevelManager;
	public static LevelGenerator LevelGenerator;
	public static Driver Driver;
	public static VehicleManager VehicleManager;
	public static Starter Starter;
	public static Goal Goal;
	public static Stats Stats;
	public static Colorizer Colorizer;
	public static AudioPlayer AudioPlayer;
	public static LeaderboardHandler LeaderboardHandler;
	public static ParticleEmitter ParticleEmitter;
	public static Firework Firework;
	public static GameProfile GameProfile;
	public static MenuHeader MenuHeader;

	public static void Build()
	{
		// Build is the only public entry point; BuildObjects is passed to EngineLoop.LoadScene
		// rather than called directly.
		EngineLoop.LoadScene(BuildObjects);
	}

	static void BuildObjects()
	{
		// The camera comes first: BuildSceneServices gives MainCamera to the Colorizer, and
		// BuildRide takes the LaneScroller from it.
		BuildCamera();
		BuildSingletons();
		// Runs before BuildRide, because the driver, starter and goal there receive AudioPlayer
		// and Colorizer.
		BuildSceneServices();
		BuildRide();
		BuildLevels();
		// BuildMenus reads the driver, vehicle manager, stats, goal and LevelManager made above,
		// and creates the shared dialog prefab that BuildHeader then hands to the header.
		BuildMenus();
		BuildHeader();
		// Last, because it collects the menus from MenuManager, which is set only at the end of
		// BuildMenus.
		WireColorizer();
	}

	static void BuildCamera()
	{
		GameObject go = Obj("Main Camera", null);
		// The tag lets tag lookups such as Unity's Camera.main find this camera.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		MainCamera = go.AddComponent<Camera>();
		// A lane (10.35 wide) fills the width of a 1080x1920 screen.
		MainCamera.orthographicSize = 9.2f;
		go.AddComponent<AudioListener>();
		// CameraTrackBounds and LaneScroller sit on the camera object itself; BuildRide later
		// fetches the LaneScroller from here for the driver.
		go.AddComponent<CameraTrackBounds>();
		go.AddComponent<LaneScroller>();
	}

	static void BuildSingletons()
	{
		Obj("GameEngineStorage", null).AddComponent<GameEngineStorage>();
		Obj("GameEngine", null).AddComponent<GameEngine>();

		GameProfile = Obj("GameProfile", null).AddComponent<GameProfile>();
		// A single RankDefinition instance is built and shared: GameProfile and the NetworkManager
		// below both hold this same object.
		RankDefinition rankDefinition = BuildRankDefinition();
		GameProfile.rankDefinition = rankDefinition;
		GameProfile.countryFlags = Asset<CountryFlags>("CountryFlags");
		// Seven 64x48 blank sprites, each built with a two-letter code; the new array replaces
		// whatever the CountryFlags asset held before.
		GameProfile.countryFlags.countryFlags = new Sprite[]
		{
			BlankSprite(64, 48, "us"), BlankSprite(64, 48, "gb"), BlankSprite(64, 48, "de"),
			BlankSprite(64, 48, "fr"), BlankSprite(64, 48, "es"), BlankSprite(64, 48, "it"), BlankSprite(64, 48, "jp")
		};

		// Item fills the ID, names, category, analytics fields and sprite. The coin pack then gets
		// its store product ID and a bundle of Defs.kCoinsCoinPack under the "CN" key, cast to
		// uint for the dictionary.
		GameEngineItemDefinition coinPack = Item<ItemDefinition>("CoinPack", "coinpack", "Coin Pack", "Coins");
		coinPack.inAppProductId = "com.zendator.rb.coinpack";
		coinPack.bundledVirtualCurrencies["CN"] = (uint)Defs.kCoinsCoinPack;
		// Only the coin pack goes into the in-app list; the two rewards below grant under the same
		// "CN" key and have no product ID.
		GameProfile.inappDefinitions = new List<GameEngineItemDefinition> { coinPack };

		GameEngineItemDefinition freeCoinsVideo = Item<ItemDefinition>("FreeCoinsVideo", "free_coins_video", "Free Coins", "Reward");
		freeCoinsVideo.bundledVirtualCurrencies["CN"] = (uint)Defs.kCoinsForVideo;
		GameEngineItemDefinition playedTutorial = Item<ItemDefinition>("PlayedTutorial", "reward_played_tutorial", "Tutorial Reward", "Reward");
		playedTutorial.bundledVirtualCurrencies["CN"] = (uint)Defs.kCoinsForTutorial;
		GameProfile.rewardDefinitions = new List<GameEngineItemDefinition> { freeCoinsVideo, playedTutorial };

		// Both modes carry GameMode.Time and differ only in ID and name; the online list holds
		// Time Trial alone.
		GameModeDefinition timeTrial = Item<GameModeDefinition>("Time", "mode_time", "Time Trial", "GameMode");
		timeTrial.gameMode = GameMode.Time;
		timeTrial.gameModeName = "Time Trial";
		GameModeDefinition tutorialMode = Item<GameModeDefinition>("Tutorial", "mode_tutorial", "Tutorial", "GameMode");
		tutorialMode.gameMode = GameMode.Time;
		tutorialMode.gameModeName = "Tutorial";
		GameProfile.gameModeDefinitions = new List<GameModeDefinition> { timeTrial, tutorialMode };
		GameProfile.onlineGameModeDefinitions = new List<GameModeDefinition> { timeTrial };

		// One single-player level definition, tied to the Time Trial mode. GameProfile.levels
		// starts as an empty list rather than null.
		LevelDefinition levelDefinition = Asset<LevelDefinition>("LevelsSinglePlayer");
		levelDefinition.availability = LevelMode.SinglePlayer;
		levelDefinition.gameMode = timeTrial;
		levelDefinition.displayName = "Tracks";
		GameProfile.levelDefinitions = new List<LevelDefinition> { levelDefinition };
		GameProfile.levels = new List<Level>();

		// These are kept in static fields because BuildMenus later gives the tutorial reward and
		// mode to MenuManager, and BuildHeader gives both reward items to the header.
		itemFreeCoinsVideo = freeCoinsVideo;
		itemPlayedTutorial = playedTutorial;
		gameModeTutorial = tutorialMode;

		Obj("Items", null).AddComponent<Items>();
		// The timed offer this build knows: the coin pack, switched on by the title data's ActiveOffers.
		GameEngineOfferItem coinPackOffer = new GameEngineOfferItem();
		coinPackOffer.offerID = "coinpack_offer";
		coinPackOffer.item = coinPack;
		coinPackOffer.spriteButtonImage = BlankSprite(128, 128, "offer");
		Obj("PlayerAccount", null).AddComponent<PlayerAccount>().offerItems.Add(coinPackOffer);
		Obj("NetworkManager", null).AddComponent<NetworkManager>().rankDefinition = rankDefinition;

		// The GameAnalytics component goes on a separate prefab object, and GameEngineAnalytics
		// holds that component rather than an object in the scene.
		GameObject analyticsPrefab = GameObject.CreatePrefab("GameAnalytics");
		Obj("GameEngineAnalytics", null).AddComponent<GameEngineAnalytics>().gameAnalyticsPrefab = analyticsPrefab.AddComponent<GameAnalytics>();
		Obj("GameEngineAds", null).AddComponent<GameEngineAds>();

		GameEngineAudio audio = Obj("GameEngineAudio", null).AddComponent<GameEngineAudio>();
		// Clips are loaded by name; "click" is requested again for AudioPlayer in
		// BuildSceneServices.
		audio.clipClick = Clip("click");
		audio.clipClickBack = Clip("click-back");
		audio.clipBackgroundMusic = Clip("music");
	}

	static GameEngineItemDefinition itemFreeCoinsVideo;
	static GameEngineItemDefinition itemPlayedTutorial;
	static GameModeDefinition gameModeTutorial;

	/// <summary>
	/// Generic over the definition type, so a GameModeDefinition comes back typed. The ID doubles
	/// as the analytics name and the category as the analytics type, so the coin pack is "coinpack"
	/// and "Coins" in both places.
	/// </summary>
	static T Item<T>(string name, string id, string itemName, string category) where T : GameEngineItemDefinition
	{
		T item = Asset<T>(name);
		item.itemID = id;
		item.itemName = itemName;
		item.itemCategory = category;
		item.itemAnalyticsName = id;
		item.itemAnalyticsType = category;
		item.itemSprite = BlankSprite();
		return item;
	}

	/// <summary>
	/// Twenty ranks, each needing 100 XP more than the one before, in four leagues.
	/// </summary>
	static RankDefinition BuildRankDefinition()
	{
		RankDefinition definition = Asset<RankDefinition>("RankDefinition");
		definition.ranks = new List<Rank>();
		// xp carries the running total, so each rank's xpRequired is the sum of all earlier steps.
		// Rank 0 needs 0, rank 1 needs 100, rank 2 needs 300 and rank 3 needs 600. Rank 19 needs
		// 100 * 19 * 20 / 2 = 19000, with 2000 more listed for the next rank.
		int xp = 0;
		for (int i = 0; i < 20; ++i)
		{
			Rank rank = new Rank();
			rank.xpRequired = xp;
			rank.relativeXpRequiredForNextRank = 100 * (i + 1);
			definition.ranks.Add(rank);
			xp += rank.relativeXpRequiredForNextRank;
		}
		// Each league spans five ranks, and the boundary numbers repeat: Bronze ends at 5 where
		// Silver starts. The last argument sets achievementIndex from 0 to 3.
		definition.leagues = new List<League>
		{
			League("Bronze", 0, 5, 0), League("Silver", 5, 10, 1), League("Gold", 10, 15, 2), League("Diamond", 15, 20, 3)
		};
		return definition;
	}

	static League League(string name, int rankFrom, int rankTo, int achievementIndex)
	{
		League league = new League();
		league.name = name;
		league.rankFrom = rankFrom;
		league.rankTo = rankTo;
		league.achievementIndex = achievementIndex;
		// The league's name also goes into its 64x64 blank sprite.
		league.sprite = BlankSprite(64, 64, name);
		return league;
	}

	static void BuildSceneServices()
	{
		GameObject audioObject = Obj("AudioPlayer", null);
		AudioPlayer = audioObject.AddComponent<AudioPlayer>();
		// The AudioSource is added to the same object as the AudioPlayer and handed to it.
		AudioPlayer.audioSource = audioObject.AddComponent<AudioSource>();
		AudioPlayer.clickClip = Clip("click");
		AudioPlayer.buzzClip = Clip("buzz");
		AudioPlayer.coinCountClip = Clip("coin-count");
		AudioPlayer.insuranceClip = Clip("insurance");

		Colorizer = Obj("Colorizer", null).AddComponent<Colorizer>();
		// Five named sets, each with a light and a dark colour; Classic, white over a dark
		// blue-grey, comes first.
		Colorizer.colorSets = new List<ColorSet>
		{
			new ColorSet("Classic", new Color(1.0f, 1.0f, 1.0f), new Color(0.13f, 0.15f, 0.21f)),
			new ColorSet("Lime", new Color(0.7f, 1.0f, 0.25f), new Color(0.08f, 0.16f, 0.08f)),
			new ColorSet("Sunset", new Color(1.0f, 0.7f, 0.3f), new Color(0.33f, 0.1f, 0.24f)),
			new ColorSet("Ocean", new Color(0.55f, 0.9f, 1.0f), new Color(0.05f, 0.2f, 0.36f)),
			new ColorSet("Candy", new Color(1.0f, 0.55f, 0.8f), new Color(0.22f, 0.08f, 0.28f))
		};
		Colorizer.targetCamera = MainCamera;

		// The swipe detector is kept in no Scene field; its LineRenderer, drawer and logger are
		// added to the same object.
		GameObject swipe = Obj("SwipeDetector", null);
		swipe.AddComponent<SwipeDetector>();
		swipe.AddComponent<LineRenderer>();
		swipe.AddComponent<SwipeDrawer>();
		swipe.AddComponent<SwipeLogger>();
	}

	/// <summary>
	/// The bike and what it rides into: particles, driver, vehicles, start gate, goal with its
	/// fireworks, the race timer and the leaderboard handler.
	/// </summary>
	static void BuildRide()
	{
		GameObject emitterObject = Obj("ParticleEmitter", null);
		// The particle prefab uses a 10x10 blank sprite whose renderer is handed to its
		// DirtParticle; the emitter receives the prefab, not an instance.
		GameObject particle = GameObject.CreatePrefab("Particle");
		SpriteRenderer particleSprite = particle.AddComponent<SpriteRenderer>();
		particleSprite.sprite = BlankSprite(10, 10);
		particle.AddComponent<DirtParticle>().spriteRenderer = particleSprite;
		ParticleEmitter = emitterObject.AddComponent<ParticleEmitter>();
		ParticleEmitter.prefabParticle = particle;

		GameObject fireworkObject = Obj("Firework", null);
		Firework = fireworkObject.AddComponent<Firework>();
		Firework.material = new Material();
		// Three rockets at x = -2, 0 and 2 (from -2 + 2 * i) and height 4. All of them share
		// Firework.material, so changing that one material reaches every rocket.
		for (int i = 0; i < 3; ++i)
		{
			SpriteObj("Rocket" + i, fireworkObject.transform, -2 + 2 * i, 4, 0.2f, 0.2f).sharedMaterial = Firework.material;
		}
		// The firework object is deactivated only after its rockets are in place under it.
		fireworkObject.SetActive(false);

		GameObject driverObject = Obj("Driver", null, Defs.kDriverTitlePosX, -250);
		driverObject.tag = "Driver";
		Driver = driverObject.AddComponent<Driver>();
		Driver.collider = Box(driverObject, 0.8f, 0.6f, 0.2f, false);
		Driver.audioEffects = driverObject.AddComponent<AudioSource>();
		Driver.clipExplosion = Clip("explosion");
		Driver.audioPlayer = AudioPlayer;
		Driver.colorizer = Colorizer;
		Driver.laneScroller = MainCamera.GetComponent<LaneScroller>();
		Driver.particleEmitter = ParticleEmitter;
		Driver.MainCamera = MainCamera.transform;

		VehicleManager = Obj("VehicleManager", null).AddComponent<VehicleManager>();
		VehicleManager.driver = Driver;
		// The arguments per vehicle are name, type, prize, storage key, wheelie, standard
		// upgrades, then the maximum acceleration, speed and brake upgrades. For example, Super
		// Bike costs 4000, starts at 2 in each stat and caps at 10 in all three.
		VehicleManager.vehicleDefinitions = new VehicleDefinition[]
		{
			Vehicle("Classic", VehicleType.Bike, 0, "bk", true, 0, 6, 6, 6),
			Vehicle("Vespa", VehicleType.Vespa, 500, "vs", false, 1, 8, 6, 8),
			Vehicle("Moto X", VehicleType.MotoX, 1500, "mx", true, 1, 10, 8, 10),
			Vehicle("Super Bike", VehicleType.SuperBike, 4000, "sb", true, 2, 10, 10, 10)
		};
		// Index 0 is the Classic bike, the one with prize 0.
		VehicleManager.vehicleDefinitions[0].AlwaysUnlocked = true;

		// The start gate is offset by 1.25 from Defs.kDriverStartPosX at height 3.5. The gate
		// sprite and the traffic light are its children at y 0.6 and 1.6.
		GameObject starterObject = Obj("Starter", null, Defs.kDriverStartPosX + 1.25f, 3.5f);
		Starter = starterObject.AddComponent<Starter>();
		Starter.beepRed = Clip("beep-red");
		Starter.beepGreen = Clip("beep-green");
		Starter.audioPlayer = AudioPlayer;
		Starter.imageGate = SpriteObj("Gate", starterObject.transform, 0, 0.6f);
		// Starter keeps both the renderer and the transform of the same gate sprite object.
		Starter.gate = Starter.imageGate.transform;
		Starter.imageTrafficLight = SpriteObj("TrafficLight", starterObject.transform, 0, 1.6f, 0.6f, 0.6f);
		Starter.driver = Driver;

		// Parked far above the tracks until a race moves it onto the bottom lane.
		GameObject goalObject = Obj("Goal", null, 3.0f, 250);
		Goal = goalObject.AddComponent<Goal>();
		Box(goalObject, 0.3f, 3f, 1f);
		Goal.animator = goalObject.AddComponent<Animator>();
		Goal.driver = Driver;
		Goal.audioPlayer = AudioPlayer;
		Goal.clipFinished = Clip("finished");
		Goal.firework = Firework;
		// The flag and the pole are children of the goal object, so they move with it when a race
		// moves the goal.
		Goal.imageFlag = SpriteObj("Flag", goalObject.transform, 0.3f, 2.2f, 0.6f, 0.4f);
		SpriteObj("Pole", goalObject.transform, 0, 1.2f, 0.05f, 2.4f);

		// Stats is a UI object with its own Canvas. It is built after the driver and the goal so
		// that the link runs both ways, with Driver.stats and Goal.stats pointing back to it.
		GameObject statsObject = Ui("Stats", null);
		statsObject.AddComponent<Canvas>();
		Stats = statsObject.AddComponent<Stats>();
		Stats.labelTime = Label(statsObject.transform, "labelTime");
		Stats.labelTutorial = Label(statsObject.transform, "labelTutorial");
		Stats.imageInsurance = Picture(statsObject.transform, "imageInsurance");
		Stats.blinkAnimator = statsObject.AddComponent<Animator>();
		Stats.driver = Driver;
		Driver.stats = Stats;
		Goal.stats = Stats;

		// The LeaderboardHandler is made last in the ride; the result and leaderboard menus built
		// later receive it.
		LeaderboardHandler = Obj("LeaderboardHandler", null).AddComponent<LeaderboardHandler>();
	}

	static VehicleDefinition Vehicle(string name, VehicleType type, int prize, string storageKey, bool canWheelie, int stdUpgrades, int maxAccel, int maxSpeed, int maxBrakes)
	{
		// The asset name is "Vehicle" plus the name with its spaces removed, so "Super Bike"
		// becomes "VehicleSuperBike". One value is given to all three standard upgrade counts.
		VehicleDefinition definition = Asset<VehicleDefinition>("Vehicle" + name.Replace(" ", string.Empty));
		definition.vehicleName = name;
		definition.vehicleType = type;
		definition.prize = prize;
		definition.storageKey = storageKey;
		definition.stdUpgradesAccel = stdUpgrades;
		definition.stdUpgradesSpeed = stdUpgrades;
		definition.stdUpgradesBrakes = stdUpgrades;
		definition.maxUpgradesAccel = maxAccel;
		definition.maxUpgradesSpeed = maxSpeed;
		definition.maxUpgradesBrakes = maxBrakes;

		// A new prefab is built for each vehicle, with body, rider and two wheels as children; the
		// wheels sit at x -0.35 and 0.35.
		GameObject prefab = GameObject.CreatePrefab(definition.name);
		Vehicle vehicle = prefab.AddComponent<Vehicle>();
		vehicle.CanWheelie = canWheelie;
		vehicle.audio = prefab.AddComponent<AudioSource>();
		// The engine clip is "engine-" plus the storage key, for example "engine-sb", and it
		// loops.
		vehicle.audio.clip = Clip("engine-" + storageKey);
		vehicle.audio.loop = true;
		vehicle.Body = SpriteObj("Body", prefab.transform, 0, 0.15f, 1.3f, 0.5f).gameObject;
		vehicle.Driver = SpriteObj("Rider", prefab.transform, -0.05f, 0.55f, 0.5f, 0.7f).gameObject;
		SpriteRenderer rear = SpriteObj("WheelRear", prefab.transform, -0.35f, -0.12f, 0.6f, 0.6f);
		rear.gameObject.AddComponent<Wheel>();
		SpriteRenderer front = SpriteObj("WheelFront", prefab.transform, 0.35f, -0.12f, 0.6f, 0.6f);
		front.gameObject.AddComponent<Wheel>();
		// Only the rear wheel goes into rearWheels, as a one-element array.
		vehicle.rearWheels = new Transform[] { rear.transform };
		vehicle.frontWheel = front.transform;
		// The definition stores the prefab's Vehicle component, not its GameObject.
		definition.prefabVehicle = vehicle;
		return definition;
	}

	/// <summary>
	/// Every receiver of the colour theme, hidden ones too, as the inspector lists them.
	/// </summary>
	static void WireColorizer()
	{
		Colorizer.menus = MenuManager.GetComponentsInChildren<Menu>(true);
		Colorizer.driver = Driver;
		Colorizer.levelManager = LevelManager;
		Colorizer.goal = Goal;
		Colorizer.starter = Starter;
		Colorizer.stats = Stats;
		// Single-element arrays, because the scene has one firework and one particle emitter.
		Colorizer.fireworks = new Firework[] { Firework };
		Colorizer.particleEmitters = new ParticleEmitter[] { ParticleEmitter };
	}
}
