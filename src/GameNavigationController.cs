using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one panel at a time, a fresh copy of its state's prefab so that its Start runs again, and
/// keeps the stack of states that led to it.
/// </summary>
public class GameNavigationController : MonoBehaviour
{
    public enum GameState { MainMenu, CareerMode, WinScreen, LoseScreen, ItemUnlocked }

    public static GameNavigationController Instance;

    // One panel prefab per state, in the order of GameState; the prefabs themselves never run.
    public GameObject[] panels;
    private List<GameState> states = new List<GameState>();
    private GameObject shownPanel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PushPanel(GameState.MainMenu);
    }

    public void PushPanel(GameState state)
    {
        states.Add(state);
        ShowPanel(state);
    }

    // Drops the states above the last one equal to state, and shows that one again.
    public void PopMenuToState(GameState state)
    {
        int index = states.LastIndexOf(state);
        states.RemoveRange(index + 1, states.Count - index - 1);
        ShowPanel(state);
    }

    void ShowPanel(GameState state)
    {
        Destroy(shownPanel);
        shownPanel = NGUITools.AddChild(gameObject, panels[(int)state]);
    }
}
