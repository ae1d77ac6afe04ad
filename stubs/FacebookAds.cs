// Stand-ins for the Facebook ad components InterstitialAdScene and RewardedVideoAdScene: no ad
// network is reached; a load fills the ad at once, a show uses it up and logs it.
using UnityEngine;

public class FacebookAdScene : MonoBehaviour
{
    public bool isLoaded;
    public int shown;
    protected void Load() => isLoaded = true;
    protected void Show()
    {
        if (!isLoaded) return;
        isLoaded = false;
        shown++;
        Debug.Log("Facebook " + GetType().Name + " shown");
    }
}

public class InterstitialAdScene : FacebookAdScene
{
    public void LoadInterstitial() => Load();
    public void ShowInterstitial() => Show();
}

public class RewardedVideoAdScene : FacebookAdScene
{
    public void LoadRewardedVideo() => Load();
    public void ShowRewardedVideo() => Show();
}
