/// <summary>
/// Holds shared string constants: a player tag, PlayerPrefs keys for settings, rating,
/// notification, no-ads and tutorial flags, and a store link. AdMobController.PurchasedNoAds writes
/// under NoAdsPurchased; changing any key's value orphans data already saved under the old key.
/// </summary>
public static class StringManager {

    public static readonly string PlayerTag = "Player";

    public static readonly string RatePrefs = "Rate";
    public static readonly string AudioPrefs = "Audio";
    public static readonly string MusicPrefs = "Music";
    public static readonly string NotificationPrefs = "Notification";
    public static readonly string NoAdsPurchased = "NoAds";
    public static readonly string TutorialPrefs = "TutorialTap";
    public static readonly string AdsTutorialPrefs = "AdsTut";
    public static readonly string AchievementTutPrefs = "AchievementTut";
    public static readonly string UnlockCarTutPrefs = "UnlockTut";
    public static readonly string UpgradeCarTutPrefs = "UpgradeTut";
    public static readonly string AchievementMenuTutPrefs = "AchieveMenuTut";
    public static readonly string OptMenuTutPrefs = "OptMenuTut";

    public static readonly string PlayStoreLink = "https://play.google.com/store/apps/details?id=com.example.saltbae&hl=en";
}
