// Stand-in for the in-app billing component (IAPSystem): not the store SDK's code; a billing stand-in that answers unpaid.
using System.Collections;
using UnityEngine;

/// <summary>
/// Billing stand-in: there is no store here, so every purchase and restore answers unpaid
/// ("purchase_faild" / "none"). Only a test's own call to <see cref="SetPaidForTest"/> makes it
/// answer "success"; no setting, start option or environment variable can. It never writes
/// PlayerPrefs.
/// </summary>
public class IAPSystem : MonoBehaviour
{
    private static bool testPaid;

    /// <summary>Outcome of the last Purchase or ReceiptCheckRetry.</summary>
    public string purchase_result = "none";

    /// <summary>For tests only: true makes the store answer paid; false resets it to unpaid.</summary>
    public static void SetPaidForTest(bool paid)
    {
        testPaid = paid;
    }

    /// <summary>Coroutine: asks the store for the product; takes two frames.</summary>
    public IEnumerator Purchase(string id)
    {
        Debug.Log("[store] purchase " + id);
        yield return null;
        yield return null;
        purchase_result = testPaid ? "success" : "purchase_faild";
        Debug.Log("[store] purchase " + id + ": " + purchase_result);
    }

    /// <summary>Checks the receipts again (restore); the answer is ready at once.</summary>
    public void ReceiptCheckRetry()
    {
        purchase_result = testPaid ? "success" : "none";
        Debug.Log("[store] receipt check: " + purchase_result);
    }
}
