/*
 * Lists the player's skins for one CustomizeAbillity, buys and selects them, and saves the choice
 * and ownership in PlayerPrefs. Initialize runs once: it binds the Player's customize ability by
 * type name, loads saved state, clones the template row for each skin after the first, and selects
 * the saved skin. SelectSkin buys unowned skins through BuyCustom and GameManager.Buy, then saves
 * and refreshes images and labels. AbilitiesShop reads selectedSkin and skins.
 */
using UnityEngine;

public class SkinsShop : MonoBehaviour
{
    private static SkinsShop instance;
    public bool mainShop;
    [HideInInspector]
    public string customizeName;
    public CustomizeAbillity customize;
    public SkinShopItem templateSkin;
    public UnityEngine.UI.Image[] pushSelectedSkinImages;
    public Skin[] skins;
    [HideInInspector]
    public int selectedSkin;
    SkinShopItem[] skinsItems;

    public static SkinsShop Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<SkinsShop>();
            return instance;
        }
    }

    void OnValidate()
    {
        // Stores the type name in the editor so FindCustomize can rebind to the Player's matching
        // ability at runtime.
        if (customize != null) customizeName = customize.GetType().FullName;
    }

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (skinsItems == null)
        {
            // A main shop takes the static instance even if another shop was found first.
            if (mainShop && instance != this) instance = this;

            // Must come before LoadPlayerPrefs, whose keys use customize's type.
            FindCustomize();
            LoadPlayerPrefs();

            Transform t = templateSkin.transform.parent;
            // The template row becomes the item for skin 0; clones take the later skins and their
            // indices.
            templateSkin.skin = skins[0];
            templateSkin.price = skins[0].price;
            skinsItems = new SkinShopItem[skins.Length];
            skinsItems[0] = templateSkin;
            for (int i = 1; i < skins.Length; i++)
            {
                skinsItems[i] = Instantiate(templateSkin);
                skinsItems[i].transform.parent = t;
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].skin = skins[i];
                skinsItems[i].index = i;
            }
            SelectSkin(customize.selected);
        }
    }

    public void SelectSkin(int index)
    {
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
        }
        else
        {
            // If the purchase fails, selectedSkin keeps the previous choice.
            if (BuyCustom(index))
            {
                skinsItems[index].Bought = true;
                skinsItems[index].priceText.gameObject.SetActive(false);
                selectedSkin = index;
                customize.SetCustom(selectedSkin);
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Skin " + skins[index].name);
                // Recursing with the skin now bought takes the first branch, which saves and
                // refreshes the labels.
                this.SelectSkin(index);
            }
        }

        SavePlayerPrefs();

        foreach (UnityEngine.UI.Image image in pushSelectedSkinImages)
        {
            if (image != null)
            {
                image.sprite = skins[selectedSkin].sprite;
            }
        }

        foreach (SkinShopItem item in skinsItems)
        {
            item.stateText.text = "Select";
        }
        skinsItems[selectedSkin].stateText.text = "Selected";
    }

    public virtual bool BuyCustom(int index)
    {
        Skin s = skins[index];

        if (!s.bought)
        {
            if (LANRIDOR.GameManager.Instance.Buy(s.price))
            {
                s.bought = true;
                customize.selected = index;
                LANRIDORFlurry.Instance.pSetEventStr("Buy skin");
                return true;
            }
        }

        // Reached when the skin is already owned or the purchase failed.
        customize.SetCustom();

        return false;
    }

    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);
        // Skin 0 is not saved; LoadPlayerPrefs always marks it bought.
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", (skins[i].bought) ? 1 : 0);
        }
    }

    void LoadPlayerPrefs()
    {
        // Missing keys read as 0, so with no saved data skin 0 is selected and it is the only one
        // owned.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
        skins[0].bought = true;
        for (int i = 1; i < skins.Length; i++)
        {
            skins[i].bought = (PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") != 0);
        }
    }

    void FindCustomize()
    {
        foreach (Ability a in Player.Instance.abilities)
        {
            string name = a.GetType().FullName;
            if (string.Equals(name, customizeName))
            {
                this.customize = a as CustomizeAbillity;
                break;
            }
        }
    }

    /// <summary>
    /// Serialized per-skin data; minValue and maxValue set the ability level range that
    /// AbilitiesShop uses.
    /// </summary>
    [System.Serializable]
    public class Skin
    {
        public string name;
        public int price;
        public bool bought;
        public Sprite sprite;
        public string description;
        public int minValue, maxValue;
    }
}
