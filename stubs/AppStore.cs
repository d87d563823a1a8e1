// Stand-in for the app store's billing: no store is reachable here, so every purchase answers unpaid.
// Only a test's own call may set it to paid.
using UnityEngine;

public static class AppStore
{
    internal static bool paid;

    public static bool Buy(string productId)
    {
        Debug.Log("Store: " + productId + (paid ? " paid" : " unpaid"));
        return paid;
    }
}
