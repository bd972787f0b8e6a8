using UnityEngine;

/// <summary>
/// Flashes a character's white overlay for a moment when it is hit.
/// </summary>
public class CharacterFlasher : MonoBehaviour
{
    [SerializeField]
    private GameObject flashSprite;
    [SerializeField]
    private float flashTime = 0.1f;

    public void Flash ()
    {
        flashSprite.SetActive (true);
        CancelInvoke ("EndFlash");
        Invoke ("EndFlash", flashTime);
    }

    void EndFlash ()
    {
        flashSprite.SetActive (false);
    }
}
