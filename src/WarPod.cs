using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's war pod. Its stats come from the hero; its hp is the team's shared health meter, so
/// hits on it go to HealthMeterManager.
/// </summary>
public class WarPod : CombatCharacter
{
    [SerializeField]
    private Image superMeter;

    public override void InitializeStats (Character _warPodData, int _level)
    {
        characterData = _warPodData;
        combatData = _warPodData.CloneCharacter ();
    }

    public override void UpdateHealthRenderer (int damageDelta)
    {
        HealthMeterManager.Instance.UpdateHealth (damageDelta);
    }

    public override void UpdateSuperRenderer (float energyAmount)
    {
        superMeter.fillAmount = energyAmount / 100f;
    }

    public override void Revive ()
    {
        RemoveAllStatusEffects ();
        anim.Play ("Revive");
    }
}
