/*
 * Turns a store purchase into saved game state. AppStore.Buy is asked first, and when it returns
 * false the product is only logged. Cash products add to TotalCash, single-unlock products set one
 * of bike3 to bike5 to 1, and the unlock-all product sets all three. A product id that the store
 * accepts but that matches none of these changes nothing.
 */
using UnityEngine;

public class PurchaseHandler : MonoBehaviour
{
    public void Purchase(string productId)
    {
        if (!AppStore.Buy(productId))
        {
            Debug.Log("Purchase not completed: " + productId);
            return;
        }

        if (productId == "biketenk")
            AddCash(10000);
        else if (productId == "bikethirtyk")
            AddCash(30000);
        else if (productId == "bikeseventyfivek")
            AddCash(75000);
        else if (productId == "bikeunlockthird")
            PlayerPrefs.SetInt("bike3", 1);
        else if (productId == "bikeunlockfourth")
            PlayerPrefs.SetInt("bike4", 1);
        else if (productId == "bikeunlockfifth")
            PlayerPrefs.SetInt("bike5", 1);
        else if (productId == "bikeunlockall")
        {
            PlayerPrefs.SetInt("bike3", 1);
            PlayerPrefs.SetInt("bike4", 1);
            PlayerPrefs.SetInt("bike5", 1);
        }
    }

    void AddCash(int amount)
    {
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + amount);
    }
}
