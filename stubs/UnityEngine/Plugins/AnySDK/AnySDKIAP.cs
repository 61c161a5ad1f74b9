// Stands in for the AnySDK payment plugin. Nothing is charged: a payment fails (kPayFail) unless a
// test has marked that product paid with MarkPaid, which one payment then uses up.
using System.Collections.Generic;
using UnityEngine;

namespace anysdk
{
    public class AnySDKIAP
    {
        static AnySDKIAP sInstance = new AnySDKIAP();
        static HashSet<string> sPaid = new HashSet<string>();

        public static AnySDKIAP getInstance()
        {
            return sInstance;
        }

        /// <summary>For tests only: the next payment for this product id succeeds.</summary>
        public static void MarkPaid(string productId)
        {
            sPaid.Add(productId);
        }

        public void payForProduct(Dictionary<string, string> info, string pluginId)
        {
            string id;
            info.TryGetValue("Product_Id", out id);
            string result = id != null && sPaid.Remove(id) ? "kPaySuccess" : "kPayFail";
            Debug.Log("AnySDK pay " + id + ": " + result);
        }
    }
}
