/*
 * Holds the purchasable items read from a JSON text asset and answers lookups by integer ID with
 * gold amount, price and formatted price. Restoring purchases asks the billing store for product
 * ids and turns each one that matches an item into an IAPResult callback. Init must run before the
 * lookups; before that the list is empty, so lookups return null, 0 and "$0.00".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商品
/// </summary>
[Serializable]
public class IAPItem
{
    public int ID;
    /// <summary>
    /// 购买获得的金币
    /// </summary>
    public int BuyNum;
    public double Price;
}

/// <summary>
/// 支付结果
/// </summary>
public class IAPResult
{
    public int ID;
    public int BuyNum;
}

/// <summary>
/// 商品列表 (Resources/IAPItems)
/// </summary>
[Serializable]
public class IAPItems
{
    public IAPItem[] items;
}

/// <summary>
/// 内购管理
/// </summary>
public class IAPManager
{
    private static IAPManager m_Instance;
    /// <summary>
    /// Created on first access; every caller shares this one instance and its item list.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 是否正在支付
    /// </summary>
    public bool m_IsPurchasing;

    private List<IAPItem> m_Items = new List<IAPItem>();

    public void Init()
    {
        // Each call replaces the whole list rather than adding to it.
        m_Items = new List<IAPItem>(JsonUtility.FromJson<IAPItems>(Resources.Load<TextAsset>("IAPItems").text).items);
    }

    public IAPItem GetIAPItemByID(int ID)
    {
        // Find returns the first match, so with duplicate IDs the earlier item wins; an unknown ID
        // gives null.
        return m_Items.Find(a => a.ID == ID);
    }

    public int GetBuyNumByID(int ID)
    {
        IAPItem item = GetIAPItemByID(ID);
        return item == null ? 0 : item.BuyNum;
    }

    public double GetProdectPriceDouble(int ID)
    {
        IAPItem item = GetIAPItemByID(ID);
        return item == null ? 0 : item.Price;
    }

    public string GetProdectPrice(int ID)
    {
        // A price of 1.5 becomes "$1.50"; an unknown ID becomes "$0.00".
        return "$" + GetProdectPriceDouble(ID).ToString("0.00");
    }

    /// <summary>
    /// 恢复购买 商店返回已购商品
    /// </summary>
    public void RestoreTransaction(Action<bool, IAPResult> CallBack)
    {
        // The flag is set before the store is asked and cleared inside its callback, so it stays
        // true while the restore is pending.
        m_IsPurchasing = true;
        BillingStore.Restore(productIds =>
        {
            m_IsPurchasing = false;
            // Each product id is parsed as an item ID; ids with no matching item are skipped, and
            // CallBack runs once with true for every match.
            foreach (string productId in productIds)
            {
                IAPItem item = GetIAPItemByID(int.Parse(productId));
                if (item != null)
                {
                    IAPResult result = new IAPResult();
                    result.ID = item.ID;
                    result.BuyNum = item.BuyNum;
                    CallBack?.Invoke(true, result);
                }
            }
            // An empty result calls CallBack once with false and null. When ids arrive but none
            // match, CallBack is not called.
            if (productIds.Length == 0)
            {
                Debug.Log("没有可恢复的购买");
                CallBack?.Invoke(false, null);
            }
        });
    }
}
