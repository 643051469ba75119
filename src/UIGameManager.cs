using UnityEngine;

/// <summary>
/// Holds the game screen's shop panel, which UI_GAME opens, closes and checks.
/// </summary>
public class UIGameManager : MonoBehaviour
{
    public static UIGameManager Instance;
    public GameObject _UIShopScreen;

    private void Awake()
    {
        Instance = this;
    }
}
