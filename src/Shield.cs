using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// The shield bubble around a character, showing the shield power left.
/// </summary>
public class Shield : MonoBehaviour
{
    [SerializeField]
    private Text powerLabel;

    public void InitializeShield (Transform owner, int power)
    {
        transform.SetParent (owner);
        transform.position = owner.position;
        UpdateShield (power);
    }

    public void UpdateShield (int power)
    {
        powerLabel.text = Mathf.Max (power, 0).ToString ();
    }

    public void DespawnShield ()
    {
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
