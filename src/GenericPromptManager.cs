using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The game's message box. Shows a GenericPromptData and, when one of its buttons is pressed,
/// closes and calls the data's callback with the answer (confirm true, cancel false). A SINGLE
/// prompt has only the confirm button.
/// </summary>
public class GenericPromptManager : MonoBehaviour
{
    private static GenericPromptManager _instance = null;
    public static GenericPromptManager Instance { get { return _instance; } }

    [Header("Setup")]
    public GameObject root;
    public Text titleLabel;
    public Text messageLabel;
    public GameObject cancelButton;
    [SerializeField] private Image icon;
    [SerializeField] private SpriteAtlas iconAtlas;

    private Action<bool> callback;

    public bool isShown { get { return root.activeSelf; } }

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
        // Nothing shows until asked for.
        if (root && root != gameObject) root.SetActive (false);
    }

    /// <summary>
    /// A new prompt replaces one still shown; the replaced one's callback is not called.
    /// </summary>
    public void ShowGenericPromptMenu (GenericPromptData data, bool playSound = true)
    {
        titleLabel.text = data.title ?? string.Empty;
        messageLabel.text = data.GetMessage ();
        Sprite sprite = data.sprite;
        if (sprite == null && !string.IsNullOrEmpty (data.iconName)) sprite = iconAtlas.GetSprite (data.iconName);
        icon.sprite = sprite;
        icon.gameObject.SetActive (sprite != null);
        cancelButton.SetActive (data.buttonOption == ButtonOption.DOUBLE);
        callback = data.callback;
        root.SetActive (true);
        if (playSound) AudioManager.Instance.Play ("event:/UI/Popup");
        if (PlayerActionTracker.Instance) PlayerActionTracker.Instance.ReportAction (PlayerAction.OnViewGenericPrompt);
    }

    public void PressConfirm ()
    {
        Answer (true);
    }

    public void PressCancel ()
    {
        Answer (false);
    }

    void Answer (bool result)
    {
        if (!root.activeSelf) return;
        // Closed before the callback, so a callback may show the next prompt.
        root.SetActive (false);
        Action<bool> answered = callback;
        callback = null;
        if (PlayerActionTracker.Instance) PlayerActionTracker.Instance.ReportAction (PlayerAction.OnDismissGenericPrompt);
        if (answered != null) answered (result);
    }
}
