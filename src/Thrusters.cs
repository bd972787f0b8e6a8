using UnityEngine;
using PathologicalGames;

/// <summary>
/// The thruster flame a war pod fires with its super, in the pod's colour; despawns itself.
/// </summary>
public class Thrusters : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private float lifetime = 1f;

    public void InitializeThrusters (ColorType colorType)
    {
        anim.Play (colorType.ToString ());
        Invoke ("Despawn", lifetime);
    }

    void Despawn ()
    {
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
