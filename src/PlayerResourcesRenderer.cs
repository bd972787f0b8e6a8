using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The resource bar: shows the player's gold, crystals, keys, stamina, level and experience.
/// PlayerDataManager calls UpdateResourceRenderer after every load and save.
/// </summary>
public class PlayerResourcesRenderer : MonoBehaviour {
    [Header ("Labels")]
    [SerializeField] private Text goldLabel;
    [SerializeField] private Text crystalLabel;
    [SerializeField] private Text keysLabel;
    [SerializeField] private Text staminaLabel;
    [SerializeField] private Text specialStaminaLabel;
    [SerializeField] private Text levelLabel;
    [SerializeField] private Image expFill;

    public void UpdateResourceRenderer () {
        PlayerDataManager data = PlayerDataManager.Instance;
        if (data == null) return;
        if (goldLabel) goldLabel.text = data.GetPlayerGold ().ToString ();
        if (crystalLabel) crystalLabel.text = data.GetPlayerCrystal ().ToString ();
        if (keysLabel) keysLabel.text = data.GetPlayerKeys ().ToString ();
        if (staminaLabel) staminaLabel.text = string.Format ("{0}/{1}", data.GetPlayerStamina (), data.GetPlayerMaxStamina ());
        if (specialStaminaLabel) specialStaminaLabel.text = string.Format ("{0}/{1}", data.GetPlayerSpecialStamina (), GameSettings.maxSpecialStamina);
        int level = data.GetPlayerLevel ();
        if (levelLabel) levelLabel.text = level.ToString ();
        if (expFill) {
            if (data.isMaxLevel) {
                expFill.fillAmount = 1f;
            } else {
                // Experience is a running total, so the bar fills from this level's threshold to the next.
                int from = data.GetExpRequired (level), to = data.GetExpRequired (level + 1);
                expFill.fillAmount = Mathf.Clamp01 ((float) (data.GetPlayerExp () - from) / Mathf.Max (1, to - from));
            }
        }
    }
}
