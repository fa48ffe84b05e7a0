/*
 * Shop row for one levelled ability. AbilitiesShop sets shop and index. Awake binds the Player's
 * ability whose full type name matches abilityTypeName and initializes the bar, and Upgrade
 * forwards to shop.Upgrade(index).
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour {
    public string abilityTypeName;
    public Ability ability;

    public GameObject buyButton;
    public int[] levelsPrices;
    public Bar bar;
    public Text priceText;
    [HideInInspector]
    public int index;
    [HideInInspector]
    public AbilitiesShop shop;

    void OnValidate()
    {
        if (ability != null) abilityTypeName = ability.GetType().FullName;
    }

    public void Awake()
    {
        foreach (Ability a in Player.Instance.abilities)
        {
            string name = a.GetType().FullName;
            if (string.Equals(name, abilityTypeName))
            {
                this.ability = a;
                break;
            }
        }

        bar.Initialize();
    }
    
    public void Upgrade()
    {
        shop.Upgrade(index);
    }
}
