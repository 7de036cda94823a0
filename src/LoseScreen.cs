/*
 * Lose panel: on start it logs the screen, shows the cross-promo banner and an interstitial ad,
 * and restarts background music; its buttons pop the navigation stack back to the main menu or to
 * career mode for a replay.
 */
using UnityEngine;

public class LoseScreen : BasePanel
{
    private void Start()
    {
        MRUtilities.Instance.LogScreen("Lose_MilkshakeShop");
        
        MRUtilities.Instance.ShowCrossPromoBanner();
        MRUtilities.Instance.ShowInterstitialAd(true);
        Singleton<SoundManager>.Instance.PlayBackgroundSound();
    }

    public void HomeBtnClicked()
    {
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
    }
    public void ReplayBtnClicked()
    {
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.CareerMode);

    }
   

}
