using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Google2u;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests : SceneTest
{
    [Fact]
    public void GenericPromptCallsBackWithTheAnswer ()
    {
        Build<PlayerActionTracker> ("PlayerActionTracker");
        var prompt = Build<GenericPromptManager> ("GenericPromptManager");
        bool? answer = null;

        prompt.ShowGenericPromptMenu (new GenericPromptData ("LINK ACCOUNT", "Link your {0} account?", "Google Play",
            null, PopUpColor.TEAL, ButtonOption.DOUBLE, r => answer = r));
        Assert.True (prompt.isShown);
        Assert.Equal ("Link your Google Play account?", prompt.messageLabel.text);
        Assert.True (prompt.cancelButton.activeSelf);
        prompt.PressCancel ();
        Assert.False (answer);
        Assert.False (prompt.isShown);

        prompt.ShowGenericPromptMenu (new GenericPromptData ("Awesome!", "Unlocked!", icon: PopUpColor.PINK, sprite: new Sprite ()));
        Assert.False (prompt.cancelButton.activeSelf);
        Assert.NotNull (prompt.icon.sprite);
        prompt.PressConfirm ();
        Assert.False (prompt.isShown);
        prompt.PressConfirm ();
        Assert.False (answer);
    }

    [Fact]
    public void MenusShowAndHideByNameAndTransitionLoadsTheScene ()
    {
        GameObject purchaseMenu = null;
        SceneManager.Register ("Menu", () => {
            var manager = Build<MenuEventManager> ("MenuEventManager");
            var menu = purchaseMenu = new GameObject ("PurchaseMenu");
            menu.transform.SetParent (new GameObject ("Canvas").transform);
            menu.transform.parent.SetParent (manager.transform);
            menu.SetActive (false);
            Build<TransitionManager> ("TransitionManager");
        });
        SceneManager.Register ("Game", () => new GameObject ("Board").AddComponent<Tweener> ());
        SceneManager.LoadScene ("Menu");

        MenuEventManager.Instance.ShowMenu ("PurchaseMenu");
        Assert.True (purchaseMenu.activeSelf);
        MenuEventManager.Instance.HideMenu ("PurchaseMenu", false);
        Assert.False (purchaseMenu.activeSelf);

        TransitionManager.Instance.TransitionOut ("Game");
        Host.Run (1f);
        Assert.Equal ("Game", SceneManager.GetActiveScene ().name);
        Assert.NotNull (Host.Find<Tweener> ());
        Assert.False (MenuEventManager.Instance);
    }

    [Fact]
    public void SavedTimesReadBackTheSameOnAnyCulture ()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        try {
            var local = new DateTime (2024, 2, 29, 23, 59, 58, 123, DateTimeKind.Local);
            var utc = new DateTime (2024, 12, 31, 1, 2, 3, DateTimeKind.Utc);
            Thread.CurrentThread.CurrentCulture = new CultureInfo ("ar-SA");
            string a = TimeTools.ConvertDateTimeToString (local), b = TimeTools.ConvertDateTimeToString (utc);
            Thread.CurrentThread.CurrentCulture = new CultureInfo ("de-DE");
            Assert.Equal (local, TimeTools.ConvertStringToDateTime (a));
            Assert.Equal (DateTimeKind.Utc, TimeTools.ConvertStringToDateTime (b).Kind);
            Assert.Equal (utc, TimeTools.ConvertStringToDateTime (b));
        } finally {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TimersShowTheTimeLeft ()
    {
        Assert.Equal ("0h 35m", TimeTools.ConvertSecondsToStringFormat (3600 - 1500, "{0}h {1}m", "00"));
        Assert.Equal ("14:00:00", TimeTools.ConvertSecondsToStringFormat (86400d - 36000, "{0}:{1}:{2}", "00"));
        Assert.Equal ("47:59:59", TimeTools.ConvertSecondsToStringFormat (172800 - 0.5, "{0}:{1}:{2}"));
        Assert.Equal ("0:00:00", TimeTools.ConvertSecondsToStringFormat (-5, "{0}:{1}:{2}"));
    }

    [Fact]
    public void HeroPoolsHoldEnoughDistinctHeroesForEveryChest ()
    {
        var pools = new[] { GameSettings.commonCards, GameSettings.rareCards, GameSettings.epicCards, GameSettings.legendaryCards };
        var all = pools.SelectMany (p => p).ToList ();
        Assert.Equal (all.Count, all.Distinct ().Count ());
        Assert.DoesNotContain (CharacterNameDB.rowIds.Null, all);
        // The largest draw a tier: epic chest 5 commons, legendary chest 2 rares, 2 epics, 1 legendary.
        int[] draws = { 5, 2, 2, 1 };
        for (int i = 0; i < 4; i++) Assert.True (pools[i].Count >= draws[i]);
        Assert.Equal ("Day 3", string.Format (UIDB.Instance.GetRow (UIDB.rowIds.Day).GetStringDataByIndex (0), 3));
        Assert.Equal ("Mission Control", UIDB.Instance.GetRow (UIDB.rowIds.MissionControl).GetStringDataByIndex ((int)Language.German));
    }
}
