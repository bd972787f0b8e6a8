// Stand-in for Unity IAP's Product, ProductDefinition and PurchaseFailureReason (UnityEngine.Purchasing); only a test builds a Product; not Unity's code.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public readonly string id;
        public ProductDefinition (string id) { this.id = id; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public Product (string id) { definition = new ProductDefinition (id); }
    }

    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined, DuplicateTransaction }
}
