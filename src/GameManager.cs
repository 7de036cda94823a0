using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state across panels: the items and their unlocks, the day count, difficulty and goal.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameMode { CareerMode }
    public enum DifficultyLevel { Training, BeginnerLevel, MidLevel, AdvancedLevel }

    /// <summary>
    /// An ingredient; its id is its place across the three lists, from 1.
    /// </summary>
    public class Item
    {
        public bool isLocked;

        public Item(bool isLocked)
        {
            this.isLocked = isLocked;
        }
    }

    public Dictionary<string, Item> milkshake_itemsList = new Dictionary<string, Item>
    {
        { "Chocolate", new Item(false) }, { "Strawberry", new Item(false) }, { "Vanilla", new Item(false) }
    };
    public Dictionary<string, Item> milkshake_icingsList = new Dictionary<string, Item>
    {
        { "Chocolate Syrup", new Item(false) }, { "Caramel", new Item(true) }, { "Whipped Cream", new Item(true) }
    };
    public Dictionary<string, Item> milkshake_adonsList = new Dictionary<string, Item>
    {
        { "Cherry", new Item(false) }, { "Sprinkles", new Item(true) }
    };
    // The very items of the lists above, in unlock order, with their names and days.
    public Item[] itemsToUnlock;
    public string[] itemsNames = { "Caramel", "Sprinkles", "Whipped Cream" };
    public int[] numOfDaysToUnlockItems = { 2, 4, 6 };
    public int UnlockItemIndex = 0, TotalDaysCount = 0, CareerModeTarget = 3;
    public int trainingdays = 1, beginnerDays = 3, midLevelDays = 6;
    // How many option sets each difficulty draws from: 0 is base pieces, 1 adds an icing, 2 an add-on.
    public Dictionary<DifficultyLevel, int> levelDifficultySets = new Dictionary<DifficultyLevel, int>
    {
        { DifficultyLevel.Training, 1 }, { DifficultyLevel.BeginnerLevel, 2 }, { DifficultyLevel.MidLevel, 3 }, { DifficultyLevel.AdvancedLevel, 3 }
    };
    public GameMode gameMode = GameMode.CareerMode;
    public int numOfIceCreams, currScoreTimerMode;
    public bool isNewItemUnlocked;
    public DifficultyLevel currDifficultyLevel = DifficultyLevel.Training;

    void Awake()
    {
        itemsToUnlock = new Item[] { milkshake_icingsList["Caramel"], milkshake_adonsList["Sprinkles"], milkshake_icingsList["Whipped Cream"] };
    }
}
