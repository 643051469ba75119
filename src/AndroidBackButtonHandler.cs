/*
 * Turns the Escape key, which Unity raises for the Android back button, into a click on one static
 * button that any handler instance can register.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidBackButtonHandler : MonoBehaviour
{
	public static Button ActionButton;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackButtonPressed();
		}
	}

	private void OnBackButtonPressed()
	{
		// A hidden or disabled button is ignored, so back does nothing until an active button is
		// registered.
		if (ActionButton != null && ActionButton.isActiveAndEnabled)
		{
			ActionButton.onClick.Invoke();
		}
	}

	public void RegisterActionButton(Button btn)
	{
		ActionButton = btn;
	}
}
