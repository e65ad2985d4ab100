using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class facebookInit : MonoBehaviour
{
    void Awake()
    {
        // Init runs once. If the SDK is already set up, only the activation event is sent.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 halts time-scaled updates while the SDK overlay hides the game.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void logPurchase(string productName, decimal priceAmount, string priceCurrency)
    {
        if (FB.IsInitialized)
        {
            float amountToLog = float.Parse(priceAmount.ToString());
            // Rounds to two decimals, e.g. 4.996 becomes 5.
            amountToLog = Mathf.Round(amountToLog * 100) / 100;

            var parameters = new Dictionary<string, object>();
            parameters["item"] = productName;
            FB.LogPurchase(amountToLog, priceCurrency, parameters);
        }
    }
}
