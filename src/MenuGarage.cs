using UnityEngine;
using UnityEngine.UI;
using Rewired;

/// <summary>
/// The garage menu that handles the drivers and
/// their upgrades. Here you can update the speed,
/// acceleration and braking abilities of your driver/vehicle.
/// The specific definition describes the price of the driver as
/// well as the speed, acceleration, braking and color :).
/// </summary>
public class MenuGarage : Menu {
   
    // ============================================
    // PUBLIC MEMBERS
    // ============================================   
    public UpgradePanel[] upgradePanels;
    public Animator       animator;

    /// <summary>
    /// Display the amount of coins the player owns
    /// </summary>
    public Text           labelCoinsVal;

    /// <summary>
    /// Access to the vehicle/driver manager
    /// </summary>
    public VehicleManager vehicleManager;

    /// <summary>
    /// The definition of the selected vehicle that
    /// describes all defaultvalues like speed, acceleration,etc.
    /// It also stores how much the player already upgraded the
    /// specific vehicle, like ten times, so it can calculate the
    /// real values.
    /// </summary>
    private VehicleDefinition selectedVehicleDefinition;

    /// <summary>
    /// The vehicle  thats selected when we entered the garage.
    /// The user might select new vehicle so we can reset to the
    /// one that was originally selected when leaving the garage without
    /// buying a new one.
    /// </summary>
    private VehicleDefinition selectedVehicleOnOpen;

    /// <summary>
    /// The driver thats placed in the scene. It will be updated with its upgrades.
    /// </summary>
    public Driver         driver;
    // ============================================

    /// <summary>
    /// The clip that is played when an upgrade is done.
    /// </summary>
    public AudioClip clipUpgrade;

    /// <summary>
    /// Assigned audio player.
    /// </summary>
    public AudioPlayer audioPlayer;

    /// <summary>
    /// Access to the colorizer.
    /// </summary>
    public Colorizer colorizer;

    /// <summary>
    /// A track select menu object is assigned.
    /// </summary>
    public Menu menuTrackSelect;

    /// <summary>
    /// A main menu object is assigned.
    /// </summary>
    public Menu menuMain;

    /// <summary>
    /// The shop menu object that can be called to
    /// refill the coins.
    /// </summary>
    public Menu menuShop;

    /// <summary>
    /// The buy button. This button is displayed when a driver
    /// is not unlocked yet.
    /// </summary>
    public GameObject buttonBuy;

    /// <summary>
    /// The back button. This button is displayed when a driver is
    /// already available.
    /// </summary>
    public GameObject buttonBack;

    /// <summary>
    /// The upgrade panel for acceleration assigned
    /// </summary>
    public UpgradePanel upgradePanelAccel;

    /// <summary>
    /// The upgrade panel for speed assigned
    /// </summary>
    public UpgradePanel upgradePanelSpeed;

    /// <summary>
    /// The upgrade panel for brakes assigned
    /// </summary>
    public UpgradePanel upgradePanelBrakes;

    /// <summary>
    /// The label that shows the vehicle name.
    /// </summary>
    public Text         labelVehicleName;

    /// <summary>
    /// The label that shows the prize in the buy button.
    /// </summary>
    public Text         labelVehicleButtonPrize;

    /// <summary>
    /// The coin image that is colored with the theme.
    /// </summary>
    public Image        imageCoin;

    /// <summary>
    /// The image of the panel that shows how many coins we
    /// own currently.
    /// The image is required to be tweaked when changing the color theme.
    /// </summary>
    public Image imagePanelCoins;

    /// <summary>
    /// The previous vehicle/driver button.
    /// </summary>
    public GameObject buttonLeft;

    /// <summary>
    /// The next vehicle/driver button.
    /// </summary>
    public GameObject buttonRight;

    /// <summary>
    /// The upgrade panel that have been clicked last.
    /// </summary>
    private UpgradePanel lastUpgradePanelClicked;

    /// <summary>
    /// The menu to return to when closing the garage.
    /// In case we are coming in from the pause menu, we dont need to
    /// go back to the car selection so we can define other menus to return to.
    /// Should be always cleared when not used.
    /// </summary>
    [HideInInspector]
    public Menu menuToReturn;

    /// <summary>
    /// The buttons attention to highlight that we can not buy
    /// the next vehicle.
    /// </summary>
    public ButtonAttention buttonAttention;


    /// <summary>
    /// Shows a counter that adds coins slowly each frame.
    /// </summary>
    private int coinsToCountUp;

    /// <summary>
    /// How many coins we add each time.
    /// </summary>
    private int coinsCountUpStep;


    /// <summary>
    /// Detect the locat upgrade panel to have
    /// quick access to it on upgrade button clicked.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Each panel needs this back reference to report its upgrade button clicks to the garage.
        foreach (UpgradePanel upgradePanel in upgradePanels)
        {
            upgradePanel.menuGarage = this;
        }  
    }


    public override void OnMenuOpening() {
        base.OnMenuOpening();

        // Clears any count-up left over from a previous visit before the label is rewritten from
        // the profile.
        coinsToCountUp = 0;
        coinsCountUpStep = 0;
        buttonAttention.Reset();
        ShowOwnedCoins();

        /// Get the vehicle to be displayed and make it the selected one.
        VehicleDefinition currentDisplayVehicleDefinition = vehicleManager.GetSelectedVehicleDefinition(true);
        vehicleManager.SetVehicleAsSelected(currentDisplayVehicleDefinition);
     
        ShowVehicleDefinition(currentDisplayVehicleDefinition);

        /// Back up the selected vehicle definition so we can restore it if the user has not bought a new driver.
        selectedVehicleOnOpen = currentDisplayVehicleDefinition;
    }


    /// <summary>
    /// Shows the vehicle definition meaning the upgrade
    /// state of the panels.
    /// </summary>
    /// <param name="upgradePanel"> The upgrade panel to update.</param>
    /// <param name="vehicleDefinition">The vehicle definition to apply.</param>
    private void UpdateUpgradePanel(UpgradePanel upgradePanel, VehicleDefinition vehicleDefinition) {

        int maxLevel = vehicleDefinition.GetMaxUpgrades(upgradePanel.upgradeType);
        int currLevel = vehicleDefinition.GetUpgrades(upgradePanel.upgradeType);

        upgradePanel.ShowUpgrades(
            maxLevel,
            currLevel,
            colorizer.lastSetColor.colorFore,
            vehicleDefinition.vehicleType,
            vehicleDefinition.IsUnlocked()
        );
        
    }


    //============================================
    // PUBLIC FUNCTIONS
    //============================================

    /// <summary>
    /// Called when we click the left arrow.
    /// </summary>
    public void OnVehicleLeftClicked() {

        if (vehicleManager.IsFirstVehicleSelected() == false) {
            audioPlayer.PlayClick();
            selectedVehicleDefinition = vehicleManager.SelectPrevVehicle();
            ShowVehicleDefinition(selectedVehicleDefinition);
        }
    }


    /// <summary>
    /// Called when we click the right arrow.
    /// </summary>
    public void OnVehicleRightClicked() {

        if(vehicleManager.IsLastVehicleSelected() == false) {
            audioPlayer.PlayClick();
            selectedVehicleDefinition = vehicleManager.SelectNextVehicle();
            ShowVehicleDefinition(selectedVehicleDefinition);
        }
        
    }

   
    /// <summary>
    /// Shows the given vehicle definition. Mostly
    /// used when a new driver/vehicle is selected.
    /// </summary>
    /// <param name="vehicleDefinition">The desired vehicle to represent.</param>
    private void ShowVehicleDefinition(VehicleDefinition vehicleDefinition) {

        selectedVehicleDefinition = vehicleDefinition;
       
        foreach (UpgradePanel upgradePanel in upgradePanels)
        {
            UpdateUpgradePanel(upgradePanel, vehicleDefinition);
        }

        /// The player might be locked.
        labelVehicleName.text = vehicleDefinition.vehicleName;
        // Locked vehicles are drawn at half alpha on the name and on every upgrade panel label.
        bool unlocked = vehicleDefinition.IsUnlocked();
        Color color  = labelVehicleName.color;
        color.a  = unlocked ? 1.0f : 0.5f;
        labelVehicleName.color=color;
        foreach (UpgradePanel upgradePanel in upgradePanels)
        {
            upgradePanel.SetLabelAlpha(color.a);
        }

        /// If the player/vehicle is unlocked, we show the back button,
        /// in the other case, we show the buy button with the prize.
        buttonBuy.gameObject.SetActive(!unlocked);
        buttonBack.gameObject.SetActive(unlocked);
        // Only the panel at index 1 gets the locked overlay, so the order of the upgradePanels
        // array in the scene decides which one it is.
        upgradePanels[1].ShowLocked(!unlocked);

        /// Apply the desired vehicle.
        driver.ApplyVehicle(vehicleDefinition);

        labelVehicleButtonPrize.text = vehicleDefinition.prize.ToString();

        /// If the desired vehicle is the last one, we hide on that direction (right)
        /// and vice versa.
        buttonRight.SetActive(vehicleManager.IsLastVehicleSelected() == false);
        buttonLeft.SetActive(vehicleManager.IsFirstVehicleSelected() == false);

    }


    /// <summary>
    /// Shows the resources/coins the player currently owns.
    /// </summary>
    private void ShowOwnedCoins() {
        int numCoins = GameEngineSingleton<GameProfile>.Instance.GetCoins();

        // A negative profile value is shown as 0. The stored value itself is not changed.
        if(numCoins < 0) {
            numCoins = 0;
        }
        
        labelCoinsVal.text = numCoins.ToString();
    }
   

    /// <summary>
    /// Each frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }


    /// <summary>
    /// Calls when garage menu is closed.
    /// </summary>
    public override void OnMenuClosed() {
        base.OnMenuClosed();
    }


    /// <summary>
    /// Called when the garage menu opens. We update the colors to better fit the theme.
    /// </summary>
    public override void OnMenuOpen() {
        base.OnMenuOpen();
        SetColor(colorizer.lastSetColor.colorFore);
    }

    /// <summary>
    /// Is called when the garage is shown so we can have a
    /// live demo without manually steering.
    /// </summary>
    public override void UpdateAutoplay() {
        base.UpdateAutoplay();
    }

    /// <summary>
    /// Calls when the menu opened.
    /// </summary>
    public override void OnMenuOpened() {
        base.OnMenuOpened();
    }


    /// <summary>
    /// Called when the garage menu is closing,
    /// we stop counting on the coins, stop the audioplayer and
    /// check again if a driver can be used.
    /// </summary>
    public override void OnMenuClosing() {
        base.OnMenuClosing();

        audioPlayer.PlayCoinCount(false);

        /// If we can not use the currently selected vehicle definition,
        /// we select back the last, so we want the garage display to like
        /// nothing happened. The user could select a vehicle, and we cant
        /// use it, so we set it back to the previous on that was set.
        if (!selectedVehicleDefinition.CanUse()) {
            vehicleManager.SelectVehicle(selectedVehicleOnOpen);
            vehicleManager.ApplyValidVehicleSelectionToDriver();
        }

        /// The invoking of the count up coins might have been still be running
        /// so we cancel the invocation here.
        CancelInvoke();

        /// Clear the menu to return.
        menuToReturn = null;
    }



    /// <summary>
    /// The play clicked slot.
    /// </summary>
    public void OnPlayClicked() {

        /// Play a click sound and show the selection menu to drive
        audioPlayer.PlayClick();
        menuManager.ShowMenu(menuTrackSelect);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The buy clicked slot.
    /// </summary>
    public void OnBuyClicked() {

        // The definition is unlocked before the coins are subtracted, and ShowVehicleDefinition
        // then runs again so the buy button turns into the back button.
        int costs = selectedVehicleDefinition.prize;

        /// If the player has enough coins, the selected vehicle is unlocked,
        /// the player plays the sound for upgrades.
        if (GameEngineSingleton<GameProfile>.Instance.HasCoins(costs)) {
            vehicleManager.UnlockVehicle(selectedVehicleDefinition);
            GameEngineSingleton<GameProfile>.Instance.SubtractCoins(costs);
            audioPlayer.PlayOneShot(clipUpgrade);
            ShowVehicleDefinition(selectedVehicleDefinition);
        } else {
            audioPlayer.PlayBuzz();
            buttonAttention.PlayAttention();
        }

        // Refreshes the label in both branches, and also drops any count-up still shown, since the
        // profile total is written directly.
        ShowOwnedCoins();

    }


    /// <summary>
    /// The back menu. 
    /// </summary>
    public void OnBackClicked() {

        /// Play the click sound
        audioPlayer.PlayClick();

        /// If we set a special menu to return to, we  return to that one.
        if (menuToReturn != null) {
            menuManager.ShowMenu(menuToReturn);
        } else {
            menuManager.ShowMenu(menuMain);
        }

        /// Disable the garage menu as we are done here.
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The video clicked slot, we show the shop menu
    /// that provides the videos and fills the coins.
    /// </summary>
    public void OnVideoClicked() {
        audioPlayer.PlayClick();
        menuManager.ShowMenu(menuShop);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// An upgrade video has been watched.
    /// We increase the upgrade for free.
    /// </summary>
    public void OnUpgradeVideoWatched() {
        IncreaseUpgrade(lastUpgradePanelClicked, 0);
    }

    /// <summary>
    /// Adds coins for video and show the coin count
    /// up with some delay.
    /// </summary>
    private void AddVideoCoins() {
        // The profile already holds the new total here, so only the label lags behind while it
        // counts up.
        GameEngineSingleton<GameProfile>.Instance.AddCoins(Defs.kCoinsForVideo);
        coinsToCountUp   = Defs.kCoinsForVideo;
        coinsCountUpStep = CalcCountUpStep(Defs.kCoinsForVideo);
        audioPlayer.PlayCoinCount(true);

        // The string must match the method name exactly, since Invoke looks it up by name.
        // CancelInvoke in OnMenuClosing stops a pending call.
        Invoke("CountUpCoins", 0.1f);
    }


    /// <summary>
    /// Returns the count step depending on the count of coins
    /// we currently have.Higher count higher step.
    /// </summary>
    /// <param name="coins"> The coins to receive the step.</param>
    /// <returns>The adjusted step.</returns>
    private int CalcCountUpStep(int coins) {
        if(coins <= 10) {
            return 1;
        }

        if(coins <= 20) {
            return 2;
        }

        if(coins < 50) {
            return 5;
        }

        if(coins <100) {
            return 10;
        }

        if(coins < 250) {
            return 25;
        }

        if(coins < 500) {
            return 50;
        }

        return 100;
    }


    /// <summary>
    /// Slowly counts up the coins until we are 
    /// done. First the step is bigger, then smaller.
    /// </summary>
    private void CountUpCoins() {

        /// Check if we still have a counter bigger than the step
        /// to add, then update quickly and reduce the "to add" counter.
        if (coinsToCountUp >= coinsCountUpStep) {
            int numCoins = int.Parse(labelCoinsVal.text);
            numCoins += coinsCountUpStep;
            labelCoinsVal.text = numCoins.ToString();
            coinsToCountUp -= coinsCountUpStep;

            /// If we added all coins, we stop the counting sound.
            if (coinsToCountUp == 0) {
                audioPlayer.PlayCoinCount(false);
            }
        /// Smaller step so we add the rest and stop the sound.
        } else if(coinsToCountUp > 0) {
            int numCoins = int.Parse(labelCoinsVal.text);
            numCoins += coinsToCountUp;
            labelCoinsVal.text = numCoins.ToString();
            coinsToCountUp = 0;
            audioPlayer.PlayCoinCount(false);
        }

        /// We are not yet done, so we invoke the call again.
        if (coinsToCountUp > 0) {
            Invoke("CountUpCoins", 0.075f);
        }
    }


    /// <summary>
    /// Called when a new upgrade button for a specific
    /// upgrade type (acceleration/speed/brake) is clicked.
    /// </summary>
    /// <param name="upgradePanel">The panel to upgrade for.</param>
    public void UpgradeButtonClicked(UpgradePanel upgradePanel) {

        lastUpgradePanelClicked = upgradePanel;

        // Defs.kFullyUpgraded marks a panel with no next level, and a cost of 0 marks an upgrade
        // paid for by a rewarded video instead of coins.
        int costs = upgradePanel.GetCostsForNextUpgrade(selectedVehicleDefinition.vehicleType);

        // The coin check also runs for a cost of 0, so the free video path depends on HasCoins
        // accepting zero.
        if (costs != Defs.kFullyUpgraded && GameEngineSingleton<GameProfile>.Instance.HasCoins(costs)) {

            /// A free upgrade is unlocked by watching a video.
            if (costs == 0) {
                // The panel is stored in lastUpgradePanelClicked before the video so the
                // reward callback knows which upgrade to raise. Clicking another panel before the
                // video ends would change the target.
                GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnUpgradeVideoWatched);
            } else {
                IncreaseUpgrade(upgradePanel, costs);
            }

        } else {
            /// Play the buzzer if we can not buy.
            audioPlayer.PlayBuzz();
            buttonAttention.PlayAttention();
        }
                
    }


    /// <summary>
    /// Increases the upgrade to visually see a change.
    /// </summary>
    /// <param name="upgradePanel">The upgradePanel to refer to</param>
    /// <param name="costs">The coins to subtract</param>
    public void IncreaseUpgrade(UpgradePanel upgradePanel, int costs) {

        // Order matters: the definition is raised first so the panel redraw and ApplyUpgrades read
        // the new level.
        audioPlayer.PlayOneShot(clipUpgrade, 0.8f);
        selectedVehicleDefinition.IncreaseUpgrades(upgradePanel.upgradeType);
        UpdateUpgradePanel(upgradePanel, selectedVehicleDefinition);

        // A cost of 0 comes from the video reward path, so no coins are taken and the label is
        // left as is.
        if(costs > 0) {
            GameEngineSingleton<GameProfile>.Instance.SubtractCoins(costs);
            ShowOwnedCoins();
        }
        
        driver.ApplyUpgrades(selectedVehicleDefinition);
    }


    /// <summary>
    /// Sets the current color theme for the garage.
    /// </summary>
    /// <param name="color">The theme to set.</param>
    public override void SetColor(Color color) {
        base.SetColor(color);

        imageCoin.color = color;

        /// For each panel, we call the set color function.
        foreach (UpgradePanel upgradePanel in upgradePanels) {
            upgradePanel.SetColor(color);
        }

        ButtonColorizer   buttonColorizer = buttonBuy.GetComponent<ButtonColorizer>();
        buttonColorizer.SetColor(color);

        // Keeps the coin panel's own transparency and takes only the theme's RGB.
        color.a = imagePanelCoins.color.a;
        imagePanelCoins.color = color;

        // The arrow buttons may have no Image, so they are tinted only when one is found.
        Image imageButtonLeft = buttonLeft.GetComponent<Image>();
        if (imageButtonLeft != null) {
            imageButtonLeft.color = color;
        }

        Image imageButtonRight = buttonRight.GetComponent<Image>();
        if (imageButtonRight != null) {
            imageButtonRight.color = color;
        }
    }

}
