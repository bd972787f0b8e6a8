/*
 * Tracks the team's current and maximum hp and redraws a fill bar and an "x/y" label on each
 * change. When hp reaches zero it asks the end-game screen to show defeat. ResetHealth must run
 * first, because hp starts at 0 and UpdateHealth ignores every change until then.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team's shared health: the war pods' hp added up. At zero the team is defeated.
/// </summary>
public class HealthMeterManager : MonoBehaviour
{
    private static HealthMeterManager _instance = null;
    public static HealthMeterManager Instance { get { return _instance; } }

    [SerializeField]
    private Image healthMeter;
    [SerializeField]
    private Text healthText;

    private int currentHealth;
    private int totalHealth;

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public int GetCurrentHealth ()
    {
        return currentHealth;
    }

    public int GetTotalHealth ()
    {
        return totalHealth;
    }

    public void UpdateHealth (int delta)
    {
        // Once hp is at zero, hits and heals are ignored, so ShowDefeat fires once per reset.
        if (currentHealth <= 0)
            return;

        // The result is clamped to 0..total. With a total of 500 and a current of 40, a delta of
        // -100 gives 0 and a heal of +600 gives 500.
        currentHealth = Mathf.Clamp (currentHealth + delta, 0, totalHealth);
        Render ();

        if (currentHealth == 0 && EndGameManager.Instance)
            EndGameManager.Instance.ShowDefeat ();
    }

    public void ResetHealth ()
    {
        totalHealth = 0;
        foreach (CombatCharacter pod in BattleTeamManager.Instance.warPods)
        {
            if (pod.name != "DummyPod")
                totalHealth += pod.GetMaxHP ();
        }
        currentHealth = totalHealth;
        Render ();
    }

    private void Render ()
    {
        healthText.text = currentHealth + "/" + totalHealth;
        healthMeter.fillAmount = totalHealth > 0 ? (float)currentHealth / totalHealth : 0f;
    }
}
