/*
 * Sells and upgrades the player's abilities separately for each skin selected in SkinsShop, saving
 * levels and purchase flags in PlayerPrefs under per-skin keys. Initialize binds the child
 * UpgradableAbility and BuyableAbility entries once, then runs the same load-and-refresh path as
 * OnEnable. Upgrade and Buy spend currency through GameManager.Buy, change the bound Ability and
 * save at once. UpdateScreen redraws bars, buttons and prices every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesShop : MonoBehaviour
{
    private static AbilitiesShop instance;
    public BuyableAbility[] buyableAbilities;
    /// <summary>
    /// When true, levels are saved relative to the skin's minValue and upgrades stop at the skin's
    /// maxValue; otherwise the buy button hides once the level reaches the number of prices.
    /// </summary>
    public bool baseUpgrade;
    public UpgradableAbility[] upgradableAbilities;
    SkinsShop.Skin skin;
    int selectedSkin;
    bool initialized;

    public static AbilitiesShop Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<AbilitiesShop>();
            return instance;
        }
    }

    /// <summary>
    /// Re-reads the selected skin on every enable, so reopening the shop after switching skins
    /// loads that skin's own levels and flags.
    /// </summary>
    void OnEnable()
    {
        SkinsShop s = SkinsShop.Instance;
        selectedSkin = s.selectedSkin;
        skin = s.skins[selectedSkin];
        LoadPlayerPrefs();
        UpdateScreen();
    }

    public void Initialize()
    {
        if (!initialized)
        {
            initialized = true;
            // Includes inactive children. Each entry gets its index so UpgradableAbility.Upgrade
            // can call back Upgrade(index), and its Awake is called here to bind its ability
            // before levels are loaded.
            upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
            for (int i = 0; i < upgradableAbilities.Length; i++)
            {
                upgradableAbilities[i].shop = this;
                upgradableAbilities[i].index = i;
                upgradableAbilities[i].Awake();
            }
            buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);
            OnEnable();
        }
    }

    string AbilityName(Ability ability, int skin)
    {
        // The key uses the selectedSkin field, for example "Ability_<full type name>_skin2", so
        // each skin keeps its own progress.
        return "Ability_" + ability.GetType().FullName + "_skin" + selectedSkin;
    }

    void LoadPlayerPrefs()
    {
        // Stored levels are offsets from minValue: with minValue 2, a saved 3 loads as level 5,
        // and a missing key (GetInt returns 0) loads as level 2.
        int minValue = (baseUpgrade) ? skin.minValue : 0;
        foreach (UpgradableAbility ua in upgradableAbilities)
        {
            if (ua.ability == null) ua.Awake();
            int level = PlayerPrefs.GetInt(AbilityName(ua.ability, selectedSkin) + "_level");
            ua.ability.level = level + minValue;
            ua.ability.UpdateLevel();
        }
        foreach (BuyableAbility ba in buyableAbilities)
        {
            ba.bought = (PlayerPrefs.GetInt(AbilityName(ba.ability, selectedSkin) + "_bought") != 0);
            // Unbought abilities get this shop added as a deactivator, keeping them off until
            // bought; bought ones lose it, as another skin may have added it.
            if (!ba.bought) ba.ability.AddDeactivator(this);
            else ba.ability.RemoveDeactivator(this);
        }
    }

    void SavePlayerPrefs()
    {
        int minValue = (baseUpgrade) ? skin.minValue : 0;
        foreach (UpgradableAbility ua in upgradableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(ua.ability, selectedSkin) + "_level", ua.ability.level - minValue);
        }
        foreach (BuyableAbility ba in buyableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(ba.ability, selectedSkin) + "_bought", (ba.bought) ? 1 : 0);
        }
    }

    public void Upgrade(int index)
    {
        UpgradableAbility ua = upgradableAbilities[index];
        Ability a = ua.ability;
        // The price is looked up by the current absolute level, so level 3 pays levelsPrices[3];
        // levelsPrices needs an entry for each level below maxValue.
        if (a.level < skin.maxValue)
        {
            int level = a.level;
            if (LANRIDOR.GameManager.Instance.Buy(ua.levelsPrices[level]))
            {
                a.level += 1;
                a.UpdateLevel();

                StatAbility sa = a as StatAbility;

                if (sa != null) sa.UpdateToMaxValue();

                SavePlayerPrefs();
                GBNHZshow.Instance.Show("upgrade");
                if (baseUpgrade)
                {
                    LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade", ua.abilityTypeName);
                }
                else
                {
                    LANRIDORFlurry.Instance.pSetEventKeyVal("Skill", ua.abilityTypeName);
                }
            }
        }
        // Runs whether or not the purchase went through.
        UpdateScreen();
    }

    public void Buy(int index)
    {
        BuyableAbility ba = buyableAbilities[index];
        if (!ba.bought && LANRIDOR.GameManager.Instance.Buy(ba.price))
        {
            ba.bought = true;
            ba.ability.RemoveDeactivator(this);
            SavePlayerPrefs();
        }
    }

    void Update()
    {
        UpdateScreen();
    }

    void UpdateScreen()
    {
        foreach (UpgradableAbility ua in upgradableAbilities)
        {
            Ability a = ua.ability;
            ua.bar.Fill = a.level;
            ua.bar.MaxValue = skin.maxValue;

            // With baseUpgrade and maxValue 5, level 5 hides the button and price; without it, a
            // level 4 ability with four prices is already at its last level.
            if (a.level >= ((baseUpgrade) ? skin.maxValue : ua.levelsPrices.Length))
            {
                ua.buyButton.SetActive(false);
                ua.priceText.gameObject.SetActive(false);
            }
            else
            {
                ua.buyButton.SetActive(true);
                ua.priceText.gameObject.SetActive(true);
                ua.priceText.text = ua.levelsPrices[a.level].ToString();
            }
        }
    }
}
