using UnityEngine;

/// <summary>
/// The banner that announces whose turn it is; cancelled when the game ends mid-announcement.
/// </summary>
public class TurnAnnouncerManager : MonoBehaviour
{
    private static TurnAnnouncerManager _instance = null;
    public static TurnAnnouncerManager Instance { get { return _instance; } }

    [SerializeField] private GameObject announcement;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void CancelTurnAnnouncement()
    {
        announcement.SetActive(false);
    }
}
