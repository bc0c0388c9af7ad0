// Stand-in for Unity IAP's UnityEngine.Purchasing.Security (the store cannot be had here): the receipt validator
// holds no store keys and refuses every receipt; the generated tangle classes hold no key.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Console.WriteLine("[Purchasing] receipt refused: no store keys");
            throw new IAPSecurityException("No store keys: the receipt cannot be validated.");
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
