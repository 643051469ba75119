/// <summary>
/// Serializable pair of URLs, one for an asset bundle manifest and one for the assets.
/// </summary>
[System.Serializable]
public class AssetBundleURLSetting
{
    public string ManifestURL;
    public string AssetURL;
}
