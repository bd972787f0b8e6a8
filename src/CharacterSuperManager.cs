using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The war pods' super buttons, one a pod; a hacked pod's button can't be pressed.
/// </summary>
public class CharacterSuperManager : MonoBehaviour
{
    private static CharacterSuperManager _instance = null;
    public static CharacterSuperManager Instance { get { return _instance; } }

    [SerializeField]
    private List<Button> superButtons = new List<Button>();

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public void SetHack (int podID)
    {
        superButtons[podID].interactable = false;
    }

    public void RemoveHack (int podID)
    {
        superButtons[podID].interactable = true;
    }
}
