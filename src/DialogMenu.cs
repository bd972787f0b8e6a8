using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a dialog (the lines of a DialogJSON) one line at a time. While a dialog shows, the state
/// is Active and listeners of OnDialogMenuEvent (e.g. scroll views that lock) hear Show; when it
/// ends or is cancelled they hear Hide.
/// </summary>
public class DialogMenu : MonoBehaviour
{
    private static DialogMenu _instance = null;
    public static DialogMenu Instance { get { return _instance; } }

    public static event Action<DialogMenuEvent> OnDialogMenuEvent;

    [Header("Setup")]
    [SerializeField] private GameObject root;
    [SerializeField] private Text speakerLabel;
    [SerializeField] private Text dialogLabel;

    public DialogState dialogState = DialogState.Inactive;

    private Dialog[] dialogs = new Dialog[0];
    private int dialogIndex = 0;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
        // Nothing shows until asked for.
        if (root && root != gameObject) root.SetActive (false);
    }

    public void ShowDialog (DialogJSON dialogJSON)
    {
        if (dialogJSON.Dialog == null || dialogJSON.Dialog.Length == 0) return;
        dialogs = dialogJSON.Dialog;
        dialogIndex = 0;
        ShowLine ();
        root.SetActive (true);
        dialogState = DialogState.Active;
        if (PlayerActionTracker.Instance) PlayerActionTracker.Instance.ReportAction (PlayerAction.OnViewDialog);
        if (OnDialogMenuEvent != null) OnDialogMenuEvent (DialogMenuEvent.Show);
    }

    /// <summary>
    /// The tap on the dialog: the next line, or the end after the last one.
    /// </summary>
    public void NextDialog ()
    {
        if (dialogState != DialogState.Active) return;
        dialogIndex++;
        if (dialogIndex < dialogs.Length) ShowLine ();
        else CancelDialog ();
    }

    public void CancelDialog ()
    {
        bool wasActive = dialogState == DialogState.Active;
        dialogState = DialogState.Inactive;
        dialogs = new Dialog[0];
        root.SetActive (false);
        if (wasActive && OnDialogMenuEvent != null) OnDialogMenuEvent (DialogMenuEvent.Hide);
    }

    void ShowLine ()
    {
        speakerLabel.text = dialogs[dialogIndex].speaker;
        dialogLabel.text = dialogs[dialogIndex].text;
    }
}
