/*
 * Main menu panel that logs the screen, hides the cross-promo banner, plays background music and
 * sends its buttons to gameplay or to store pages.
 */
using UnityEngine;

public class MainMenu_Burger : BasePanel
{
    public UIInput deviceID;

    private void Start()
    {
        MRUtilities.Instance.LogScreen("MainMenu_MilkshakeShop");
        MRUtilities.Instance.HideCrossPromoBanner();
		Singleton<SoundManager>.Instance.PlayBackgroundSound();
    }

    public void PlayBtnClicked()
    {
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
        // A pending unlock is shown first; that panel's Continue then pushes career mode.
        if(Singleton<GameManager>.Instance.isNewItemUnlocked)
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.ItemUnlocked);
        else
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.CareerMode);
    }

    public void RateUsBtnClicked()
    {
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
        // Opens the store listing through a market URI handed to the platform.
        Application.OpenURL("market://details?id=com.tiddygames.milkshakeshop");
    }

       public void MorefunBtnClicked()
    {
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
        Application.OpenURL("market://search?q=pub:Callator+Games");
    }
}
