using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PathologicalGames;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What every test class starts from: a reset host and stand-ins, a fresh data folder, the actions
/// reported, and the builders of the scenes as the host builds them.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string path = Directory.CreateTempSubdirectory ().FullName;
    protected readonly List<(PlayerAction action, string[] param)> reported = new List<(PlayerAction, string[])> ();
    protected List<PlayerAction> actions => reported.ConvertAll (r => r.action);

    protected SceneTest ()
    {
        Host.Reset ();
        PlayFabStandIn.Reset ();
        PoolManager.Reset ();
        UnbiasedTime.Offset = TimeSpan.Zero;
        Application.persistentDataPath = path;
        PlayerActionTracker.OnPlayerAction += Record;
    }

    public void Dispose () { PlayerActionTracker.OnPlayerAction -= Record; }

    void Record (PlayerAction action, params string[] param) { reported.Add ((action, param)); }

    /// <summary>A component on its own object: wired and set while inactive, then activated (Awake sees the fields).</summary>
    protected static T Build<T> (string name, Action<T> set = null, Transform parent = null) where T : Component
    {
        var go = new GameObject (name);
        go.SetActive (false);
        if (parent != null) go.transform.SetParent (parent);
        var c = go.AddComponent<T> ();
        Host.Wire (c);
        set?.Invoke (c);
        go.SetActive (true);
        return c;
    }

    /// <summary>Each component as <see cref="Build{T}"/> does, on an object named after its type.</summary>
    protected static void Build (params Type[] types)
    {
        foreach (var t in types) {
            var go = new GameObject (t.Name);
            go.SetActive (false);
            Host.Wire (go.AddComponent (t));
            go.SetActive (true);
        }
    }

    protected static GameObject Prefab<T> (string name, Action<T> set = null) where T : Component
    {
        var prefab = Host.Prefab (name, typeof (T));
        Host.Wire (prefab.GetComponent<T> ());
        set?.Invoke (prefab.GetComponent<T> ());
        return prefab;
    }

    protected static GameObject[] Parts (Component c, string name, int n)
    {
        return Enumerable.Range (0, n).Select (i => { var g = new GameObject (name + i); g.transform.SetParent (c.transform); return g; }).ToArray ();
    }

    protected static Text[] Labels (Component c, string name, int n) { return Parts (c, name, n).Select (g => g.AddComponent<Text> ()).ToArray (); }

    /// <summary>The part Host.Wire made for that field.</summary>
    protected static GameObject Part (Component c, string field) { return c.transform.Find (field).gameObject; }

    protected static string Label (Component c, string field) { return Part (c, field).GetComponent<Text> ().text; }

    /// <summary>A menu panel: an inactive child of the MenuEventManager, shown by name.</summary>
    protected static GameObject Panel (Component menus, string name)
    {
        var panel = new GameObject (name);
        panel.transform.SetParent (menus.transform);
        panel.SetActive (false);
        return panel;
    }

    protected static GameObject Menu (string name) { return MenuEventManager.Instance.transform.Find (name).gameObject; }
    protected static GenericPromptManager Prompt { get { return GenericPromptManager.Instance; } }
    protected static PlayerDataManager Data { get { return PlayerDataManager.Instance; } }

    /// <summary>
    /// A hero card's parts as its prefab holds them: the colours, four rarities, stars, the three
    /// status labels (free, team, mission) and the four skill labels.
    /// </summary>
    protected static void CardParts (HeroCard c, int colors)
    {
        c.colors = Parts (c, "Color", colors);
        c.rarityCards = Parts (c, "Rarity", 4);
        c.stars = Parts (c, "Star", 5);
        c.activeStars = Parts (c, "ActiveStar", 5);
        c.statusLabels = Parts (c, "Status", 3);
        c.expeditionStatsLabel = Labels (c, "Skill", 4);
    }

    /// <summary>The Menu scene's hero, loot, tech and artifact data, in the host's order.</summary>
    protected static void BuildDataManagers ()
    {
        Build (typeof (CharacterDataUtility), typeof (CharacterDataManager), typeof (LootDataUtility), typeof (LootDataManager),
            typeof (TechDataManager), typeof (AbilityManager), typeof (ArtifactDataManager));
    }

    protected static PlayerDataManager BuildPlayerData ()
    {
        var resources = Build<PlayerResourcesRenderer> ("PlayerResourcesRenderer");
        return Build<PlayerDataManager> ("PlayerDataManager", p => p.playerResourcesRenderer = resources);
    }

    /// <summary>The reward screen's component on an always-active object; its panel is the menu "RewardManager".</summary>
    protected static void BuildRewardScreen ()
    {
        Build<RewardManager> ("RewardScreen", r => {
            r.rewardCardPrefab = Prefab<RewardCard> ("RewardCard");
            r.cardSlots = Enumerable.Range (0, 8).Select (i => new GameObject ("Slot" + i).transform).ToArray ();
            r.chests = Enum.GetNames (typeof (Rarity)).Select (n => new GameObject (n + "Chest").AddComponent<Animator> ().gameObject).ToArray ();
            r.chestBouncers = r.chests.Select (c => c.AddComponent<Tweener> ()).ToArray ();
            r.parcel = new GameObject ("Parcel").AddComponent<Animator> ().gameObject;
            r.parcelBouncer = r.parcel.AddComponent<Tweener> ();
            r.menuButton = r.gameObject.AddComponent<MenuButton> ();
        });
    }

    /// <summary>Registers the scenes' builders, loads the Menu and runs a frame so Start runs.</summary>
    protected static void Load (Action menu, Action game = null)
    {
        SceneManager.Register ("Menu", menu);
        if (game != null) SceneManager.Register ("Game", game);
        SceneManager.LoadScene ("Menu");
        Host.Step ();
    }
}
