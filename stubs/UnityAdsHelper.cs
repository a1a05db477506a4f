// Stand-in for the ad SDK helper: shows no ad and reports the rewarded ad as watched to the main title at once.
using UnityEngine;

public class UnityAdsHelper : MonoBehaviour
{
	public bool ShowRewardedAd()
	{
		GetComponent<MainTitleLogic>().SendWatchADEnd();
		return true;
	}
}
