using UnityEngine;

/// <summary>
/// The tutorial task that dialogs set the player. ResetTask drops an unfinished task, e.g. when
/// the level ends before the player did it.
/// </summary>
public class DialogTriggerManager : MonoBehaviour
{
    private static DialogTriggerManager _instance = null;
    public static DialogTriggerManager Instance { get { return _instance; } }

    [Header("Task")]
    [SerializeField] private int taskProgress = 0;
    [SerializeField] private bool taskActive = false;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void ResetTask ()
    {
        taskActive = false;
        taskProgress = 0;
    }
}
