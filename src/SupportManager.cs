/*
 * Opens external pages from the support and rating buttons and sends the game back to the in-game
 * scene through GameController. SendEmail and OnSendEmail both open the feedback form. KirimEmail
 * instead builds a mailto link with an escaped subject and a body that appends the device model,
 * OS, name, type and unique identifier.
 */
using UnityEngine;

public class SupportManager : MonoBehaviour
{
	#region VARIABLES

	private string urlPath
	{
        get { return "https://play.google.com/store/apps/details?id=com.example.tekatekilontong"; }
	}

	private string urlPathFormTebakan
	{
		get { return "https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform?c=0&w=1";}
	}  
	    #endregion

	public void SendEmail()
	{
		LinkToKirimTebakan();
	}

	#region KIRIM EMAIL

	public void KirimEmail()
	{
		string email = "support@studio.example";
		string subject =  MyEscapeURL("TTS LONTONG Kritik dan Saran");
		string body =  MyEscapeURL("Ketik kritik dan saranmu di sini\n\n\n\n________________\n Model: " + SystemInfo.deviceModel + "\n OS: " + SystemInfo.operatingSystem
									+ "\n Name: " + SystemInfo.deviceName + "\n Type: " + SystemInfo.deviceType.ToString() + "\n UID: " + SystemInfo.deviceUniqueIdentifier
									+ "\n Game Version: 1.0\n Build ID: 1 ");

		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		GameController.Instance.UpdateScene(GAME_SCENE.SCENE_INGAME);
	}

	static string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	#endregion

	#region BUTTONS

	public void OnSendEmail()
	{
		LinkToKirimTebakan();
	}

	public void OnMoreGames()
	{
	}

	public void OnRateUs()
	{
		GameController.Instance.UpdateScene(GAME_SCENE.SCENE_INGAME);
		LinkToRatePage();
	}
	#endregion

	#region LINK

	public void LinkToRatePage()
	{
		Application.OpenURL (urlPath);
	}

	//buat save di google form menggunakan link
	public void LinkToKirimTebakan()
	{
		Application.OpenURL (urlPathFormTebakan);
		GameController.Instance.UpdateScene(GAME_SCENE.SCENE_INGAME);
	}
	#endregion
}
