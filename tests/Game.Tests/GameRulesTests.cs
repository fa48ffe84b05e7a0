/*
 * Exercises game rules on a started game through the Play and TestKit helpers: ability activators
 * and deactivators, stat clamping, death, kill scoring, shop upgrades and skins, missions, allies
 * and young, item and bot refill, performance grading and flight buttons. Several tests pass
 * Play.Start a callback that writes PlayerPrefs keys, and later assertions show the game reading
 * those values. Assertions pin exact numbers, so the worked values below must stay in step with
 * the game's constants.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class GameRulesTests
	{
		/// <summary>
		/// A property rather than a cached field, so each use reads the current
		/// GameManager.Instance, which matters in a test that calls Play.Start twice.
		/// </summary>
		static GameManager Gm
		{
			get { return GameManager.Instance; }
		}

		[Fact]
		public void Activators_and_deactivators_decide_ability_state()
		{
			Play.Start();
			JumpAbility jump = Play.Ab<JumpAbility>();
			Object source = GameManager.Instance;
			jump.AddDeactivator(source);
			// Adding the same deactivator twice keeps one entry, so one removal suffices and a
			// second removal returns false.
			jump.AddDeactivator(source);
			Assert.Single(jump.deactivators);
			// A deactivated ability is off, its object is hidden and its button is off.
			Assert.False(jump.active || jump.gameObject.activeSelf || Play.On("btnJump"));
			Assert.True(jump.RemoveDeactivator(source));
			Assert.False(jump.RemoveDeactivator(source));
			Assert.True(jump.active && Play.On("btnJump"));
			HowlAbility howl = Play.Ab<HowlAbility>();
			Assert.False(howl.active);
			howl.gameObject.SetActive(true);	// re-enabled with no activator it stays off
			Assert.False(howl.active || howl.gameObject.activeSelf);
			GameObject temp = new GameObject("Temp");
			// The private activators list is reached by reflection so the test can tamper with it
			// directly.
			List<Object> activators = (List<Object>)typeof(ActiveAbility).GetField("activators", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(howl);
			howl.AddActivator(temp);
			// This puts a duplicate entry of temp in the list; the Assert.Empty after a single
			// RemoveActivator requires that removal leaves no copies.
			activators.Add(temp);
			Assert.True(howl.active);
			Assert.True(howl.RemoveActivator(temp));
			Assert.False(howl.active);
			Assert.Empty(activators);
			howl.AddActivator(temp);
			// With both an activator and a deactivator the ability is off: deactivators win.
			howl.AddDeactivator(source);
			Assert.False(howl.active);
			howl.RemoveDeactivator(source);
			Assert.True(howl.active);
			// Destroy takes effect later, hence the wait; a destroyed activator then switches the
			// ability off and drops out of the list.
			Object.Destroy(temp);
			TestKit.Do("wait 0.1");
			Assert.False(howl.active);
			Assert.Empty(activators);
			Satiety satiety = Play.Ab<Satiety>();
			satiety.AddDeactivator(source);
			TestKit.Do("wait 2");
			// A deactivated Satiety is left at 100 after two seconds, with its object hidden.
			Assert.Equal(100f, satiety.Value);
			Assert.False(satiety.gameObject.activeSelf);
		}

		[Fact]
		public void Stat_value_clamps_and_low_normal_hooks_fire_only_on_crossing()
		{
			Play.Start();
			Endurance endurance = Play.Ab<Endurance>();
			MoveAbility move = Play.Ab<MoveAbility>();
			// Values clamp to 0..100: 120 reads back as 100 and -5 as 0.
			endurance.Value = 120;
			Assert.Equal(100f, endurance.Value);
			endurance.Value = -5;
			Assert.Equal(0f, endurance.Value);
			Assert.Equal(0.5f, move.speedMultiplyer);
			// Still low at 0.1, so speed stays halved; only crossing back up, as at 60, restores
			// 1, and 70 changes nothing.
			endurance.Value = 0.1f;
			Assert.Equal(0.5f, move.speedMultiplyer);
			endurance.Value = 60;
			Assert.Equal(1f, move.speedMultiplyer);
			endurance.Value = 70;
			Assert.Equal(1f, move.speedMultiplyer);
			// The bar fill is the value over the maximum: 70 / 100 = 0.7.
			Assert.Equal(0.7f, endurance.statBar.FillAmount, 3);
		}

		[Fact]
		public void Death_deactivates_all_only_player_loses_allies_counts_drop_and_dead_take_no_damage()
		{
			Player p = Play.Start();
			// One press of btnGroup recruits the nearby female as an ally.
			Play.Press("btnGroup", 1);
			AllyAbility female = Play.Ab<GetAllysAbility>().allies[0];
			Assert.True(female.GetAbility<Health>().ApplyDamage(999, true));
			Assert.Empty(Play.Ab<GetAllysAbility>().allies);
			// An ally's death removes it, saves zero allies and freezes its body, but the game
			// state stays Game because only the player's death loses.
			Assert.Equal(0, PlayerPrefs.GetInt("alliesCount"));
			Assert.Equal(RigidbodyConstraints.FreezeAll, female.animal.rb.constraints);
			Assert.Equal(GameManager.GameState.Game, Gm.state);
			Health health = Play.Ab<Health>();
			// ApplyDamage returns true only for the killing hit: 30 leaves 70, then 80 clamps the
			// value to 0.
			Assert.False(health.ApplyDamage(30, false));
			Assert.Equal(70f, health.Value);
			Assert.True(health.ApplyDamage(80, false));
			Assert.Equal(0f, health.Value);
			Assert.All(p.abilities, a => Assert.Contains(health, a.deactivators));
			Assert.Equal(GameManager.GameState.Lose, Gm.state);
			// A dead stat ignores further damage and reports no kill.
			Assert.False(health.ApplyDamage(10, false));
		}

		[Fact]
		public void Kills_pay_50_for_predators_100_for_bosses_and_count_for_their_tasks()
		{
			Play.Start(() => PlayerPrefs.SetInt("MissionsMode", 1));
			Mission mission = Mission.Instance;
			mission.currentTask = 6;
			// The prey is moved away so the attack can only reach the predator.
			GameObject.Find("Prey").transform.position = new Vector3(20, 0, 20);
			Bot predator = Play.Bring("Predator", new Vector3(-2, 0, 1));
			predator.GetAbility<Health>().Value = 5;
			Play.Press("btnAttack", 1);
			// 100 here matches 50 for the predator kill plus 50 for completing task 6; the boss
			// then adds 100 plus 50, giving 250.
			Assert.Equal(100, Gm.scores);
			Assert.Equal(7, mission.currentTask);
			// The predator is moved away so the second attack hits only the boss.
			predator.transform.position = new Vector3(20, 0, -20);
			mission.tasks[7] = new Task(TaskType.KillBoss, 1);
			Bot boss = Play.Bring("Boss", new Vector3(-2, 0, 1));
			boss.GetAbility<Health>().Value = 5;
			Play.Press("btnAttack", 1);
			Assert.Equal(250, Gm.scores);
			Assert.Equal(8, mission.currentTask);
		}

		[Fact]
		public void Super_attack_damage_grows_with_level_and_needs_endurance()
		{
			Play.Start();
			SuperAttackAbility super = Play.Ab<SuperAttackAbility>();
			Health predator = Play.Bring("Predator", new Vector3(-2, 0, 1)).GetAbility<Health>();
			Play.Ab<Endurance>().Value = 20;
			TestKit.Do("wait 0.05");
			// At 20 endurance the super attack is inactive, yet its button stays shown and a press
			// still cuts the predator to 60.
			Assert.False(super.active);
			Assert.True(Play.On("btnSuperAttack"));
			Play.Press("btnSuperAttack", 1);
			Assert.Equal(60f, predator.Value);
			Play.Ab<Endurance>().Value = 100;
			super.level = 2;
			TestKit.Do("wait 0.05");
			Play.Press("btnSuperAttack", 1);
			// At level 2 with full endurance one press takes a further 50, from 60 to 10.
			Assert.Equal(10f, predator.Value);
		}

		[Fact]
		public void Food_progress_is_capped_infinite_food_resets_and_dead_boss_is_special_food()
		{
			Play.Start();
			EatAbility eat = Play.Ab<EatAbility>();
			Food meat = GameObject.Find("Food").GetComponentInChildren<Food>();
			meat.progress = 0.5f;
			// Progress is capped at 1: with half eaten, a bite of 0.8 of the size only counts the
			// remaining 0.5.
			Assert.Equal(0.5f, meat.Eat(eat, meat.size * 0.8f), 3);
			// Finished food is moved far up at once and destroyed about a second later.
			Assert.True(meat.transform.position.y > 1000);
			TestKit.Do("wait 1.1");
			Assert.True(meat == null);
			Food bush = TestKit.Find<Food>("BerryBush");
			// The bush gives 0.5 per bite however large, then resets its progress to 0 and stays
			// in place.
			Assert.Equal(0.5f, bush.Eat(eat, 1.5f), 3);
			Assert.Equal(0.5f, bush.Eat(eat, 3f), 3);
			Assert.Equal(0f, bush.progress);
			Assert.Equal(new Vector3(7, 0, 0), bush.transform.position);
			Bot boss = Play.Bot("Boss");
			// A dead boss counts as special food of the boss's own size.
			Food carcass = Food.Check(boss.gameObject);
			Assert.True(carcass.isSpecial);
			Assert.Equal(boss.size, carcass.size);
		}

		[Fact]
		public void Win_stars_keep_the_best_and_next_level_stops_at_the_last()
		{
			Play.Start(() =>
			{
				PlayerPrefs.SetInt("levelMax", 3);
				PlayerPrefs.SetInt("levelCurrent", 3);
			});
			Gm.ScoresOnCurrentLevel = 300;
			// 300 points earn three stars, saved as levelStars3.
			TestKit.Do("send GameManager Win");
			Assert.True(Play.On("StarOn3"));
			Assert.Equal(3, PlayerPrefs.GetInt("levelStars3"));
			Gm.ScoresOnCurrentLevel = 0;
			// A poorer win shows one star but the saved best stays 3, and the saved score stays
			// 300.
			TestKit.Do("send GameManager Win");
			Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Play.On("StarOn" + i)));
			Assert.Equal(3, PlayerPrefs.GetInt("levelStars3"));
			Assert.Equal(300, PlayerPrefs.GetInt("scores"));
			// At the last level, levelMax 3, next level keeps levelCurrent at 3.
			Play.Press("btnNextLevel", 1);
			Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
		}

		[Fact]
		public void Missions_count_only_matching_deeds_generate_past_the_end_and_reset()
		{
			Play.Start();
			// Without missions mode no deed counts and the pause panel reads "Free play".
			Assert.False(Mission.Progress(TaskType.Eat, 1));
			Assert.Equal("Free play", MissionManager.Instance.pauseMissionName.text);
			Play.Start(() => PlayerPrefs.SetInt("MissionsMode", 1));
			Mission mission = Mission.Instance;
			// A kill does not match task 0 and is ignored; eating matches and pays 50.
			Assert.False(Mission.Progress(TaskType.KillPredator, 1));
			Assert.Equal(0, mission.currentTask);
			Assert.True(Mission.Progress(TaskType.Eat, 1));
			Assert.Equal(50, Gm.scores);
			mission.currentTask = 6;
			// Moving past the last listed task generates a new one, grows the list to 8 and saves
			// progress 7.
			mission.NextTask();
			Assert.Equal(8, mission.tasks.Count);
			Assert.Equal(7, PlayerPrefs.GetInt("Mission_Mission1_progress"));
			Assert.Equal(mission.tasks[7].name, MissionManager.Instance.missionName.text);
			// Reset shows an ad and restarts at task 1.
			Assert.Contains("Ads: show missiontrigger1", TestKit.Do("send MissionManager Reset"));
			Assert.Equal(1, mission.currentTask);
			// Saved progress past a one-task list: the restart roll (below 0.2 with seed 14) needs a task 1.
			mission.tasks.RemoveRange(1, mission.tasks.Count - 1);
			PlayerPrefs.SetInt("Mission_Mission1_progress", 3);
			// The fixed seed makes the restart roll in Start repeatable.
			UnityEngine.Random.InitState(14);
			mission.SendMessage("Start");
			// Start has regenerated tasks so that saved progress 3 has a task to show.
			Assert.Equal(3, mission.currentTask);
			Assert.Equal(mission.tasks[3].name, MissionManager.Instance.missionName.text);
		}

		[Fact]
		public void Ability_levels_are_priced_capped_by_skin_and_saved_per_skin()
		{
			Play.Start(() =>
			{
				PlayerPrefs.SetInt("Customizable_CustomizeMaterialAbility_selected", 1);
				PlayerPrefs.SetInt("Customizable_CustomizeMaterialAbility_1_bought", 1);
				PlayerPrefs.SetInt("Ability_AttackAbility_skin1_level", 1);
				PlayerPrefs.SetInt("Ability_CustomizeMaterialAbility_skin1_bought", 1);
			});
			AttackAbility attack = Play.Ab<AttackAbility>();
			// The saved per-skin level is one below the shown level: saved 1 loads as 2, and level
			// 4 is saved as 3.
			Assert.Equal(2, attack.level);
			Assert.Equal(20f, attack.damage);
			Assert.True(Play.Ab<CustomizeMaterialAbility>().active);
			Play.Press("btnShop", 1);
			Play.Press("btnTabAbilities", 1);
			Assert.Equal("300", TestKit.Find<Text>("AttackPrice").text);
			Play.Press("btnUpgradeAttack", 1);
			// Too few points open NoMoneyPanel and leave the level unchanged.
			Assert.True(Play.On("NoMoneyPanel"));
			Assert.Equal(2, attack.level);
			Gm.AddMoney(1000);
			Play.Press("btnUpgradeAttack", 2);
			Assert.Equal(4, attack.level);
			// Both upgrades go through on the added money and leave 300 points.
			Assert.Equal(300, Gm.scores);
			Play.Press("btnTabSkins", 1);
			Play.Press("btnSelectSkin 1", 1);
			Play.Press("btnTabAbilities", 1);
			Assert.False(Play.Ab<CustomizeMaterialAbility>().active);
			Play.Press("btnTabSkins", 1);
			Play.Press("btnSelectSkin 2", 1);
			Play.Press("btnTabAbilities", 1);
			Assert.True(Play.Ab<CustomizeMaterialAbility>().active);
			Assert.Equal(3, PlayerPrefs.GetInt("Ability_AttackAbility_skin1_level"));
			// Levels are saved under each skin's own key, so skin0 has none.
			Assert.Equal(0, PlayerPrefs.GetInt("Ability_AttackAbility_skin0_level"));
			// For this skin the upgrade button and price are hidden, and a direct Upgrade call
			// changes neither level nor points.
			Assert.False(Play.On("btnUpgradeAttack") || Play.On("AttackPrice"));
			AbilitiesShop.Instance.Upgrade(4);
			Assert.Equal(4, attack.level);
			Assert.Equal(300, Gm.scores);
		}

		[Fact]
		public void Owned_skins_load_from_their_keys_and_select_without_paying()
		{
			Player p = Play.Start(() =>
			{
				PlayerPrefs.SetInt("scores", 50);
				PlayerPrefs.SetInt("Customizable_CustomizeMaterialAbility_selected", 2);
				PlayerPrefs.SetInt("Customizable_CustomizeMaterialAbility_2_bought", 1);
			});
			// Selected skin 2 sets both the body material and the shop icon.
			Assert.Equal("SkinBlack", p.animator.GetComponent<Renderer>().sharedMaterial.name);
			Assert.Equal("Black", TestKit.Find<Image>("SkinIcon").sprite.name);
			Play.Press("btnShop", 1);
			SkinShopItem[] items = Object.FindObjectsOfType<SkinShopItem>().OrderBy(i => i.index).ToArray();
			Assert.Equal(new[] { "Select", "Select", "Selected" }, items.Select(i => i.stateText.text));
			// Only the skin not yet bought shows a price.
			Assert.Equal(new[] { false, true, false }, items.Select(i => i.priceText.gameObject.activeSelf));
			items[0].GetComponentInChildren<Button>().onClick.Invoke();
			// Selecting an owned skin costs nothing and keeps the other skin's bought flag.
			Assert.Equal(50, Gm.scores);
			Assert.Equal(0, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_selected"));
			Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_2_bought"));
			Assert.Equal("SkinGrey", p.animator.GetComponent<Renderer>().sharedMaterial.name);
		}

		[Fact]
		public void Group_grows_with_level_and_the_next_candidate_is_offered_after_one_leaves()
		{
			Play.Start();
			GetAllysAbility group = Play.Ab<GetAllysAbility>();
			group.level = 1;
			// With level 1 the group has room; group.ally is the candidate currently offered.
			AllyAbility first = group.ally;
			AllyAbility second = Object.FindObjectsOfType<AllyAbility>().First(a => a != first);
			first.animal.transform.position = new Vector3(0, 0, 20);
			TestKit.Do("wait 0.1");
			// Once the first candidate walks out of range the next one is offered.
			Assert.Same(second, group.ally);
			Play.Press("btnGroup", 1);
			first.animal.transform.position = new Vector3(-1, 0, -1);
			TestKit.Do("wait 0.1");
			Play.Press("btnGroup", 1);
			// Allies keep recruitment order: second, then first.
			Assert.Equal(new[] { second, first }, group.allies);
		}

		[Fact]
		public void Saved_young_come_back_grown_and_restart_clears_their_counts()
		{
			Play.Start(() =>
			{
				PlayerPrefs.SetInt("childsCount", 1);
				PlayerPrefs.SetInt("grownChildsCount", 1);
				// The saved position uses the Vector3 text format.
				PlayerPrefs.SetString("grownChild_0", "(3.0, 0.0, 3.0)");
			});
			Bot[] young = Object.FindObjectsOfType<Bot>().Where(b => b.name == "Cub(Clone)").ToArray();
			Assert.Equal(2, young.Length);
			// Both cubs come back at scale 3, one near the saved spot; the ally is placed
			// elsewhere.
			Assert.All(young, c => Assert.Equal(3f, c.transform.localScale.x));
			Assert.Contains(young, c => Vector3.Distance(c.transform.position, new Vector3(3, 0, 3)) < 1);
			AllyAbility ally = Assert.Single(Play.Ab<GetAllysAbility>().allies);
			Assert.True(ally.isAlly);
			Assert.True(Vector3.Distance(ally.animal.transform.position, new Vector3(3, 0, 3)) > 2);
			Play.Press("btnPause", 1);
			Play.Press("btnRestart", 1);
			// The default 9 means a deleted key would fail; restart must write each count as 0.
			Assert.Equal(new[] { 0, 0, 0 }, new[] { "alliesCount", "childsCount", "grownChildsCount" }.Select(k => PlayerPrefs.GetInt(k, 9)));
			Assert.DoesNotContain(Object.FindObjectsOfType<Bot>(), b => b.name == "Cub(Clone)");
		}

		[Fact]
		public void Young_unfed_for_90_s_starve_with_message_and_reset_the_mission()
		{
			Play.Start(() => PlayerPrefs.SetInt("MissionsMode", 1));
			Play.Press("btnGroup", 1);
			Play.Reenter(GameObject.Find("Home").transform);
			Play.Press("btnMakeChild", 1);
			// The wait lets the child be born.
			TestKit.Do("wait 7");
			ChildAbility child = Object.FindObjectOfType<ChildAbility>();
			Animal female = child.parentFemale;
			child.childsBirthTime = Time.time - 45;
			TestKit.Do("wait 0.02");
			// 45 s since birth fills the 90 s timer bar halfway: 45 / 90 = 0.5.
			Assert.Equal(0.5f, child.parent.childsTimerBar.FillAmount, 2);
			child.childsBirthTime = Time.time - 89.95f;
			// Crossing 90 s starves the young: an ad shows, child and mother are destroyed, the
			// count is saved as 0 and the mission restarts at task 1.
			string output = TestKit.Do("wait 0.2");
			Assert.Contains("Ads: show missiontrigger1", output);
			Assert.True(child == null && female == null);
			Assert.Equal("All your childs starved to death.", Gm.infoText.text);
			Assert.Equal(0, PlayerPrefs.GetInt("mission_childsCount", 9));
			Assert.False(Play.On("ChildsTimerBar"));
			Assert.Equal(1, Mission.Instance.currentTask);
		}

		[Fact]
		public void Taken_items_are_refilled_only_with_keep_count()
		{
			Play.Start();
			Transform food = GameObject.Find("Food").transform;
			Transform special = GameObject.Find("SpecialFood").transform;
			Object.Destroy(food.GetChild(1).gameObject);
			Object.Destroy(food.GetChild(2).gameObject);
			Object.Destroy(special.GetChild(0).gameObject);
			// Food refills to 4 on distinct FoodPoints; special food, without keepCount, stays
			// empty.
			TestKit.Do("wait 0.2");
			Assert.Equal(4, food.childCount);
			Assert.Equal(0, special.childCount);
			Vector3[] points = GameObject.Find("FoodPoints").transform.Cast<Transform>().Select(t => t.position).ToArray();
			Assert.All(food.Cast<Transform>(), t => Assert.Contains(t.position, points));
			Assert.Equal(4, food.Cast<Transform>().Select(t => t.position).Distinct().Count());
			GamePrefabs.GameItem all = GamePrefabs.Instance.items[1];
			all.keepCount = true;
			// After keepCount is set and Spawn is called, special food is refilled when taken.
			all.Spawn();
			Object.Destroy(special.GetChild(0).gameObject);
			TestKit.Do("wait 0.2");
			Assert.Equal(new Vector3(-7, 0, 0), special.GetChild(0).position);
		}

		[Fact]
		public void Bots_switch_on_and_off_by_distance_and_are_refilled_to_the_maximum()
		{
			Play.Start();
			Bot prey = Play.Bot("Prey");
			prey.transform.position = new Vector3(31, 0, 0);
			Bot predator = Play.Bring("Predator", new Vector3(29, 0, 0));
			// Bots at 31 units are switched off and at 29 kept on, so the cut-off lies between.
			Assert.False(prey.gameObject.activeSelf);
			Assert.True(predator.gameObject.activeSelf);
			Object.Destroy(Play.Bot("Neutral").gameObject);
			Object.Destroy(Play.Bot("Boss").gameObject);
			TestKit.Do("wait 0.1");
			// Destroyed bots are replaced to bring the count back to 8.
			Assert.Equal(8, BotManager.Instance.bots.Count);
		}

		[Fact]
		public void Slow_frames_raise_the_saved_grade_and_lengthen_the_physics_step()
		{
			Play.Start();
			Assert.Equal(0.02f, Time.fixedDeltaTime);
			Time.timeScale = 4;
			string output = TestKit.Do("wait 6");
			// With timeScale at 4 the wait reports 150 frames per 10 seconds, which saves grade 1
			// and lengthens the physics step from 0.02 to 0.03.
			Assert.Contains("150 frames per 10 seconds", output);
			Assert.Equal(1, PlayerPrefs.GetInt("PerfomanceGrade"));
			Assert.Equal(0.03f, Time.fixedDeltaTime);
		}

		[Fact]
		public void Land_and_fly_buttons_follow_ground_and_flight()
		{
			Player p = Play.Start();
			p.transform.position = new Vector3(0, 10, 0);
			TestKit.Do("wait 0.05");
			// High in the air only the fly button shows; flying hides both, and near the ground
			// land appears.
			Assert.True(Play.On("btnFly"));
			Assert.False(Play.On("btnLand"));
			Play.Press("btnFly", 1);
			Assert.True(Play.On("FlyControls"));
			Assert.False(Play.On("btnFly") || Play.On("btnLand"));
			p.transform.position = new Vector3(0, 0.5f, 0);
			TestKit.Do("wait 0.05");
			Assert.True(Play.On("btnLand"));
		}
	}
}
