using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cooldown of an ability button. Sits on a child of the Button (its parent) with an Image whose fill shows
/// the part of the cooldown left; the button stays not interactable until it ends.
/// </summary>
public class btnCd : MonoBehaviour
{
	public float cooldown = 1f;			// started by each press of the button
	public float CD_multiplier = 1f;

	Button button;
	Image fill;
	float length;
	float left;

	void Awake()
	{
		button = transform.parent.GetComponent<Button>();
		fill = GetComponent<Image>();
		fill.fillAmount = 0;
		button.onClick.AddListener(OnClick);
	}

	void OnDestroy()
	{
		if (button != null)
			button.onClick.RemoveListener(OnClick);
	}

	// A press does not cut short a longer cooldown that the ability itself started.
	void OnClick()
	{
		if (left <= 0)
			SetTimer(cooldown);
	}

	public void SetTimer(float seconds)
	{
		length = seconds * CD_multiplier;
		left = length;
		if (left > 0)
			button.interactable = false;
	}

	void Update()
	{
		if (left <= 0)
			return;
		left -= Time.deltaTime;
		if (left > 0)
		{
			button.interactable = false;
			fill.fillAmount = left / length;
		}
		else
		{
			fill.fillAmount = 0;
			button.interactable = true;
		}
	}
}
