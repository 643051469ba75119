/*
 * Static event hub in which each event is paired with a method that raises it only when it has at
 * least one subscriber, so callers can fire events without checking. GameController.UpdateScene
 * raises the scene change, and AddHint and AddPoint raise the currency update. Because the events
 * are static, handlers stay registered until removed, which is why GameController unsubscribes in
 * OnDisable.
 */
using UnityEngine;

public class EventManager
{
    public delegate void ChangeGameScene(GAME_SCENE gameScene);
    public static event ChangeGameScene onChangeGameSceneEvent;
    public static void ChangeGameSceneMethod(GAME_SCENE gameScene)
    {
        // A static event with no handlers is null, and invoking it would throw a
        // NullReferenceException.
        if (onChangeGameSceneEvent != null)
        {
            onChangeGameSceneEvent(gameScene);
        }
    }

    public delegate void RewardComplete();
    public static event RewardComplete onRewardCompleteEvent;
    public static void RewardCompleteMethod()
    {
        if (onRewardCompleteEvent != null)
        {
            onRewardCompleteEvent();
        }
    }

    public delegate void VideoAdsReadyToPlay();
    public static event VideoAdsReadyToPlay onVideoAdsReadyToPlayEvent;
    public static void VideoAdsReadyToPlayMethod()
    {
        if (onVideoAdsReadyToPlayEvent != null)
        {
            onVideoAdsReadyToPlayEvent();
        }
    }

    public delegate void AdmobVideoAdsFailed();
    public static event AdmobVideoAdsFailed onAdmobVideoAdsFailed;
    public static void AdmobVideoAdsFailedMethod()
    {
        if (onAdmobVideoAdsFailed != null)
        {
            onAdmobVideoAdsFailed();
        }
    }


    public delegate void UpdateUICurrency();
    public static event UpdateUICurrency onUpdateUICurrencyEvent;
    public static void UpdateUICurrencyMethod()
    {
        if (onUpdateUICurrencyEvent != null)
        {
            onUpdateUICurrencyEvent();
        }
    }
}
