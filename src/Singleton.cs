using ChartboostSDK;
using UnityEngine;

/// <summary>
/// The ad manager: Main shows a Chartboost interstitial, Award a Vungle rewarded video.
/// </summary>
public class Singleton : MonoBehaviour
{
    public const int Main = 0;
    public const int Award = 1;

    public static Singleton Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPositionAd(int position, string tag)
    {
        if (position == Main)
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (position == Award)
        {
            Vungle.playAd(tag);
        }
    }
}
