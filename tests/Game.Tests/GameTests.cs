/*
 * End-to-end checks of the Game scene, driven through TestKit text commands such as "wait",
 * "click", "axis", "scene", "send" and "touch", whose output comes back as a string. Each test
 * starts TestKit, writes prefs, loads the scene (mostly through Play.Start, which skips the
 * tutorial) and then presses buttons, sets axes, moves objects and waits in simulated seconds. The
 * assertions cover abilities, UI objects, PlayerPrefs and GameManager state. Play gathers the
 * shared steps, and its Press helper requires every click to report "clicked". The tests reach the
 * game through the static singletons GameManager, Player, BotManager and Mission.
 */
using System;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Game scene after the tutorial: prefs set before the load, then a few frames so triggers have fired.
	static class Play
	{
		/// <summary>
		/// Sets tutorialShown to 1 so the scene opens in play rather than in the tutorial (G1
		/// leaves it unset and sees GameState.Tutorial); the caller's prefs run after that, so they
		/// can override it.
		/// </summary>
		public static Player Start(Action prefs = null)
		{
			TestKit.Start(null);
			PlayerPrefs.SetInt("tutorialShown", 1);
			if (prefs != null)
				prefs();
			TestKit.Load("Game");
			TestKit.Do("wait 0.2");
			return Player.Instance;
		}

		/// <summary>
		/// Fetches the player's ability of type T, the object whose Value, level or active flag the
		/// tests read and write directly.
		/// </summary>
		public static T Ab<T>() where T : Ability
		{
			return Player.Instance.GetAbility<T>();
		}

		// Placed or spawned bots are inactive while far away, so they are looked up in BotManager's list.
		public static Bot Bring(string name, Vector3 at)
		{
			// Bot uses First, so an unknown name throws InvalidOperationException and the test
			// fails here.
			Bot bot = Bot(name);
			bot.transform.position = at;
			// The wait lets physics and triggers notice the moved bot before callers assert on it.
			TestKit.Do("wait 0.2");
			return bot;
		}

		/// <summary>
		/// Matches on GameObject.name exactly, so a spawned copy has to be asked for with its
		/// "(Clone)" suffix.
		/// </summary>
		public static Bot Bot(string name)
		{
			return BotManager.Instance.bots.First(b => b.name == name);
		}

		// Moves an object out of reach and back, so triggers see it enter again.
		public static void Reenter(Component c)
		{
			// The 20-unit z shift has to take the object outside every trigger it sits in; each
			// 0.1 s wait lets a physics step report the exit, and then the fresh entry.
			Vector3 at = c.transform.position;
			c.transform.position = at + new Vector3(0, 0, 20);
			TestKit.Do("wait 0.1");
			c.transform.position = at;
			TestKit.Do("wait 0.1");
		}

		/// <summary>
		/// GameObject.Find returns active objects only, so On also tells whether a panel or button
		/// is currently shown.
		/// </summary>
		public static bool On(string name)
		{
			return GameObject.Find(name) != null;
		}

		/// <summary>
		/// Every press must answer with a string starting with "clicked", so a hidden or disabled
		/// button fails the test on that press; tests that expect a refusal call TestKit.Do
		/// themselves and look for "not interactable".
		/// </summary>
		public static void Press(string button, int times)
		{
			for (int i = 0; i < times; i++)
				Assert.StartsWith("clicked", TestKit.Do("click " + button));
		}
	}

	public class GameTests
	{
		/// <summary>
		/// Read on each use rather than cached, so it follows whatever GameManager.Instance holds
		/// after a "scene Game" reload.
		/// </summary>
		static GameManager Gm
		{
			get { return GameManager.Instance; }
		}

		[Fact]
		public void G1_Game_start_tutorial_money_world_bots_level_and_physics_step()
		{
			// Loads directly instead of through Play.Start, so tutorialShown is unset and the
			// tutorial runs with time stopped.
			TestKit.Start(null);
			PlayerPrefs.SetInt("scores", 120);
			// Both prefs are written before the load so the scene reads them when it starts; the
			// money text then shows the stored 120.
			PlayerPrefs.SetInt("PerfomanceGrade", 1);
			TestKit.Load("Game");
			Assert.Equal("120", TestKit.Find<Text>("MoneyText").text);
			Assert.Equal(GameManager.GameState.Tutorial, Gm.state);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1, PlayerPrefs.GetInt("tutorialShown"));
			// Two Next presses reach the third tutorial page, and a third press ends the tutorial,
			// starting play at timeScale 1 with a 0.03 s physics step.
			Play.Press("btnTutorialNext", 2);
			Assert.True(Play.On("TutorialPage3"));
			Play.Press("btnTutorialNext", 1);
			Assert.Equal(GameManager.GameState.Game, Gm.state);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0.03f, Time.fixedDeltaTime);
			Assert.True(Play.On("PanelLoading"));
			TestKit.Do("wait 0.5");
			Assert.False(Play.On("PanelLoading"));
			// Each child of the spawned level base must have as many children as its ParentManager
			// lists in childsInfo.
			Assert.All(GameObject.Find("LevelBase(Clone)").transform.Cast<Transform>(), t => Assert.Equal(t.GetComponent<ParentManager>().childsInfo.Length, t.childCount));
			// Either weather prefab passes, so the check holds whichever one the scene spawned.
			Assert.True(Play.On("Lake(Clone)") && Play.On("Clouds(Clone)") && (Play.On("WeatherSunny(Clone)") || Play.On("WeatherRain(Clone)")));
			Assert.Equal(4, GameObject.Find("Food").transform.childCount);
			Assert.Equal(1, GameObject.Find("SpecialFood").transform.childCount);
			Assert.Equal("Grey", TestKit.Find<Image>("SkinIcon").sprite.name);
			Assert.Equal(9, BotManager.Instance.bots.Count);
			Assert.True(Play.On("Prey"));
			// The predator is listed among the nine bots yet inactive, so it has to be fetched
			// through Play.Bot; GameObject.Find would not see it.
			Assert.False(Play.Bot("Predator").gameObject.activeSelf);
			// A reload must leave exactly one PerfomanceChecker and, with tutorialShown now 1, go
			// straight to play.
			TestKit.Do("scene Game");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PerfomanceChecker>());
			Assert.Equal(GameManager.GameState.Game, Gm.state);
		}

		[Fact]
		public void G2_Move_joystick_steers_camera_and_marks_follow_sign_faces_camera()
		{
			Player p = Play.Start();
			Transform cam = Camera.main.transform;
			Vector3 camStart = cam.position;
			// Holding Horizontal at 1 for one second should move the player roughly one unit along
			// x, and the camera has to follow to the right.
			TestKit.Do("axis Horizontal 1");
			TestKit.Do("wait 1");
			Assert.InRange(p.transform.position.x, 0.9f, 1.01f);
			Assert.True(cam.position.x > camStart.x);
			// The map mark tracks the player's x to three decimals.
			Assert.Equal(p.transform.position.x, p.mapMark.transform.position.x, 3);
			Transform sign = GameObject.Find("HomeSign").transform;
			// The angle between the home sign's forward axis and the direction to the camera must
			// be at most one degree.
			Assert.InRange(Vector3.Angle(sign.forward, cam.position - sign.position), 0f, 1f);
		}

		[Fact]
		public void G3_Needs_drain_hurt_regenerate_force_sleep_and_bars_blink()
		{
			Play.Start();
			Satiety satiety = Play.Ab<Satiety>();
			Health health = Play.Ab<Health>();
			Endurance endurance = Play.Ab<Endurance>();
			Sleepinness sleepiness = Play.Ab<Sleepinness>();
			// Satiety 1 drains to 0 within 1.1 s and health then drops, while endurance set to 50
			// rises; sleepiness at 6.5 reaches 5 or less within 3 more seconds, after which time
			// stands frozen.
			satiety.Value = 1;
			endurance.Value = 50;
			sleepiness.Value = 6.5f;
			TestKit.Do("wait 1.1");
			Assert.Equal(0f, satiety.Value);
			Assert.True(health.Value < 100);
			Assert.True(endurance.Value > 50);
			// The health bar fill equals health over 100 to three decimals; for example, 96 health
			// gives 0.96.
			Assert.Equal(health.Value / 100, health.statBar.FillAmount, 3);
			StatBar bar = satiety.statBar;
			Assert.True(bar.bar.rectTransform.sizeDelta.x < 200);
			float alpha = 1;
			// Steps frames one at a time and keeps the lowest fader alpha seen, so a blink that
			// dips and recovers within ten frames is still caught.
			for (int i = 0; i < 10; i++)
			{
				EngineHost.Step();
				alpha = Math.Min(alpha, bar.fader.color.a);
			}
			Assert.True(alpha < 1);
			TestKit.Do("wait 3");
			Assert.True(sleepiness.Value <= 5);
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void G4_Attack_damages_shows_bar_costs_endurance_kill_pays_and_counts()
		{
			// MissionsMode turns missions on; currentTask 1 is the kill-one-peaceful-animal task
			// seen in G16, so the kill below moves it to 2.
			Play.Start(() => PlayerPrefs.SetInt("MissionsMode", 1));
			Mission.Instance.currentTask = 1;
			Health prey = GameObject.Find("Prey").GetComponent<Animal>().GetAbility<Health>();
			AttackAbility attack = Play.Ab<AttackAbility>();
			// One attack leaves the prey at 20 and endurance at 95 and shows the enemy health bar.
			Play.Press("btnAttack", 1);
			Assert.Equal(20f, prey.Value);
			Assert.Equal(95f, Play.Ab<Endurance>().Value);
			Assert.True(attack.enemyHealthBar.gameObject.activeSelf);
			// Two more hits kill the prey, which pays 75; after 3.1 s with no target the enemy bar
			// hides.
			Play.Press("btnAttack", 2);
			Assert.Equal(0f, prey.Value);
			Assert.Equal(75, Gm.scores);
			Assert.Equal(2, Mission.Instance.currentTask);
			TestKit.Do("wait 3.1");
			Assert.False(attack.enemyHealthBar.gameObject.activeSelf);
		}

		[Fact]
		public void G5_Super_attack_hits_everyone_in_reach_and_cools_down()
		{
			Play.Start();
			// The predator is placed 2 left and 1 ahead so one super attack reaches it and the
			// prey together: the prey dies, the predator drops to 30 and endurance lands between
			// 75 and 78.
			Health predator = Play.Bring("Predator", new Vector3(-2f, 0, 1f)).GetAbility<Health>();
			Health prey = GameObject.Find("Prey").GetComponent<Animal>().GetAbility<Health>();
			Play.Press("btnSuperAttack", 1);
			Assert.Equal(0f, prey.Value);
			Assert.Equal(30f, predator.Value);
			Assert.InRange(Play.Ab<Endurance>().Value, 75f, 78f);
			// Until the cooldown ends, a click reports the button as not interactable.
			Assert.Contains("not interactable", TestKit.Do("click btnSuperAttack"));
			TestKit.Do("wait 10");
			UnityEngine.Object.Destroy(prey.animal.gameObject);	// the killed prey goes before the trigger sees it leave
			// One step lets the Destroy take effect, so the second super attack finds only the
			// predator and takes it from 30 to 0.
			EngineHost.Step();
			Assert.Contains("clicked", TestKit.Do("click btnSuperAttack"));
			Assert.Equal(0f, predator.Value);
		}

		[Fact]
		public void G6_Eating_special_food_fills_progress_raises_stats_pays_and_uses_it_up()
		{
			Play.Start();
			Health health = Play.Ab<Health>();
			Satiety satiety = Play.Ab<Satiety>();
			health.Value = 50;
			satiety.Value = 50;
			// The golden meat is moved to (0, 0, 1.5) so EatAbility picks it as its food within
			// 0.1 s.
			GameObject golden = GameObject.Find("GoldenMeat(Clone)");
			golden.transform.position = new Vector3(0, 0, 1.5f);
			TestKit.Do("wait 0.1");
			EatAbility eat = Play.Ab<EatAbility>();
			Assert.Same(golden, eat.food.gameObject);
			// Eating shows a progress bar that is partly filled after 0.1 s and gone by 0.6 s; it
			// pays 200 and raises health from 50 into 60–65 and satiety from 50 into 73–100.
			Play.Press("btnEat", 1);
			Assert.True(Play.On("ProgressBar"));
			TestKit.Do("wait 0.1");
			Assert.InRange(TestKit.Find<Image>("ProgressFill").fillAmount, 0.1f, 0.9f);
			TestKit.Do("wait 0.5");
			Assert.False(Play.On("ProgressBar"));
			Assert.Equal(200, Gm.scores);
			Assert.InRange(health.Value, 60f, 65f);
			Assert.InRange(satiety.Value, 73f, 100f);
			TestKit.Do("wait 1");
			// The eaten item is destroyed; Unity's overloaded == makes a destroyed object compare
			// equal to null.
			Assert.True(golden == null);
		}

		[Fact]
		public void G7_Killed_prey_in_reach_becomes_food_to_eat_and_grab()
		{
			Play.Start();
			Animal prey = GameObject.Find("Prey").GetComponent<Animal>();
			// At 5 health the prey dies from one attack, is retagged "food" and becomes
			// EatAbility's food; eating it removes it within 1.5 s.
			prey.GetAbility<Health>().Value = 5;
			Play.Press("btnAttack", 1);
			TestKit.Do("wait 0.3");
			Assert.Equal("food", prey.tag);
			Assert.Same(prey.gameObject, Play.Ab<EatAbility>().food.gameObject);
			Play.Press("btnEat", 1);
			TestKit.Do("wait 1.5");
			Assert.True(prey == null);
		}

		[Fact]
		public void G8_Grab_carries_food_in_mouth_without_attack_and_releases_it()
		{
			Play.Start();
			GrabAbility grab = Play.Ab<GrabAbility>();
			// The first grab puts food under the mouth transform, switches the attack off, hides
			// its button and turns the icon to Release.
			Play.Press("btnGrab", 1);
			Food food = grab.foodInMouth;
			Assert.Same(grab.mouth, food.transform.parent);
			Assert.False(Play.Ab<AttackAbility>().active);
			Assert.False(Play.On("btnAttack"));
			Assert.Equal("Release", grab.buttonImage.sprite.name);
			// Releasing unparents the food and brings back the attack button and the Grab icon.
			Play.Press("btnGrab", 1);
			Assert.Null(grab.foodInMouth);
			Assert.Null(food.transform.parent);
			Assert.Equal("Grab", grab.buttonImage.sprite.name);
			Assert.True(Play.On("btnAttack"));
			// The released food is sent 50 units away, yet the next grab still fills the mouth, so
			// the grab does not depend on that item.
			food.transform.position = new Vector3(0, 0, 50);
			TestKit.Do("wait 0.1");
			Play.Press("btnGrab", 1);
			Assert.NotNull(grab.foodInMouth);
		}

		[Fact]
		public void G9_Sleep_at_home_fades_freezes_time_and_restores_all()
		{
			Play.Start();
			Health health = Play.Ab<Health>();
			Sleepinness sleepiness = Play.Ab<Sleepinness>();
			health.Value = 40;
			sleepiness.Value = 30;
			// Sleeping hides the sleep button and turns the attack off; by 2 s the fader is
			// opaque, time is frozen and a progress bar shows.
			Play.Press("btnSleep", 1);
			Assert.False(Play.On("btnSleep"));
			Assert.False(Play.Ab<AttackAbility>().active);
			TestKit.Do("wait 2");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1f, TestKit.Find<Image>("Fader").color.a);
			Assert.True(Play.On("ProgressBar"));
			// Time is still frozen at 7 s and runs again by 8.2 s, with health and sleepiness both
			// back at 100 and the controls restored.
			TestKit.Do("wait 5");
			Assert.Equal(0f, Time.timeScale);
			TestKit.Do("wait 1.2");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(100f, health.Value);
			Assert.Equal(100f, sleepiness.Value);
			Assert.True(Play.Ab<AttackAbility>().active);
			Assert.True(Play.On("btnSleep"));
		}

		[Fact]
		public void G10_Jump_sprint_and_howl()
		{
			Player p = Play.Start();
			Endurance endurance = Play.Ab<Endurance>();
			MoveAbility move = Play.Ab<MoveAbility>();
			// A jump costs about 10 endurance and lifts the player above 0.5 within 0.2 s.
			Play.Press("btnJump", 1);
			Assert.InRange(endurance.Value, 90f, 91f);
			TestKit.Do("wait 0.2");
			Assert.True(p.transform.position.y > 0.5f);
			// Sprint sets speedMultiplyer to 1.5; with endurance cut to 2 and forward input,
			// endurance reaches 0 within 0.5 s, sprint turns itself off and its button refuses
			// clicks.
			Play.Press("btnSprint", 1);
			Assert.Equal(1.5f, move.speedMultiplyer, 3);
			TestKit.Do("axis Vertical 1");
			endurance.Value = 2;
			TestKit.Do("wait 0.5");
			Assert.Equal(0f, endurance.Value);
			Assert.False(Play.Ab<SprintAbility>().sprintActive);
			Assert.Contains("not interactable", TestKit.Do("click btnSprint"));
			TestKit.Do("axis Vertical 0");
			// At level 3, howl refills endurance to 100 and sets the cooldown multiplier to 0.75;
			// for about 2.5 s the player does not move despite Horizontal input, and by 3.5 s it
			// moves again.
			Play.Ab<HowlAbility>().level = 3;
			float x = p.transform.position.x;
			Play.Press("btnHowl", 1);
			Assert.Equal(100f, endurance.Value);
			Assert.Equal(0.75f, TestKit.Find<btnCd>("btnHowlCd").CD_multiplier);
			Assert.Contains("not interactable", TestKit.Do("click btnHowl"));
			TestKit.Do("axis Horizontal 1");
			TestKit.Do("wait 2.5");
			Assert.Equal(x, p.transform.position.x, 3);
			TestKit.Do("wait 1");
			Assert.True(p.transform.position.x > x + 0.2f);
			// The same input drives both 0.5 s runs, so sprinting should cover 1.5 times the
			// walking distance, to one decimal.
			TestKit.Do("axis Horizontal 50");
			x = p.transform.position.x;
			TestKit.Do("wait 0.5");
			float walk = p.transform.position.x - x;
			Play.Press("btnSprint", 1);
			x = p.transform.position.x;
			TestKit.Do("wait 0.5");
			Assert.Equal(1.5f * walk, p.transform.position.x - x, 1);
		}

		[Fact]
		public void G11_Fly_takes_off_flies_forward_and_lands_over_ground()
		{
			Player p = Play.Start();
			// Taking off turns off gravity, attack and movement, and swaps the Fly button for Land
			// and the fly controls.
			Play.Press("btnFly", 1);
			Assert.False(p.rb.useGravity);
			Assert.False(Play.Ab<AttackAbility>().active);
			Assert.False(Play.Ab<MoveAbility>().active);
			Assert.True(Play.On("btnLand") && Play.On("FlyControls"));
			Assert.False(Play.On("btnFly"));
			// Up moves the flying player forward along z.
			Play.Press("btnUp", 1);
			TestKit.Do("wait 1");
			Assert.True(p.transform.position.z > 0.5f);
			// At height 10 Land is hidden; at 0.5 it shows again, which the following Press needs
			// because Press requires a successful click.
			p.transform.position = new Vector3(0, 10, 0);
			TestKit.Do("wait 0.1");
			Assert.False(Play.On("btnLand"));
			p.transform.position = new Vector3(0, 0.5f, 0);
			TestKit.Do("wait 0.1");
			// Landing restores gravity, attack, movement and the Fly button, and hides the flight
			// controls.
			Play.Press("btnLand", 1);
			Assert.True(p.rb.useGravity);
			Assert.True(Play.Ab<AttackAbility>().active && Play.Ab<MoveAbility>().active);
			Assert.True(Play.On("btnFly"));
			Assert.False(Play.On("btnLand") || Play.On("FlyControls"));
		}

		[Fact]
		public void G12_Enemy_hit_kills_player_lose_shows_ad_and_resurrect_restores()
		{
			Player p = Play.Start();
			Health health = Play.Ab<Health>();
			health.Value = 10;
			// The predator placed 6 units behind deals the last 10 health within 4 s, and the
			// output of that wait must log the lose ad.
			Play.Bring("Predator", new Vector3(0, 0, -6));
			string output = TestKit.Do("wait 4");
			Assert.Equal(0f, health.Value);
			Assert.Contains("Ads: show lose", output);
			// Losing stops time, shows LosePanel, leaves the damage fader above half opacity and
			// turns the attack off.
			Assert.Equal(GameManager.GameState.Lose, Gm.state);
			Assert.True(Play.On("LosePanel"));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(TestKit.Find<Image>("DamageFader").color.a > 0.5f);
			Assert.False(Play.Ab<AttackAbility>().active);
			// Resurrecting restores full health, normal time, a clear fader and the attack, and
			// keeps the rigidbody's rotation frozen.
			Play.Press("btnResurrect", 1);
			Assert.Equal(100f, health.Value);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0f, TestKit.Find<Image>("DamageFader").color.a);
			Assert.True(Play.Ab<AttackAbility>().active);
			Assert.Equal(RigidbodyConstraints.FreezeRotation, p.rb.constraints);
		}

		[Fact]
		public void G13_Group_recruits_female_is_capped_and_comes_back_next_load()
		{
			Play.Start();
			GetAllysAbility group = Play.Ab<GetAllysAbility>();
			// The first group press recruits exactly one female as an ally, stores alliesCount 1
			// and shows the new-animal info.
			Play.Press("btnGroup", 1);
			AllyAbility female = Assert.Single(group.allies);
			Assert.True(female.isAlly);
			Assert.Equal(Animal.Side.Ally, female.animal.side);
			Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
			Assert.Equal("You've got a new animal in your group!", Gm.infoText.text);
			// At level 0 a second press adds no one and asks for an upgrade; level 1 allows a
			// second ally.
			Play.Press("btnGroup", 1);
			Assert.Single(group.allies);
			Assert.Equal("Upgrade your group ability in shop to get more animals!", Gm.infoText.text);
			group.level = 1;
			Play.Press("btnGroup", 1);
			Assert.Equal(2, group.allies.Count);
			// After the reload both are counted as allies again, so the group survives a scene
			// load.
			TestKit.Do("scene Game");
			Assert.Equal(2, Play.Ab<GetAllysAbility>().allies.Count(a => a.isAlly));
		}

		[Fact]
		public void G14_Young_made_at_home_fed_three_times_grow_and_join_group()
		{
			Player p = Play.Start();
			MakeChildAbility make = Play.Ab<MakeChildAbility>();
			// Recruits the female first; Reenter on Home makes the home trigger register the
			// player again before the young is made.
			Play.Press("btnGroup", 1);
			Play.Reenter(GameObject.Find("Home").transform);
			Play.Press("btnMakeChild", 1);
			TestKit.Do("wait 7");
			ChildAbility starved = UnityEngine.Object.FindObjectOfType<ChildAbility>();
			// Moving the birth time 90 s back makes the first, unfed young disappear within 0.2 s.
			starved.childsBirthTime = Time.time - 90;
			TestKit.Do("wait 0.2");
			Assert.True(starved.animal == null);
			Play.Press("btnGrab", 1);
			Assert.Equal("Release", Play.Ab<GrabAbility>().buttonImage.sprite.name);	// no young left to feed
			// Drops the grabbed food before the second attempt, which recruits again and returns
			// home.
			Play.Press("btnGrab", 1);
			Play.Press("btnGroup", 1);
			Play.Reenter(GameObject.Find("Home").transform);
			Play.Press("btnMakeChild", 1);
			TestKit.Do("wait 3");
			// Making a young fades the scene fully; by 7 s it exists, childsCount is 1, the group
			// is empty, 200 has been paid and the child timer bar shows.
			Assert.Equal(1f, TestKit.Find<Image>("Fader").color.a);
			TestKit.Do("wait 4");
			ChildAbility child = UnityEngine.Object.FindObjectOfType<ChildAbility>();
			Assert.Equal(1, make.childsCount);
			Assert.Empty(Play.Ab<GetAllysAbility>().allies);
			Assert.Equal(200, Gm.scores);
			Assert.True(Play.On("ChildsTimerBar"));
			Play.Reenter(p);	// steps away and back, so the young is listed before the food
			// Each of three rounds brings a nearby Food item back into reach and presses grab
			// twice to feed it; after three rounds the young is at scale 3, its ChildAbility is
			// off, the timer bar is gone and grownChildsCount is 1.
			for (int i = 0; i < 3; i++)
			{
				// Picks an item parented to the object named Food and lying within 3 units of the
				// origin.
				Play.Reenter(UnityEngine.Object.FindObjectsOfType<Food>().First(f => f.transform.parent != null && f.transform.parent.name == "Food" && f.transform.position.magnitude < 3));
				Play.Press("btnGrab", 2);
			}
			Assert.Equal(3f, child.animal.transform.localScale.x);
			Assert.False(child.active);
			Assert.False(Play.On("ChildsTimerBar"));
			Assert.Equal(1, PlayerPrefs.GetInt("grownChildsCount"));
			// Re-entering the grown young's trigger lets the group press take it in as an ally,
			// which resets grownChildsCount to 0.
			Play.Reenter(child.animal);
			Play.Press("btnGroup", 1);
			Assert.Contains(child.GetAbility<AllyAbility>(), Play.Ab<GetAllysAbility>().allies);
			Assert.Equal(0, PlayerPrefs.GetInt("grownChildsCount"));
			Play.Press("btnGrab", 1);
			Assert.Equal("Release", Play.Ab<GrabAbility>().buttonImage.sprite.name);	// no young left to feed
		}

		[Fact]
		public void G15_Bots_flee_chase_give_up_turn_aggressive_and_get_marks()
		{
			Player p = Play.Start();
			Animal prey = GameObject.Find("Prey").GetComponent<Animal>();
			// Being attacked makes the prey flee, with the x of its move direction reaching at
			// least 40.
			Play.Press("btnAttack", 1);
			Assert.True(prey.GetAbility<MoveAbility>().moveDirection.x >= 40);
			// With the prey moved far off, the predator placed 19 units behind starts chasing
			// within 3 s and leaves its peaceful state.
			prey.transform.position = new Vector3(20, 0, 20);
			Bot predator = Play.Bring("Predator", new Vector3(0, 0, -19));
			AgressiveAbility chase = predator.GetAbility<AgressiveAbility>();
			TestKit.Do("wait 3");
			Assert.True(chase.activated);
			Assert.False(predator.GetAbility<PeacefulAbility>().active);
			prey.transform.position = predator.transform.position + new Vector3(1.5f, 0, 0);	// in its reach as it gives up
			TestKit.Do("wait 0.1");
			// With the player at z 14, the predator gives up within 1 s and turns peaceful again.
			p.transform.position = new Vector3(0, 0, 14);
			TestKit.Do("wait 1");
			Assert.False(chase.activated);
			Assert.True(predator.GetAbility<PeacefulAbility>().active);
			prey.transform.position = new Vector3(20, 0, 20);
			// The neutral bot starts non-aggressive and turns aggressive within 1 s of being
			// attacked.
			Bot neutral = Play.Bring("Neutral", p.transform.position - new Vector3(0, 0, 1.5f));
			Assert.False(neutral.GetAbility<AgressiveAbility>().active);
			Play.Press("btnAttack", 1);
			TestKit.Do("wait 1");
			Assert.True(neutral.GetAbility<AgressiveAbility>().activated);
			// Bringing the player to 8 units from the predator starts the chase again.
			p.transform.position = predator.transform.position + new Vector3(0, 0, 8);
			TestKit.Do("wait 1");
			Assert.True(chase.activated);
			Assert.True(predator.GetAbility<MoveAbility>().active);	// nothing in reach: it comes on
			// The boss's map mark must be red and the female's yellow.
			Assert.Equal(Color.red, BotManager.Instance.bots.First(b => b.name == "Boss").mapMark.GetComponent<Renderer>().material.color);
			Assert.Equal(Color.yellow, BotManager.Instance.bots.First(b => b.name == "Female(Clone)").mapMark.GetComponent<Renderer>().material.color);
		}

		[Fact]
		public void G16_Missions_show_task_advance_by_deeds_pay_and_move_on()
		{
			Play.Start(() => PlayerPrefs.SetInt("MissionsMode", 1));
			// Mission mode opens on an eat-once task at 0/1; eating pays 50, saves Mission1
			// progress 1 and shows the kill task.
			Assert.Equal("Eat 1 times", TestKit.Find<Text>("MissionName").text);
			Assert.Equal("0/1", TestKit.Find<Text>("KilledText").text);
			Play.Press("btnEat", 1);
			TestKit.Do("wait 1");
			Assert.Equal(50, Gm.scores);
			Assert.Equal(1, Mission.Instance.currentTask);
			Assert.Equal(1, PlayerPrefs.GetInt("Mission_Mission1_progress"));
			Assert.Equal("Kill 1 peaceful animals", TestKit.Find<Text>("MissionName").text);
			// After a reload the kill task is still current, so the task index is restored from
			// saved state.
			TestKit.Do("scene Game");
			TestKit.Do("wait 0.2");
			Assert.Equal(1, Mission.Instance.currentTask);
			Assert.Equal("Kill 1 peaceful animals", TestKit.Find<Text>("MissionName").text);
		}

		[Fact]
		public void G17_Panels_freeze_time_win_rates_stars_info_fades_and_flow_loads_scenes()
		{
			Play.Start(() =>
			{
				// Ten unlocked levels with level 1 current give the win and next-level flow
				// somewhere to move to.
				PlayerPrefs.SetInt("levelMax", 10);
				PlayerPrefs.SetInt("levelCurrent", 1);
			});
			// Each triple is an open button, a close button and a panel: opening stops time, shows
			// the panel and hides the HUD, and closing undoes both.
			foreach (string[] b in new[] { new[] { "btnPause", "btnResume", "PausePanel" }, new[] { "btnShop", "btnShopClose", "ShopPanel" }, new[] { "btnMap", "btnMapClose", "MapPanel" } })
			{
				Play.Press(b[0], 1);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Play.On(b[2]));
				Assert.False(Play.On("HUD"));
				Play.Press(b[1], 1);
				Assert.Equal(1f, Time.timeScale);
				Assert.False(Play.On(b[2]));
			}
			Play.Press("btnSoundPlay", 1);
			Assert.True(TestKit.Find<AudioSource>("SoundEffects").isPlaying);
			// ShowInfo makes the info text fully opaque, and after 4.1 s its alpha has faded below
			// 0.05.
			TestKit.Do("send GameManager ShowInfo hello");
			Assert.Equal(1f, Gm.infoText.color.a);
			TestKit.Do("wait 4.1");
			Assert.True(Gm.infoText.color.a < 0.05f);
			// 250 points on the level earn two of the three stars: stars 1 and 2 are on, star 3
			// shows its off image, levelStars1 saves 2 and the scores pref becomes 250.
			Gm.ScoresOnCurrentLevel = 250;
			TestKit.Do("send GameManager Win");
			Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Play.On("StarOn" + i)));
			Assert.True(Play.On("StarOff3"));
			Assert.Equal(2, PlayerPrefs.GetInt("levelStars1"));
			Assert.Equal(250, PlayerPrefs.GetInt("scores"));
			// Next level raises levelCurrent to 2 at normal speed; restart from pause returns to
			// play, and main menu loads Menu with time running.
			Play.Press("btnNextLevel", 1);
			Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
			Assert.Equal(1f, Time.timeScale);
			Play.Press("btnPause", 1);
			Play.Press("btnRestart", 1);
			Assert.Equal(GameManager.GameState.Game, Gm.state);
			Play.Press("btnPause", 1);
			Play.Press("btnMainMenu", 1);
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void G18_Skins_shop_lists_buys_selects_saves_and_dresses_player()
		{
			Player p = Play.Start();
			// The shop opens on the skins tab, and the tab buttons switch between the skins and
			// abilities pages.
			Play.Press("btnShop", 1);
			Assert.True(Play.On("SkinsTab"));
			Play.Press("btnTabAbilities", 1);
			Assert.False(Play.On("SkinsTab"));
			Assert.True(Play.On("AbilitiesTab"));
			Play.Press("btnTabSkins", 1);
			// Sorted by index, the skins read Grey, Brown and Black, with only the first selected.
			SkinShopItem[] items = UnityEngine.Object.FindObjectsOfType<SkinShopItem>().OrderBy(i => i.index).ToArray();
			Assert.Equal(new[] { "Grey", "Brown", "Black" }, items.Select(i => i.skinName.text));
			Assert.Equal(new[] { "Selected", "Select", "Select" }, items.Select(i => i.stateText.text));
			// Without money the second skin cannot be bought: NoMoneyPanel shows and the bought
			// flag stays 0.
			Play.Press("btnSelectSkin 2", 1);
			Assert.True(Play.On("NoMoneyPanel"));
			Assert.Equal("Selected", items[0].stateText.text);
			Assert.Equal(0, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_1_bought"));
			Play.Press("btnNoMoneyClose", 1);
			Gm.AddMoney(600);
			// After adding 600, the purchase leaves 100 and saves index 1 as both selected and
			// bought.
			Play.Press("btnSelectSkin 2", 1);
			Assert.Equal(100, Gm.scores);
			Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_selected"));
			Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_1_bought"));
			Play.Press("btnShopClose", 1);
			// Closing the shop dresses the player in SkinBrown and updates the icon; every bot
			// also holds a selected skin index of 0 or more.
			Assert.Equal("SkinBrown", p.animator.GetComponent<Renderer>().sharedMaterial.name);
			Assert.Equal("Brown", TestKit.Find<Image>("SkinIcon").sprite.name);
			Assert.Equal("Selected", items[1].stateText.text);
			Assert.True(BotManager.Instance.bots.All(b => b.GetAbility<CustomizeAbillity>().selected >= 0));
		}

		[Fact]
		public void G19_Abilities_shop_upgrades_take_effect_and_are_saved_per_skin()
		{
			Play.Start(() => PlayerPrefs.SetInt("scores", 1000));
			Play.Press("btnShop", 1);
			Play.Press("btnTabAbilities", 1);
			Assert.Equal("100", TestKit.Find<Text>("AttackPrice").text);
			// From 1000, three upgrades leave 700; damage reads 15, health 120, the jump
			// multiplier 1.1, and the attack price goes from 100 to 200.
			Play.Press("btnUpgradeAttack", 1);
			Play.Press("btnUpgradeHealth", 1);
			Play.Press("btnUpgradeJump", 1);
			Assert.Equal(700, Gm.scores);
			Assert.Equal(15f, Play.Ab<AttackAbility>().damage);
			Assert.Equal(120f, Play.Ab<Health>().Value);
			Assert.Equal(1.1f, Play.Ab<JumpAbility>().jumpMultiplier, 3);
			Assert.Equal("200", TestKit.Find<Text>("AttackPrice").text);
			// Upgrade levels are saved under a key per skin, here skin0.
			Assert.Equal(1, PlayerPrefs.GetInt("Ability_AttackAbility_skin0_level"));
			// With 700 the material ability is refused; after adding 2000 the purchase takes the
			// balance back to 700, and the ability stays active after a reload.
			Play.Press("btnBuyAbility", 1);
			Assert.True(Play.On("NoMoneyPanel"));
			Assert.False(Play.Ab<CustomizeMaterialAbility>().active);
			Gm.AddMoney(2000);
			Play.Press("btnBuyAbility", 1);
			Assert.Equal(700, Gm.scores);
			Assert.True(Play.Ab<CustomizeMaterialAbility>().active);
			TestKit.Do("scene Game");
			Assert.True(Play.Ab<CustomizeMaterialAbility>().active);
		}

		[Fact]
		public void G20_Test_money_adds_and_clearing_prefs_reloads_fresh()
		{
			Play.Start();
			// The test money button adds 1000 to both the saved balance and the shown one.
			Play.Press("btnAddMoney", 1);
			Assert.Equal(1000, PlayerPrefs.GetInt("scores"));
			Assert.Equal("1000", TestKit.Find<Text>("MoneyText").text);
			// Clearing prefs resets scores to 0 and brings the tutorial back.
			Play.Press("btnClearPrefs", 1);
			Assert.Equal(0, Gm.scores);
			Assert.Equal(GameManager.GameState.Tutorial, Gm.state);
		}

		[Fact]
		public void G21_Map_pinch_zooms_within_limits_and_shop_arrows_glide_by_a_page()
		{
			Play.Start();
			Play.Press("btnMap", 1);
			PinchZoom pinch = UnityEngine.Object.FindObjectOfType<PinchZoom>();
			// While fingers are down the scroll rect is disabled; the first spread takes the scale
			// from 1 to 1.5, and four more stop at 3.
			TestKit.Do("touch 0 300 -640 0 1280 300 640 0");
			Assert.False(pinch.scrollRect.enabled);
			Assert.Equal(1.5f, pinch.transform.localScale.x);
			for (int i = 0; i < 4; i++)
				TestKit.Do("touch 0 300 -640 0 1280 300 640 0");
			Assert.Equal(3f, pinch.transform.localScale.x);
			// Six pinches bring the scale down and stop at 0.5.
			for (int i = 0; i < 6; i++)
				TestKit.Do("touch 640 300 640 0 640 300 -640 0");
			Assert.Equal(0.5f, pinch.transform.localScale.x);
			// A bare touch command lifts all fingers and re-enables scrolling.
			TestKit.Do("touch");
			Assert.True(pinch.scrollRect.enabled);
			// The scene's component is disabled and a fresh one added, so the 1-to-1.5 step is
			// checked without the scene's settings.
			pinch.enabled = false;
			pinch.gameObject.AddComponent<PinchZoom>().scrollRect = pinch.scrollRect;	// default limits
			pinch.transform.localScale = Vector3.one;
			TestKit.Do("touch 0 300 -640 0 1280 300 640 0");
			Assert.Equal(1.5f, pinch.transform.localScale.x);
			TestKit.Do("touch");
			Play.Press("btnMapClose", 1);
			Play.Press("btnShop", 1);
			ScrollRect scroll = TestKit.Find<ScrollRect>("SkinsScroll");
			// Each arrow glides the skins list to about a third of the way and back to 0 within
			// 0.2 s.
			Play.Press("btnScrollRight", 1);
			TestKit.Do("wait 0.2");
			Assert.Equal(1f / 3, scroll.horizontalNormalizedPosition, 1);
			Play.Press("btnScrollLeft", 1);
			TestKit.Do("wait 0.2");
			Assert.Equal(0f, scroll.horizontalNormalizedPosition, 1);
		}

		[Fact]
		public void G22_Ads_objects_on_scenery_textures_and_next_scene()
		{
			Play.Start();
			Assert.True(Play.On("AdBanner"));
			// Every RandomTexture must have applied one of its own materials.
			Assert.All(UnityEngine.Object.FindObjectsOfType<RandomTexture>(), t => Assert.Contains(t.appliedMaterial, t.materials));
			// Next scene moves to build index 2, and the following press goes to index 0.
			Play.Press("btnNextScene", 1);
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Play.Press("btnNextScene", 1);
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		}
	}
}
