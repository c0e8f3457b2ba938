/*
 * Builds the menu canvas and the header bar for Scene. BuildMenus makes one shared Dialog prefab,
 * then every menu, then fills each menu's labels, pictures and buttons and hands it the scene
 * objects and the sibling menus it navigates to. Buttons reach their handlers by the target
 * component and handler name given to Btn; the few that need an argument get code listeners
 * instead. BuildHeader runs later from Scene and reuses the dialog prefab and the reward items
 * that Scene kept in static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus under the "MenuManager" object, each named after its class, with their labels and
/// buttons. A button is named after its menu and the handler its click calls
/// ("MenuMain.OnPlayClicked"); an input field after its field.
/// </summary>
public static partial class Scene
{
	/// <summary>
	/// Built once at the start of BuildMenus and shared by the main, game mode and options menus
	/// and by the header, so it must exist before any of their builders run.
	/// </summary>
	static Dialog prefabDialog;

	static void BuildMenus()
	{
		GameObject root = Ui("MenuManager", null);
		Canvas canvas = root.AddComponent<Canvas>();
		Transform t = root.transform;
		// Created before the menus because the main, game mode and options menus are all given it.
		prefabDialog = BuildDialogPrefab();

		// Every menu is created empty first, so the builders below can hand any menu to another no
		// matter which of them is filled first; for example, the shop goes to the garage before it
		// has any buttons.
		MenuMain main = NewMenu<MenuMain>(t);
		MenuTrackSelect trackSelect = NewMenu<MenuTrackSelect>(t);
		MenuGarage garage = NewMenu<MenuGarage>(t);
		MenuShop shop = NewMenu<MenuShop>(t);
		MenuResult result = NewMenu<MenuResult>(t);
		MenuRacingLeaderboard racingLeaderboard = NewMenu<MenuRacingLeaderboard>(t);
		MenuLeaderboard leaderboard = NewMenu<MenuLeaderboard>(t);
		MenuSettings settings = NewMenu<MenuSettings>(t);
		MenuGameMode gameMode = NewMenu<MenuGameMode>(t);
		MenuOptions options = NewMenu<MenuOptions>(t);
		MenuLoginZendator login = NewMenu<MenuLoginZendator>(t);
		MenuMessageCenter messageCenter = NewMenu<MenuMessageCenter>(t);
		MenuNotificationPopup notificationPopup = NewMenu<MenuNotificationPopup>(t);
		MenuOfferPopup offerPopup = NewMenu<MenuOfferPopup>(t);
		MenuOutOfCoinsPopup outOfCoinsPopup = NewMenu<MenuOutOfCoinsPopup>(t);
		// The challenge request menu is only created; it gets no fields or buttons here.
		NewMenu<MenuChallengeRequest>(t);
		GameEngineMoreGamesMenu moreGames = NewMenu<GameEngineMoreGamesMenu>(t);

		// LevelManager exists already but can receive its end-of-race menus only now; the summary
		// and result slots both point to the one MenuResult.
		LevelManager.menuSummary = result;
		LevelManager.menuResult = result;
		LevelManager.menuRacingLeaderboard = racingLeaderboard;

		// Main menu.
		Transform m = main.transform;
		main.animator = main.gameObject.AddComponent<Animator>();
		main.labelMessage = Label(m, "labelMessage");
		main.buttonPlay = Btn(m, main, "OnPlayClicked", "Play");
		main.buttonSettings = Btn(m, main, "OnSettingsClicked", "Settings");
		Button buttonLeaderboard = Btn(m, main, "OnLeaderboardClicked", "Leaderboard");
		// The main menu stores the leaderboard button as a GameObject, while its buttons array
		// holds the Button component.
		main.buttonLeaderboard = buttonLeaderboard.gameObject;
		main.buttonMoreGames = Btn(m, main, "OnMoreGamesClicked", "More games");
		// More games starts inactive but stays in main.buttons, so that array has six entries in
		// this order.
		main.buttonMoreGames.gameObject.SetActive(false);
		Button quit = Btn(m, main, "OnAskQuit", "Quit");
		Button policy = Btn(m, main, "OnPrivacyPolicyClicked", "Privacy policy");
		main.buttons = new Button[] { main.buttonPlay, main.buttonSettings, buttonLeaderboard, main.buttonMoreGames, quit, policy };
		main.menuLeaderboard = leaderboard;
		main.menuTrackSelect = trackSelect;
		main.menuSettings = settings;
		main.prefabDialog = prefabDialog;
		main.prefabDialogScroll = prefabDialog;
		main.menuMoreGames = moreGames;
		// An empty array rather than null, so the main menu lists no menus to go back to.
		main.backToMenus = new Menu[0];
		main.audioPlayer = AudioPlayer;
		main.driver = Driver;
		main.levelManager = LevelManager;
		main.leaderboardHandler = LeaderboardHandler;
		main.colorizer = Colorizer;
		main.messages = new string[]
		{
			"Hold to ride a wheelie, let go before a block.",
			"Beat the target time to unlock the next track.",
			"Upgrade your bike in the garage.",
			"Race the world on the leaderboard tracks."
		};

		// Track select and garage have builders of their own; the garage is given the shop before
		// the shop is filled.
		BuildTrackSelect(trackSelect, main, garage, canvas);
		BuildGarage(garage, trackSelect, main, shop);

		// Shop.
		Transform s = shop.transform;
		shop.animator = shop.gameObject.AddComponent<Animator>();
		shop.labelCoinsVal = Label(s, "labelCoinsVal");
		shop.imagePanelCoins = Picture(s, "imagePanelCoins");
		shop.imageCoin = Picture(s, "imageCoin");
		// The text shows Defs.kCoinsCoinPack, the same constant bundled into the coin pack item in
		// BuildSingletons, so the label and the grant come from one value.
		Button purchase = Btn(s, shop, "OnPurchaseClicked", "Coin pack: " + Defs.kCoinsCoinPack);
		shop.purchasePrize = Label(purchase.transform, "purchasePrize");
		// The purchase button's GameObject is the only in-app item the shop lists.
		shop.inAppItems = new GameObject[] { purchase.gameObject };
		Button video = Btn(s, shop, "OnVideoClicked", "Watch a video");
		shop.labelVideoReward = Label(video.transform, "labelVideoReward");
		shop.buttonBack = Btn(s, shop, "OnBackClicked", "Back").gameObject;
		shop.labelStatus = Label(s, "labelStatus");
		// Only the coin picture is recoloured; the coins panel is not in the list.
		shop.imagesToColorize = new Image[] { shop.imageCoin };
		shop.driver = Driver;
		shop.audioPlayer = AudioPlayer;
		shop.colorizer = Colorizer;
		shop.menuTrackSelect = trackSelect;
		shop.menuMain = main;
		shop.menuGarage = garage;
		shop.levelManager = LevelManager;

		BuildResult(result, trackSelect, main, garage);

		// Racing leaderboard, after a finished leaderboard race.
		Transform r = racingLeaderboard.transform;
		racingLeaderboard.animator = racingLeaderboard.gameObject.AddComponent<Animator>();
		racingLeaderboard.labelTitle = Label(r, "labelTitle", "Race leaderboard");
		// Five rows come from TimesPanel, and the menu receives only the panel's transform.
		racingLeaderboard.TimesPanel = TimesPanel(r);
		// Only the back button's Image is kept; the Replay and Garage buttons are reached through
		// their handler names and are stored nowhere.
		racingLeaderboard.buttonBackImage = Btn(r, racingLeaderboard, "OnBackClicked", "Back").GetComponent<Image>();
		Btn(r, racingLeaderboard, "OnReplayClicked", "Replay");
		Btn(r, racingLeaderboard, "OnGarageClicked", "Garage");
		racingLeaderboard.firework = Firework;
		racingLeaderboard.driver = Driver;
		racingLeaderboard.audioPlayer = AudioPlayer;
		racingLeaderboard.menuTrackSelect = trackSelect;
		racingLeaderboard.menuMain = main;
		racingLeaderboard.menuGarage = garage;
		racingLeaderboard.levelManager = LevelManager;
		racingLeaderboard.stats = Stats;

		// Levels leaderboard, from the main menu.
		Transform l = leaderboard.transform;
		leaderboard.animator = leaderboard.gameObject.AddComponent<Animator>();
		// The same layout as the racing leaderboard, but without replay or garage buttons, and
		// this menu also receives the LeaderboardHandler.
		leaderboard.labelTitle = Label(l, "labelTitle", "Leaderboard");
		leaderboard.TimesPanel = TimesPanel(l);
		leaderboard.buttonBackImage = Btn(l, leaderboard, "OnBackClicked", "Back").GetComponent<Image>();
		leaderboard.driver = Driver;
		leaderboard.audioPlayer = AudioPlayer;
		leaderboard.menuTrackSelect = trackSelect;
		leaderboard.menuMain = main;
		leaderboard.menuGarage = garage;
		leaderboard.levelManager = LevelManager;
		leaderboard.leaderboardHandler = LeaderboardHandler;
		leaderboard.stats = Stats;

		// Settings.
		Transform st = settings.transform;
		settings.animator = settings.gameObject.AddComponent<Animator>();
		settings.labelPlayerName = Label(st, "labelPlayerName");
		// ButtonLabel keeps each button's label rather than the button, so the settings menu holds
		// the texts that start as "Colour", "Timer" and "On".
		settings.settingsColorText = ButtonLabel(Btn(st, settings, "OnColorClicked", "Colour"));
		settings.settingsTimerText = ButtonLabel(Btn(st, settings, "OnTimerClicked", "Timer"));
		settings.settingsAudioText = ButtonLabel(Btn(st, settings, "OnAudioClicked", "On"));
		Btn(st, settings, "OnBackClicked", "Back");
		settings.audioPlayer = AudioPlayer;
		settings.menuMain = main;
		settings.colorizer = Colorizer;

		// The game mode menu needs the leaderboard and message center, which exist already even
		// though BuildMessageCenter fills the latter only afterwards.
		BuildGameMode(gameMode, main, trackSelect, leaderboard, messageCenter);
		BuildOptions(options, gameMode);
		BuildLogin(login);
		BuildMessageCenter(messageCenter);
		BuildNotificationPopup(notificationPopup);

		// The small popups.
		offerPopup.imageOffer = Picture(offerPopup.transform, "imageOffer");
		offerPopup.labelTimeLeft = Label(offerPopup.transform, "labelTimeLeft");
		Btn(offerPopup.transform, offerPopup, "OnCloseClicked", "Close");
		Label(outOfCoinsPopup.transform, "labelText", "You need more coins.");
		Label(moreGames.transform, "labelTitle", "More games");
		Btn(moreGames.transform, moreGames, "OnBackClicked", "Back");

		// Added after the menus, so on the first frame they start before the manager hides them.
		MenuManager = root.AddComponent<MenuManager>();
		// MenuManager is handed only these menus. Track select, garage, shop and result are not
		// among them; the main and other menus hold those.
		MenuManager.menuMain = main;
		MenuManager.menuGameMode = gameMode;
		MenuManager.menuOptions = options;
		MenuManager.menuLeaderboard = leaderboard;
		MenuManager.menuLoginZendator = login;
		MenuManager.menuNotificationPopup = notificationPopup;
		MenuManager.menuMessageCenter = messageCenter;
		MenuManager.menuOfferPopup = offerPopup;
		// There is no profile screen of its own: the header's profile button opens the account login.
		MenuManager.menuPlayerProfile = login;
		// The reward and the mode come from the static fields set in BuildSingletons.
		MenuManager.rewardPlayedTutorial = itemPlayedTutorial;
		MenuManager.gameModeDefinitionTutorial = gameModeTutorial;
	}

	/// <summary>
	/// Five level nodes are made from the LevelNode prefab when the menu wakes; the swipe moves
	/// them. The node at the centre is the selected level.
	/// </summary>
	static void BuildTrackSelect(MenuTrackSelect menu, MenuMain main, MenuGarage garage, Canvas canvas)
	{
		Transform t = menu.transform;
		menu.animator = menu.gameObject.AddComponent<Animator>();
		menu.levelNodes = new List<LevelNode>();
		menu.levelNodesDistanceX = 300;
		menu.scrollSpeed = 2500;
		menu.tracksPanel = Panel("tracksPanel", t);
		menu.prefabPanelNode = BuildLevelNodePrefab();
		menu.progressPanel = Panel("progressPanel", t);
		menu.progressBarBackground = Picture(menu.progressPanel, "progressBarBackground");
		menu.progressBar = Picture(menu.progressPanel, "progressBar");
		menu.progressTrophy = Picture(menu.progressPanel, "progressTrophy");
		// The trophy is a UI object under the progress panel, with its own flare picture and
		// Animator.
		menu.trophy = Ui("trophy", menu.progressPanel).AddComponent<Trophy>();
		menu.trophy.imageFlare = Picture(menu.trophy.transform, "imageFlare");
		menu.trophy.animator = menu.trophy.gameObject.AddComponent<Animator>();
		Btn(t, menu, "OnPlayClicked", "Play");
		Btn(t, menu, "OnBackClicked", "Back");
		// The garage button starts inactive; the Play and Back buttons above are built active and
		// are not stored.
		menu.buttonGarage = Btn(t, menu, "OnGarageClicked", "Garage").gameObject;
		menu.buttonGarage.SetActive(false);
		// parentCanvas is the Canvas on the MenuManager root, passed in from BuildMenus.
		menu.parentCanvas = canvas;
		menu.audioPlayer = AudioPlayer;
		menu.driver = Driver;
		menu.levelManager = LevelManager;
		menu.menuMain = main;
		menu.menuGarage = garage;
		menu.particleEmitter = ParticleEmitter;
		menu.colorizer = Colorizer;
	}

	static GameObject BuildLevelNodePrefab()
	{
		GameObject prefab = GameObject.CreatePrefab("LevelNode");
		// The RectTransform is added before prefab.transform is read, so the cast to RectTransform
		// below finds one.
		prefab.AddComponent<RectTransform>();
		Transform t = prefab.transform;
		LevelNode node = prefab.AddComponent<LevelNode>();
		node.rectTransform = (RectTransform)t;
		node.labelName = Label(t, "labelName");
		node.imageTime = Picture(t, "imageTime");
		node.labelTime = Label(t, "labelTime");
		node.imageRequestedTimeOrPosition = Picture(t, "imageRequestedTimeOrPosition");
		node.labelRequestedTimeOrPosition = Label(t, "labelRequestedTimeOrPosition");
		node.imageCheckmark = Picture(t, "imageCheckmark");
		node.lockSymbol = Picture(t, "lockSymbol");
		node.imageRacingBackground = Picture(t, "imageRacingBackground");
		node.imageRank = Picture(t, "imageRank");
		node.labelRank = Label(t, "labelRank");
		// colorUpdateImages lists five of the node's six pictures, leaving out
		// imageRacingBackground; colorUpdateTexts lists all four labels.
		node.colorUpdateImages = new Image[] { node.imageTime, node.imageRequestedTimeOrPosition, node.imageCheckmark, node.lockSymbol, node.imageRank };
		node.colorUpdateTexts = new Text[] { node.labelName, node.labelTime, node.labelRequestedTimeOrPosition, node.labelRank };
		return prefab;
	}

	static void BuildGarage(MenuGarage menu, MenuTrackSelect trackSelect, MenuMain main, MenuShop shop)
	{
		Transform t = menu.transform;
		menu.animator = menu.gameObject.AddComponent<Animator>();
		menu.imagePanelCoins = Picture(t, "imagePanelCoins");
		menu.imageCoin = Picture(t, "imageCoin");
		menu.labelCoinsVal = Label(t, "labelCoinsVal");
		menu.labelVehicleName = Label(t, "labelVehicleName");
		menu.buttonLeft = Btn(t, menu, "OnVehicleLeftClicked", "<").gameObject;
		menu.buttonRight = Btn(t, menu, "OnVehicleRightClicked", ">").gameObject;
		// The buy button gets no text of its own. Its price goes in a child label, and it carries
		// the marker that Attention returns.
		Button buy = Btn(t, menu, "OnBuyClicked");
		menu.buttonBuy = buy.gameObject;
		menu.labelVehicleButtonPrize = Label(buy.transform, "labelVehicleButtonPrize");
		menu.buttonAttention = Attention(buy);
		menu.buttonBack = Btn(t, menu, "OnBackClicked", "Back").gameObject;
		Btn(t, menu, "OnPlayClicked", "Play");
		Btn(t, menu, "OnVideoClicked", "Shop");
		menu.upgradePanelAccel = UpgradePanel(t, menu, "UpgradePanelAccel", "Acceleration", UpgradeType.Accel);
		menu.upgradePanelSpeed = UpgradePanel(t, menu, "UpgradePanelSpeed", "Speed", UpgradeType.Speed);
		menu.upgradePanelBrakes = UpgradePanel(t, menu, "UpgradePanelBrakes", "Brakes", UpgradeType.Brake);
		// The three panels are listed in the order acceleration, speed, brakes, the same order in
		// which they were created.
		menu.upgradePanels = new UpgradePanel[] { menu.upgradePanelAccel, menu.upgradePanelSpeed, menu.upgradePanelBrakes };
		menu.clipUpgrade = Clip("upgrade");
		menu.vehicleManager = VehicleManager;
		menu.driver = Driver;
		menu.audioPlayer = AudioPlayer;
		menu.colorizer = Colorizer;
		menu.menuTrackSelect = trackSelect;
		menu.menuMain = main;
		menu.menuShop = shop;
	}

	/// <summary>
	/// Builds one upgrade row: a title, Defs.kMaxUpgrades step pictures and a cost button, all
	/// under a UI object named after the row.
	/// </summary>
	static UpgradePanel UpgradePanel(Transform parent, MenuGarage garage, string name, string title, UpgradeType upgradeType)
	{
		GameObject go = Ui(name, parent);
		UpgradePanel panel = go.AddComponent<UpgradePanel>();
		panel.menuGarage = garage;
		panel.upgradeType = upgradeType;
		panel.labelName = Label(go.transform, "labelName", title);
		// One Upgrade per step, with names counted from 1: the picture at index 0 is "Upgrade1".
		panel.upgrades = new Upgrade[Defs.kMaxUpgrades];
		for (int i = 0; i < panel.upgrades.Length; ++i)
		{
			Image image = Picture(go.transform, "Upgrade" + (i + 1));
			panel.upgrades[i] = image.gameObject.AddComponent<Upgrade>();
			panel.upgrades[i].image = image;
		}
		// Every panel's button calls OnButtonClicked on its own panel, so the row name passed last
		// is what differs between the three.
		Button button = Btn(go.transform, panel, "OnButtonClicked", null, name);
		panel.buttonUpgrade = button.gameObject;
		panel.labelCosts = Label(button.transform, "labelCosts");
		panel.imageCoin = Picture(button.transform, "imageCoin");
		// The cost label and the coin and video icons are children of the button. The video icon
		// and the locked picture are built with false, unlike the coin icon.
		panel.imageVideo = Picture(button.transform, "imageVideo", false);
		panel.imageLocked = Picture(go.transform, "imageLocked", false);
		return panel;
	}

	static void BuildResult(MenuResult menu, MenuTrackSelect trackSelect, MenuMain main, MenuGarage garage)
	{
		Transform t = menu.transform;
		menu.animator = menu.gameObject.AddComponent<Animator>();
		menu.labelTitle = Label(t, "labelTitle", "Results");
		menu.labelUnlockMessage = Label(t, "labelUnlockMessage");
		menu.labelInsuranceLineTwo = Label(t, "labelInsuranceLineTwo");
		// The second insurance line starts inactive, and so does the insurance button below.
		menu.labelInsuranceLineTwo.gameObject.SetActive(false);
		menu.labelUnlockVal = Label(t, "labelUnlockVal");
		menu.unlockCoin = Picture(t, "unlockCoin");
		menu.imageInjured = Picture(t, "imageInjured", false);
		menu.labelCoinsVal = Label(t, "labelCoinsVal");
		Image coin = Picture(t, "imageCoin");
		menu.panelStats = Ui("panelStats", t);
		menu.labelTargetTime = Label(menu.panelStats.transform, "labelTargetTime");
		menu.labelTextYourTime = Label(menu.panelStats.transform, "labelTextYourTime");
		menu.labelReactionTime = Label(menu.panelStats.transform, "labelReactionTime");
		// Play and Replay both call OnPlayClicked and differ only in their text; the menu keeps
		// both GameObjects.
		menu.buttonPlay = Btn(t, menu, "OnPlayClicked", "Play").gameObject;
		menu.buttonReplay = Btn(t, menu, "OnPlayClicked", "Replay").gameObject;
		Btn(t, menu, "OnBackClicked", "Back");
		menu.garageButtonAttention = Attention(Btn(t, menu, "OnGarageClicked", "Garage"));
		Button insurance = Btn(t, menu, "OnInsuranceClicked", "Insurance");
		menu.buttonInsurance = insurance.gameObject;
		menu.insuranceButtonAttention = Attention(insurance);
		menu.buttonInsurance.SetActive(false);
		// Two coin pictures are recoloured: the local coin picture, which is stored nowhere else,
		// and the unlock coin.
		menu.imagesToColorize = new Image[] { coin, menu.unlockCoin };
		menu.driver = Driver;
		menu.audioPlayer = AudioPlayer;
		menu.menuTrackSelect = trackSelect;
		menu.menuMain = main;
		menu.menuGarage = garage;
		menu.levelManager = LevelManager;
		menu.stats = Stats;
		menu.vehicleManager = VehicleManager;
		menu.leaderboardHandler = LeaderboardHandler;
		menu.colorizer = Colorizer;
		menu.firework = Firework;
		menu.goal = Goal;
	}

	/// <summary>
	/// Five leaderboard rows, Row1 at the top.
	/// </summary>
	static Transform TimesPanel(Transform parent)
	{
		Transform panel = Panel("TimesPanel", parent);
		for (int i = 1; i <= 5; ++i)
		{
			// The rows are named Row1 to Row5, counting from 1. Each row's background Image sits
			// on the row object itself.
			GameObject row = Ui("Row" + i, panel);
			TimePanel timePanel = row.AddComponent<TimePanel>();
			timePanel.imageBackground = row.AddComponent<Image>();
			timePanel.labelPosition = Label(row.transform, "labelPosition");
			timePanel.labelName = Label(row.transform, "labelName");
			timePanel.labelTime = Label(row.transform, "labelTime");
		}
		return panel;
	}

	static void BuildGameMode(MenuGameMode menu, MenuMain main, MenuTrackSelect trackSelect, MenuLeaderboard leaderboard, MenuMessageCenter messageCenter)
	{
		Transform t = menu.transform;
		menu.menuMain = main;
		// The same "music" clip name that GameEngineAudio uses for its background music.
		menu.audioClipStandard = Clip("music");
		menu.prefabDialog = prefabDialog;
		// Race stays usable offline, while Leaderboard and Messages pass true to lock when
		// offline. Each button gets one sliding text for online and one for offline.
		menu.menuButtons = new MenuButton[]
		{
			ModeButton(t, menu, trackSelect, "Race", "Race the tracks", "Race the tracks", false),
			ModeButton(t, menu, leaderboard, "Leaderboard", "Beat the best riders", "Go online for leaderboards", true),
			ModeButton(t, menu, messageCenter, "Messages", "News for you", "Go online for news", true)
		};
		Btn(t, menu, "OnBackClicked", "Back");
		Btn(t, menu, "OnHomeClicked", "Home");
		Btn(t, menu, "OnOptionsClicked", "Options");
	}

	/// <summary>
	/// A game mode button, named "MenuButton." and the menu it opens; it adds its own click
	/// listener when it starts. Locked offline ones grey out.
	/// </summary>
	static MenuButton ModeButton(Transform parent, MenuGameMode menu, Menu menuToOpen, string title, string online, string offline, bool lockIfOffline)
	{
		// The name comes from the type of the menu the button opens, for example
		// "MenuButton.MenuTrackSelect" for Race.
		Button button = NamedButton(parent, "MenuButton." + menuToOpen.GetType().Name, title);
		// A CanvasGroup goes on the button before the MenuButton is added.
		button.gameObject.AddComponent<CanvasGroup>();
		MenuButton modeButton = button.gameObject.AddComponent<MenuButton>();
		modeButton.menuGameMode = menu;
		modeButton.menuToOpen = menuToOpen;
		modeButton.lockIfOffline = lockIfOffline;
		// Here disableIfLocked always equals lockIfOffline.
		modeButton.disableIfLocked = lockIfOffline;
		modeButton.slidingTextOnline = online;
		modeButton.slidingTextOffline = offline;
		modeButton.labelSlidingText = Label(button.transform, "labelSlidingText");
		// The offline panel is a child of the button and holds a single "Offline" label.
		modeButton.panelOffline = Panel("panelOffline", button.transform, false);
		Label(modeButton.panelOffline, "label", "Offline");
		return modeButton;
	}

	static void BuildOptions(MenuOptions menu, MenuGameMode gameMode)
	{
		Transform t = menu.transform;
		// Both colours are white: inactive buttons are drawn at 30% alpha, active ones at full
		// alpha.
		menu.colorInactiveSettingsButton = new Color(1, 1, 1, 0.3f);
		menu.colorActiveSettingsButton = new Color(1, 1, 1, 1);
		// The quality level enum is cast to int for OnQualityChanged, and each lambda captures
		// menu.
		menu.imageQualityLow = OptionButton(t, "MenuOptions.OnQualityChanged.Low", "Low", () => menu.OnQualityChanged((int)GameEngineQuality.QualityLevel.Low));
		menu.imageQualityMedium = OptionButton(t, "MenuOptions.OnQualityChanged.Medium", "Medium", () => menu.OnQualityChanged((int)GameEngineQuality.QualityLevel.Medium));
		menu.imageQualityHigh = OptionButton(t, "MenuOptions.OnQualityChanged.High", "High", () => menu.OnQualityChanged((int)GameEngineQuality.QualityLevel.High));
		menu.imageSoundOn = OptionButton(t, "MenuOptions.OnAudioChanged.On", "Sound on", () => menu.OnAudioChanged(true));
		menu.imageSoundOff = OptionButton(t, "MenuOptions.OnAudioChanged.Off", "Sound off", () => menu.OnAudioChanged(false));
		// The restore purchases button sits inside its own panel, which the menu holds.
		menu.panelRestorePurchases = Panel("panelRestorePurchases", t);
		Btn(menu.panelRestorePurchases, menu, "OnRestorePurchases", "Restore purchases");
		Btn(t, menu, "OnBackClicked", "Back");
		Btn(t, menu, "OnHomeClicked", "Home");
		menu.prefabDialog = prefabDialog;
		menu.menuGameMode = gameMode;
	}

	/// <summary>
	/// A button whose handler takes an argument, set in the inspector: it is named after the
	/// handler and the value.
	/// </summary>
	static Image OptionButton(Transform parent, string name, string label, UnityEngine.Events.UnityAction call)
	{
		Button button = NamedButton(parent, name, label);
		// AddListener registers a runtime listener, unlike the handler names given to Btn. The
		// method returns the button's Image, not the Button.
		button.onClick.AddListener(call);
		return button.GetComponent<Image>();
	}

	static void BuildLogin(MenuLoginZendator menu)
	{
		Transform t = menu.transform;
		// The menu has three panels: login, and register and forgot-password built with false.
		// Each panel has its own status label, and every Cancel calls the same OnCancel.
		menu.labelUserName = Label(t, "labelUserName");
		Btn(t, menu, "OnBackClicked", "Back");

		menu.panelLogin = Panel("panelLogin", t);
		menu.inputLoginUserName = Field(menu.panelLogin, "MenuLoginZendator.inputLoginUserName");
		menu.inputLoginPassword = Field(menu.panelLogin, "MenuLoginZendator.inputLoginPassword");
		Btn(menu.panelLogin, menu, "OnLogin", "Login");
		Btn(menu.panelLogin, menu, "OnShowRegisterPanel", "Register");
		Btn(menu.panelLogin, menu, "OnShowForgotPasswordPaneFl", "Forgot password?");
		Btn(menu.panelLogin, menu, "OnCancel", "Cancel");
		menu.labelStatusLogin = Label(menu.panelLogin, "labelStatusLogin");
		// The sign-in service panels sit inside the login panel; the third one is built with
		// false.
		menu.panelLoginFacebook = Panel("panelLoginFacebook", menu.panelLogin);
		Btn(menu.panelLoginFacebook, menu, "OnLoginFacebook", "Facebook");
		menu.panelLoginGooglePlay = Panel("panelLoginGooglePlay", menu.panelLogin);
		Btn(menu.panelLoginGooglePlay, menu, "OnLoginGooglePlay", "Google Play");
		menu.panelLoginGameCenter = Panel("panelLoginGameCenter", menu.panelLogin, false);
		Btn(menu.panelLoginGameCenter, menu, "OnLoginGameCenter", "Game Center");

		menu.panelRegister = Panel("panelRegister", t, false);
		menu.inputRegisterUserName = Field(menu.panelRegister, "MenuLoginZendator.inputRegisterUserName");
		menu.inputRegisterPassword = Field(menu.panelRegister, "MenuLoginZendator.inputRegisterPassword");
		menu.inputRegisterEMail = Field(menu.panelRegister, "MenuLoginZendator.inputRegisterEMail");
		Btn(menu.panelRegister, menu, "OnRegister", "Register");
		Btn(menu.panelRegister, menu, "OnCancel", "Cancel");
		menu.labelStatusRegister = Label(menu.panelRegister, "labelStatusRegister");

		menu.panelForgotPassword = Panel("panelForgotPassword", t, false);
		menu.inputForgotPasswordEMail = Field(menu.panelForgotPassword, "MenuLoginZendator.inputForgotPasswordEMail");
		Btn(menu.panelForgotPassword, menu, "OnSend", "Send");
		Btn(menu.panelForgotPassword, menu, "OnCancel", "Cancel");
		menu.labelStatusForgotPassword = Label(menu.panelForgotPassword, "labelStatusForgotPassword");

		// The spinner is stored as a GameObject and built with false.
		menu.spinner = Picture(t, "spinner", false).gameObject;
	}

	static void BuildMessageCenter(MenuMessageCenter menu)
	{
		Transform t = menu.transform;
		menu.buttonBack = Btn(t, menu, "OnBackClicked", "Back");
		// The back button and every news entry carry GameEngineFocusable.
		menu.buttonBack.gameObject.AddComponent<GameEngineFocusable>();
		Btn(t, menu, "OnHomeClicked", "Home");
		menu.labelNoNews = Label(t, "labelNoNews", "No news yet.");
		GameObject list = Ui("scrollView", t);
		menu.scrollRect = list.AddComponent<ScrollRect>();
		// ScrollRect.content is a panel inside the scroll view, and the GameEngineScrollView is
		// given that same ScrollRect.
		menu.scrollRect.content = Panel("content", list.transform);
		menu.scrollView = list.AddComponent<GameEngineScrollView>();
		menu.scrollView.scrollRect = menu.scrollRect;

		// One row of the list: the whole row is a button that opens the notification.
		GameObject prefab = GameObject.CreatePrefab("NewsEntry");
		prefab.AddComponent<RectTransform>();
		NewsEntry entry = prefab.AddComponent<NewsEntry>();
		prefab.AddComponent<Image>().sprite = BlankSprite();
		// A persistent listener binds the row's Button to OnClicked on the NewsEntry component of
		// the same prefab.
		prefab.AddComponent<Button>().onClick.AddPersistentListener(entry, "OnClicked");
		prefab.AddComponent<GameEngineFocusable>();
		entry.labelTitle = Label(prefab.transform, "labelTitle");
		entry.labelMessage = Label(prefab.transform, "labelMessage");
		entry.image = Picture(prefab.transform, "image");
		entry.imageNew = Picture(prefab.transform, "imageNew");
		// The prefab is renamed after its children exist, so it ends with the same
		// class-and-handler form as the button names.
		prefab.name = "NewsEntry.OnClicked";
		// The menu holds the NewsEntry component, not the prefab GameObject.
		menu.prefabNewsEntry = entry;
	}

	static void BuildNotificationPopup(MenuNotificationPopup menu)
	{
		Transform t = menu.transform;
		menu.labelTopHeader = Label(t, "labelTopHeader");
		menu.layoutContent = Ui("layoutContent", t).AddComponent<VerticalLayoutGroup>();
		// RectOffset takes left, right, top and bottom: 20 on each side and 30 above and below.
		menu.layoutContent.padding = new RectOffset(20, 20, 30, 30);
		Transform content = menu.layoutContent.transform;
		// The header, image, description and the bundle and action-description panels go inside
		// the layout group; panelBack and panelAction stay outside it, on the popup itself.
		menu.labelHeader = Label(content, "labelHeader");
		menu.image = Picture(content, "image", false);
		menu.labelDescription = Label(content, "labelDescription");
		menu.panelBundle = Panel("panelBundle", content, false);
		menu.labelBundle = Label(menu.panelBundle, "labelBundle");
		menu.imageBundleCoins = Picture(menu.panelBundle, "imageBundleCoins");
		menu.imageBundleCash = Picture(menu.panelBundle, "imageBundleCash");
		menu.panelActionDesc = Panel("panelActionDesc", content, false);
		menu.labelActionDesc = Label(menu.panelActionDesc, "labelActionDesc");
		menu.imageActionDescCoins = Picture(menu.panelActionDesc, "imageActionDescCoins", false);
		menu.imageActionDescCash = Picture(menu.panelActionDesc, "imageActionDescCash", false);
		menu.imageActionDescStrikeThrough = Picture(menu.panelActionDesc, "imageActionDescStrikeThrough", false);
		menu.panelBack = Panel("panelBack", t);
		Btn(menu.panelBack, menu, "OnBackClicked", "Back");
		menu.panelAction = Panel("panelAction", t);
		// The action button starts with empty text, and the menu keeps its label.
		menu.labelAction = ButtonLabel(Btn(menu.panelAction, menu, "OnActionClicked", ""));
		menu.images = new List<MenuTitleNewsImages>();
		// Five named 128x128 blank images and three named sounds; "message" is also the clip that
		// the header loads for messages.
		foreach (string name in new[] { "coins", "cash", "video", "bike", "trophy" })
		{
			MenuTitleNewsImages image = new MenuTitleNewsImages();
			image.name = name;
			image.sprite = BlankSprite(128, 128, name);
			menu.images.Add(image);
		}
		menu.sounds = new List<MenuTitleNewsSounds>();
		foreach (string name in new[] { "coins", "fanfare", "message" })
		{
			MenuTitleNewsSounds sound = new MenuTitleNewsSounds();
			sound.name = name;
			sound.audioClip = Clip(name);
			menu.sounds.Add(sound);
		}
	}

	/// <summary>
	/// The question box that menus instantiate, fill and push. Its buttons call the copy's own
	/// Dialog.
	/// </summary>
	static Dialog BuildDialogPrefab()
	{
		GameObject prefab = GameObject.CreatePrefab("Dialog");
		prefab.AddComponent<RectTransform>();
		prefab.AddComponent<Canvas>();
		Transform t = prefab.transform;
		Dialog dialog = prefab.AddComponent<Dialog>();
		dialog.labelHeader = Label(t, "labelHeader");
		dialog.labelTitle = Label(t, "labelTitle");
		dialog.labelText = Label(t, "labelText");
		// The left and right buttons start with empty text, and the dialog keeps each button's
		// object and label; the close button gets no text at all.
		Button left = Btn(t, dialog, "OnLeftButton", "");
		dialog.panelButtonLeft = left.gameObject;
		dialog.labelButtonLeft = ButtonLabel(left);
		Button right = Btn(t, dialog, "OnRightButton", "");
		dialog.panelButtonRight = right.gameObject;
		dialog.labelButtonRight = ButtonLabel(right);
		Btn(t, dialog, "OnCloseButton");
		return dialog;
	}

	/// <summary>
	/// The header bar of the shared menus (tag "MenuHeader"): balances, rank and XP, the offer and
	/// the buttons to the options, leaderboard, messages and profile. Its buttons are icons.
	/// </summary>
	static void BuildHeader()
	{
		GameObject root = Ui("MenuHeader", null);
		root.tag = "MenuHeader";
		root.AddComponent<Canvas>();
		Transform t = root.transform;
		MenuHeader header = root.AddComponent<MenuHeader>();
		MenuHeader = header;
		// Three CanvasGroups: one for the whole header, one for the top panel and one for the
		// offers panel.
		header.canvasHeaderPanel = root.AddComponent<CanvasGroup>();
		header.canvasHeaderPanelTop = Ui("panelTop", t).AddComponent<CanvasGroup>();
		header.canvasOffersPanel = Ui("panelOffers", t).AddComponent<CanvasGroup>();

		header.labelUserName = Label(t, "labelUserName");
		header.imageProfilePicture = Picture(t, "imageProfilePicture");
		header.rankStatus = Ui("rankStatus", t).AddComponent<RankStatus>();
		header.rankStatus.labelRank = Label(header.rankStatus.transform, "labelRank");
		header.rankStatus.imageRank = Picture(header.rankStatus.transform, "imageRank");
		header.rankStatus.fontBig = new Font("big");
		header.rankStatus.fontSmall = new Font("small");
		header.xpBarFrame = Panel("xpBarFrame", t);
		// The fill panel is a child of the frame.
		header.xpBarFill = Panel("xpBarFill", header.xpBarFrame);

		header.layoutCoins = Ui("layoutCoins", t).AddComponent<HorizontalLayoutGroup>();
		// Only the coins add button is stored; the cash add button below is reached by its handler
		// name alone.
		header.buttonCoins = Btn(header.layoutCoins.transform, header, "OnAddCoinsClicked");
		header.labelCoins = Label(header.layoutCoins.transform, "labelCoins");
		header.flareImage = Picture(header.layoutCoins.transform, "flareImage");
		header.flareImage.gameObject.AddComponent<Animator>();
		header.layoutCash = Ui("layoutCash", t).AddComponent<HorizontalLayoutGroup>();
		Btn(header.layoutCash.transform, header, "OnAddCashClicked");
		header.labelCash = Label(header.layoutCash.transform, "labelCash");

		header.buttonHome = Btn(t, header, "OnHomeClicked");
		// buttonLogo calls OnPlayerProfileClicked, and buttonLeaderboards calls
		// OnGameCenterClicked.
		header.buttonLogo = Btn(t, header, "OnPlayerProfileClicked");
		header.buttonLeaderboards = Btn(t, header, "OnGameCenterClicked");
		header.buttonMessages = Btn(t, header, "OnMessageClicked");
		header.imageMessages = header.buttonMessages.GetComponent<Image>();
		header.buttonMessages.gameObject.AddComponent<Animator>();
		header.clipMessage = Clip("message");
		// The options and watch-video buttons are not stored in fields; they appear only in
		// buttonsHeader.
		Button options = Btn(t, header, "OnMenuOptions");
		Button watchVideo = Btn(t, header, "OnWatchVideo");
		header.buttonShop = Btn(t, header, "OnShopClicked");
		header.buttonFriends = Btn(t, header, "OnFriendsClicked");
		header.buttonWheel = Btn(t, header, "OnWheelClicked");
		header.spinImage = header.buttonWheel.GetComponent<Image>();
		header.buttonWheel.gameObject.AddComponent<Animator>();
		// The game has no friends or spin-wheel menu: as with More games, the scene leaves these inactive.
		header.buttonFriends.gameObject.SetActive(false);
		header.buttonWheel.gameObject.SetActive(false);
		header.buttonNoAds = Btn(t, header, "OnNoAdsClicked");
		// The offer button sits inside the offers panel and starts inactive, with its time-left
		// label as a child.
		header.buttonOffer = Btn(header.canvasOffersPanel.transform, header, "OnOfferClicked");
		header.labelOfferTimeLeft = Label(header.buttonOffer.transform, "labelOfferTimeLeft");
		header.buttonOffer.gameObject.SetActive(false);

		// The availability panels and the tournament panel are all built with false.
		header.panelCoinOfferAvailable = Panel("panelCoinOfferAvailable", t, false);
		Btn(header.panelCoinOfferAvailable, header, "OnCoinOfferClicked");
		header.panelSpinAvailable = Panel("panelSpinAvailable", t, false);
		header.labelSpinAvailable = Label(header.panelSpinAvailable, "labelSpinAvailable");
		header.panelShopItemAvailable = Panel("panelShopItemAvailable", t, false);
		header.panelMessageAvailable = Panel("panelMessageAvailable", t, false);
		header.panelTournaments = Panel("panelTournaments", t, false);
		header.labelResetTime = Label(header.panelTournaments, "labelResetTime");
		header.labelTournamentName = Label(header.panelTournaments, "labelTournamentName");

		// buttonsHeader lists ten buttons, including the two inactive ones;
		// buttonsHeaderDisabledOfflineMode is a four-button subset of it.
		header.buttonsHeader = new Button[] { header.buttonHome, header.buttonLogo, header.buttonLeaderboards, header.buttonMessages, options, watchVideo, header.buttonShop, header.buttonFriends, header.buttonWheel, header.buttonNoAds };
		header.buttonsHeaderDisabledOfflineMode = new Button[] { header.buttonLeaderboards, header.buttonMessages, header.buttonFriends, header.buttonWheel };
		header.prefabDialog = prefabDialog;
		header.rewardPlayedTutorial = itemPlayedTutorial;
		header.itemFreeCoinsVideo = itemFreeCoinsVideo;
		// Both lists start empty rather than null.
		header.itemsCoinOffers = new List<GameEngineItemDefinition>();
		header.itemsSpins = new List<GameEngineItemDefinition>();
	}
}
