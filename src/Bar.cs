/*
 * A segmented UI bar that shows fill out of total cells. It either toggles one child object per
 * cell or stretches a tiled image's width. MaxValue switches each cell's background between the
 * available and unavailable sprites. Initialize must run before Fill or MaxValue is set. Awake
 * runs it, and the initialized flag lets other code run it earlier without repeating the work.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour 
{
	public enum Type
	{
		LayoutGroup,
		Tiled
	}

	public Type type = Type.LayoutGroup;

	public int total = 10;
	[SerializeField]
	private int fill;
	[SerializeField]
	private int maxValue;
	
	public GameObject[] childsBgs;
	public Image onTiles;

	public Sprite availableSprite;
	public Sprite unavailableSprite;

	Image[] backgrounds;

	private Vector2 originSize;
	private Rect originRect;

	private bool initialized = false;
	
	/// <summary>
	/// Количество заполненных ячеек.
	/// </summary>
	/// <value>The fill.</value>
	public int Fill
	{
		get
		{
			return fill;
		}
		set
		{
			fill = value;
			switch(type)
			{
			case Type.LayoutGroup:
				for(int i = 0; i < childsBgs.Length; i ++)
				{
					// Cell i is shown when i < fill. For example, fill 3 shows cells 0 to 2.
					childsBgs[i].SetActive(i < fill);
				}
				break;
			case Type.Tiled:
				Vector2 size = originSize;
				// The width scales with fill/total. For example, width 200 with fill 3 of total 10
				// gives 60.
				size.x = originSize.x * fill / total;
				onTiles.rectTransform.sizeDelta = size;
				break;
			}
		}
	}
	
	/// <summary>
	/// Всего ячеек.
	/// </summary>
	/// <value>The max value.</value>
	public int MaxValue
	{
		get{
			return maxValue;
		}
		set
		{
			maxValue = value;
			
			if(unavailableSprite != null)
			{
				
				// When unavailableSprite is set, backgrounds must hold at least maxValue entries.
				for(int i = 0; i < maxValue; i ++)
				{
					backgrounds[i].sprite = availableSprite;
				}
				
				for(int i = maxValue; i < backgrounds.Length; i ++)
				{
					backgrounds[i].sprite = unavailableSprite;
				}
				
			}
		}
	}
	
	void Awake ()
	{
		Initialize ();
	}

	public void Initialize ()
	{
		if (!initialized)
		{
			if(type == Type.Tiled)
			{
				// The full width is captured before Fill = 0 shrinks the image. Every later fill
				// is measured against it.
				originSize = onTiles.rectTransform.sizeDelta;
			}
			
			Fill = 0;
			
			if(unavailableSprite != null)
			{
				backgrounds = new Image[childsBgs.Length];
			
				for(int i = 0; i < childsBgs.Length; i ++)
				{
					// Takes the first Image on the cell's parent or its descendants, inactive ones
					// included.
					backgrounds[i] = childsBgs[i].transform.parent.GetComponentInChildren<Image>(true);
				}
			}
			
			
			// The bar starts with every cell marked available.
			MaxValue = childsBgs.Length;
			initialized = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
