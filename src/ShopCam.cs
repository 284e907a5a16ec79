/*
 * Runs the coin-pack shop panel. It scales in from zero when enabled, and after Close it scales
 * out and deactivates itself. Each frame it mirrors Manager's coin count into a label. It turns
 * pressed item names into StoreInventory.BuyItem requests, and coins are credited only when the
 * store's market-purchase event reaches StoreEventHandler.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class ShopCam : MonoBehaviour
{
    public tk2dTextMesh CandyCountTxt;
    public tk2dBaseSprite Shadow;
    private string purchasedSkuToken;
    private string currentSku = string.Empty;
    private bool gettingPurchases;
    private bool fadeIn, fadeOut;

    private List<string> pendingPurchases = new List<string>();

    // Use this for initialization
    void Start()
    {
        gettingPurchases = false;
    }

    void OnEnable()
    {
        // Starting from zero scale lets Update grow the panel again every time it is shown.
        transform.localScale = Vector3.zero;
        fadeIn = true;
        fadeOut = false;
        Shadow.GetComponent<Renderer>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Writes the label only when the text differs, so an unchanged count causes no
        // reassignment.
        if (CandyCountTxt.text != Manager.Instance.ShowCoinsCount().ToString())
        {
            CandyCountTxt.text = Manager.Instance.ShowCoinsCount().ToString();
        }

        if (fadeIn)
        {
            // Grows 7 units per second, so from zero the panel reaches full size in about 0.14
            // seconds; any overshoot is clamped to exactly one.
            transform.localScale += Vector3.one * Time.deltaTime * 7;
            if (transform.localScale.x >= 1)
            {
                transform.localScale = Vector3.one;
                fadeIn = false;
                Shadow.GetComponent<Renderer>().enabled = true;
            }
        }

        if (fadeOut)
        {
            transform.localScale -= Vector3.one * Time.deltaTime * 7;
            // At zero the panel clamps its scale, clears both flags and deactivates, and the next
            // OnEnable restarts the scale-in.
            if (transform.localScale.x <= 0)
            {
                transform.localScale = Vector3.zero;
                fadeIn = false;
                fadeOut = false;
                gameObject.SetActive(false);
            }
        }
    }

    public void ItemPressed(string item)
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        // When SecCheck returns true, the click sound still plays but no purchase starts.
        if (Manager.Instance.SecCheck())
        {
            return;
        }
        // Button names Item1 to Item4 map to store item IDs; any other name buys nothing.
        switch (item)
        {
            case "Item1":
                StoreInventory.BuyItem("Abnabat_Pack1");
                break;
            case "Item2":
                StoreInventory.BuyItem("Abnabat_Pack2");
                break;
            case "Item3":
                StoreInventory.BuyItem("Abnabat_Pack3");
                break;
            case "Item4":
                StoreInventory.BuyItem("Abnabat_Pack4");
                break;
        }
    }

    public void CheckPurchasePressed()
    {
    }

    public void Close()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        fadeIn = false;
        fadeOut = true;
        // The shadow hides at once, while the panel keeps shrinking in Update until it
        // deactivates.
        Shadow.GetComponent<Renderer>().enabled = false;
    }

    void ClosePressed() 
    {
        Manager.Instance.CloseShop();
    }
}
