// Stand-in for the game's ad manager and its ad networks: each call prints the ad shown or hidden.
using System.Runtime.CompilerServices;
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    void Log([CallerMemberName] string call = "")
    {
        Debug.Log("Ads: " + call);
    }

    public void HideAdmobBannerAtTopLeft()
    {
        Log();
    }

    public void HideAdmobBannerAtTopRight()
    {
        Log();
    }

    public void HideAdmobBannerAtBottomLeft()
    {
        Log();
    }

    public void HideAdmobBannerAtBottomRight()
    {
        Log();
    }

    public void ShowAdmobBannerAtTopLeft()
    {
        Log();
    }

    public void ShowAdmobBannerAtTopRight()
    {
        Log();
    }

    public void ShowAdmobBannerAtBottomLeft()
    {
        Log();
    }

    public void ShowStartAppInterstitial()
    {
        Log();
    }

    public void ShowAppLovinInterstitial()
    {
        Log();
    }
}
