/*
 * Builds the main menu scene in code from the statically imported SceneKit helpers: camera, audio
 * sources, event system, the MenuManager object and a canvas of panels, popups, buttons and
 * sliders. Every object the menu logic needs is stored in a field of the MenuManager (mm) or of a
 * helper component, and most button listeners target mm. LevelMax must be set before LevelTemplate
 * runs, because the template sizes its flag arrays from it. Look prints a short text state of mm
 * and the two swipe components for the host's look command.
 */
using System.IO;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	// Scene 0: the main menu as laid out in the editor.
	public static class MenuScene
	{
		public static void Build()
		{
			GameObject cam = Go("Main Camera");
			// Unity's Camera.main finds the camera by this tag.
			cam.tag = "MainCamera";
			Camera camera = Add<Camera>(cam);
			AudioListener listener = Add<AudioListener>(cam);
			// This one effects source is handed to both mm.soundEffects and settings.soundEffects,
			// so both components drive the same AudioSource.
			AudioSource effects = Add<AudioSource>(Go("SoundEffects"));
			AudioSource music = Add<AudioSource>(Go("Music"));
			// A 60-second mono clip at 44100 Hz, which is 2,646,000 samples.
			music.clip = Clip("MenuMusic", 60f);
			music.loop = true;
			// UI buttons and sliders receive pointer input through an EventSystem.
			Add<EventSystem>(Go("EventSystem"));

			GameObject mmGo = Go("MenuManager");
			MenuManager mm = Add<MenuManager>(mmGo);
			Add<MainMenuView>(mmGo);
			Add<SimpleSwipe>(mmGo);
			// This must come before LevelTemplate at the level panel, which sizes needInfoFlags
			// and buyLevelFlags from it: 10 levels give two arrays of 10.
			mm.LevelMax = 10;
			mm.cameraMain = camera;
			mm.cameraAudioListener = listener;
			mm.soundEffects = effects;
			mm.music = music;

			Transform canvas = Canvas("Canvas").transform;
			// Positions are offsets from the parent's centre. The top strip at y 320 with height
			// 80 spans 280 to 360, and PanelMain at y -40 with height 640 spans -360 to 280, so
			// the two panels meet at 280.
			Transform top = Rect("PanelTop", canvas, 0, 320, 1280, 80);
			Text("TextTitle", top, "Main menu");
			RectTransform main = Rect("PanelMain", canvas, 0, -40, 1280, 640);
			mm.mainPanel = main.gameObject;
			mm.textScores = Text("TextScores", main, "0");
			// counterType selects which counter this text shows.
			Add<CounterUpdater>(mm.textScores.gameObject).counterType = CounterType.Scores;
			mm.textCrystals = Text("TextCrystals", main, "0");
			Add<CounterUpdater>(mm.textCrystals.gameObject).counterType = CounterType.Crystals;

			// The three day images start hidden and the today image starts shown.
			DailyReward daily = Add<DailyReward>(Rect("DailyReward", main, 500, 200, 200, 200).gameObject);
			daily.dayImages = new Image[3];
			for (int i = 0; i < 3; i++)
				daily.dayImages[i] = Image("Day" + (i + 1), daily.transform, false);
			daily.todayImage = Image("TodayReward", daily.transform);

			// Main buttons
			Transform popMain = Rect("PopupMainMenu", main, 0, 0, 600, 500);
			mm.popupMainMenu = popMain.gameObject;
			Button start = Button("btnStart", popMain, mm, "LoadLevelButtons");
			// The start button thus carries two listeners on mm: LoadLevelButtons, added by the
			// helper, and btnStart.
			start.onClick.AddPersistentListener(mm, "btnStart");
			Button("btnFreePlay", popMain, mm, "FreeMode");
			Button("btnMissions", popMain, mm, "MissionsMode");
			Button("btnMoreGames", popMain, mm, "OpenGameURL", "https://example.com/more-games");
			Button("btnQuit", popMain, mm, "btnQuit");
			mm.textLoading = Text("TextLoading", popMain, "Loading...", false).gameObject;

			// Options: sound and control type
			Transform options = Rect("PopupOptions", main, 0, -250, 600, 200);
			mm.popupOptions = options.gameObject;
			// mm swaps these two sprites on the sound button, which starts with the enabled one.
			mm.soundEnabled = Sprite("SoundOn");
			mm.soundDisabled = Sprite("SoundOff");
			mm.imageSoundButton = Button("btnSound", options, mm, "btnSoundOnOff").image;
			mm.imageSoundButton.sprite = mm.soundEnabled;
			// This slider starts at 1 and reports changes to SaveSoundValue. The two
			// SettingsManager sliders below start at 0.
			mm.soundSlider = MakeSlider("SliderSound", options, 1);
			mm.soundSlider.onValueChanged.AddPersistentListener(mm, "SaveSoundValue");
			mm.controlTypeImage = new Image[3];
			for (int i = 0; i < 3; i++)
				mm.controlTypeImage[i] = Button("btnControl" + i, options, mm, "SetControlType", i).image;
			SettingsManager settings = Add<SettingsManager>(options.gameObject);
			settings.soundSlider = MakeSlider("SliderEffects", options, 0);
			settings.musicSlider = MakeSlider("SliderMusic", options, 0);
			// The single effects source is wrapped in a one-element array.
			settings.soundEffects = new AudioSource[] { effects };
			settings.music = music;

			// Level choice
			Transform popLevels = Rect("PopupLevels", main, 0, 0, 1280, 640, false);
			mm.popupLevels = popLevels.gameObject;
			RectTransform panel = Rect("PanelLevel", popLevels, 0, 0, 1000, 500);
			mm.panelLevel = Add<GridLayoutGroup>(panel.gameObject);
			// The grid layout and the swipe handler both live on the same panel object.
			mm.panelLevelSwipe = Add<SwipePanelLevel>(panel.gameObject);
			mm.panelLevels = panel.gameObject;
			mm.levelButton = LevelTemplate(panel, mm.LevelMax);
			Button close = Button("btnCloseLevels", popLevels, popLevels.gameObject, "SetActive", false);
			close.onClick.AddPersistentListener(popMain.gameObject, "SetActive", true);
			mm.textLoadingLevel = Text("TextLoadingLevel", popLevels, "Loading level...", false).gameObject;

			// These popups start inactive.
			mm.iapMessage = Rect("IapMessage", canvas, 0, 0, 400, 200, false).gameObject;
			mm.iapMessageGold = Rect("IapMessageGold", canvas, 0, 0, 400, 200, false).gameObject;
			mm.loadingPanel = Image("LoadingPanel", canvas, false).gameObject;

			GameObject loading = Canvas("CanvasLoading");
			Image("LoadingBackground", loading.transform);
			Text("TextAdsLoading", loading.transform, "Loading...");
			// The children are created active and only the canvas is switched off, so they show as
			// soon as the canvas is activated.
			loading.SetActive(false);
			mm.canvasLoading = loading;
			Add<GBNHZinit>(Go("GBNHZinit"));
		}

		/// <summary>
		/// Makes a 300 by 40 slider at the parent's centre. No listener is attached yet when the
		/// value is set, so the initial value triggers no handler.
		/// </summary>
		static Slider MakeSlider(string name, Transform parent, float value)
		{
			Slider s = Add<Slider>(Rect(name, parent, 0, 0, 300, 40).gameObject);
			s.value = value;
			return s;
		}

		// The level 1 button that MenuManager copies for the other levels.
		static GameObject LevelTemplate(Transform panel, int levels)
		{
			// A null target means the helper adds no listener. LoadLevel is attached once the
			// LevelButton component exists.
			Button b = Button("btnLevel1", panel, null, null);
			LevelButton lb = Add<LevelButton>(b.gameObject);
			b.onClick.AddPersistentListener(lb, "LoadLevel");
			lb.levelNumber = 1;
			lb.textLevelNumber = Text("TextLevel", b.transform, "1");
			lb.spriteButtonOpened = Sprite("LevelOpened");
			lb.spriteButtonLocked = Sprite("LevelLocked");
			lb.locker = Image("Locker", b.transform);
			lb.needInfo = Text("NeedInfo", b.transform, "Finish the previous level", false).gameObject;
			lb.buyLevel = Text("BuyLevel", b.transform, "Buy level", false).gameObject;
			lb.starsBack = Image("StarsBack", b.transform).gameObject;
			lb.starsOpened = new GameObject[3];
			lb.starsLocked = new GameObject[3];
			// Each star slot i has a locked image, shown, and an opened image, hidden, both under
			// starsBack and named from 1 to 3.
			for (int i = 0; i < 3; i++)
			{
				lb.starsLocked[i] = Image("StarOff" + (i + 1), lb.starsBack.transform).gameObject;
				lb.starsOpened[i] = Image("StarOn" + (i + 1), lb.starsBack.transform, false).gameObject;
			}
			lb.needInfoFlags = new bool[levels];
			lb.buyLevelFlags = new bool[levels];
			return b.gameObject;
		}

		// Non-UI state of the menu's swipe helpers.
		public static void Look(TextWriter o)
		{
			MenuManager mm = Object.FindObjectOfType<MenuManager>();
			if (mm != null)
				o.WriteLine("sound listener " + (mm.cameraAudioListener.enabled ? "on" : "off") + ", control type " + mm.controlType);
			SwipePanelLevel p = Object.FindObjectOfType<SwipePanelLevel>();
			if (p != null)
				o.WriteLine("level panel x " + p.transform.position.x.ToString("0.#") + (p.enabled ? " swipe" : "") + (p.isOn ? " dragging" : ""));
			SimpleSwipe s = Object.FindObjectOfType<SimpleSwipe>();
			if (s != null)
				o.WriteLine("swipe " + (s.isOn ? "on" : "off") + " dx " + s.dx.ToString("0.###") + " dy " + s.dy.ToString("0.###"));
		}
	}
}
