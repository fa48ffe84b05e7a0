/*
 * Builds and runs a Unity UI overlay for an audio ad: a screen-space canvas holding an optional
 * dimmed background, a clickable banner image, rewind/play/close buttons and a countdown timer,
 * all kept in the `items` dictionary by string key. DrawBanner creates these objects and then
 * calls Compose, which lays them out from the canvas size and screen orientation; Rotate reruns
 * that layout. StartPlayProgressUpdater polls the AudioSource every 0.8 s through a coroutine on
 * the parent MonoBehaviour, updating the timer, revealing controls and sending quartile stats.
 * Buttons and playback only raise events to subscribers. DrawBanner reads `data` and
 * `source.clip`, so both must be set first, and BuildPlayer must have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Adman {
	public class AdmanBanner {

		/// <summary>
		/// Gap in pixels used in layout math; it also sets Indent to 32 * 1.5 = 48.
		/// </summary>
		private static readonly int ButtonSpacing = 32;

		/// <summary>
		/// Margin as a fraction of a canvas side, so 1% of that side.
		/// </summary>
		private static readonly float Spacing = 0.01f;

		/// <summary>
		/// Multiplier applied to button textures; the close button uses 0.5, and the timer font
		/// size becomes 60 - 7 = 53.
		/// </summary>
		private static readonly float ScaleFactor = 0.6f;

		protected float scale;

		/// <summary>
		/// Last playback time seen by StartPlayProgressUpdater; if `source.time` drops below it,
		/// playback is treated as finished.
		/// </summary>
		protected float positionValue;

		protected AdmanData data;

		private Text timer;
		
		/// <summary>
		/// Keys used are "canvas", "background", "banner", "rewind", "action", "close", "timer" and
		/// "audio"; "background", "banner" and "close" are added only when `data.banner` is
		/// non-null.
		/// </summary>
		protected Dictionary<string, GameObject> items;

		private readonly float Indent = ButtonSpacing * 1.5f;

		/// <summary>
		/// Shorter side of the canvas, refreshed by each Compose and used for the landscape banner
		/// margin.
		/// </summary>
		private float minDisplaySide;

		/// <summary>
		/// Banner texture; AddButton skips the banner when it is null, and Compose lays out
		/// landscape only when it is set.
		/// </summary>
		protected Texture2D image;

		protected PlayerControls controls;

		protected AudioSource source;

		protected MonoBehaviour parent;

		private BannerStringDelegate statEventReached;

		private ChangeProgressDelegate changeProgress;

		private BannerEmptyDelegate onCompletion;

		private BannerEmptyDelegate onClick;

		private BannerEmptyDelegate onPrepared;

		private StateChangedDelegate stateChanged;

		private BannerStringDelegate bannerTouched;

		/// <summary>
		/// Creates an EventSystem with a StandaloneInputModule if the scene has none, so the UI
		/// buttons can receive clicks.
		/// </summary>
		public AdmanBanner(MonoBehaviour parent) {
			this.parent = parent;
			this.controls = new PlayerControls();
			if (UnityEngine.Object.FindObjectOfType<EventSystem>() == null) {
				GameObject gameObject = new GameObject("EventSystem", new Type[]{typeof(EventSystem)});
				gameObject.AddComponent<StandaloneInputModule>();
			}
			this.items = new Dictionary<string, GameObject>();
		}

		/// <summary>
		/// Places the controls relative to their bottom-centre anchors: action at (ox, 72), the
		/// timer to its right and rewind to its left. For example, with a timer 160 wide, the timer
		/// x is ox + 67.2 + 106.7. Close is anchored top-right and moved in by (-48, -57.6).
		/// </summary>
		private void ComposeControls(float ox) {
			RectTransform action = this.items["action"].GetComponent<RectTransform>();
			action.anchoredPosition = new Vector3(ox, this.Indent * 1.5f, 0f);
			float y = action.anchoredPosition.y;
			RectTransform timerRect = this.items["timer"].GetComponent<RectTransform>();
			float timerX = ox + this.Indent * 1.4f;
			float width = timerRect.rect.width;
			timerRect.anchoredPosition = new Vector3(timerX + width * 2f / 3f, y, 0f);
			RectTransform rewind = this.items["rewind"].GetComponent<RectTransform>();
			float rewindOffset = action.rect.width / 2f + this.Indent + rewind.rect.width;
			rewind.anchoredPosition = new Vector3(ox - rewindOffset, y, 0f);
			if (this.items.ContainsKey("close")) {
				RectTransform close = this.items["close"].GetComponent<RectTransform>();
				close.anchoredPosition = new Vector3(-this.Indent, -this.Indent * 1.2f, 0f);
			}
		}

		public void Rotate() {
			this.Compose();
		}

		/// <summary>
		/// Requires "canvas", "action", "timer" and "rewind" in `items`. The background is resized
		/// to the full canvas only when "close" exists, which happens only for banner ads.
		/// </summary>
		protected void Compose() {
			float bannerSide;
			RectTransform component = this.items["canvas"].GetComponent<RectTransform>();
			Rect rect = component.rect;
			if (rect.width > rect.height) {
				this.minDisplaySide = rect.height;
			}
			else {
				this.minDisplaySide = rect.width;
			}
			if (this.items.ContainsKey("close")) {
				Image background = this.items["background"].GetComponent<Image>();
				AdmanBanner.ResizeBanner(background, new Vector2(rect.width, rect.height));
			}
			component = this.items["action"].GetComponent<RectTransform>();
			// First layout pass: the controls sit a sixth of the action width right of centre; the
			// landscape branch below repositions them.
			this.ComposeControls(component.rect.width / 6f);
			// Portrait: the square banner side is the shorter canvas side minus 1% minus the
			// action button height. For 1080x1920 with a 60-high button this gives 1069.2 - 60 =
			// 1009.2.
			if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
				if (this.items.ContainsKey("banner")) {
					float side;
					if (rect.width > rect.height) {
						side = rect.height;
					}
					else {
						side = rect.width;
					}
					float available = side - side * AdmanBanner.Spacing;
					bannerSide = available - component.rect.height;
					float bannerBottom = rect.height / 2f - bannerSide / 2f;
					float controlsTop = component.anchoredPosition.y + component.rect.height;
					// When the banner's bottom (canvas half-height minus half the side) is below
					// the controls' top (action y + height), the side shrinks by the overlap plus
					// 32.
					float overlap = controlsTop - bannerBottom;
					if (bannerBottom < controlsTop) {
						bannerSide = bannerSide - (overlap + AdmanBanner.ButtonSpacing);
					}
					Image image = this.items["banner"].GetComponent<Image>();
					AdmanBanner.ResizeBanner(image, new Vector2(bannerSide, bannerSide));
					if (image != null) {
						image.rectTransform.anchoredPosition = new Vector2(0f, 0f);
					}
				}
			}
			else if (this.image != null) {
				this.ComposeControls(rect.width * 0.27f);
				if (this.items.ContainsKey("banner")) {
					component = this.items["rewind"].GetComponent<RectTransform>();
					bannerSide = rect.height - rect.height * AdmanBanner.Spacing * 2f;
					// If the banner would exceed 75% of the width, it shrinks by two rewind widths
					// plus 32.
					if (bannerSide > rect.width * 0.75f) {
						bannerSide = bannerSide - component.rect.width * 2f - AdmanBanner.ButtonSpacing;
					}
					Image bannerImage = this.items["banner"].GetComponent<Image>();
					AdmanBanner.ResizeBanner(bannerImage, new Vector2(bannerSide, bannerSide));
					component = this.items["banner"].GetComponent<RectTransform>();
					// Shifts the banner left so that, from its centre, its left edge sits 1% of
					// the shorter side in from the canvas's left edge.
					float offset = rect.width / 2f - bannerSide / 2f - this.minDisplaySide * AdmanBanner.Spacing;
					component.anchoredPosition = new Vector3(-offset, component.anchoredPosition.y, 0f);
					component = this.items["close"].GetComponent<RectTransform>();
					component.anchoredPosition = new Vector2(-this.Indent * 1.3f, -this.Indent * 1.3f);
				}
			}
		}

		/// <summary>
		/// A zero scale is treated as 1, so (100, 50) at 0.6 becomes (60, 30) and at 0 stays (100,
		/// 50). Unlike the two-argument overload, it does not check `img` for null.
		/// </summary>
		public static Image ResizeBanner(Image img, Vector2 size, float scale) {
			
			if (scale == 0f) {
				scale = 1f;
			}
			size.x = size.x * scale;
			size.y = size.y * scale;
			img.rectTransform.sizeDelta = size;
			return img;
		}

		/// <summary>
		/// A null image is ignored, for example when the banner Image is absent.
		/// </summary>
		public static void ResizeBanner(Image img, Vector2 size) {
			if (img == null) {
				return;
			}
			img.rectTransform.sizeDelta = size;
		}

		/// <summary>
		/// `x1`, `x2` form anchorMin and `y1`, `y2` form anchorMax, so (0.5, 0, 0.5, 0) pins both
		/// anchors at bottom centre and (1, 1, 1, 1) pins them at top right.
		/// </summary>
		public void SetAnchors(GameObject el, float x1, float x2, float y1, float y2) {
			RectTransform component = el.GetComponent<RectTransform>();
			component.anchorMin = new Vector2(x1, x2);
			component.anchorMax = new Vector2(y1, y2);
		}

		/// <summary>
		/// Reschedules itself every 0.8 s while `source.time` has not gone backwards, so a paused
		/// source keeps being polled. It shows rewind, shows close once the floored time reaches
		/// `settings.skipTime` (when skipping is allowed), and updates the timer.
		/// </summary>
		protected void StartPlayProgressUpdater() {
			if (this.source.time >= this.positionValue) {
				float time = this.source.time;
				if (!this.items["rewind"].activeSelf) {
					this.items["rewind"].SetActive(true);
				}
				double? skipTime = this.data.settings.skipTime;
				if (this.data.settings.allowSkip && skipTime.HasValue && Math.Floor(time) >= skipTime.GetValueOrDefault() && this.items.ContainsKey("close")) {
					this.items["close"].SetActive(true);
				}
				// Each quartile stat fires for any poll within ±0.5 s of its mark. For a 40 s clip
				// the windows are 9.5–10.5, 19.5–20.5 and 29.5–30.5.
				float mark = this.source.clip.length * 0.25f;
				if (time >= mark - 0.5f && time <= mark + 0.5f) {
					this.SendStatEvent(AdmanStat.FirstQuartile);
				}
				mark = this.source.clip.length * 0.5f;
				if (time >= mark - 0.5f && time <= mark + 0.5f) {
					this.SendStatEvent(AdmanStat.SecondQuartile);
					this.SendStatEvent(AdmanStat.Midpoint);
				}
				mark = this.source.clip.length * 0.75f;
				if (time >= mark - 0.5f && time <= mark + 0.5f) {
					this.SendStatEvent(AdmanStat.ThirdQuartile);
				}
				this.positionValue = time;
				if (this.changeProgress != null) {
					this.changeProgress(this.source.time, this.source.clip.length);
				}
				// Shows floored remaining seconds, zero-padded below 10. For example, 40 - 12.3
				// shows "00:27" and 5.2 left shows "00:05".
				if (Math.Floor(this.source.clip.length - time) >= 10) {
					this.timer.text = string.Concat("00:", Math.Floor(this.source.clip.length - time));
				}
				else {
					this.timer.text = string.Concat("00:0", Math.Floor(this.source.clip.length - time));
				}
				this.parent.StartCoroutine(Timer.Start(0.8f, false, () => this.StartPlayProgressUpdater()));
			}
			// Reached with time below `positionValue` only when the first branch was skipped. The
			// timer resets, OnCompletion fires, and no further poll is scheduled.
			if (this.positionValue > this.source.time) {
				this.timer.text = "00:00";
				if (this.onCompletion != null) {
					this.onCompletion();
				}
				this.positionValue = 0f;
				this.items["rewind"].SetActive(false);
			}
		}

		/// <summary>
		/// Destroys any existing audio GameObject and replaces it with a fresh one carrying a new
		/// AudioSource, which the caller must load before drawing.
		/// </summary>
		protected void BuildPlayer() {
			if (this.items.ContainsKey("audio") && this.items["audio"] != null) {
				UnityEngine.Object.Destroy(this.items["audio"]);
				this.source = null;
				this.items["audio"] = null;
			}
			if (this.source == null) {
				this.items["audio"] = new GameObject("AdmanAudioSource");
				this.source = this.items["audio"].AddComponent<AudioSource>();
			}
		}

		public float GetScale() {
			return this.scale;
		}

		protected void DrawBanner(int x, int y) {
			this.DrawBanner(x, y, 0);
		}

		/// <summary>
		/// For an audio-only ad, `data.banner` is null and reading its width throws. The catch then
		/// draws a zero-size layout, but only if a sound source exists; otherwise nothing is drawn.
		/// </summary>
		protected void DrawBanner(int x, int y, int layer) {
			try {
				this.DrawBanner(new Rect(x, y, this.data.banner.width, this.data.banner.height), layer);
			}
			catch (NullReferenceException) {
				if (this.data.sound != null && this.data.sound.src != null) {
					this.DrawBanner(new Rect(0f, 0f, 0f, 0f), layer);
				}
			}
		}

		protected void DrawBanner(int x, int y, string sortingLayer) {
			try {
				this.DrawBanner(new Rect(x, y, this.data.banner.width, this.data.banner.height), sortingLayer);
			}
			catch (NullReferenceException) {
				if (this.data.sound != null && this.data.sound.src != null) {
					this.DrawBanner(new Rect(0f, 0f, 0f, 0f), sortingLayer);
				}
			}
		}

		protected void DrawBanner(int x, int y, int layer, string sortingLayer) {
			try {
				this.DrawBanner(new Rect(x, y, this.data.banner.width, this.data.banner.height), layer, sortingLayer);
			}
			catch (NullReferenceException) {
				if (this.data.sound != null && this.data.sound.src != null) {
					this.DrawBanner(new Rect(0f, 0f, 0f, 0f), layer, sortingLayer);
				}
			}
		}

		/// <summary>
		/// The layer is set after DrawBanner(Rect) so it overrides the layer 0 assigned there; the
		/// other Rect overloads follow the same order.
		/// </summary>
		protected void DrawBanner(Rect position, int layer) {
			this.DrawBanner(position);
			this.items["canvas"].layer = layer;
		}

		protected void DrawBanner(Rect position, string sortingLayer) {
			this.DrawBanner(position);
			this.items["canvas"].GetComponent<Canvas>().sortingLayerName = sortingLayer;
		}

		protected void DrawBanner(Rect position, int layer, string sortingLayer) {
			this.DrawBanner(position);
			this.items["canvas"].layer = layer;
			this.items["canvas"].GetComponent<Canvas>().sortingLayerName = sortingLayer;
		}

		/// <summary>
		/// Builds in a fixed order: canvas, then background and banner (banner ads only), rewind,
		/// action, close (banner ads only) and timer. Compose then lays them out, and Impression is
		/// sent last.
		/// </summary>
		protected void DrawBanner(Rect position) {
			GameObject gameObject = new GameObject("AdmanBannerCanvas");
			if (!this.items.ContainsKey("canvas")) {
				this.items.Add("canvas", gameObject);
			}
			this.items["canvas"].layer = 0;
			Canvas component = this.items["canvas"].GetComponent<Canvas>();
			if (component == null) {
				component = this.items["canvas"].AddComponent<Canvas>();
			}
			component.renderMode = RenderMode.ScreenSpaceOverlay;
			// GraphicRaycaster lets the canvas's buttons receive pointer clicks.
			this.items["canvas"].AddComponent<GraphicRaycaster>();
			component.transform.position = new Vector3(position.x, position.y, 0f);
			if (this.data.banner != null) {
				gameObject = new GameObject("AdmanBackgroundTexture");
				if (!this.items.ContainsKey("background")) {
					this.items.Add("background", gameObject);
				}
				Image image = this.items["background"].GetComponent<Image>();
				if (image == null) {
					image = this.items["background"].AddComponent<Image>();
				}
				image.transform.SetParent(component.transform);
				// AddTexture sizes itself from the canvas rect, so it must run after the canvas
				// exists.
				this.AddTexture(image);
				gameObject = new GameObject("AdmanBannerImage");
				if (!this.items.ContainsKey("banner")) {
					this.items.Add("banner", gameObject);
				}
				this.AddButton(component.transform, this.items["banner"], this.image, () => this.onClick());
			}
			gameObject = new GameObject("AdmanBannerRewind");
			if (!this.items.ContainsKey("rewind")) {
				this.items.Add("rewind", gameObject);
			}
			this.AddButton(component.transform, this.items["rewind"], this.controls.rewind, () => this.ChangeAdmanState(AdmanState.Rewind), AdmanBanner.ScaleFactor);
			this.SetAnchors(this.items["rewind"], 0.5f, 0f, 0.5f, 0f);
			RectTransform rectTransform = this.items["rewind"].GetComponent<Image>().rectTransform;
			// The rewind button becomes wider than tall: a 60-high button becomes 80 x 53.
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.y + 20f, rectTransform.sizeDelta.y - 7f);
			// Stays hidden until StartPlayProgressUpdater's first poll turns it on.
			this.items["rewind"].SetActive(false);
			gameObject = new GameObject("AdmanBannerAction");
			if (!this.items.ContainsKey("action")) {
				this.items.Add("action", gameObject);
			}
			this.AddButton(component.transform, this.items["action"], this.controls.play, () => this.ChangeAdmanState(AdmanState.PlaybackAction), AdmanBanner.ScaleFactor);
			this.SetAnchors(this.items["action"], 0.5f, 0f, 0.5f, 0f);
			rectTransform = this.items["action"].GetComponent<Image>().rectTransform;
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x - 7f, rectTransform.sizeDelta.y);
			if (this.data.banner != null) {
				gameObject = new GameObject("AdmanBannerClose");
				if (!this.items.ContainsKey("close")) {
					this.items.Add("close", gameObject);
				}
				this.AddButton(component.transform, this.items["close"], this.controls.close, () => this.HideBanner(), AdmanBanner.ScaleFactor - 0.1f);
				this.SetAnchors(this.items["close"], 1f, 1f, 1f, 1f);
				// Hidden until the skip time in StartPlayProgressUpdater is reached.
				this.items["close"].SetActive(false);
			}
			gameObject = new GameObject("AdmanBannerTimer");
			if (!this.items.ContainsKey("timer")) {
				this.items.Add("timer", gameObject);
			}
			this.timer = this.items["timer"].GetComponent<Text>();
			if (this.timer == null) {
				this.timer = this.items["timer"].AddComponent<Text>();
			}
			this.timer.transform.SetParent(component.transform);
			// Shows the full clip length before playback, so `source.clip` must already be loaded.
			if (this.source.clip.length >= 10f) {
				this.timer.text = string.Concat("00:", Math.Floor(this.source.clip.length));
			}
			else {
				this.timer.text = string.Concat("00:0", Math.Floor(this.source.clip.length));
			}
			this.timer.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			this.timer.fontSize = (int)(AdmanBanner.ScaleFactor * 100f) - 7;
			// Box is 160 wide and 63 high, fitting the 53-point font.
			this.items["timer"].GetComponent<RectTransform>().sizeDelta = new Vector2(160f, (int)(AdmanBanner.ScaleFactor * 100f) + 3);
			this.SetAnchors(this.items["timer"], 0.5f, 0f, 0.5f, 0f);
			this.Compose();
			if (this.data.banner != null) {
				this.SendStatEvent(AdmanStat.Impression);
			}
		}

		/// <summary>
		/// Scales the button's current rect size by `scale` after the base overload has attached
		/// its Image.
		/// </summary>
		private void AddButton(Transform t, GameObject obj, Texture2D texture, UnityAction cb, float scale) {
			this.AddButton(t, obj, texture, cb);
			Image image = obj.GetComponent<Image>();
			AdmanBanner.ResizeBanner(image, new Vector2(image.rectTransform.rect.width, image.rectTransform.rect.height), scale);
		}

		/// <summary>
		/// Fills a canvas-sized texture with black at 70% alpha as a dimming overlay; a 1920x1080
		/// canvas writes 2,073,600 pixels.
		/// </summary>
		private void AddTexture(Image img) {
			RectTransform canvasRect = this.items["canvas"].GetComponent<RectTransform>();
			Texture2D texture = new Texture2D((int)canvasRect.rect.width, (int)canvasRect.rect.height);
			Color[] pixels = texture.GetPixels();
			for (int i = 0; i < pixels.Length; i++) {
				pixels[i] = new Color(0f, 0f, 0f, 0.7f);
			}
			texture.SetPixels(pixels);
			texture.Apply();
			img.sprite = Sprite.Create(texture, new Rect(0f, 0f, (int)canvasRect.rect.width, (int)canvasRect.rect.height), new Vector2(0f, 0f));
			img.rectTransform.sizeDelta = new Vector2(canvasRect.rect.width, canvasRect.rect.height);
		}

		private void UpdateTexture(Image el, Texture2D texture) {
			el.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f));
		}

		/// <summary>
		/// Any state other than Paused shows the pause icon; Paused shows the play icon.
		/// </summary>
		protected void TogglePlaybackImage(AdmanState st) {
			if (st != AdmanState.Paused) {
				this.UpdateTexture(this.items["action"].GetComponent<Image>(), this.controls.pause);
			}
			else {
				this.UpdateTexture(this.items["action"].GetComponent<Image>(), this.controls.play);
			}
		}

		/// <summary>
		/// A null texture leaves `obj` without a Button or Image. Existing components are reused,
		/// and each call adds `cb` as another click listener.
		/// </summary>
		private void AddButton(Transform t, GameObject obj, Texture2D texture, UnityAction cb) {
			if (texture == null) {
				return;
			}
			Button component = obj.GetComponent<Button>();
			if (component == null) {
				component = obj.AddComponent<Button>();
			}
			component.gameObject.SetActive(true);
			component.transform.SetParent(t);
			if (cb != null) {
				component.onClick.AddListener(cb);
			}
			Image image = obj.GetComponent<Image>();
			if (image == null) {
				image = obj.AddComponent<Image>();
			}
			image.transform.SetParent(t);
			image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f));
			component.targetGraphic = image;
		}

		/// <summary>
		/// Reports ScreenSpaceCamera as a fallback when no canvas exists, even though DrawBanner
		/// creates ScreenSpaceOverlay canvases.
		/// </summary>
		public RenderMode GetRenderMode() {
			if (!this.items.ContainsKey("canvas") || this.items["canvas"] == null) {
				return RenderMode.ScreenSpaceCamera;
			}
			Canvas component = this.items["canvas"].GetComponent<Canvas>();
			if (component == null) {
				return RenderMode.ScreenSpaceCamera;
			}
			return component.renderMode;
		}

		public void SetRenderMode(RenderMode mode) {
			if (!this.items.ContainsKey("canvas") || this.items["canvas"] == null) {
				return;
			}
			Canvas component = this.items["canvas"].GetComponent<Canvas>();
			if (component != null) {
				component.renderMode = mode;
			}
		}

		/// <summary>
		/// Destroys the canvas with all its child UI plus the audio object, then clears `items` so
		/// a later draw rebuilds everything.
		/// </summary>
		public void HideBanner() {
			if (!this.items.ContainsKey("canvas")) {
				return;
			}
			UnityEngine.Object.Destroy(this.items["canvas"]);
			UnityEngine.Object.Destroy(this.items["audio"]);
			this.items.Clear();
		}

		public void ShowBanner() {
			this.ShowBanner(0, 0, 0);
		}

		public void ShowBanner(int layer, string sortingLayer) {
			this.ShowBanner(0, 0, layer, sortingLayer);
		}

		public void ShowBanner(int x, int y) {
			this.ShowBanner(x, y, 0);
		}

		/// <summary>
		/// With no banner the width read throws, and the catch calls DrawBanner directly with a
		/// zero rect, bypassing the size check in the Rect overloads.
		/// </summary>
		public void ShowBanner(int x, int y, int layer) {
			try {
				this.ShowBanner(new Rect(x, y, this.data.banner.width, this.data.banner.height), layer);
			}
			catch (NullReferenceException) {
				if (this.data.sound == null || this.data.sound.src == null) {
					return;
				}
				this.DrawBanner(new Rect(0f, 0f, 0f, 0f), layer);
			}
		}

		public void ShowBanner(int x, int y, int layer, string sortingLayer) {
			try {
				this.ShowBanner(new Rect(x, y, this.data.banner.width, this.data.banner.height), layer, sortingLayer);
			}
			catch (NullReferenceException) {
				if (this.data.sound == null || this.data.sound.src == null) {
					return;
				}
				this.DrawBanner(new Rect(0f, 0f, 0f, 0f), layer, sortingLayer);
			}
		}

		public void ShowBanner(Rect position) {
			this.ShowBanner(position, 0);
		}

		/// <summary>
		/// Rejects a zero width or height; for example, a 0x250 banner throws.
		/// </summary>
		public void ShowBanner(Rect position, int layer) {
			if (position.width == 0f || position.height == 0f) {
				throw new Exception("Size for banner too small");
			}
			this.DrawBanner(position, layer);
		}

		public void ShowBanner(Rect position, int layer, string sortingLayer) {
			if (position.width == 0f || position.height == 0f) {
				throw new Exception("Size for banner too small");
			}
			this.DrawBanner(position, layer, sortingLayer);
		}

		/// <summary>
		/// Stores the scale even when there is nothing to resize. The banner is sized from the
		/// sprite's native rect each time, so repeated calls do not compound: a 300x250 sprite at
		/// 0.5 becomes 150x125.
		/// </summary>
		public void ScaleBanner(float scale) {
			this.scale = scale;
			if (!this.items.ContainsKey("banner")) {
				return;
			}
			if (this.items["banner"] == null) {
				return;
			}
			Image component = this.items["banner"].GetComponent<Image>();
			if (component == null) {
				return;
			}
			if (component.sprite == null) {
				return;
			}
			Rect rect = component.sprite.rect;
			AdmanBanner.ResizeBanner(component, new Vector2(rect.width, rect.height), scale);
		}

		/// <summary>
		/// Add and remove swap the delegate with CompareExchange and retry if another thread
		/// changed the field between the read and the swap; the other events use the same pattern.
		/// </summary>
		public event BannerStringDelegate StatEventReached {
			add {
				BannerStringDelegate bannerStringDelegate;
				BannerStringDelegate bannerStringDelegate1 = this.statEventReached;
				do {
					bannerStringDelegate = bannerStringDelegate1;
					bannerStringDelegate1 = Interlocked.CompareExchange<BannerStringDelegate>(ref this.statEventReached, (BannerStringDelegate)Delegate.Combine(bannerStringDelegate, value), bannerStringDelegate1);
				}
				while ((object)bannerStringDelegate1 != (object)bannerStringDelegate);
			}
			remove {
				BannerStringDelegate bannerStringDelegate;
				BannerStringDelegate bannerStringDelegate1 = this.statEventReached;
				do {
					bannerStringDelegate = bannerStringDelegate1;
					bannerStringDelegate1 = Interlocked.CompareExchange<BannerStringDelegate>(ref this.statEventReached, (BannerStringDelegate)Delegate.Remove(bannerStringDelegate, value), bannerStringDelegate1);
				}
				while ((object)bannerStringDelegate1 != (object)bannerStringDelegate);
			}
		}

		/// <summary>
		/// Raised on each progress poll with the current time and the clip length.
		/// </summary>
		public event ChangeProgressDelegate ChangeProgress {
			add {
				ChangeProgressDelegate changeProgressDelegate;
				ChangeProgressDelegate changeProgressDelegate1 = this.changeProgress;
				do {
					changeProgressDelegate = changeProgressDelegate1;
					changeProgressDelegate1 = Interlocked.CompareExchange<ChangeProgressDelegate>(ref this.changeProgress, (ChangeProgressDelegate)Delegate.Combine(changeProgressDelegate, value), changeProgressDelegate1);
				}
				while ((object)changeProgressDelegate1 != (object)changeProgressDelegate);
			}
			remove {
				ChangeProgressDelegate changeProgressDelegate;
				ChangeProgressDelegate changeProgressDelegate1 = this.changeProgress;
				do {
					changeProgressDelegate = changeProgressDelegate1;
					changeProgressDelegate1 = Interlocked.CompareExchange<ChangeProgressDelegate>(ref this.changeProgress, (ChangeProgressDelegate)Delegate.Remove(changeProgressDelegate, value), changeProgressDelegate1);
				}
				while ((object)changeProgressDelegate1 != (object)changeProgressDelegate);
			}
		}

		/// <summary>
		/// Raised when playback time goes backwards.
		/// </summary>
		public event BannerEmptyDelegate OnCompletion {
			add {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onCompletion;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onCompletion, (BannerEmptyDelegate)Delegate.Combine(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
			remove {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onCompletion;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onCompletion, (BannerEmptyDelegate)Delegate.Remove(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
		}


		/// <summary>
		/// Raised by the banner button's click listener.
		/// </summary>
		public event BannerEmptyDelegate OnClick {
			add {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onClick;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onClick, (BannerEmptyDelegate)Delegate.Combine(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
			remove {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onClick;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onClick, (BannerEmptyDelegate)Delegate.Remove(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
		}

		public event BannerEmptyDelegate OnPrepared {
			add {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onPrepared;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onPrepared, (BannerEmptyDelegate)Delegate.Combine(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
			remove {
				BannerEmptyDelegate bannerEmptyDelegate;
				BannerEmptyDelegate bannerEmptyDelegate1 = this.onPrepared;
				do {
					bannerEmptyDelegate = bannerEmptyDelegate1;
					bannerEmptyDelegate1 = Interlocked.CompareExchange<BannerEmptyDelegate>(ref this.onPrepared, (BannerEmptyDelegate)Delegate.Remove(bannerEmptyDelegate, value), bannerEmptyDelegate1);
				}
				while ((object)bannerEmptyDelegate1 != (object)bannerEmptyDelegate);
			}
		}

		/// <summary>
		/// Raised by the rewind button with Rewind and by the action button with PlaybackAction.
		/// </summary>
		public event StateChangedDelegate StateChanged {
			add {
				StateChangedDelegate stateChangedDelegate;
				StateChangedDelegate stateChangedDelegate1 = this.stateChanged;
				do {
					stateChangedDelegate = stateChangedDelegate1;
					stateChangedDelegate1 = Interlocked.CompareExchange<StateChangedDelegate>(ref this.stateChanged, (StateChangedDelegate)Delegate.Combine(stateChangedDelegate, value), stateChangedDelegate1);
				}
				while ((object)stateChangedDelegate1 != (object)stateChangedDelegate);
			}
			remove {
				StateChangedDelegate stateChangedDelegate;
				StateChangedDelegate stateChangedDelegate1 = this.stateChanged;
				do {
					stateChangedDelegate = stateChangedDelegate1;
					stateChangedDelegate1 = Interlocked.CompareExchange<StateChangedDelegate>(ref this.stateChanged, (StateChangedDelegate)Delegate.Remove(stateChangedDelegate, value), stateChangedDelegate1);
				}
				while ((object)stateChangedDelegate1 != (object)stateChangedDelegate);
			}
		}

		/// <summary>
		/// Raised by TouchBanner with the given url.
		/// </summary>
		public event BannerStringDelegate BannerTouched {
			add {
				BannerStringDelegate bannerStringDelegate;
				BannerStringDelegate bannerStringDelegate1 = this.bannerTouched;
				do {
					bannerStringDelegate = bannerStringDelegate1;
					bannerStringDelegate1 = Interlocked.CompareExchange<BannerStringDelegate>(ref this.bannerTouched, (BannerStringDelegate)Delegate.Combine(bannerStringDelegate, value), bannerStringDelegate1);
				}
				while ((object)bannerStringDelegate1 != (object)bannerStringDelegate);
			}
			remove {
				BannerStringDelegate bannerStringDelegate;
				BannerStringDelegate bannerStringDelegate1 = this.bannerTouched;
				do {
					bannerStringDelegate = bannerStringDelegate1;
					bannerStringDelegate1 = Interlocked.CompareExchange<BannerStringDelegate>(ref this.bannerTouched, (BannerStringDelegate)Delegate.Remove(bannerStringDelegate, value), bannerStringDelegate1);
				}
				while ((object)bannerStringDelegate1 != (object)bannerStringDelegate);
			}
		}

		/// <summary>
		/// Each of these raise helpers does nothing when the event has no subscribers.
		/// </summary>
		protected void TouchBanner(string url) {
			if (this.bannerTouched != null) {
				this.bannerTouched(url);
			}
		}

		protected void ChangeAdmanState(AdmanState st) {
			if (this.stateChanged != null) {
				this.stateChanged(st);
			}
		}

		protected void SendStatEvent(string stat) {
			if (this.statEventReached != null) {
				this.statEventReached(stat);
			}
		}

		protected void Prepared() {
			if (this.onPrepared != null) {
				this.onPrepared();
			}
		}
	}
}
