/*
 * On click, rebinds the card from its current data, refreshing every panel.
 */
using UnityEngine;

public class ShopCardShowInfo : MonoBehaviour
{
    public ShopBind ShopBind;

    public void OnClick()
    {
        ShopBind.Bind();
    }
}
