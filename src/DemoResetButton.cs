using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Demo-only button that restores a fresh player state and restarts from the intro scene.
/// </summary>
public class DemoResetButton : ButtonBehaviour
{
    public Text outputLogLabel;

    public void ResetDemo()
    {
        // Disabled at once so repeated taps during the delayed reload cannot run the reset twice.
        button.interactable = false;

        // Reset Player Progress
        PlayerDataManager.Instance.SavePlayerProgress(0, false);            // Reset "Match Progress"
        // The true flag suppresses the update events while values are being wiped.
        PlayerDataManager.Instance.SavePlayerExp(0, true);                  // Reset "Current Exp Value" but don't call OnPlayerExpUpdated
        PlayerDataManager.Instance.SavePlayerLevel(1, true);                // Reset "Current Level" but don't call OnPlayerLevelUpdated
        PlayerDataManager.Instance.ResetTrigger();                          // Reset "Trigger" so they don't auto craft a hero on re-login

        // Reset Players Party
        PartyData activeParty = PartyDataManager.Instance.GetActivePartyData();  // Get current party
        activeParty.party0[0] = "EMPTYSLOT0";                               // Reset Front Slot
        // The party is rebuilt with only "Buddy" in the middle slot; front and back stay empty.
        activeParty.party0[1] = "Buddy";                                    // Reset Mid Slot
        activeParty.party0[2] = "EMPTYSLOT2";                               // Reset Back Slot
        PartyDataManager.Instance.SaveNewParty(activeParty);                // Save new party

        // Reset Character, Tech and Loot Data
        CharacterDataManager.Instance.RecreateFromInitial();
        TechDataManager.Instance.EraseData();
        LootDataManager.Instance.EraseData();

        if (outputLogLabel)
        {
            outputLogLabel.text += $"[{System.DateTime.Now}] Demo Reset \n";
        }
        // The short delay lets the saves and log line finish before the scene transition starts.
        Invoke("ReloadGame", 0.1f);
    }

    private void ReloadGame()
    {
        TransitionManager.Instance.TransitionOut("Intro");
    }
}
