// Stand-ins for the ad service (AdsHandler) and Google Universal Analytics (Analytics): they print
// what they are asked for and call no server.
using System;

public class AdsHandler
{
    public static AdsHandler Instance = new AdsHandler();

    public void LoadAd()
    {
        Console.WriteLine("Ad: an ad was asked for");
    }

    /// <summary>
    /// The stand-in's video always plays to the end.
    /// </summary>
    public void ShowRewardedVideo(Action onWatched)
    {
        Console.WriteLine("Ad: a rewarded video was shown");
        onWatched();
    }
}

public class Analytics
{
    public static Analytics gua = new Analytics();

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
    {
        Console.WriteLine("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + eventValue);
    }
}
