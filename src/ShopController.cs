/*
 * A shop window with tabs. On Start it initializes every skins shop and abilities shop below it,
 * inactive ones included. Each time the window is enabled, it shows the first tab. Selecting a tab
 * first hides all panels and marks all buttons inactive, then activates the chosen tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour 
{
	[System.Serializable]
	public class Tab
	{
		public GameObject panel;
		public Image button;
	}

	public Tab[] tabs;
	[HideInInspector]
	public int selectedTab;
	public Sprite activeTabSprite;
	public Sprite inactiveTabSprite;
	
	AbilitiesShop[] abilitiesShops;
	SkinsShop[] skinsShops;

	public void Start ()
	{
		abilitiesShops = GetComponentsInChildren<AbilitiesShop>(true);
		skinsShops = GetComponentsInChildren<SkinsShop>(true);

		foreach(var shop in skinsShops)
		{
			shop.Initialize ();
		}

		foreach(var shop in abilitiesShops)
		{
			shop.Initialize ();
		}
	}

	void OnEnable ()
	{
		SelectTab (0);
	}

	public void SelectTab (int index)
	{
		foreach(Tab tab in tabs)
		{
			tab.panel.SetActive(false);
			tab.button.sprite = inactiveTabSprite;
		}

		// The index must be within the tabs array.
		tabs[index].panel.SetActive(true);
		tabs[index].button.sprite = activeTabSprite;
	}
}
