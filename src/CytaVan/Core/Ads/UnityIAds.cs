/*
 * IAds implementation with no ad behaviour: Initialize and ShowAds are empty, every availability
 * check and ShowIncentivizedAds return false, and the reward callbacks ignore assignment and read
 * back as null.
 */
using UnityEngine;

namespace CytaVan.Core.Ads
{
	public class UnityIAds:MonoBehaviour, IAds
	{
		public void Initialize ()
		{
		}

		#region IMediationAds implementation

		public System.Action RewardSuccessEvent {
			get {
				return null;
			}
			set {
			}
		}

		public System.Action RewardFailEvent {
			get {
				return null;
			}
			set {
			}
		}

		public bool ShowIncentivizedAds ()
		{
			return false;
		}

		public void ShowAds (string screenName)
		{

		}

		public bool IncentivizeAdsAvailable {
			get {
				return false;
			}
		}

		public bool VideoAdsAvailable {
			get {
				return false;
			}
		}

		public bool InterstitialAdsAvailable {
			get {
				return false;
			}
		}

		#endregion








	}
}
