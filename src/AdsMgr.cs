using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// Ad component over the ad SDK: rewarded ads and interstitials by slot id. The forms listen
    /// for the close events on the SDK classes themselves.
    /// </summary>
    public class AdsMgr : GameFrameworkComponent
    {
        /// <summary>
        /// Whether the interstitial of slot "51001" is loaded. AnswerForm clears it after a
        /// showing and loads the slot again.
        /// </summary>
        public bool ad_01_load_success = false;

        public void LoadInterAds(string slotId)
        {
            NORDETRAInterstitialAds.Load(slotId);
            if (slotId.Equals("51001"))
            {
                ad_01_load_success = NORDETRAInterstitialAds.IsLoaded(slotId);
            }
        }

        public bool RewardAdsIsReady(string slotId)
        {
            return NORDETRARewardsAds.IsReady(slotId);
        }

        public void PlayRewardAds(string slotId)
        {
            NORDETRARewardsAds.Show(slotId);
        }

        public void PlayInterAds(string slotId)
        {
            NORDETRAInterstitialAds.Show(slotId);
        }
    }
}
