// Stand-in for the AudioController sound toolkit: there is no sound device, so a played id goes to the log.
using UnityEngine;

public static class AudioController
{
    public static void Play(string audioID) { Debug.Log("AudioController.Play " + audioID); }
}
