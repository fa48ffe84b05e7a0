/*
 * A gauge whose width follows FillAmount as a fraction of its original width. The width is eased
 * each frame using unscaled time, so it still moves while time is paused. Below a quarter full, a
 * fader image blinks its alpha until the value rises again. FillRaw sets the width at once, with
 * no easing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

	public Image bar;
	public Image fader;

	float fillAmount = 1;
	public float FillAmount {
		get {
			return fillAmount;
		}
		set
		{
			fillAmount = value;
			CheckState ();
		}
	}
	
	Coroutine faderCoroutine;

	public Vector2 originSize;

	void Awake ()
	{
		// originSize can be preset. If either axis is zero, the current size is used instead.
		if(originSize.x == 0 || originSize.y == 0)
		{
			originSize = bar.rectTransform.sizeDelta;
		}
	}

	void Update ()
	{
		Vector2 barSize = bar.rectTransform.sizeDelta;
		
		// The factor is dt × 8. At 60 fps it closes about 13% of the remaining gap each frame.
		barSize.x = Mathf.Lerp(barSize.x, FillAmount * originSize.x, Time.unscaledDeltaTime * 8);
		
		bar.rectTransform.sizeDelta = barSize;
	}

	public void FillRaw (float fillValue)
	{
		if(originSize.x == 0 || originSize.y == 0)
		{
			originSize = bar.rectTransform.sizeDelta;
		}

		Vector2 barSize = bar.rectTransform.sizeDelta;
		
		barSize.x = fillValue * originSize.x;
		
		bar.rectTransform.sizeDelta = barSize;
	}

	void OnDisable ()
	{
		// Deactivation stops the blink coroutine, so its handle is cleared for the next drop.
		faderCoroutine = null;
	}

	void CheckState ()
	{
		if(fader != null)
		{
			// StartCoroutine needs an active object, so an inactive bar skips the blink entirely.
			if(gameObject.activeInHierarchy)
			{
				if(fillAmount < .25f)
				{
					// The null check keeps only one blink coroutine running at a time.
					if(faderCoroutine == null)
					{
						faderCoroutine = StartCoroutine(FaderCoroutine(Color.white));
					}
				}
				else
				{
					fader.color = Color.white;
				}
			}
		}
	}
	
	IEnumerator FaderCoroutine (Color fadeColor)
	{
		Color color = fadeColor;
		color.a = 0;
		
		// Alpha starts at 0 and rises to 1. It is then pinned to 1 and falls again, each half
		// taking about an eighth of a second, until the fill reaches 0.25.
		while(fillAmount < .25f)
		{
			while(fillAmount < .25f && color.a > 0)
			{
				color.a -= Time.deltaTime * 8;
				fader.color = color;
				yield return 0;
			}

			while(fillAmount < .25f && color.a < 1)
			{
				color.a += Time.deltaTime * 8;
				fader.color = color;
				yield return 0;
			}
			color.a = 1;
			fader.color = color;
		}
		
		color.a = 1;
		fader.color = color;
		// Alpha ends at full and the handle is cleared, so a later drop can start a new blink.
		faderCoroutine = null;
	}
}
