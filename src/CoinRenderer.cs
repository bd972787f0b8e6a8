using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// The coins a shifty block gave, popping up where it was; despawns itself.
/// </summary>
public class CoinRenderer : MonoBehaviour
{
    [SerializeField]
    private Text coinLabel;
    [SerializeField]
    private float lifetime = 1f;

    public void SetupCoinRenderer (int coins)
    {
        coinLabel.text = "+" + coins;
        Invoke ("Despawn", lifetime);
    }

    void Despawn ()
    {
        PoolManager.Pools["Effects"].Despawn (transform);
    }
}
