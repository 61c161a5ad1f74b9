using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The NGUI and plugin stand-ins, seen through the game's own screens.
public class NguiTests : IDisposable
{
    public NguiTests() { EngineHost.Reset(); }

    public void Dispose() { EngineHost.Reset(); }

    // The store answers unpaid: buying ends in OnPurchaseFailed, never in ProcessPurchase, until
    // the test itself marks the product paid.
    [Fact]
    public void StorePurchaseFailsUnlessATestMarksItPaid()
    {
        MyStoreClass store = new GameObject("Store").AddComponent<MyStoreClass>();
        EngineHost.Step(1f / 30);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            store.PurchaseCurrency();
            Assert.Contains("Purchase of 3 failed", log.ToString());
            Assert.DoesNotContain("Purchased", log.ToString());

            UnityPurchasing.MarkPaid("3");
            store.PurchaseCurrency();
            Assert.Contains("Purchased 3 coins", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
