using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that shows for a few seconds and goes away by itself.
/// </summary>
public class QuickPrompter : MonoBehaviour
{
    private static QuickPrompter _instance = null;
    public static QuickPrompter Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private GameObject root;
    [SerializeField] private Text messageLabel;
    [SerializeField] private float showTime = 2f;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
        // Nothing shows until asked for.
        if (root && root != gameObject) root.SetActive (false);
    }

    public void ShowQuickPrompt (string message)
    {
        messageLabel.text = message;
        root.SetActive (true);
        StopAllCoroutines ();
        StartCoroutine (HideRoutine ());
    }

    IEnumerator HideRoutine ()
    {
        yield return new WaitForSecondsRealtime (showTime);
        root.SetActive (false);
    }
}
