// Stand-in for the app store's billing service that IAPManager asks. There is no store here: the
// answer is always that nothing was paid (a restore finds no purchases), on a later frame as a
// store's reply would come.
using System;
using UnityEngine;

public static class BillingStore
{
    private static readonly string[] s_Paid = new string[0];

    /// <summary>Asks the store for the products this account has paid for.</summary>
    public static void Restore(Action<string[]> done)
    {
        Debug.Log("[Billing] restore: no purchases");
        var runner = new GameObject("BillingStore").AddComponent<BillingReply>();
        runner.m_Reply = () => done(s_Paid);
    }
}

internal class BillingReply : MonoBehaviour
{
    internal Action m_Reply;

    private void Update()
    {
        m_Reply?.Invoke();
        Destroy(gameObject);
    }
}
