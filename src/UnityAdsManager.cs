/*
 * Shows plain or rewarded ads through a static instance; a rewarded ad's ShowResult goes by name,
 * such as "Finished", to RemoLevelManager.OnVideoAds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    public static UnityAdsManager instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowAd()
    {
        Advertisement.Show();
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    //The level manager revives on "Finished" and ends the run on "Failed".
    void HandleShowResult(ShowResult result)
    {
        RemoLevelManager.instance.OnVideoAds(result.ToString());
    }
}
