using UnityEngine;
using UnityEngine.UI;

namespace Dominance
{
    /// <summary>
    /// A Domination run's shifty coins, earned from shifty blocks and shown on their label.
    /// </summary>
    public class DominanceManager : MonoBehaviour
    {
        private static DominanceManager _instance = null;
        public static DominanceManager Instance { get { return _instance; } }

        [SerializeField]
        private Text shiftyCoinsLabel;

        public int shiftyCoins;

        void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

        public void UpdateShiftyCoins (int amount)
        {
            shiftyCoins += amount;
            shiftyCoinsLabel.text = shiftyCoins.ToString ();
        }
    }
}
