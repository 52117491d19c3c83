/*
 * Builds a character-select screen by filling its empty Unity-object fields through reflection and
 * hiding its dialogs, then, after login, runs the frame loop and prints what the screen shows.
 */
using System;
using System.Linq;
using System.Reflection;
using LevelObjects;
using MMO.Client.Unity.Reseption;
using MMO.Server;
using UI;
using UnityEngine;
using UnityEngine.UI;

public static class Garage
{
    public static SelectCharacterScreen Build()
    {
        SelectCharacterScreen screen = new GameObject("SelectCharacterScreen").AddComponent<SelectCharacterScreen>();
        Wire(screen);
        screen.m_showAds.gameObject.AddComponent<Image>();
        Wire(screen.m_showAds);
        // Wire also works on a plain Image: its null sprite is not a Component, so it gets a new
        // Sprite from its parameterless constructor.
        Wire(screen.m_showAds.GetComponent<Image>());
        StarterPackBanner banner = new GameObject("StarterPackBanner").AddComponent<StarterPackBanner>();
        banner.transform.SetParent(screen.transform, false);
        // Set before wiring, because Wire only fills fields that are still null and would
        // otherwise replace m_root with a new object.
        banner.m_root = screen;
        Wire(banner);
        foreach (string hidden in "m_changeNameDlg m_buyTankDlg m_rewardDlg m_social m_rewardEndGameDlg m_garagePage m_arsenalPage m_socialDlg m_gameModeSelectDlg".Split(' '))
        {
            ((Component)typeof(SelectCharacterScreen).GetField(hidden).GetValue(screen)).gameObject.SetActive(false);
        }
        return screen;
    }

    public static void Wire(Component owner)
    {
        foreach (FieldInfo f in owner.GetType().GetFields().Where(f => f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)) && f.GetValue(owner) == null))
        {
            if (!f.FieldType.IsSubclassOf(typeof(Component)))
            {
                f.SetValue(owner, Activator.CreateInstance(f.FieldType));
                continue;
            }
            GameObject go = new GameObject(f.Name);
            // Fields ending in Pref stay at the root, so they never appear among the owner's
            // children that Main lists.
            if (!f.Name.EndsWith("Pref"))
                go.transform.SetParent(owner.transform, false);
            // The new GameObject already holds a Transform, so a Transform field reuses it instead
            // of gaining a second one.
            f.SetValue(owner, go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Rc.Instance.Login(new GameServer(), args.Length > 0 ? args[0] : "guest");
        SelectCharacterScreen screen = Garage.Build();
        // 3 s at 0.02 s per step is 150 steps.
        Engine.Run(3);
        Console.WriteLine("Player: " + screen.m_playerName.text);
        Console.WriteLine("Level: " + screen.m_levelName.text);
        Console.WriteLine("XP: " + screen.m_xpValue.text + " (fill " + screen.m_xpFill.fillAmount.ToString("0.00") + ")");
        // Single throws unless exactly one TankView exists.
        Console.WriteLine("Vehicle: " + UnityEngine.Object.FindObjectsOfType<TankView>().Single().name);
        Console.WriteLine("Shown: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == screen.transform && t.gameObject.activeSelf).Select(t => t.name)));
    }
}
