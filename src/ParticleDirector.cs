using UnityEngine;

/// <summary>
/// Points a particle stream at its target: a horcrux's stream at the barrier it guards.
/// </summary>
public class ParticleDirector : MonoBehaviour
{
    public Transform target;
}
