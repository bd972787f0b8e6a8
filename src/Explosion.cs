using UnityEngine;
using PathologicalGames;

/// <summary>
/// A death explosion of its size that despawns itself.
/// </summary>
public class Explosion : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private float lifetime = 1f;

    public void SetupExplosion (ExplosionSize size)
    {
        anim.Play (size.ToString ());
        Invoke ("Despawn", lifetime);
    }

    void Despawn ()
    {
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
