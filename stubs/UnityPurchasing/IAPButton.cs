// Stand-in for Unity IAP's IAPButton (UnityEngine.Purchasing): holds the product id; billing answers unpaid, so it completes nothing; not Unity's code.
namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;
    }
}
