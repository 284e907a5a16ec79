/*
 * Forwards presses to ShopCam, using this GameObject's name as the item key.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

    public ShopCam MyCam;

    void Pressed()
    {
        MyCam.ItemPressed(name);
    }

    void Close()
    {
        Manager.Instance.CloseShop();
    }
}
