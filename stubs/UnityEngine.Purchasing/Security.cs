// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and its generated key classes: only a receipt that StoreController.CompletePurchase issued validates.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception { }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
            => unityIAPReceipt != null && StoreController.paidReceipts.Contains(unityIAPReceipt) ? new IPurchaseReceipt[0] : throw new IAPSecurityException();
    }
}
