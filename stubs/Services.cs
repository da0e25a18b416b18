// Stand-ins for the phone's services that can't run here: the ad network (GoogleAdMobManager,
// NotifierInterstitial), the app store's billing (CompleteProject.Purchaser), a third-party
// manager (YManager) and the share sheet (ShareSheet). Each prints what it would do.
using System;

public class GoogleAdMobManager
{
    private static GoogleAdMobManager instance = new GoogleAdMobManager();

    public static GoogleAdMobManager GetInstance()
    {
        return instance;
    }

    public void BannerShow()
    {
        Console.WriteLine("ad: banner shown");
    }

    public void BannerHide()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public void ShowInterstitialAd()
    {
        Console.WriteLine("ad: interstitial shown");
    }
}

public static class NotifierInterstitial
{
    // An interstitial is always loaded unless a test says otherwise.
    public static bool ready = true;

    public static bool IsInterstitionalReady()
    {
        return ready;
    }
}

public static class YManager
{
    public static void Create() { }
}

public static class ShareSheet
{
    public static void Share(string subject, string text)
    {
        Console.WriteLine("share: " + subject + " | " + text);
    }
}

namespace CompleteProject
{
    public static class Purchaser
    {
        // No store is here, so nothing is ever paid; only a test sets this.
        public static bool paid;

        public static void BuyProductID(string productId)
        {
            if (!paid)
            {
                Console.WriteLine("purchase not paid: " + productId);
                return;
            }
            // The store's purchase callback.
            Core.GetInstance().ShopBuySuccess(productId);
        }
    }
}
