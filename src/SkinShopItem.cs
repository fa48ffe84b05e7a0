/*
 * One row in the skin shop: it fills its texts and image from its Skin on Start, and Select
 * forwards its index to SkinsShop.SelectSkin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : MonoBehaviour
{
    public Text priceText;
    public Text stateText;
    public Text skinName, descriptionText;
    public Image skinImage;
    public Outline selectedOutline;
    public int price, index;
    public SkinsShop.Skin skin;
    public SkinsShop shop;

    public bool Bought
    {
        set
        {
            // Bought shows the state text in place of the price.
            priceText.gameObject.SetActive(!value);
            stateText.gameObject.SetActive(value);
        }
    }

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        priceText.text = skin.price.ToString();
        // Index 0 always shows as bought.
        Bought = (index == 0) ? true : skin.bought;
        skinImage.sprite = skin.sprite;
        skinName.text = skin.name;
        descriptionText.text = skin.description;
    }

    public void Select()
    {
        shop.SelectSkin(index);
    }
}
