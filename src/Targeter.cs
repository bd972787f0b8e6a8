using UnityEngine;

/// <summary>
/// The enemy the player tapped: the war pods' attacks go for it while it lives.
/// </summary>
public class Targeter : MonoBehaviour
{
    private static Targeter _instance = null;
    public static Targeter Instance { get { return _instance; } }

    [SerializeField]
    private Transform reticle;

    public TileCharacter target { get; private set; }

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public void SetTarget (TileCharacter _target)
    {
        target = _target;
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnTargetEnemy);
    }

    void Update ()
    {
        reticle.gameObject.SetActive (target != null && target.gameObject.activeInHierarchy);
        if (reticle.gameObject.activeSelf)
            reticle.position = target.center.position;
    }
}
