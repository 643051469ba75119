/*
 * Opens the achievements screen through the shared GooglePlayServiceController, which starts
 * sign-in instead when the player is not signed in.
 */
using UnityEngine;

public class Button_GPGAchievements : MonoBehaviour
{
    public void ShowAchievement() {
        GooglePlayServiceController.Instance.ShowGPGSAchievement();
    }
}
