/*
 * Shop entry for a one-time ability purchase. OnValidate records the assigned ability's full type
 * name in the editor, and Awake rebinds to the Player's ability of that type at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;

    public GameObject buyButton;
    public Text priceText;
    public int price;
    public bool bought;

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
    }
}
