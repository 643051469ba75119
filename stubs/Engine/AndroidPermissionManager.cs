// Stand-in for the Android runtime-permission plugin (a device): nothing is granted at start, RequestPermissions grants
// what it asks, and the app settings page is written to the log.
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE, ACCESS_COARSE_LOCATION, READ_PHONE_STATE, RECORD_AUDIO }

public static class AndroidPermissionManager
{
    static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsRuntimePermissionDevice() { return true; }
    public static bool CheckSelfPermission(AndroidPermission permission) { return granted.Contains(permission); }

    /// <summary>
    /// Nothing has been refused on this device, so no request asks for a rationale.
    /// </summary>
    public static bool ShouldShowRequestPermissionRationale(AndroidPermission permission) { return false; }

    public static void RequestPermissions(List<AndroidPermission> permissions)
    {
        granted.UnionWith(permissions);
        Debug.Log("Permissions granted: " + string.Join(", ", permissions));
    }

    public static void GoToSettings() { Debug.Log("Opened the app's settings"); }
}
