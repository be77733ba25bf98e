// Stand-ins of the outside services (not the real ones): the device's vibrator and the ad services.
// They print what they would do; no real ad is shown.
using System;
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long milliseconds) => Console.WriteLine("vibrate " + milliseconds + " ms");
}

public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance;

    void Awake() => instance = this;

    public void InitializeAdmob() => Console.WriteLine("ads: initialize Admob");

    public void InitializeUnityAds() => Console.WriteLine("ads: initialize Unity Ads");

    public void ShowInterstitialAdmob() => Console.WriteLine("ads: Admob interstitial");

    public void ShowInterstitialUnityAds() => Console.WriteLine("ads: Unity Ads interstitial");
}

public class Adcontroller : MonoBehaviour
{
    public static Adcontroller instance;

    void Awake() => instance = this;

    public void ShowVideoOrInterstitialAD() => Console.WriteLine("ads: video or interstitial");
}
