// Stand-in for MRUtilities, the ad, analytics and cross-promotion service: each call prints one
// line of what it was asked; no ad or banner is shown and nothing is sent.
using System;

public class MRUtilities
{
    public static readonly MRUtilities Instance = new MRUtilities();

    public void LogScreen(string screenName)
    {
        Console.WriteLine("analytics: screen " + screenName);
    }

    public void ShowCrossPromoBanner()
    {
        Console.WriteLine("cross-promotion banner: show");
    }

    public void HideCrossPromoBanner()
    {
        Console.WriteLine("cross-promotion banner: hide");
    }

    public void ShowInterstitialAd(bool showNow)
    {
        Console.WriteLine("interstitial ad: requested (" + showNow + "), none shown");
    }
}
