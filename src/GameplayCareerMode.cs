/*
 * Runs one career-mode day of milkshake orders. Start counts the unlocked ingredients and hides
 * the locked ones. StartGame then deals a random order into an option set and starts one countdown
 * coroutine that runs for the rest of the day. Each order is a list of 1-based item ids in
 * itemsInOption, which is consumed from the front as the player clicks the matching pieces;
 * itemsInOptionMirror keeps an untouched copy so a wrong click can restore the whole order.
 * Completing an order scores a point and schedules ShowNextOption, which refills the timer and
 * deals again; when the countdown drops below zero, GameLost runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplayCareerMode : BasePanel
{
    public UILabel timerLb,targetLb,scoreLb,dayLb,goalLb,endServiceLb,scoreAddLb,expressionLb;
    public GameObject Milkshake,tray;
    public UITexture itemTxt, clockFiller;
    public Texture[] availableItems,availableIcings,availableAdons;
    public GameObject[]optionSets,scoopsItems,icingsItems,adonsItems;
    public Collider[] itemsColliders;
    public GameObject coinParticles,itemClone,itemClone2;
    public GameObject[] ticks;
    public GameObject transparentImage,highlightImage;
    /// <summary>
    /// Positions for placed pieces, indexed by currentPiece-1, so the first piece placed goes to
    /// element 0.
    /// </summary>
    public Vector3[] shakePiecesPos;
    /// <summary>
    /// Piece textures for each flavour; AssignIngredientItemsToOptions reads element
    /// currentPiece-1, so slot 0 shows a flavour's first piece, slot 1 its second and slot 2 its
    /// third.
    /// </summary>
    public Texture[] pieceOne;
    public Texture[] pieceTwo;
    public Texture[] pieceThree;
    /// <summary>
    /// The three counts are the exclusive upper bounds for the random picks in
    /// AssignIngredientItemsToOptions; rndIndex is shared scratch for those picks.
    /// </summary>
    private int availableItemsCount=0,currentOption,rndIndex;
    private int availableAdonsCount=0,availableIcingCount = 0;
    public int currCountdownValue, currTargetValue, currScoreValue;
    private bool isHandVisible = true;
    /// <summary>
    /// itemsInOption is the live order and shrinks from the front; itemsInOptionMirror is its copy
    /// for restarts; rndList feeds GenerateUniqueRandomNumber.
    /// </summary>
    List<int> itemsInOption,itemsInOptionMirror,rndList;
    /// <summary>
    /// True until the first correct piece of an attempt; it decides whether a wrong click flashes
    /// the expected item or plays the trash sound.
    /// </summary>
    private bool isFirstTime = true;
    /// <summary>
    /// 1-based number of the next piece to place; it is also used as a slot counter while dealing
    /// and reset to 1 afterwards.
    /// </summary>
    private int currentPiece = 1;
    /// <summary>
    /// Starting draw depth for toppings (ids above 3); each one takes the next depth, so later
    /// toppings render over earlier ones.
    /// </summary>
    private int depthValue = 7;
	public float offset =15;
	

	void Start ()
	{
        MRUtilities.Instance.LogScreen("CareerMode_MilkshakeShop");
        MRUtilities.Instance.HideCrossPromoBanner();
        Singleton<SoundManager>.Instance.StopOneShotGameLoop();
		Singleton<GameManager>.Instance.gameMode = GameManager.GameMode.CareerMode;
        Singleton<GameManager>.Instance.numOfIceCreams = 0; // Reset values for in Game
        Singleton<GameManager>.Instance.currScoreTimerMode = 0;
        transparentImage.GetComponent<TweenAlpha>().PlayForward();
        // TotalDaysCount starts from 0, so the first day shows as "Day 1".
        dayLb.text = "Day  " + (Singleton<GameManager>.Instance.TotalDaysCount+1);
        goalLb.text = "Goal: " + Singleton<GameManager>.Instance.CareerModeTarget;

        // Hide the hand movement after 3 days
        if (Singleton<GameManager>.Instance.TotalDaysCount>2)
            isHandVisible = false;
        
		// Must run before any order is dealt, because it sets the counts used as random bounds.
		InitializeArray ();
        targetLb.text = "0/" + Singleton<GameManager>.Instance.CareerModeTarget;
        // The lists are created after InitializeArray; StartGame only touches them after its
        // two-second wait.
        rndList = new List<int>();
        itemsInOption = new List<int>();
        itemsInOptionMirror = new List<int>();
        StartCoroutine(StartGame());

    }

    // Start the game
    public IEnumerator StartGame()
    {
        // The first order appears two seconds after Start.
        yield return new WaitForSeconds(2f);
        // Random.Range with ints excludes the upper bound, so the level's levelDifficultySets
        // value is how many option sets can appear; e.g. 2 allows sets 0 and 1, which means three-
        // or four-step orders.
        currentOption = Random.Range(0, Singleton<GameManager>.Instance.levelDifficultySets[Singleton<GameManager>.Instance.currDifficultyLevel]);
        optionSets[currentOption].SetActive(true);
        AssignIngredientItemsToOptions(availableItems, "milkshake", itemsInOption);
        // Started once per day; ShowNextOption refills currCountdownValue rather than starting
        // another coroutine.
        StartCoroutine(StartCountdown());
        // The copy is taken right after dealing, so the mirror holds the full order before any
        // click consumes it.
        PopulateMirrorLists();

        if (isHandVisible)
        {
            // Item ids are 1-based, so id n points the hand at itemsColliders[n-1].
            if (itemsInOption.Count > 0)
                itemsColliders[itemsInOption[0] - 1].transform.Find("hand").gameObject.SetActive(true);
        }
    }

    public IEnumerator StartCountdown()
    {
        // Ticks every 0.1 s and exits only once the value drops below zero. From the 200 set by
        // ShowNextOption that takes 201 ticks, about 20 seconds, while the filler drains 0.005 per
        // tick, from 1 to empty in 200 ticks.
        while (currCountdownValue >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            currCountdownValue--;
            clockFiller.fillAmount -= 0.005f;
            // In the last 70 ticks (about seven seconds) the warning sound is triggered on every
            // tick.
            if (currCountdownValue < 70)
            {
                Singleton<SoundManager>.Instance.PlayRunningOutofTimeSound();
            }
        }

        GameLost();
    }

    // assign number of items in each category and get their count
    public void InitializeArray()
    {
        // i tracks the dictionary position, so a locked entry hides the scene object at the same
        // index; the dictionary order must line up with scoopsItems, icingsItems and adonsItems.
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.milkshake_itemsList.Keys)
        {
            if(!Singleton<GameManager>.Instance.milkshake_itemsList[key].isLocked)
                availableItemsCount++;
            else
                scoopsItems[i].SetActive(false);
            i++;
        }

        i = 0;

        foreach (string key in Singleton<GameManager>.Instance.milkshake_icingsList.Keys)
        {
            if (!Singleton<GameManager>.Instance.milkshake_icingsList[key].isLocked)
                availableIcingCount++;
            else
                icingsItems[i].SetActive(false);
            i++;
        }

        i = 0;
        foreach (string key in Singleton<GameManager>.Instance.milkshake_adonsList.Keys)
        {
            if (!Singleton<GameManager>.Instance.milkshake_adonsList[key].isLocked)
                availableAdonsCount++;
            else
                adonsItems[i].SetActive(false);
            i++;
        }
    }

    // Functionality of the buttons in the Scene
    public void IngredientsItemClicked(GameObject item)
	{
        // Item objects are named by their integer id; a click is correct only when it matches the
        // head of itemsInOption.
        if (itemsInOption.Count>0 && int.Parse(item.name) == itemsInOption[0])
        {
            Singleton<SoundManager>.Instance.PlayItemSound(0);
            // Ids 1 to 3 are flavours whose look depends on the slot, so the texture path adds the
            // piece number; e.g. flavour 2 placed as the second piece loads "items/2/2". Higher
            // ids load a single texture by name.
            if (int.Parse(item.name) < 4)
                itemTxt.mainTexture = Resources.Load<Texture>("items/"+itemsInOption[0]+"/"+currentPiece);
            else
                itemTxt.mainTexture = Resources.Load<Texture>("items/" + item.name);

            // Removing the head makes the next required id the new itemsInOption[0].
            itemsInOption.RemoveAt(0);
            // The placed piece is a copy of the itemTxt preview parented under Milkshake, so
            // DestroyChildren on Milkshake removes every placed piece.
            itemClone = NGUITools.AddChild(Milkshake, this.itemTxt.gameObject);
            itemClone.transform.localPosition = shakePiecesPos[currentPiece-1];
            itemClone.GetComponent<UITexture>().MakePixelPerfect();
            if (int.Parse(item.name)>3)
                itemClone.GetComponent<UITexture>().depth = depthValue++;
			
            itemClone.SetActive(true);
            if (!itemClone.GetComponent<Animation>().isPlaying)
                itemClone.GetComponent<Animation>().Play();

            currentPiece++;
            isFirstTime = false;
            // Handle the hand movement to the next option
            if (isHandVisible)
            {
                if (itemsInOption.Count > 0)
                    itemsColliders[itemsInOption[0] - 1].transform.Find("hand").gameObject.SetActive(true);
            }
            // Hide the hand movement
            if(isHandVisible)
                item.transform.Find("hand").gameObject.SetActive(false);

            if (isHandVisible)
            {
                // The line above has just hidden this button's hand, so this puts it back when the
                // next required id is the same as this one.
                if (itemsInOption.Count > 0 && itemsInOption[0] == int.Parse(item.name))
                    item.transform.Find("hand").gameObject.SetActive(true);
            }
            // Checking if the player has added all the ingredients
            if (itemsInOption.Count == 0)
            {
                Singleton<SoundManager>.Instance.PlayTargetDoneSound();
                tray.GetComponent<TweenPosition>().PlayForward();
                // Blocks further clicks until ShowNextOption re-enables the colliders 1.6 s later.
                DisableColliders();
                currScoreValue++;
                ShowCoinParticles();
                targetLb.text = currScoreValue + "/" + Singleton<GameManager>.Instance.CareerModeTarget;
                Invoke ("ShowNextOption", 1.6f);
                ticks[0].SetActive(true);
            }
        }
        else
        {
            // A wrong first click flashes the highlight on the expected item; a wrong click after
            // some pieces are placed plays the trash sound instead. Both cases restart the order
            // below.
            if (isFirstTime && itemsInOption.Count>0 && itemsInOption[0] != int.Parse(item.name))
            {
                itemsColliders[itemsInOption[0] - 1].transform.Find("highlight").GetComponent<TweenAlpha>().ResetToBeginning();
                itemsColliders[itemsInOption[0] - 1].transform.Find("highlight").GetComponent<TweenAlpha>().PlayForward();
                Singleton<SoundManager>.Instance.PlayWrongOptionSound();
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayTrashSound();
            }
            
            if (isHandVisible)
            {
                if (itemsInOption.Count > 0)
                    itemsColliders[itemsInOption[0] - 1].transform.Find("hand").gameObject.SetActive(false);
            }

            // Restores the full order from the mirror and clears the shake.
            PressedWrongOption();
        }
	}

    // Assigning random ingredient items into the available option sets(Training or Advanced)
    private void AssignIngredientItemsToOptions(Texture[] itemsArray, string itemTag, List<int> itemsList)
    {
        // Deals the three base slots. For each slot, a flavour index below availableItemsCount
        // chooses which piece array fills it, and that index plus one is added to the order; e.g.
        // picks 1, 0, 2 give the order [2, 1, 3], with the slots showing pieceTwo[0], pieceOne[1]
        // and pieceThree[2].
        for (int i = 0; i < 3; i++)
        {
            rndIndex = Random.Range(0, availableItemsCount);
            if (rndIndex == 0)
            {
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().mainTexture = pieceOne[currentPiece-1];
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().MakePixelPerfect();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().PlayForward();
                // The slot is renamed to its texture's name so the object name matches the piece
                // shown.
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).name = pieceOne[currentPiece-1].name;
                itemsList.Add(rndIndex + 1);
            }
                
            else if (rndIndex == 1)
            {
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().mainTexture = pieceTwo[currentPiece-1];
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().MakePixelPerfect();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().PlayForward();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).name = pieceTwo[currentPiece - 1].name;
                itemsList.Add(rndIndex + 1);
            }
                
            else if (rndIndex == 2)
            {
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().mainTexture = pieceThree[currentPiece - 1];
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<UITexture>().MakePixelPerfect();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().ResetToBeginning();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).GetComponent<TweenScale>().PlayForward();
                optionSets[currentOption].transform.Find(itemTag).GetChild(i).name = pieceThree[currentPiece - 1].name;
                itemsList.Add(rndIndex + 1);
            }
            currentPiece++;
        }
        // Resets the counter used as a slot index, so placement starts again at piece 1.
        currentPiece = 1;
        // Option sets above 0 add an icing in child 3, and sets above 1 also add an add-on in
        // child 4, so orders have three, four or five steps; those ids come from texture names,
        // which must parse as integers.
        if (currentOption > 0)
        {
            rndIndex = Random.Range(0, availableIcingCount);
            optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<UITexture>().mainTexture = availableIcings[rndIndex];
            optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<UITexture>().MakePixelPerfect();
            optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<TweenScale>().ResetToBeginning();
            optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<TweenScale>().PlayForward();
            optionSets[currentOption].transform.Find(itemTag).GetChild(3).name = availableIcings[rndIndex].name;
            itemsList.Add(int.Parse(availableIcings[rndIndex].name));
        }

        if (currentOption > 1)
        {
            rndIndex = Random.Range(0, availableAdonsCount);
            optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<UITexture>().mainTexture = availableAdons[rndIndex];
            optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<UITexture>().MakePixelPerfect();
            optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<TweenScale>().ResetToBeginning();
            optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<TweenScale>().PlayForward();
            optionSets[currentOption].transform.Find(itemTag).GetChild(4).name = availableAdons[rndIndex].name;
            itemsList.Add(int.Parse(availableAdons[rndIndex].name));
        }
    }

    // Update the views while changing the options
    void ShowNextOption()
	{
        Singleton<GameManager>.Instance.numOfIceCreams++;
        // An equality check, so it fires on the order that brings the score exactly to the target.
        if(currScoreValue== Singleton<GameManager>.Instance.CareerModeTarget)
        {
            GameWin();
        }
        Singleton<SoundManager>.Instance.StopInGameLoop();
        isFirstTime = true;
        currentPiece = 1;
        depthValue = 7;
        ticks[0].SetActive(false);
        clockFiller.fillAmount = 1;
        // Refills the running countdown instead of restarting it: 200 ticks of 0.1 s.
        currCountdownValue = 200;
        // Removes the finished shake's pieces before the next order is dealt.
        NGUITools.DestroyChildren(Milkshake.transform);
        optionSets[currentOption].SetActive(false);
        currentOption = Random.Range(0, Singleton<GameManager>.Instance.levelDifficultySets[Singleton<GameManager>.Instance.currDifficultyLevel]);
        optionSets[currentOption].SetActive(true);
        // itemsInOption is already empty here because the order was completed, so only the mirror
        // and rndList need clearing before the deal.
        itemsInOptionMirror.Clear();
        rndList.Clear();
        AssignIngredientItemsToOptions(availableItems,"milkshake",itemsInOption);
        PopulateMirrorLists();
        EnableColliders();

        if (isHandVisible)
        {
            if (itemsInOption.Count > 0)
                itemsColliders[itemsInOption[0] - 1].transform.Find("hand").gameObject.SetActive(true);
        }

    }

    // Remove all the items and start the Item Selection Process from the beginning
    void PressedWrongOption()
    {
        currentPiece = 1;
        depthValue = 7;
        ticks[0].SetActive(false);
        isFirstTime = true;
        // The shake tweens out now, while the pieces are destroyed 0.26 s later in
        // DesctroyIceCreamsItems, so the scale and alpha tweens play first.
        Milkshake.GetComponent<TweenScale>().PlayForward();
        Milkshake.GetComponent<TweenAlpha>().PlayForward();
        // Rebuilds the order from the mirror, so the player restarts the same order from its first
        // step.
        itemsInOption.Clear();
        PopulateLists();

        if (isHandVisible)
        {
            if (itemsInOption.Count > 0)
                itemsColliders[itemsInOption[0] - 1].transform.Find("hand").gameObject.SetActive(true);
        }

        Invoke("DesctroyIceCreamsItems", 0.26f);
    }

    void DesctroyIceCreamsItems()
    {
        NGUITools.DestroyChildren(Milkshake.transform);
        // Rewinds the shake's tweens so the next attempt's pieces appear at normal scale and
        // alpha.
        Milkshake.GetComponent<TweenScale>().ResetToBeginning();
        Milkshake.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    // To store the random values until the player won
    void PopulateMirrorLists()
    {
        // Copies the ints by value, so later RemoveAt calls on itemsInOption leave this copy
        // intact.
        foreach (int i in itemsInOption)
            itemsInOptionMirror.Add(i);
    }
    // Resetting it back if the player clicked wrong options
    void PopulateLists()
    {
        foreach (int i in itemsInOptionMirror)
            itemsInOption.Add(i);
    }

    // Display endDayScore Board
    void GameWin()
    {
        Singleton<SoundManager>.Instance.StopInGameLoop();
        // Both end paths fade the overlay out over 1.5 s with no delay, show the end labels and
        // push the result panel after 2.5 s.
        transparentImage.GetComponent<TweenAlpha>().delay = 0;
        transparentImage.GetComponent<TweenAlpha>().duration = 1.5f;
        transparentImage.GetComponent<TweenAlpha>().PlayReverse();
        endServiceLb.gameObject.SetActive(true);
        expressionLb.text = "Impressive";
        expressionLb.gameObject.SetActive(true);
        StartCoroutine(ShowGameWinScreen());

    }
    void GameLost()
    {
        Singleton<SoundManager>.Instance.PlayTimeoutSound();
        Singleton<SoundManager>.Instance.StopInGameLoop();
        transparentImage.GetComponent<TweenAlpha>().delay = 0;
        transparentImage.GetComponent<TweenAlpha>().duration = 1.5f;
        transparentImage.GetComponent<TweenAlpha>().PlayReverse();
        endServiceLb.gameObject.SetActive(true);
        expressionLb.text = "Oops..";
        expressionLb.gameObject.SetActive(true);
        StartCoroutine(ShowGameLoseScreen());
    }

    public IEnumerator ShowGameWinScreen()
    {
        yield return new WaitForSeconds(2.5f);
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WinScreen);
    }

    public IEnumerator ShowGameLoseScreen()
    {

        yield return new WaitForSeconds(2.5f);
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.LoseScreen);
    }

    int GenerateUniqueRandomNumber()
    {
        int randomNumber;
        // Draws without replacement: the picked value is removed so later calls can't return it;
        // on an empty list the indexing throws.
        int index = Random.Range(0, rndList.Count);
        randomNumber = rndList[index];
        rndList.Remove(randomNumber);
        return randomNumber;
    }

    // Disable the Colliders
    void DisableColliders()
    {
        foreach (Collider itemCollider in itemsColliders)
            itemCollider.enabled = false;
    }
    // Enable the Colliders
    void EnableColliders()
    {
        foreach (Collider itemCollider in itemsColliders)
            itemCollider.enabled = true;
    }

    // Show the particle effects after completing an order
    void ShowCoinParticles()
    {
        Singleton<SoundManager>.Instance.PlayCoinsSound();
        // Shows the running total, not the amount added, so the third finished order shows "+3".
        scoreAddLb.text = "+" + currScoreValue;
        // Each tween is rewound before playing so it replays on every finished order.
        scoreAddLb.GetComponent<TweenAlpha>().ResetToBeginning();
        scoreAddLb.GetComponent<TweenAlpha>().PlayForward();
        scoreAddLb.GetComponent<TweenPosition>().ResetToBeginning();
        scoreAddLb.GetComponent<TweenPosition>().PlayForward();
        scoreAddLb.GetComponent<TweenScale>().ResetToBeginning();
        scoreAddLb.GetComponent<TweenScale>().PlayForward();
        // A new coin effect is spawned as a child of this panel for each finished order.
        itemClone2 = NGUITools.AddChild(this.gameObject, coinParticles);
        itemClone2.transform.localPosition = new Vector3(0, 558, 0);
        itemClone2.transform.localRotation = Quaternion.Euler(90,0,0);
        itemClone2.SetActive(true);
    }
}
