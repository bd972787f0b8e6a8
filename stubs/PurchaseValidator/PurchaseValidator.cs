// Stand-in for the receipt validation service: refuses every receipt unless a test set TestAnswer; not its makers' code.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseValidator : MonoBehaviour
{
    private static PurchaseValidator _instance = null;
    public static PurchaseValidator Instance { get { if (_instance == null) { _instance = new GameObject ("PurchaseValidator").AddComponent<PurchaseValidator> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    /// <summary>The validation answer; false unless a test's own call sets it.</summary>
    public bool TestAnswer = false;

    public void ValidateProduct (Product product, string productId, Action<bool> callback)
    {
        Debug.Log ("Receipt for " + productId + " valid: " + TestAnswer);
        callback (TestAnswer);
    }
}
