/// <summary>
/// The game's tuning values, rewards, storage keys and obfuscation factors.
/// </summary>
public static class Defs
{
	// Bike handling before upgrades. Acceleration and brakes are the wheelie angle gained and lost
	// per second; the speed is kBaseSpeed plus kBaseSpeedIncreaseFactor per degree of wheelie.
	public const float kBaseAcceleration = 200f;
	public const float kBaseBrakes = 125f;
	public const float kBaseSpeed = 5f;
	public const float kBaseSpeedIncreaseFactor = 0.14f;

	// Upgrade steps per upgrade type; GameProfile's cost arrays have one price per step.
	public const int kMaxUpgrades = 10;
	// Returned instead of a price once every step is bought. Prices are never negative, and 0
	// means a free upgrade paid for by a video.
	public const int kFullyUpgraded = -1;

	public const float kEngineBasePitch = 0.5f;
	public const float kExplosionDeathTime = 2.0f;

	// Driver x positions: on the first lane at the start of a race, on the title screen, and the
	// screen x the title camera keeps the bike at once it has ridden that far.
	public const float kDriverStartPosX = -4.5f;
	public const float kDriverTitlePosX = -4.0f;
	public const float kDemoScreenX = -1.0f;

	public const float kTimeBeforeSummaryFinished = 3.0f;
	public const float kTimeBeforeSummaryNotFinished = 2.5f;

	// Coins.
	public const int kCoinsAddedOnFinish = 10;
	public const int kCoinsForTutorial = 50;
	public const int kCoinsForVideo = 25;
	public const int kCoinsCoinPack = 5000;

	public const int kCrashesBeforeShowInsurance = 3;

	public const int kDefaultGamesBeforeInterstitials = 4;
	public const int kDefaultInterstitialModulo = 3;

	// Race times are stored as kStatisticConverter minus the time in hundredths, so a faster time
	// is a higher value.
	public const int kStatisticConverter = 1000000;

	// Marks a leaderboard position or value not received yet; below every real one.
	public const int NO_VALUE = -1;

	// Obfuscation factors for stored ints.
	public const int kObfuscator = 5;
	public const int kInsuranceObfuscator = 7;
	public const int kSelectedBikeObfuscator = 3;

	// Storage keys.
	public const string kKeyCoins = "Coins";
	public const string kKeyInsuranceActive = "InsuranceActive";
	public const string kKeyIntroducedGarage = "IntroducedGarage";
	public const string kKeyIntroducedInsurance = "IntroducedInsurance";
	public const string kKeyLastPlayedLevelNr = "LastPlayedLevelNr";
	public const string kKeyPlayedGames = "PlayedGames";
	public const string kKeySelectedBikeIndex = "SelectedBikeIndex";
	public const string kKeyUnlockedLevel = "UnlockedLevel";
	public const string kKeyUsesCountdown = "UsesCountdown";
}
