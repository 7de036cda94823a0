/*
 * End-of-day results panel. On start it logs the screen, shows ads and music, then advances the
 * career by one day, sets the difficulty tier for the new day count, unlocks the next item when
 * its day is reached and raises the daily target every fifth day. The label then shows how many
 * days remain until the next unlock, and Continue goes through the unlock panel when an item was
 * just unlocked.
 */
using UnityEngine;

public class ScoreBoard : BasePanel
{
	public UILabel itemUnlockLabel;
	public GameObject goodjobTxt,newrecordTxt,replayBtn,continueBtn,tick,cross,conffetiParticle;
	int index ;
	private void Start()
	{
        MRUtilities.Instance.LogScreen("Win_MilkshakeShop");
        MRUtilities.Instance.ShowCrossPromoBanner();
        MRUtilities.Instance.ShowInterstitialAd(true);
        Singleton<SoundManager>.Instance.PlayBackgroundSound();
        CheckValuesRelatedToModes();
        // Runs after the day count has advanced; the label is hidden when an item was just
        // unlocked or none remain, and otherwise shows the days left, e.g. next unlock at day 6
        // with TotalDaysCount 4 gives "2".
        if (Singleton<GameManager>.Instance.isNewItemUnlocked || Singleton<GameManager>.Instance.UnlockItemIndex >= Singleton<GameManager>.Instance.numOfDaysToUnlockItems.Length)
            itemUnlockLabel.transform.parent.gameObject.SetActive(false);
        else
            itemUnlockLabel.text = (Singleton<GameManager>.Instance.numOfDaysToUnlockItems[Singleton<GameManager>.Instance.UnlockItemIndex] - Singleton<GameManager>.Instance.TotalDaysCount).ToString();

    }
    
    public void HomeBtnClicked()
    {
        GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
    }
    public void ContinueBtnClicked()
    {
        if (Singleton<GameManager>.Instance.isNewItemUnlocked)
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.ItemUnlocked);
        else
            GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.CareerMode);
    }

    void CheckValuesRelatedToModes()
    {
        Singleton<GameManager>.Instance.TotalDaysCount++;
        // Thresholds are checked from highest down with strict comparisons, so a day count equal
        // to a threshold stays in the lower tier; e.g. with trainingdays 2, day count 2 is
        // Training and day count 3 is BeginnerLevel.
        if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.midLevelDays)
        {
            Singleton<GameManager>.Instance.currDifficultyLevel = GameManager.DifficultyLevel.AdvancedLevel;
        }
        else if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.beginnerDays)
        {
            Singleton<GameManager>.Instance.currDifficultyLevel = GameManager.DifficultyLevel.MidLevel;
        }
        else if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.trainingdays)
        {
            Singleton<GameManager>.Instance.currDifficultyLevel = GameManager.DifficultyLevel.BeginnerLevel;
        }
        else
        {
            Singleton<GameManager>.Instance.currDifficultyLevel = GameManager.DifficultyLevel.Training;
        }

        // The bounds check comes first so the array is never read past its end once every item is
        // unlocked; the day must match exactly, so each item unlocks only on its listed day.
        if(Singleton<GameManager>.Instance.UnlockItemIndex < Singleton<GameManager>.Instance.numOfDaysToUnlockItems.Length && Singleton<GameManager>.Instance.TotalDaysCount == Singleton<GameManager>.Instance.numOfDaysToUnlockItems[Singleton<GameManager>.Instance.UnlockItemIndex])
        {
            Singleton<GameManager>.Instance.isNewItemUnlocked = true;
            Singleton<GameManager>.Instance.itemsToUnlock[Singleton<GameManager>.Instance.UnlockItemIndex].isLocked = false;
            Singleton<GameManager>.Instance.UnlockItemIndex++;
        }

        // Day counts 5, 10, 15 and so on each add one to the target for the following days.
        if(Singleton<GameManager>.Instance.TotalDaysCount % 5 ==0)
        {
            Singleton<GameManager>.Instance.CareerModeTarget = Singleton<GameManager>.Instance.CareerModeTarget + 1;
        }
    }

}
