using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// A damage number popup: the value (with + for gains) and how it is drawn; it despawns itself.
/// </summary>
public class DamageRenderer : MonoBehaviour
{
    [SerializeField]
    private Text label;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private float lifetime = 1f;

    public void SetupDamageRenderer (int value, DamageRenderType type)
    {
        label.text = value > 0 ? "+" + value : value.ToString ();
        anim.Play (type.ToString ());
        Invoke ("Despawn", lifetime);
    }

    void Despawn ()
    {
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
