/*
 * Handles a coin purchase. When coins are short it shows an info dialog and stops. Otherwise it
 * adds one unit of a food item or records any other product type as owned, deducts the price,
 * sends a Sale analytics event and lets the shop window refresh for that type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class BuyManager : MonoBehaviour {

    public static BuyManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void BuyProduct(Product product)
    {
        if(SaveManager.coinsCount < product.price)
        {
            Windows.GetWindow<WindowDialog>().OpenInfo("Недостаточно монет.");
            return;
        }

        if (product.type == ProductType.Food)
        {
            SaveManager.AddFoodItem(product.name, 1);
        }
        else
        {
            SaveManager.BuyProduct(product.type, product.name);
        }
        SaveManager.coinsCount -= product.price;

        string eventType = "Sale";
        Dictionary<string, object> analEvent = new Dictionary<string, object>();
        analEvent.Add("category", product.type.ToString());
        analEvent.Add("name", product.name);
        analEvent.Add("byAds", "false");

        Analytics.CustomEvent(eventType, analEvent);

        Windows.GetWindow<WindowShop>().AfterBuy(product.type);
    }
}
