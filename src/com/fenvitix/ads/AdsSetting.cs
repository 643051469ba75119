/*
 * Asset that holds one platform's Google app ID and its banner, interstitial and rewarded unit
 * IDs. It can be created from the asset menu and is read by AdsController.
 */
using System;
using UnityEngine;

namespace com.fenvitix.ads
{
    [Serializable]
    [CreateAssetMenu(fileName = "AdsSetting", menuName="FenvitixStudio/AdsSetting", order=1)]
    public class AdsSetting : ScriptableObject
    {
        [SerializeField]
        private string _appID = string.Empty;

        [SerializeField]
        private string _bannerID = string.Empty;

        [SerializeField]
        private string _interstitialID = string.Empty;

        [SerializeField]
        private string _rewardedID = string.Empty;

        /// <summary>
        /// The values are set in the inspector and are read-only to code.
        /// </summary>
        public string APP_ID { get { return _appID; } }
        public string BANNER_ADS_ID { get { return _bannerID; } }
        public string INTERSTITIAL_ADS_ID { get { return _interstitialID; } }
        public string REWARDED_ADS_ID { get { return _rewardedID; } }
    }
}
