/*
 * Shows a super attack's enum name in the label and plays the animator's "Announce" state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces a super attack by name before it is spawned.
/// </summary>
public class SuperAnnouncementManager : MonoBehaviour
{
    private static SuperAnnouncementManager _instance = null;
    public static SuperAnnouncementManager Instance { get { return _instance; } }

    [SerializeField]
    private Text skillLabel;
    [SerializeField]
    private Animator anim;

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public void ShowSkillAnnouncement (SuperAttack super)
    {
        // The raw enum name is shown, such as "BARRAGE".
        skillLabel.text = super.ToString ();
        // The animator controller needs a state named "Announce".
        anim.Play ("Announce");
    }
}
