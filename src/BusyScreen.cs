using UnityEngine;

/// <summary>
/// The blocking "please wait" overlay shown while a server call or purchase is pending.
/// </summary>
public class BusyScreen : MonoBehaviour
{
    private static BusyScreen _instance = null;
    public static BusyScreen Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private GameObject root;

    public bool isShown { get { return root.activeSelf; } }

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
        // Nothing shows until asked for.
        if (root && root != gameObject) root.SetActive (false);
    }

    public void Show ()
    {
        root.SetActive (true);
    }

    public void Hide ()
    {
        root.SetActive (false);
    }
}
