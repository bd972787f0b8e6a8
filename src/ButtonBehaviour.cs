using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's buttons: the Button it drives and the flash that draws the eye to it.
/// It declares no Unity messages, so each button keeps its own OnEnable and OnDisable.
/// </summary>
public class ButtonBehaviour : MonoBehaviour
{
    [Header("Button")]
    public Button button;
    public GameObject buttonFlash;
}
