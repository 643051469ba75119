// Stand-in for UnityEngine.Advertisements (Unity Ads): only the result of a shown ad, which the ad code passes around.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
