using UnityEngine;

/// <summary>
/// A ripple on the screen where something hit or was upgraded; it fades after a moment.
/// </summary>
public class RippleEffect : MonoBehaviour
{
    private static RippleEffect _instance = null;
    public static RippleEffect Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private Transform ripple;
    [SerializeField] private float duration = 0.5f;

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void EmitRipple (Vector3 position, DimensionSpace space)
    {
        if (space == DimensionSpace.World) ripple.position = position;
        else ripple.localPosition = position;
        ripple.gameObject.SetActive (true);
        CancelInvoke ("EndRipple");
        Invoke ("EndRipple", duration);
    }

    void EndRipple ()
    {
        ripple.gameObject.SetActive (false);
    }
}
