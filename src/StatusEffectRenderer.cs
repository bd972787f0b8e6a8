using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// Shows a character's active status effects around it, one renderer a character.
/// </summary>
public class StatusEffectRenderer : MonoBehaviour
{
    [SerializeField]
    private Text effectsLabel;
    private CombatCharacter character;

    public void SetupStatusEffectRenderer (CombatCharacter _character)
    {
        character = _character;
        Update ();
    }

    void Update ()
    {
        if (character != null)
            effectsLabel.text = string.Join (" ", character.GetActiveStatusEffects ());
    }

    public void Despawn ()
    {
        character = null;
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
