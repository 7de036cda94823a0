// The engine's part of the game: in Unity the scene file and the prefabs hold these objects with
// each script's inspector fields set; here the scene is built in code on the stand-ins of stubs/,
// and typed taps are handed to the shown panel's buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    public const float FrameTime = 0.02f;

    // The navigation controller with the five panel prefabs; it starts on the next frame.
    public static GameNavigationController Build()
    {
        var controller = new GameObject("GameNavigationController").AddComponent<GameNavigationController>();
        var scoreBoard = Panel(out ScoreBoard win);
        win.itemUnlockLabel = Add<UILabel>(Child(scoreBoard, "itemUnlock"), "itemUnlockLabel");
        var newItemPanel = Panel(out NewItem newItem);
        newItem.itemNameLb = Add<UILabel>(newItemPanel, "itemNameLb");
        newItem.unlockedItem = Add<UITexture>(newItemPanel, "unlockedItem");
        newItem.items = Pictures("5", "8", "6");
        controller.panels = new[] { Panel(out MainMenu_Burger _), CareerDay(), scoreBoard, Panel(out LoseScreen _), newItemPanel };
        return controller;
    }

    static GameObject CareerDay()
    {
        var panel = Panel(out GameplayCareerMode day);
        day.dayLb = Add<UILabel>(panel, "dayLb");
        day.goalLb = Add<UILabel>(panel, "goalLb");
        day.targetLb = Add<UILabel>(panel, "targetLb");
        day.scoreAddLb = Add<UILabel>(panel, "scoreAddLb");
        With<TweenAlpha, TweenPosition, TweenScale>(day.scoreAddLb.gameObject);
        day.endServiceLb = Add<UILabel>(panel, "endServiceLb", false);
        day.expressionLb = Add<UILabel>(panel, "expressionLb", false);
        day.Milkshake = With<TweenScale, TweenAlpha>(Child(panel, "Milkshake"));
        day.tray = With<TweenPosition>(Child(panel, "tray"));
        day.itemTxt = Add<UITexture>(panel, "itemTxt", false);
        With<Animation>(day.itemTxt.gameObject);
        day.clockFiller = Add<UITexture>(panel, "clockFiller");
        day.coinParticles = Child(panel, "coinParticles", false);
        day.ticks = new[] { Child(Child(panel, "ticks"), "tick", false) };
        day.transparentImage = With<TweenAlpha>(Child(panel, "transparentImage"));
        day.optionSets = new GameObject[3];
        for (int set = 0; set < 3; set++)
        {
            day.optionSets[set] = Child(panel, "optionSet" + set, false);
            var shake = Child(day.optionSets[set], "milkshake");
            for (int slot = 0; slot < 5; slot++)
                With<TweenScale>(Add<UITexture>(shake, "slot" + slot).gameObject);
        }
        // One ingredient button per item id, named by it.
        day.itemsColliders = Enumerable.Range(1, 8).Select(id =>
        {
            var button = Child(panel, id.ToString());
            Child(button, "hand", false);
            With<TweenAlpha>(Child(button, "highlight"));
            return button.AddComponent<Collider>();
        }).ToArray();
        var buttons = day.itemsColliders.Select(collider => collider.gameObject).ToArray();
        day.scoopsItems = buttons[0..3];
        day.icingsItems = buttons[3..6];
        day.adonsItems = buttons[6..8];
        day.availableIcings = Pictures("4", "5", "6");
        day.availableAdons = Pictures("7", "8");
        // Each flavour's three pieces carry its id, so the order on show reads as the ids to tap.
        day.pieceOne = Pictures("1", "1", "1");
        day.pieceTwo = Pictures("2", "2", "2");
        day.pieceThree = Pictures("3", "3", "3");
        day.shakePiecesPos = new Vector3[5];
        day.currCountdownValue = 200;
        return panel;
    }

    static GameObject Panel<T>(out T script) where T : BasePanel
    {
        var panel = new GameObject(typeof(T).Name);
        panel.SetActive(false);
        script = panel.AddComponent<T>();
        return panel;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component => Child(parent, name, active).AddComponent<T>();

    static GameObject With<T>(GameObject obj) where T : Component
    {
        obj.AddComponent<T>();
        return obj;
    }

    static GameObject With<T1, T2>(GameObject obj) where T1 : Component where T2 : Component => With<T2>(With<T1>(obj));

    static void With<T1, T2, T3>(GameObject obj) where T1 : Component where T2 : Component where T3 : Component => With<T3>(With<T1, T2>(obj));

    static Texture[] Pictures(params string[] names) => names.Select(name => new Texture { name = name }).ToArray();

    public static GameObject ShownPanel(GameNavigationController controller) => controller.transform.GetChild(0).gameObject;

    // The order on show in a career day, as the ids to tap.
    public static IEnumerable<string> Order(GameNavigationController controller)
    {
        var day = ShownPanel(controller).GetComponent<GameplayCareerMode>();
        var set = day?.optionSets.FirstOrDefault(optionSet => optionSet.activeSelf);
        if (set == null)
            return Enumerable.Empty<string>();
        var slots = set.transform.Find("milkshake");
        return Enumerable.Range(0, slots.childCount).Select(slots.GetChild)
            .Where(slot => slot.GetComponent<UITexture>().mainTexture != null).Select(slot => slot.name);
    }

    // The shown panel, the text of its visible labels and the order on show.
    public static string Screen(GameNavigationController controller)
    {
        var panel = ShownPanel(controller);
        var lines = new List<string> { "== " + panel.name };
        AddLabels(panel.transform, lines);
        string order = string.Join(" ", Order(controller));
        if (order.Length > 0)
            lines.Add("order: " + order);
        return string.Join(Environment.NewLine, lines);
    }

    static void AddLabels(Transform transform, List<string> lines)
    {
        if (!transform.gameObject.activeSelf)
            return;
        var label = transform.GetComponent<UILabel>();
        if (!string.IsNullOrEmpty(label?.text))
            lines.Add(label.name + ": " + label.text);
        for (int i = 0; i < transform.childCount; i++)
            AddLabels(transform.GetChild(i), lines);
    }

    public static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
            Engine.Frame(FrameTime);
    }

    // Presses a button of the shown panel: its public method, with the panel's child of that
    // name when one is given. A hidden child or a disabled collider takes no tap.
    public static void Press(GameNavigationController controller, string method, string childName = null)
    {
        var panel = ShownPanel(controller);
        var script = panel.GetComponent<BasePanel>();
        var button = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        var child = childName == null ? null : panel.transform.Find(childName)?.gameObject;
        if (button == null || button.GetParameters().Length != (childName == null ? 0 : 1))
            Console.WriteLine("no button " + method + (childName == null ? "" : " with a name") + " on " + panel.name);
        else if (childName != null && child == null)
            Console.WriteLine("no " + childName + " on " + panel.name);
        else if (child != null && (!child.activeInHierarchy || child.GetComponent<Collider>()?.enabled == false))
            Console.WriteLine(childName + " can't be tapped now");
        else
            button.Invoke(script, child == null ? null : new object[] { child });
    }
}
