using UnityEngine;

namespace Dominance
{
    /// <summary>
    /// The shop of a Domination run; while it is open (isActive) taps on the grid are ignored.
    /// </summary>
    public class DominanceShop : MonoBehaviour
    {
        private static DominanceShop _instance = null;
        public static DominanceShop Instance { get { return _instance; } }

        public bool isActive;

        void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }
    }
}
