// Stand-in for the ad service (no ad network): an ad is ready each time the object is enabled,
// and showing it grants the reward at once. The scene wires both events to the game's callbacks.
using UnityEngine;
using UnityEngine.Events;

public class VideoAdsManager : MonoBehaviour
{
    public UnityEvent onAdAvailable = new UnityEvent(), onAdComplete = new UnityEvent();

    void OnEnable()
    {
        onAdAvailable.Invoke();
    }

    public void ShowRewardedAd()
    {
        print("ad: shown");
        onAdComplete.Invoke();
    }
}
