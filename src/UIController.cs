using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The game HUD: money text, the full-screen hit and fade overlays, and the progress bar used by
/// eating, sleeping and other timed actions.
/// </summary>
public class UIController : MonoBehaviour
{
	static UIController instance;
	public static UIController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UIController>();
			}
			return instance;
		}
	}

	public Image damageFader;		// full-screen hit overlay, driven by Health
	public Image fader;				// full-screen fader for FadeTo
	public Text moneyText;
	public GameObject progressBar;
	public Image progressFill;		// fillAmount shows the progress
	public Image progressIcon;

	Coroutine progressCoroutine;
	Coroutine fadeCoroutine;

	public void SetMoney(int money)
	{
		moneyText.text = money.ToString();
	}

	public void ResetProgressBar(Sprite icon, float progress)
	{
		if (progressCoroutine != null)
			StopCoroutine(progressCoroutine);
		progressCoroutine = null;
		progressBar.SetActive(true);
		progressIcon.sprite = icon;
		progressFill.fillAmount = progress;
	}

	public void ShowProgress(Sprite icon, float progress)
	{
		ResetProgressBar(icon, progress);
		if (progress >= 1f)
			progressBar.SetActive(false);
	}

	public void ShowProgressBar(Sprite icon, float from, float to, float duration, bool unscaled)
	{
		ResetProgressBar(icon, from);
		progressCoroutine = StartCoroutine(ProgressCoroutine(from, to, duration, unscaled));
	}

	IEnumerator ProgressCoroutine(float from, float to, float duration, bool unscaled)
	{
		float time = 0;
		while (time < duration)
		{
			yield return null;
			time += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			progressFill.fillAmount = Mathf.Lerp(from, to, time / duration);
		}
		progressBar.SetActive(false);
		progressCoroutine = null;
	}

	public void FadeTo(Color color, float duration)
	{
		if (fadeCoroutine != null)
			StopCoroutine(fadeCoroutine);
		fadeCoroutine = StartCoroutine(FadeCoroutine(color, duration));
	}

	// Eases in and out over unscaled time, so it runs while the game is frozen.
	IEnumerator FadeCoroutine(Color color, float duration)
	{
		Color start = fader.color;
		float time = 0;
		while (time < duration)
		{
			yield return null;
			time += Time.unscaledDeltaTime;
			float t = Mathf.Clamp01(time / duration);
			t = t * t * (3f - 2f * t);
			fader.color = new Color(Mathf.Lerp(start.r, color.r, t), Mathf.Lerp(start.g, color.g, t), Mathf.Lerp(start.b, color.b, t), Mathf.Lerp(start.a, color.a, t));
		}
		fader.color = color;
		fadeCoroutine = null;
	}
}
