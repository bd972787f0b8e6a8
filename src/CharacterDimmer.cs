using UnityEngine;

/// <summary>
/// Dims a character while it is powered down (in stasis or hacked).
/// </summary>
public class CharacterDimmer : MonoBehaviour
{
    [SerializeField]
    private CombatCharacter character;
    [SerializeField]
    private GameObject dimSprite;

    void Update ()
    {
        dimSprite.SetActive (character.HasStatusEffect (StatusEffect.STASIS) || character.HasStatusEffect (StatusEffect.HACK));
    }
}
