/*
 * Shows the item unlocked at the end of the last day, then continues into career mode.
 */
using UnityEngine;

public class NewItem : BasePanel {

    public UILabel itemNameLb;
    public UITexture unlockedItem;
    public Texture[] items;
	// Use this for initialization
	void Start () {
        MRUtilities.Instance.LogScreen("NewItemUnlocked_MilkshakeShop");
        MRUtilities.Instance.HideCrossPromoBanner();
        // Clears the flag so Play and Continue go straight to career mode afterwards.
        Singleton<GameManager>.Instance.isNewItemUnlocked = false;
        // ScoreBoard increments UnlockItemIndex right after unlocking, so the item just unlocked
        // is at UnlockItemIndex-1.
        itemNameLb.text = Singleton<GameManager>.Instance.itemsNames[Singleton<GameManager>.Instance.UnlockItemIndex-1];
        unlockedItem.mainTexture = items[Singleton<GameManager>.Instance.UnlockItemIndex - 1];
        unlockedItem.MakePixelPerfect();
    }

    public void ContinuedButtonClicked()
    {
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.CareerMode);
    }


}
