/*
 * xUnit tests that drive the Menu scene through TestKit. Each test starts a fresh engine and
 * PlayerPrefs file, then issues text commands (click, slider, mouse, wait, send). It checks saved
 * prefs, the active scene and MenuManager, LevelButton and SimpleSwipe fields. Because prefs
 * persist across TestKit.Load, tests M1 and M5 use a reload to observe what the menu saved or
 * restored.
 */
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// The lookup runs on every call, so after TestKit.Load it returns the object of the newly
		/// loaded scene rather than a stale one.
		/// </summary>
		static MenuManager Menu()
		{
			return Object.FindObjectOfType<MenuManager>();
		}

		[Fact]
		public void M1_Menu_start_writes_defaults_builds_levels_and_shows_menu()
		{
			// Passing null resets the engine without loading a scene, so the prefs below are
			// seeded before the menu's startup code reads them.
			TestKit.Start(null);
			PlayerPrefs.SetFloat("soundVolume", 0.3f);
			PlayerPrefs.SetInt("scores", 750);
			TestKit.Load("Menu");
			MenuManager mm = Menu();
			// The default of 99 proves each key was written. The seeded 750 survives, level 1
			// starts open at 0, and later levels start locked at -1.
			Assert.Equal(new[] { 10, 750, 0, 0, -1, -1 }, new[] { "levelMax", "scores", "levelCurrent", "levelStars1", "levelStars2", "levelStars10" }
				.Select(k => PlayerPrefs.GetInt(k, 99)));
			Assert.Equal(10, mm.levelButtons.Length);
			Assert.Equal("btnLevel10", mm.levelButtons[9].name);
			Assert.Equal(10, mm.levelButtons[9].levelNumber);
			Assert.Same(mm.panelLevels.transform, mm.levelButtons[9].transform.parent);
			Assert.True(mm.panelLevelSwipe.enabled);
			Assert.Equal(2, mm.panelLevel.constraintCount);
			// The precision of 2 compares to two decimal places; this is the same left border the
			// drag in M7 clamps to.
			Assert.Equal(157.6f, mm.panelLevelSwipe.leftBorderX, 2);
			// The selected control type has alpha 1 and the others 0.25; type 0 is chosen when
			// nothing is saved.
			Assert.Equal(new[] { 1f, 0.25f, 0.25f }, mm.controlTypeImage.Select(i => i.color.a));
			Assert.True(GameObject.Find("PanelTop") == null);
			Assert.Equal(0.3f, TestKit.Find<Slider>("SliderEffects").value);
			// Music has no seeded value, so it shows 1, while effects show the seeded 0.3.
			Assert.Equal(1f, TestKit.Find<Slider>("SliderMusic").value);
			Assert.Equal("Day1", TestKit.Find<Image>("TodayReward").sprite.name);
			mm.crystals = 7;
			// One frame must run before the text fields reflect the crystals value just set.
			EngineHost.Step();
			Assert.Equal("750 7", TestKit.Find<Text>("TextScores").text + " " + TestKit.Find<Text>("TextCrystals").text);
			Assert.False(mm.canvasLoading.activeSelf);
		}

		[Fact]
		public void Saved_stars_open_next_level_and_locked_buttons_cannot_be_pressed()
		{
			TestKit.Start();
			PlayerPrefs.SetInt("levelStars1", 2);
			PlayerPrefs.SetInt("levelStars10", 3);
			TestKit.Load("Menu");
			// Level 1 having stars opens level 2 (0), while level 3 stays locked (-1).
			Assert.Equal(new[] { 2, 0, -1 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("levelStars" + i)));
			// Stars on level 10 do not create a key for an eleventh level beyond levelMax.
			Assert.False(PlayerPrefs.HasKey("levelStars11"));
			TestKit.Do("click btnStart");
			LevelButton first = TestKit.Find<LevelButton>("btnLevel1");
			Assert.Equal(new[] { true, true, false }, first.starsOpened.Select(s => s.activeSelf));
			Assert.Equal(new[] { false, false, true }, first.starsLocked.Select(s => s.activeSelf));
			Assert.Equal("LevelOpened", first.GetComponent<Image>().sprite.name);
			LevelButton locked = TestKit.Find<LevelButton>("btnLevel3");
			Assert.Equal("LevelLocked", locked.GetComponent<Image>().sprite.name);
			Assert.Equal("", locked.textLevelNumber.text);
			// Do returns a text report; a locked button refuses the click and levelCurrent keeps
			// its 0.
			Assert.Contains("not interactable", TestKit.Do("click btnLevel3"));
			Assert.Equal(0, PlayerPrefs.GetInt("levelCurrent"));
		}

		[Fact]
		public void M2_Start_opens_level_choice_and_level_buttons_load_game()
		{
			TestKit.Start();
			TestKit.Do("click btnStart");
			// GameObject.Find skips inactive objects, and the implicit bool check treats null as
			// false.
			Assert.False(GameObject.Find("PopupMainMenu"));
			Assert.True(GameObject.Find("PopupLevels"));
			TestKit.Do("click btnLevel1");
			Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			TestKit.Load("Menu");
			// The send command calls MenuManager.btnLevel directly with 3, bypassing the button.
			TestKit.Do("send MenuManager btnLevel 3");
			Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
		}

		[Theory]
		[InlineData("btnFreePlay", 0)]
		[InlineData("btnMissions", 1)]
		public void M3_Play_mode_buttons_save_mode_and_load_game(string button, int mode)
		{
			TestKit.Start();
			TestKit.Do("click " + button);
			Assert.Equal(mode, PlayerPrefs.GetInt("MissionsMode", 99));
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		}

		[Fact]
		public void M4_Sound_button_turns_sound_off_and_back_with_saved_volume()
		{
			TestKit.Start();
			MenuManager mm = Menu();
			Assert.Equal(1f, PlayerPrefs.GetFloat("sound"));
			TestKit.Do("slider SliderSound 0.6");
			Assert.Equal(0.6f, PlayerPrefs.GetFloat("sound"));
			TestKit.Do("slider SliderSound 0.4");
			// Turning sound off keeps the last volume, 0.4, in "sound" while the slider shows 0;
			// the second click restores the slider from it.
			TestKit.Do("click btnSound");
			Assert.Equal(0.4f, PlayerPrefs.GetFloat("sound"));
			Assert.Equal(0, PlayerPrefs.GetInt("soundOnOff"));
			Assert.Equal(0f, mm.soundSlider.value);
			Assert.Equal("SoundOff", mm.imageSoundButton.sprite.name);
			Assert.False(mm.cameraAudioListener.enabled);
			TestKit.Do("click btnSound");
			Assert.Equal(1, PlayerPrefs.GetInt("soundOnOff"));
			Assert.Equal(0.4f, mm.soundSlider.value);
			Assert.Equal("SoundOn", mm.imageSoundButton.sprite.name);
			Assert.True(mm.cameraAudioListener.enabled);
		}

		[Fact]
		public void M5_Control_type_dims_others_and_is_restored_next_start()
		{
			TestKit.Start();
			TestKit.Do("click btnControl2");
			Assert.Equal(new[] { 0.25f, 0.25f, 1f }, Menu().controlTypeImage.Select(i => i.color.a));
			TestKit.Load("Menu");
			// The choice from btnControl2 was saved and is read back after the reload.
			Assert.Equal(2, Menu().controlType);
			Assert.Equal(1f, Menu().controlTypeImage[2].color.a);
		}

		[Fact]
		public void M6_More_games_opens_url_and_quit_ends()
		{
			TestKit.Start();
			Assert.Contains("https://example.com/more-games", TestKit.Do("click btnMoreGames"));
			Assert.False(EngineHost.QuitRequested);
			TestKit.Do("click btnQuit");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void M7_Level_panel_follows_drag_within_borders_and_swipe_stops_on_release()
		{
			TestKit.Start();
			TestKit.Do("click btnStart");
			// The cursor at x 600 is the drag's starting point before the swipe is enabled, and
			// the panel starts at 640.
			TestKit.Do("mouse 600 300");
			TestKit.Do("send PanelLevel SetActiveSwipe true");
			Transform panel = GameObject.Find("PanelLevel").transform;
			TestKit.Do("wait 1");
			Assert.Equal(640f, panel.position.x);
			TestKit.Do("mouse 400 300");
			TestKit.Do("wait 8");
			// Moving the cursor 200 left moves the panel to 440 after enough frames; the precision
			// of 0 allows rounding.
			Assert.Equal(440f, panel.position.x, 0);
			TestKit.Do("mouse -3000 300");
			TestKit.Do("wait 3");
			// A far left cursor clamps the panel to the left border, 157.6, and a far right one
			// clamps it to 640.
			Assert.Equal(157.6f, panel.position.x, 2);
			TestKit.Do("mouse 5000 300");
			TestKit.Do("wait 3");
			Assert.Equal(640f, panel.position.x);
			SimpleSwipe swipe = Object.FindObjectOfType<SimpleSwipe>();
			TestKit.Do("mouse 100 100 down");
			TestKit.Do("mouse 130 100");
			// A 30-pixel move over one frame gives dx of 30 times EngineHost.FrameTime.
			Assert.Equal(30f * EngineHost.FrameTime, swipe.dx, 4);
			TestKit.Do("mouse 130 100 up");
			// Releasing the button turns the swipe off and zeroes dx.
			Assert.False(swipe.isOn);
			Assert.Equal(0f, swipe.dx);
		}
	}
}
