/*
 * Shows a frames-per-second readout while isFPS is set, and offers a static logging hook that is
 * gated on debug builds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MiscManager : MonoBehaviour
{
	private int frameCount;
	private float dt;
	private float fps;
	private float updateRate = 4f;
	public Text fpsLabel;
	public bool isFPS;

	void Update()
	{
		if (isFPS)
		{
			frameCount++;
			dt += Time.deltaTime;
			// With updateRate 4 the window is 0.25 s: 16 frames over 0.26 s shows 61.54, and the
			// extra 0.01 s carries into the next window.
			if (dt > 1.0f / updateRate)
			{
				fps = frameCount / dt;
				frameCount = 0;
				dt -= 1.0f / updateRate;
				fpsLabel.text = "FPS: " + fps.ToString("F2");
			}
		}
	}

	public static void DebugLog(object obj, eLogType type = eLogType.TYPE_DEFAULT)
	{
		if (Debug.isDebugBuild)
		{
			switch (type)
			{
				case eLogType.TYPE_WARNING:
					break;
				case eLogType.TYPE_ERROR:
					break;
				default:
					break;
			}
		}
	}
}
