public enum GAME_SCENE
{
    SCENE_TITLE,
    SCENE_STAGE_MENU,
    SCENE_INGAME,
    SCENE_SHOP,
    SCENE_RATE_US,
    SCENE_EXIT
}

public enum GAME_MODE
{
    CASUAL,
    RANDOM,
    STORY
}

/// <summary>
/// Lontong's costumes. Each name is a skin of the Spine skeleton, so RandomCostume can pass it to SetSkin.
/// </summary>
public enum KOSTUM_TIPE
{
    Default,
    Batik,
    Pramuka,
    Koki,
    Pilot
}

public enum eLogType
{
    TYPE_DEFAULT,
    TYPE_WARNING,
    TYPE_ERROR
}

public enum AdsProvider
{
    GoogleMobileAds
}
