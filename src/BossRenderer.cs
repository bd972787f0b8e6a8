/*
 * Keeps a single scene-wide instance that follows a boss transform. SetBoss starts the spawning
 * animation, and each frame the boss's world position is converted to viewport coordinates and fed
 * to the vortex effect's center.
 */
using PathologicalGames;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BossRenderer : MonoBehaviour 
{
    private static BossRenderer _instance;

    private Transform boss;
    public Camera cam;
    public Vortex vortex;
    public Animator anim;

    public static BossRenderer Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            // A later duplicate destroys its own object.
            Destroy(gameObject);
        }
    }

    public void SetBoss(Transform _boss)
    {
        boss = _boss;
        anim.Play("BossSpawning");
    }

    private void Update()
    {
        if (boss)
        {
            Vector2 _pos = cam.WorldToViewportPoint(boss.position);
            vortex.center = _pos;
        }
    }
}
