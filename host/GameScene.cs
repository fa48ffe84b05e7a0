// Scene 1 "Game", built as a designer would in the editor: the world, the player with each ability on its
// own child, bots and other prefabs, the managers, and the game UI with persistent button calls.
using System.Collections.Generic;
using System.IO;
using System.Text;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using RT = PassiveAbility.RefreshType;
using State = LANRIDOR.GameManager.GameState;

namespace Host
{
	/// <summary>
	/// Builds the game scene in code and reads its runtime state back through Look. The helpers at
	/// the end set up creatures, fill ability fields and forward to SceneKit.
	/// </summary>
	public static class GameScene
	{
		/// <summary>
		/// Layer of the ground and of the rock-like scenery; Look leaves objects on this layer out
		/// of the player's reach list.
		/// </summary>
		const int GroundLayer = 8;
		/// <summary>
		/// The order of the members matters: MakeBot treats every kind from Female on (Female and
		/// Child) as an ally.
		/// </summary>
		enum Kind { Peaceful, Predator, Neutral, Boss, Female, Child }
		/// <summary>
		/// Static, so it lives across Build calls: the PerfomanceChecker prefab is created on the
		/// first Build and reused on later ones.
		/// </summary>
		static GameObject checker;

		public static void Build()
		{
			// Overlays, money text and progress bar driven by UIController.
			GameObject uiGo = SceneKit.Canvas("UIController");
			Transform u = uiGo.transform;
			UIController ui = Add<UIController>(uiGo);
			// Both faders cover 1280x720 and start fully transparent, white for damage and black
			// for the plain fader.
			ui.damageFader = Full(Img("DamageFader", u), new Color(1, 1, 1, 0));
			ui.fader = Full(Img("Fader", u), new Color(0, 0, 0, 0));
			ui.moneyText = Txt("MoneyText", u, "0");
			// The progress bar starts hidden, 300x30, 250 units below the centre.
			RectTransform progress = SceneKit.Rect("ProgressBar", u, 0, -250, 300, 30, false);
			ui.progressBar = progress.gameObject;
			ui.progressFill = Img("ProgressFill", progress);
			ui.progressIcon = Img("ProgressIcon", progress);

			GameObject camGo = Go("MainCamera");
			camGo.tag = "MainCamera";
			// Places the camera 6 up and 9 behind the origin, pitched down 20 degrees.
			// SmoothFollow gets its target only after the player is built, further below.
			camGo.transform.position = new Vector3(0, 6, -9);
			camGo.transform.eulerAngles = new Vector3(20, 0, 0);
			Camera cam = Add<Camera>(camGo);
			AudioListener listener = Add<AudioListener>(camGo);
			SmoothFollow follow = Add<SmoothFollow>(camGo);
			SceneKit.Set(follow, "positionDamping", 2f);
			SceneKit.Set(follow, "rotationDamping", 2f);
			SceneKit.Set(follow, "xRotationDamping", 2f);

			// World: ground (top at y 0), home and an endless berry bush near the start.
			GameObject ground = Solid("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), "Grass");
			// The 200x1x200 ground box is centred at y -0.5, so its top is at y 0.
			ground.layer = GroundLayer;
			Add<BoxCollider>(ground);
			Add<RandomTexture>(ground).materials = Mats("GrassA", "GrassB");
			Add<AwakeBatch>(ground);
			GameObject home = Go("Home");
			home.tag = "Home";
			// The trigger box is 2x2x2 and centred 1 unit up, so it spans y 0 to 2 at z 2.6, where
			// the Den model sits.
			home.transform.position = new Vector3(0, 0, 2.6f);
			BoxCollider homeBox = Add<BoxCollider>(home);
			homeBox.isTrigger = true;
			homeBox.center = new Vector3(0, 1, 0);
			homeBox.size = new Vector3(2, 2, 2);
			Solid("Den", home.transform, new Vector3(0, 1, 0), new Vector3(2, 2, 2), "Den");
			Add<Billboard>(Solid("HomeSign", home.transform, new Vector3(0, 3, 0), new Vector3(1, 1, 0.1f), "Sign"));
			// The bush sits at x 7. It is marked infinite and tagged "food" so the player can eat
			// from it.
			Food bush = Edible("BerryBush", new Vector3(7, 0, 0), 1.5f, 3f);
			bush.infinite = true;
			bush.tag = "food";
			// Created inactive; MakeChildAbility receives it as effectCamera.
			GameObject effectCamera = Go("EffectCamera", null, false);
			Add<Camera>(effectCamera);
			AudioSource sfx = Sound("SoundEffects", "Click");
			AudioSource music = Sound("Music", "Theme");
			music.loop = true;

			// Prefabs and spawn points.
			Transform foodPoints = Points("FoodPoints", null, new Vector3(1.6f, 0, -1.6f), new Vector3(-1.6f, 0, -1.6f),
				new Vector3(2, 0, 0.6f), new Vector3(-2, 0, 0.6f), new Vector3(0, 0, -2.2f));
			// The one golden meat spawn point is at x -7, opposite the bush.
			Transform specialPoints = Points("SpecialFoodPoints", null, new Vector3(-7, 0, 0));
			GamePrefabs gp = Add<GamePrefabs>(Go("GamePrefabs"));
			Food golden = Edible("GoldenMeat", Vector3.zero, 0.8f, 3f);
			golden.isSpecial = true;
			// Food spawns 4 items over 5 points from two prefabs with keepCount on. SpecialFood
			// spawns 1 golden meat with spawnAll on.
			gp.items = new[]
			{
				Item("Food", "food", foodPoints, 4, true, false, Edible("Meat", Vector3.zero, 0.6f, 1f).gameObject, Edible("Berries", Vector3.zero, 0.4f, 0.6f).gameObject),
				Item("SpecialFood", "specialFood", specialPoints, 1, false, true, golden.gameObject)
			};
			// Each item template is passed through SceneKit.Prefab only after it has been listed
			// in gp.items.
			foreach (GamePrefabs.GameItem item in gp.items)
				foreach (GameObject go in item.items)
					SceneKit.Prefab(go);
			// Wandering prefabs get a stand possibility of 0.5; the female and cub prefabs get 0.
			gp.bots = new[] { Prefab(MakeBot("Deer", Kind.Peaceful, Vector3.zero, 0.5f)), Prefab(MakeBot("Wolf", Kind.Predator, Vector3.zero, 0.5f)),
				Prefab(MakeBot("Bear", Kind.Neutral, Vector3.zero, 0.5f)), Prefab(MakeBot("Tiger", Kind.Boss, Vector3.zero, 0.5f)) };
			gp.allys = new[] { Prefab(MakeBot("Female", Kind.Female, Vector3.zero, 0f)) };
			gp.childBot = Prefab(MakeBot("Cub", Kind.Child, Vector3.zero, 0f));
			gp.makeChildParticles = SceneKit.Prefab(Go("MakeChildParticles"));
			gp.childGrowUpParticles = SceneKit.Prefab(Go("GrowUpParticles"));
			gp.mapMark = SceneKit.Prefab(Solid("MapMark", null, Vector3.zero, new Vector3(1, 0.1f, 1), "Mark"));

			// Bots wander among far way points (beyond maxBotDistance from the start); allies spawn near it.
			GameObject bmGo = Go("BotManager");
			BotManager bm = Add<BotManager>(bmGo);
			// At most 8 bots and 2 allies.
			bm.maxBots = 8;
			bm.allysCount = 2;
			bm.maxBotDistance = 30;
			bm.bots = new List<Bot>();
			bm.wayPointsContainer = Points("WayPoints", bmGo.transform, new Vector3(40, 0, 4), new Vector3(46, 0, -4), new Vector3(52, 0, 2));
			// Ally spawn points are about 2.6 units to each side of the start, just behind it.
			bm.allysPointsContainer = Points("AllyPoints", bmGo.transform, new Vector3(-2.6f, 0, -1.6f), new Vector3(2.6f, 0, -1.8f));

			// The player: each ability on its own child.
			PlayerTriggerCollider reach;
			// The player's body is 1x1x1.6. The trigger sphere of radius 3 returned in reach is
			// shared by every reach-based ability below.
			Player player = Creature<Player>("Player", Vector3.zero, new Vector3(1, 1, 1.6f), 3f, out reach);
			player.tag = "Player";
			// The mouth hangs under the model, 0.2 up and 0.6 forward; GrabAbility uses it for
			// carried food.
			Transform mouth = Go("Mouth", player.animator.transform).transform;
			mouth.localPosition = new Vector3(0, 0.2f, 0.6f);
			// Move is refreshed in FixedUpdate every 0.02 s.
			Loop(Ab<MoveAbility>(player, "Move"), RT.FixedUpdate, 0.02f);
			// Health starts at 100 and is not refreshed on a timer.
			Health health = Stat(Ab<Health>(player, "Health"), RT.None, 0, 100);
			health.attackedSound = SceneKit.Clip("Hurt");
			// Satiety refreshes every second, falling at 0.5 and dealing damage at 2.
			Satiety satiety = Stat(Ab<Satiety>(player, "Satiety"), RT.TimedDelay, 1, 100);
			satiety.lowingSpeed = 0.5f;
			satiety.damageSpeed = 2;
			// Endurance refreshes every 0.25 s.
			Endurance endurance = Stat(Ab<Endurance>(player, "Endurance"), RT.TimedDelay, 0.25f, 100);
			Sleepinness sleepiness = Stat(Ab<Sleepinness>(player, "Sleepiness"), RT.TimedDelay, 1, 100);
			sleepiness.decreaseSpeed = 0.5f;
			AttackAbility attack = Ab<AttackAbility>(player, "Attack");
			attack.trigger = reach;
			// Damage by level 0 to 5: 10, 15, 20, 25, 30, 35.
			attack.perLevelDamage = Steps(10, 5);
			SuperAttackAbility superAttack = Ab<SuperAttackAbility>(player, "SuperAttack");
			superAttack.triggerCollider = reach;
			superAttack.disableAbilityItself = false;	// its Update switches it on when endurance allows
			EatAbility eat = Ab<EatAbility>(player, "Eat");
			eat.trigger = reach;
			GrabAbility grab = Ab<GrabAbility>(player, "Grab");
			grab.triggerCollider = reach;
			grab.mouth = mouth;
			grab.grabSprite = SceneKit.Sprite("Grab");
			grab.releaseSprite = SceneKit.Sprite("Release");
			grab.feedSprite = SceneKit.Sprite("Feed");
			SleepAbility sleep = Ab<SleepAbility>(player, "Sleep");
			sleep.triggerCollider = reach;
			sleep.sleepSprite = SceneKit.Sprite("SleepIcon");
			JumpAbility jump = Ab<JumpAbility>(player, "Jump");
			// Jump multiplier by level: 1.0 up to 1.5 in steps of 0.1.
			jump.perLevelMultiplier = Steps(1, 0.1f);
			// Sprint refreshes every 0.1 s and costs 30 endurance. Its speed multiplier runs from
			// 1.5 at level 0 to 2.0 at level 5.
			SprintAbility sprint = Loop(Ab<SprintAbility>(player, "Sprint"), RT.TimedDelay, 0.1f);
			sprint.enduranceDecrease = 30;
			sprint.perLevelSpeedMultipliers = Steps(1.5f, 0.1f);
			HowlAbility howl = Ab<HowlAbility>(player, "Howl");
			howl.disableButtonOnDeactivate = false;	// nothing activates howl: its button stays up
			GetAllysAbility group = Ab<GetAllysAbility>(player, "Group");
			group.triggerCollider = reach;
			group.allies = new List<AllyAbility>();
			MakeChildAbility makeChild = Ab<MakeChildAbility>(player, "MakeChild");
			makeChild.triggerCollider = reach;
			makeChild.effectCamera = effectCamera;
			Loop(Ab<PredatorAbility>(player, "Predator"), RT.TimedDelay, 0.25f).triggerCollider = reach;
			CustomizeMaterialAbility skin = Ab<CustomizeMaterialAbility>(player, "Skin");
			skin.materials = Mats("SkinGrey", "SkinBrown", "SkinBlack");
			skin.totalObjects = 3;
			skin.selected = 0;
			FlyAbility fly = Loop(Ab<FlyAbility>(player, "Fly"), RT.FixedUpdate, 0.02f);
			fly.trigger = reach;
			// These six abilities are switched off while flying.
			fly.abilitiesToDeactivate = new List<Ability> { attack, eat, grab, sleep, jump, makeChild };
			// Runs once every ability child exists. Each ActiveAbility among them gets an icon and
			// a sound named after its GameObject; for example "Attack" gets "AttackIcon" and
			// "AttackSound".
			foreach (ActiveAbility a in player.GetComponentsInChildren<ActiveAbility>())
			{
				a.buttonSprite = SceneKit.Sprite(a.name + "Icon");
				a.actionSound = SceneKit.Clip(a.name + "Sound");
			}
			follow.target = player.transform;

			// Placed animals: prey beside the start, a predator out east, a neutral and a boss out west.
			MakeBot("Prey", Kind.Peaceful, new Vector3(2.4f, 0, 1), 0f);
			// The placed animals have a stand possibility of 0 and stay in the scene beside the
			// spawned ones.
			MakeBot("Predator", Kind.Predator, new Vector3(40, 0, 0), 0f);
			MakeBot("Neutral", Kind.Neutral, new Vector3(-16, 0, 3), 0f);
			MakeBot("Boss", Kind.Boss, new Vector3(-29, 0, -4), 0f);

			// GameManager with the game UI: one panel per state.
			GameObject gmGo = SceneKit.Canvas("GameManager");
			Transform g = gmGo.transform;
			GameManager gm = Add<GameManager>(gmGo);
			gm.cameraMain = cam;
			gm.cameraAudioListener = listener;
			gm.soundEffects = sfx;
			gm.music = music;
			gm.mapMarksContainer = Go("MapMarks", g).transform;
			// The player's mark goes under the MapMarks container that the GameManager holds.
			player.mapMark = Solid("PlayerMark", gm.mapMarksContainer, Vector3.zero, new Vector3(1, 0.1f, 1), "PlayerMark");
			gm.infoText = Txt("InfoText", g);
			// The banner image starts hidden; at the end of Build it is handed to AdsActivator.
			Image adBanner = Img("AdBanner", g, false);

			// The HUD is the only panel that starts active; every state panel after it is created
			// inactive.
			RectTransform hud = Panel("HUD", g, true);
			int slot = 0;
			// Lays buttons out right to left in rows of eight. slot is captured and increases on
			// each call, so the call order sets each button's place: slot 0 is at (560, -300),
			// slot 7 at (-70, -300) and slot 8 at (560, -210).
			Button HudButton(string name, Object target, string method, object arg = null, bool active = true)
			{
				Button b = Btn(name, hud, target, method, arg, active);
				((RectTransform)b.transform).anchoredPosition = new Vector2(560 - 90 * (slot % 8), -300 + 90 * (slot++ / 8));
				return b;
			}
			attack.button = HudButton("btnAttack", attack, "Act");
			superAttack.button = HudButton("btnSuperAttack", superAttack, "Act");
			Cooldown(superAttack.button, 0);	// the ability sets its own 10 s
			eat.button = HudButton("btnEat", eat, "Act");
			grab.button = HudButton("btnGrab", grab, "Act");
			grab.buttonImage = grab.button.GetComponent<Image>();
			sleep.button = HudButton("btnSleep", sleep, "Act");
			jump.button = HudButton("btnJump", jump, "Act");
			howl.button = HudButton("btnHowl", howl, "Act");
			// Howl's button gets a 60 s cooldown overlay.
			Cooldown(howl.button, 60);
			group.button = HudButton("btnGroup", group, "Act");
			makeChild.button = HudButton("btnMakeChild", makeChild, "Act");
			// Sprint has two buttons: this one calls Enable and a separate release button calls
			// Disable.
			sprint.button = HudButton("btnSprint", sprint, "Enable");
			HudButton("btnSprintRelease", sprint, "Disable");
			fly.flyButton = HudButton("btnFly", fly, "Activate").gameObject;
			// The land button starts inactive, and fly keeps it as landButton.
			Button land = HudButton("btnLand", fly, "Deactivate", null, false);
			fly.landButton = land.gameObject;
			// The fly controls start hidden. btnUp passes true to Up and btnUpRelease passes
			// false.
			RectTransform controls = SceneKit.Rect("FlyControls", hud, -500, -250, 200, 100, false);
			fly.controls = controls.gameObject;
			Btn("btnUp", controls, fly, "Up", true);
			Btn("btnUpRelease", controls, fly, "Up", false);
			// The gauges are stacked 30 units apart, from y 300 down to 150; the child timer bar
			// starts hidden.
			health.statBar = Gauge("HealthBar", hud, 300);
			satiety.statBar = Gauge("SatietyBar", hud, 270);
			endurance.statBar = Gauge("EnduranceBar", hud, 240);
			sleepiness.statBar = Gauge("SleepinessBar", hud, 210);
			attack.enemyHealthBar = Gauge("EnemyHealthBar", hud, 180);
			makeChild.childsTimerBar = Gauge("ChildsTimerBar", hud, 150, false);
			Btn("btnPause", hud, gm, "ButtonPause", true);
			Btn("btnShop", hud, gm, "ButtonShop", true);
			Btn("btnMap", hud, gm, "ButtonMap", true);
			// Calls SoundPlay with the string "SoundEffects" as its argument.
			Btn("btnSoundPlay", hud, gm, "SoundPlay", "SoundEffects");
			gm.textScores = Txt("TextScores", hud);
			Add<CounterUpdater>(gm.textScores.gameObject).counterType = CounterType.Scores;
			Image skinIcon = Img("SkinIcon", hud);
			// Test-money buttons: one adds 1000, the other clears the player prefs.
			NotFinalVersionAddMoney testMoney = Add<NotFinalVersionAddMoney>(Go("TestMoney"));
			Btn("btnAddMoney", hud, testMoney, "AddMoney", 1000);
			Btn("btnClearPrefs", hud, testMoney, "ClearPlayerPrefs");
			Btn("btnNextScene", hud, Add<SceneSwaper>(Go("SceneSwaper")), "NextScene");

			RectTransform pause = Panel("PausePanel", g, false);
			// Resume calls ButtonPause with false, the same method the HUD pause button calls with
			// true.
			Btn("btnResume", pause, gm, "ButtonPause", false);
			EndButtons(pause, gm);

			RectTransform win = Panel("WinPanel", g, false);
			// Three pairs of star images, StarOn1 to 3 and StarOff1 to 3, at matching indices.
			gm.starsEnabled = new GameObject[3];
			gm.starsDisabled = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				gm.starsEnabled[i] = Img("StarOn" + (i + 1), win).gameObject;
				gm.starsDisabled[i] = Img("StarOff" + (i + 1), win).gameObject;
			}
			Btn("btnNextLevel", win, gm, "ButtonNextLevel");
			EndButtons(win, gm);

			RectTransform lose = Panel("LosePanel", g, false);
			Btn("btnResurrect", lose, gm, "Resurrect");
			EndButtons(lose, gm);

			RectTransform map = Panel("MapPanel", g, false);
			// The map viewport is 1000x600 over 1000x1000 content, and PinchZoom limits the
			// content scale to between 0.5 and 3.
			ScrollRect mapScroll = Add<ScrollRect>(SceneKit.Rect("MapScroll", map, 0, 0, 1000, 600).gameObject);
			mapScroll.content = SceneKit.Rect("MapContent", mapScroll.transform, 0, 0, 1000, 1000);
			Img("MapImage", mapScroll.content);
			PinchZoom pinch = Add<PinchZoom>(mapScroll.content.gameObject);
			pinch.scrollRect = mapScroll;
			pinch.minZoom = 0.5f;
			pinch.maxZoom = 3f;
			Btn("btnMapClose", map, gm, "ButtonMap", false);

			RectTransform tutorialPanel = Panel("TutorialPanel", g, false);
			Tutorial tutorial = Add<Tutorial>(tutorialPanel.gameObject);
			string[] pages = { "Steer with the joystick", "Eat, hunt and sleep at home to stay alive", "Find a female and raise your young" };
			// One text object per page, in order; Tutorial keeps them as panels.
			tutorial.panels = new GameObject[pages.Length];
			for (int i = 0; i < pages.Length; i++)
				tutorial.panels[i] = Txt("TutorialPage" + (i + 1), tutorialPanel, pages[i]).gameObject;
			tutorial.typesWhiteList = new List<string>();
			Btn("btnTutorialNext", tutorialPanel, tutorial, "NextPanel");

			// Ten abilities get levelled rows in the shop, and the skin ability gets the buy row.
			RectTransform shop = BuildShop(g, gm, skinIcon, new Ability[] { health, satiety, endurance, sleepiness, attack, superAttack, jump, sprint, howl, group }, skin);

			// Each game state maps to one panel, and the entry's name is the state's enum name.
			gm.panels = new[] { Screen(State.Game, hud), Screen(State.Pause, pause), Screen(State.Shop, shop), Screen(State.Win, win),
				Screen(State.Lose, lose), Screen(State.Map, map), Screen(State.Tutorial, tutorialPanel) };

			// Missions: the first Mission child is level 0.
			GameObject mmGo = Go("MissionManager");
			MissionManager mm = Add<MissionManager>(mmGo);
			// MissionManager is given four task types in availableTasks.
			mm.availableTasks = new[] { TaskType.Eat, TaskType.KillPeacefulAnimal, TaskType.KillPredator, TaskType.KillBoss };
			mm.missionName = Txt("MissionName", hud);
			mm.anountKilledText = Txt("KilledText", hud);
			mm.arrow = Img("Arrow", hud).gameObject;
			mm.pauseMissionName = Txt("PauseMissionName", pause);
			Mission mission = Add<Mission>(Go("Mission1", mmGo.transform));
			// The seven tasks in order: eat, kill prey, find a female, bring her home, make a
			// child, grow it, kill a predator.
			mission.tasks = new List<Task> { Job(TaskType.Eat, 1, "Eat 1 times"), Job(TaskType.KillPeacefulAnimal, 1, "Kill 1 peaceful animals"),
				Job(TaskType.FindFemale, 1, "Find a female"), Job(TaskType.MoveFemaleToHome, 1, "Bring the female home"),
				Job(TaskType.MakeAChild, 1, "Make a child"), Job(TaskType.GrowAChild, 1, "Grow your young"), Job(TaskType.KillPredator, 1, "Kill 1 predators") };
			// mission and currentMission refer to the same Mission object.
			mm.mission = mm.currentMission = mission;

			// Start-up helpers: world init, level loading, ads.
			WorldInit init = Add<WorldInit>(Go("WorldInit"));
			// The clouds layer is 40x40 at y 30.
			init.prefabs = new[] { SceneKit.Prefab(Solid("Clouds", null, new Vector3(0, 30, 0), new Vector3(40, 1, 40), "Clouds")) };
			if (checker == null)	// one asset for every load, as WorldInit remembers the prefabs it spawned
				Add<PerfomanceChecker>(checker = SceneKit.Prefab(Go("PerfomanceChecker")));
			init.dontDestroyOnLoadPrefabs = new[] { checker };
			// The two weather prefabs go into randomSpawn.
			init.randomSpawn = new[] { SceneKit.Prefab(Go("WeatherSunny")), SceneKit.Prefab(Go("WeatherRain")) };

			GameObject loadingCanvas = SceneKit.Canvas("LoadingCanvas");
			RectTransform panelLoading = Panel("PanelLoading", loadingCanvas.transform, false);
			LoadingManager lm = Add<LoadingManager>(Go("LoadingManager"));
			// LoadingManager and GameManager share one loading panel, which starts hidden.
			lm.panelLoading = gm.loadingPanel = panelLoading.gameObject;
			lm.txtLoading = Txt("TxtLoading", panelLoading, "LOADING");
			lm.loadingProgress = Img("LoadingProgress", panelLoading);
			lm.genericBase = LevelBase();
			// The lake is 12x8 at z -25, raised 0.01 so it sits just above the ground top.
			lm.location = SceneKit.Prefab(Solid("Lake", null, new Vector3(0, 0.01f, -25), new Vector3(12, 0.02f, 8), "Water"));

			Add<AdsActivator>(Go("AdsActivator")).ads = new[] { adBanner.gameObject };
		}

		// What the game scene shows beyond the UI and the player's stats: reach, animals with their marks, food, world.
		public static void Look(TextWriter o)
		{
			// Writes nothing until the player exists and its abilities list is set.
			Player player = Object.FindObjectOfType<Player>();
			if (player == null || player.abilities == null)
				return;
			EatAbility eat = player.GetAbility<EatAbility>();
			GrabAbility grab = player.GetAbility<GrabAbility>();
			// Line one is the player's state. It reads Eat, Grab, GetAllys, MakeChild and Sprint
			// without null checks, so it relies on the player having each of them, as Build gives
			// it.
			StringBuilder s = new StringBuilder("skin " + player.animator.GetComponent<Renderer>().sharedMaterial.name + " size " + V(player.size));
			s.Append(" eating " + (eat.food != null ? eat.food.name + " " + V(eat.food.progress) : "-") + (eat.isEating ? "+" : ""));
			// The grab target comes from GrabAbility's non-public "food" field, read by
			// reflection.
			Food target = (Food)typeof(GrabAbility).GetField("food", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grab);
			s.Append(" grab " + (target != null ? target.name : "-") + " mouth " + (grab.foodInMouth != null ? grab.foodInMouth.name : "-") + " allies " + player.GetAbility<GetAllysAbility>().allies.Count);
			// Flying is reported as on while the rigidbody does not use gravity.
			s.Append(" young " + player.GetAbility<MakeChildAbility>().childsCount + " sprint " + (player.GetAbility<SprintAbility>().sprintActive ? "on" : "off") + " fly " + (player.rb.useGravity ? "off" : "on") + " reach:");
			// The reach list leaves out destroyed entries, objects on the ground layer and objects
			// carrying their own PlayerTriggerCollider.
			foreach (GameObject go in player.GetComponentInChildren<PlayerTriggerCollider>().collidedObjects)
				if (go != null && go.layer != GroundLayer && go.GetComponent<PlayerTriggerCollider>() == null)
					s.Append(" " + go.name);
			o.WriteLine(s);
			s = new StringBuilder("view camera " + Camera.main.transform.position + " mark " + player.mapMark.transform.position);
			Transform sign = GameObject.Find("HomeSign").transform;
			// Angle between the sign's forward axis and the direction to the camera; 0 means the
			// sign's forward points at the camera.
			s.Append(" sign faces " + V(Vector3.Angle(sign.forward, Camera.main.transform.position - sign.position)) + " deg scale " + V(sign.localScale.x) + " bars");
			// Each stat bar prints as fill amount over the fill image's width, for example
			// "HealthBar 1/200".
			foreach (StatBar bar in Object.FindObjectsOfType<StatBar>())
				s.Append(" " + bar.name + " " + V(bar.FillAmount) + "/" + V(bar.bar.rectTransform.sizeDelta.x));
			o.WriteLine(s);
			foreach (Animal a in Object.FindObjectsOfType<Animal>())
			{
				if (a == player)
					continue;
				Health h = a.GetAbility<Health>();
				s = new StringBuilder("animal " + a.name + " " + a.transform.position + " " + a.side + " tag " + a.tag + " hp " + V(h.Value) + "/" + V(h.maxValue));
				// Behaviour abilities are listed without the "Ability" suffix, with + when active
				// and - when not; for example "Peaceful+ Move+".
				foreach (Ability ab in a.abilities)
					if (ab is PeacefulAbility || ab is AgressiveAbility || ab is NeutralAbility || ab is AllyAbility || ab is ChildAbility || ab is MoveAbility)
						s.Append(" " + ab.GetType().Name.Replace("Ability", "") + (ab.active ? "+" : "-"));
				AgressiveAbility ag = a.GetAbility<AgressiveAbility>();
				AllyAbility ally = a.GetAbility<AllyAbility>();
				CustomizeAbillity skin = a.GetAbility<CustomizeAbillity>();
				if (ag != null && ag.activated)
					s.Append(" chasing");
				if (ally != null && ally.isAlly)
					s.Append(" follows");
				// Scale is printed only when it differs from 1.
				if (a.transform.localScale.x != 1)
					s.Append(" scale " + V(a.transform.localScale.x));
				s.Append(" skin " + (skin != null ? skin.selected.ToString() : "-"));
				// The mark colour prints as red, green or yellow on an exact match, and otherwise
				// as the raw Color.
				if (a.mapMark != null)
					s.Append(" mark " + Colour(a.mapMark.GetComponentInChildren<Renderer>().sharedMaterial.color));
				o.WriteLine(s);
			}
			// Only food that is not an animal is listed.
			foreach (Food f in Object.FindObjectsOfType<Food>())
				if (f.GetComponent<Animal>() == null)
					o.WriteLine("food " + f.name + " " + f.transform.position + " " + f.tag + " size " + V(f.size) + " progress " + V(f.progress) + (f.infinite ? " infinite" : ""));
			// Each spawner's non-public "spawned" list is read by reflection. Its count is printed
			// together with the point of its first entry.
			System.Reflection.FieldInfo spawned = typeof(GamePrefabs.GameItem).GetField("spawned", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			foreach (GamePrefabs.GameItem item in GamePrefabs.Instance.items)
			{
				System.Collections.IList list = (System.Collections.IList)spawned.GetValue(item);
				if (list != null && list.Count > 0)
					o.WriteLine("spawner " + item.name + " " + list.Count + " spawned, checks the one at " + ((GamePrefabs.GameItem.Spawned)list[0]).point.position);
			}
			PinchZoom pinch = Object.FindObjectOfType<PinchZoom>();
			ScrollViewHelper scroll = Object.FindObjectOfType<ScrollViewHelper>();
			s = new StringBuilder("world time " + V(Time.time) + " physics step " + V(Time.fixedDeltaTime) + " ground " + GameObject.Find("Ground").GetComponent<Renderer>().sharedMaterial.name);
			if (pinch != null)
				s.Append(" map zoom " + V(pinch.transform.localScale.x) + (pinch.scrollRect.enabled ? "" : " pinching"));
			if (scroll != null)
				s.Append(" skins scroll " + V(scroll.scrollRect.horizontalNormalizedPosition));
			// Scenery clones are found by name. Each prints its number of parts and the child
			// count of its last part.
			foreach (string name in new[] { "LevelBase(Clone)", "Lake(Clone)", "Clouds(Clone)", "WeatherSunny(Clone)", "WeatherRain(Clone)" })
			{
				GameObject go = GameObject.Find(name);
				if (go != null)
					s.Append(" " + name.Replace("(Clone)", "") + (go.transform.childCount > 0 ? "[" + go.transform.childCount + " parts, last " + go.transform.GetChild(go.transform.childCount - 1).childCount + "]" : ""));
			}
			o.WriteLine(s.Append(" checkers " + Object.FindObjectsOfType<PerfomanceChecker>().Length));
			s = new StringBuilder("sounds");
			// Only sources that have played something are listed: the last clip they played, with
			// + while still playing.
			foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
				if (source.played.Count > 0)
					s.Append(" " + source.name + (source.isPlaying ? "+" : "") + " " + source.played[source.played.Count - 1]);
			o.WriteLine(s);
		}

		static string Colour(Color c)
		{
			return c == Color.red ? "red" : c == Color.green ? "green" : c == Color.yellow ? "yellow" : c.ToString();
		}

		/// <summary>
		/// Up to two decimals in the invariant culture: 1.456 prints "1.46" and 2 prints "2".
		/// </summary>
		static string V(float f)
		{
			return f.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
		}

		// Shop: skins tab (SkinsShop from a template item) and abilities tab (levels per skin, one buyable). The skin
		// ability is also the buyable one: it is the only ability whose staying off blocks nothing (SkinsShop still
		// sets its materials).
		static RectTransform BuildShop(Transform g, GameManager gm, Image skinIcon, Ability[] levelled, CustomizeMaterialAbility skin)
		{
			RectTransform shop = Panel("ShopPanel", g, false);
			ShopController controller = Add<ShopController>(shop.gameObject);
			controller.activeTabSprite = SceneKit.Sprite("TabActive");
			controller.inactiveTabSprite = SceneKit.Sprite("TabInactive");
			// SelectTab 0 opens the skins tab and 1 the abilities tab, matching the order of
			// controller.tabs at the end of this method.
			Button tabSkins = Btn("btnTabSkins", shop, controller, "SelectTab", 0);
			Button tabAbilities = Btn("btnTabAbilities", shop, controller, "SelectTab", 1);
			Btn("btnShopClose", shop, gm, "ButtonShop", false);
			Add<CounterUpdater>(Txt("ShopMoney", shop).gameObject).counterType = CounterType.Scores;
			RectTransform noMoney = SceneKit.Rect("NoMoneyPanel", shop, 0, 0, 400, 200, false);
			gm.noMoneyPanel = noMoney.gameObject;
			Txt("NoMoneyText", noMoney, "Not enough money");
			// The close button calls SetActive(false) on the no-money panel itself.
			Btn("btnNoMoneyClose", noMoney, noMoney.gameObject, "SetActive", false);

			RectTransform skinsTab = Panel("SkinsTab", shop, false);
			SkinsShop skins = Add<SkinsShop>(skinsTab.gameObject);
			skins.mainShop = true;
			skins.customize = skin;
			skins.customizeName = skin.GetType().FullName;
			skins.pushSelectedSkinImages = new[] { skinIcon };
			// Prices are 0, 500 and 1000, and the level range rises by one per skin, from 0-3 to
			// 2-5.
			skins.skins = new[] { Skin("Grey", 0, 0, 3, "The pack's usual coat"), Skin("Brown", 500, 1, 4, "Starts every ability one level up"),
				Skin("Black", 1000, 2, 5, "Starts every ability two levels up") };
			ScrollRect scroll = Add<ScrollRect>(SceneKit.Rect("SkinsScroll", skinsTab, 0, 0, 900, 400).gameObject);
			scroll.content = SceneKit.Rect("SkinsContent", scroll.transform, 0, 0, 1500, 400);
			// One template item, 300x400, inside the list in the scrolling content; it starts set
			// to the first skin.
			RectTransform item = SceneKit.Rect("SkinItem", SceneKit.Rect("SkinsList", scroll.content, 0, 0, 1500, 400), 0, 0, 300, 400);
			SkinShopItem template = Add<SkinShopItem>(item.gameObject);
			template.shop = skins;
			template.skinName = Txt("SkinName", item);
			template.descriptionText = Txt("Description", item);
			template.skinImage = Img("SkinImage", item);
			template.priceText = Txt("Price", item);
			template.stateText = Txt("State", item);
			template.selectedOutline = Add<Outline>(item.gameObject);
			template.skin = skins.skins[0];
			Btn("btnSelectSkin", item, template, "Select");
			skins.templateSkin = template;
			ScrollViewHelper helper = Add<ScrollViewHelper>(scroll.gameObject);
			helper.scrollRect = scroll;
			// Each scroll button moves by one item.
			helper.itemsPerScroll = 1;
			Btn("btnScrollLeft", skinsTab, helper, "ScrollLeft");
			Btn("btnScrollRight", skinsTab, helper, "ScrollRight");

			RectTransform abilitiesTab = Panel("AbilitiesTab", shop, false);
			AbilitiesShop abilities = Add<AbilitiesShop>(abilitiesTab.gameObject);
			abilities.baseUpgrade = true;
			abilities.upgradableAbilities = new UpgradableAbility[levelled.Length];
			// One row per levelled ability, 50 units apart from y 250 down; the tenth row (i = 9)
			// sits at y -200. Each row has five level prices, 100 to 500.
			for (int i = 0; i < levelled.Length; i++)
			{
				string label = levelled[i].name;
				RectTransform entry = SceneKit.Rect("Upgrade" + label, abilitiesTab, -300, 250 - 50 * i, 600, 45);
				UpgradableAbility ua = abilities.upgradableAbilities[i] = Add<UpgradableAbility>(entry.gameObject);
				ua.ability = levelled[i];
				ua.abilityTypeName = levelled[i].GetType().FullName;
				ua.levelsPrices = new[] { 100, 200, 300, 400, 500 };
				Txt(label + "Name", entry, label);
				ua.priceText = Txt(label + "Price", entry);
				ua.buyButton = Btn("btnUpgrade" + label, entry, ua, "Upgrade").gameObject;
				ua.bar = Levels(label + "Levels", entry);
			}
			RectTransform buy = SceneKit.Rect("BuySkinAbility", abilitiesTab, 300, 250, 600, 45);
			BuyableAbility ba = Add<BuyableAbility>(buy.gameObject);
			ba.ability = skin;
			ba.abilityTypeName = skin.GetType().FullName;
			ba.price = 2000;
			ba.priceText = Txt("BuyPrice", buy, "2000");
			// Buy is called with index 0, the position of ba in buyableAbilities.
			ba.buyButton = Btn("btnBuyAbility", buy, abilities, "Buy", 0).gameObject;
			abilities.buyableAbilities = new[] { ba };

			// Tab order matches the SelectTab arguments above: skins first, abilities second.
			controller.tabs = new[] { Tab(skinsTab, tabSkins), Tab(abilitiesTab, tabAbilities) };
			return shop;
		}

		// Scenery laid out by LoadingManager: ParentManager parts (one frame or more each) of prefab transforms.
		static GameObject LevelBase()
		{
			string[] kinds = { "Tree", "Rock", "Bush", "Log", "Stump", "Fern", "Stone", "Reed", "Flower", "Mushroom", "Boulder", "Shrub" };
			GameObject root = Go("LevelBase");
			for (int i = 0; i < kinds.Length; i++)
			{
				GameObject prefab = Solid(kinds[i], null, Vector3.zero, new Vector3(1, 1 + i % 3, 1), kinds[i]);
				Add<RandomTexture>(prefab).materials = Mats(kinds[i] + "A", kinds[i] + "B");
				// Rock, Stone and Boulder go on the ground layer and get a box collider raised
				// half a unit.
				if (kinds[i] == "Rock" || kinds[i] == "Stone" || kinds[i] == "Boulder")
				{
					prefab.layer = GroundLayer;
					Add<BoxCollider>(prefab).center = new Vector3(0, 0.5f, 0);
				}
				SceneKit.Prefab(prefab);
				GameObject part = Go(kinds[i] + "s", root.transform);
				Add<AwakeBatch>(part);
				ParentManager pm = Add<ParentManager>(part);
				pm.childsInfo = new ParentManager.ChildInfo[3];
				// Three copies per kind, at x = -40 + 7i + 2j and z alternating in sign with size
				// 12 + 3j. Tree (i 0) gets (-40, 0, 12), (-38, 0, -15) and (-36, 0, 18).
				for (int j = 0; j < 3; j++)
					pm.childsInfo[j] = new ParentManager.ChildInfo { prefab = prefab.transform, position = new Vector3(-40 + 7 * i + 2 * j, 0, (j % 2 == 0 ? 1 : -1) * (12 + 3 * j)),
						rotation = Quaternion.identity, scale = Vector3.one };
			}
			return SceneKit.Prefab(root);
		}

		// Root with Rigidbody, body box, a model child with Animator and renderer, audio, and a trigger child.
		static T Creature<T>(string name, Vector3 position, Vector3 body, float reach, out PlayerTriggerCollider trigger) where T : Animal
		{
			GameObject go = Go(name);
			go.transform.position = position;
			Rigidbody rb = Add<Rigidbody>(go);
			rb.constraints = RigidbodyConstraints.FreezeRotation;
			BoxCollider box = Add<BoxCollider>(go);
			box.center = new Vector3(0, body.y / 2, 0);
			box.size = body;
			GameObject model = Solid("Model", go.transform, Vector3.zero, body, name + "Coat");
			AudioSource audio = Add<AudioSource>(go);
			GameObject t = Go("Trigger", go.transform);
			t.transform.localPosition = box.center;
			SphereCollider sphere = Add<SphereCollider>(t);
			sphere.isTrigger = true;
			sphere.radius = reach;
			trigger = Add<PlayerTriggerCollider>(t);
			T animal = Add<T>(go);
			animal.animator = Add<Animator>(model);
			animal.audioSource = audio;
			animal.rb = rb;
			return animal;
		}

		static Bot MakeBot(string name, Kind kind, Vector3 position, float stand)
		{
			// Female and Child are the kinds from Female on in the enum.
			bool ally = kind >= Kind.Female;
			// Body sizes: boss 1.6x1.6x2.4, cub 0.5x0.5x0.8, prey 0.8x0.8x1.2, every other kind
			// 1x1x1.5.
			Vector3 body = kind == Kind.Boss ? new Vector3(1.6f, 1.6f, 2.4f) : kind == Kind.Child ? new Vector3(0.5f, 0.5f, 0.8f)
				: kind == Kind.Peaceful ? new Vector3(0.8f, 0.8f, 1.2f) : new Vector3(1, 1, 1.5f);
			PlayerTriggerCollider trigger;
			Bot bot = Creature<Bot>(name, position, body, 2f, out trigger);
			// Allies get the Ally side, Neutral gets Neutral, and every other kind is an enemy.
			bot.side = ally ? Animal.Side.Ally : kind == Kind.Neutral ? Animal.Side.Neutral : Animal.Side.Enemie;
			if (ally)
				bot.tag = "ally";
			bot.points = new Transform[0];
			bot.wayPoints = new List<Transform>();
			// The move direction starts as the spawn position: zero for prefabs, the placed spot
			// otherwise.
			Loop(Ab<MoveAbility>(bot, "Move"), RT.FixedUpdate, 0.02f).moveDirection = position;
			// Maximum health: boss 150, predator 60, neutral 50, and 30 for prey, females and
			// cubs.
			Loop(Ab<Health>(bot, "Health"), RT.None, 0).maxValue = kind == Kind.Boss ? 150 : kind == Kind.Predator ? 60 : kind == Kind.Neutral ? 50 : 30;
			// Allies refresh every 0.5 s and the rest every 3 s.
			Loop(Ab<PeacefulAbility>(bot, "Peaceful"), RT.TimedDelay, ally ? 0.5f : 3).standPossibility = stand;	// females soon stand still
			if (kind == Kind.Predator || kind == Kind.Neutral || kind == Kind.Boss)
			{
				AgressiveAbility agressive = Loop(Ab<AgressiveAbility>(bot, "Agressive"), RT.TimedDelay, 0.5f);
				agressive.triggerCollider = trigger;
				if (kind == Kind.Boss)
				{
					agressive.agressiveRadius = 8;	// a boss guards its spot
					agressive.letItGoRadius = 15;
				}
			}
			// Every kind except Peaceful gets an attack, females and cubs included; the boss deals
			// 20 and the others 10.
			if (kind != Kind.Peaceful)
			{
				AttackAbility attack = Ab<AttackAbility>(bot, "Attack");
				attack.trigger = trigger;
				attack.damage = kind == Kind.Boss ? 20 : 10;
			}
			if (kind == Kind.Neutral)
				Loop(Ab<NeutralAbility>(bot, "Neutral"), RT.TimedDelay, 0.5f);
			if (kind == Kind.Boss)
				Loop(Ab<BossAbility>(bot, "Boss"), RT.None, 0);
			if (ally)
			{
				AllyAbility a = Loop(Ab<AllyAbility>(bot, "Ally"), RT.TimedDelay, 0.5f);
				a.triggerCollider = trigger;
				a.allyDefenseRadius = 4;
				// A mask of -1 has every bit set, so allies defend against objects on any layer.
				a.allyDefenseMask = -1;
			}
			if (kind == Kind.Child)
			{
				ChildAbility c = Loop(Ab<ChildAbility>(bot, "Child"), RT.TimedDelay, 2);
				c.triggerCollider = trigger;
				c.eatFoodRadius = 2;
			}
			CustomizeMaterialAbility skin = Ab<CustomizeMaterialAbility>(bot, "Skin");
			// Each bot has three coat materials named after it plus A, B and C.
			skin.materials = Mats(name + "CoatA", name + "CoatB", name + "CoatC");
			skin.totalObjects = 3;
			return bot;
		}

		static GameObject Prefab(Bot bot)
		{
			return SceneKit.Prefab(bot.gameObject);
		}

		/// <summary>
		/// Puts the ability on its own child GameObject of the animal, named after the ability.
		/// </summary>
		static T Ab<T>(Animal animal, string name) where T : Ability
		{
			return Add<T>(Go(name, animal.transform));
		}

		/// <summary>
		/// Sets the refresh mode and interval and returns the same ability, so the result can be
		/// chained.
		/// </summary>
		static T Loop<T>(T ability, RT type, float refreshTime) where T : PassiveAbility
		{
			ability.type = type;
			ability.refreshTime = refreshTime;
			return ability;
		}

		// A stat with a maximum per level: first, then +20 a level, for levels 0-5 (the richest skin's cap).
		static T Stat<T>(T ability, RT type, float refreshTime, int first) where T : StatAbility
		{
			// maxValue starts at the level-0 value; with first 100 the levels are 100, 120, 140,
			// 160, 180 and 200.
			Loop(ability, type, refreshTime);
			ability.maxValue = first;
			ability.perLevelStats = new int[6];
			for (int i = 0; i < 6; i++)
				ability.perLevelStats[i] = first + 20 * i;
			return ability;
		}

		/// <summary>
		/// Six values, one per level 0 to 5; Steps(10, 5) gives 10, 15, 20, 25, 30, 35.
		/// </summary>
		static float[] Steps(float first, float step)
		{
			float[] values = new float[6];
			for (int i = 0; i < 6; i++)
				values[i] = first + step * i;
			return values;
		}

		static Food Edible(string name, Vector3 position, float scale, float size)
		{
			// The food model is scaled evenly, and its collider is raised half a unit so it sits
			// on the ground.
			GameObject go = Solid(name, null, position, Vector3.one * scale, name);
			Add<BoxCollider>(go).center = new Vector3(0, 0.5f, 0);
			Add<Rigidbody>(go).isKinematic = true;	// keeps its own body when carried in a mouth
			go.GetComponent<BoxCollider>().isTrigger = true;	// animals walk through it instead of climbing it
			Food food = Add<Food>(go);
			food.size = size;
			food.colliders = new List<Collider>();
			return food;
		}

		static GamePrefabs.GameItem Item(string name, string tag, Transform points, int count, bool keepCount, bool spawnAll, params GameObject[] items)
		{
			return new GamePrefabs.GameItem { name = name, tag = tag, items = items, pointsContainer = points, spawnCount = count, keepCount = keepCount, spawnAll = spawnAll };
		}

		static Transform Points(string name, Transform parent, params Vector3[] positions)
		{
			// Each point is a child named after the container plus its 1-based index, at the given
			// world position.
			Transform container = Go(name, parent).transform;
			for (int i = 0; i < positions.Length; i++)
				Go(name + (i + 1), container).transform.position = positions[i];
			return container;
		}

		static Task Job(TaskType type, int needed, string name)
		{
			// The Task is built with 1 as its second argument, and then its needed progress is set
			// separately.
			Task task = new Task(type, 1);
			task.name = name;
			task.neededProgress = needed;
			return task;
		}

		static SkinsShop.Skin Skin(string name, int price, int minValue, int maxValue, string description)
		{
			// Each skin's sprite is looked up by the skin's name.
			return new SkinsShop.Skin { name = name, price = price, minValue = minValue, maxValue = maxValue, description = description, sprite = SceneKit.Sprite(name) };
		}

		static ShopController.Tab Tab(RectTransform panel, Button button)
		{
			return new ShopController.Tab { panel = panel.gameObject, button = button.GetComponent<Image>() };
		}

		static GameManager.Panel Screen(State state, RectTransform panel)
		{
			return new GameManager.Panel { name = state.ToString(), state = state, gameObjects = new[] { panel.gameObject } };
		}

		static void EndButtons(RectTransform panel, GameManager gm)
		{
			Btn("btnRestart", panel, gm, "ButtonRestart");
			Btn("btnMainMenu", panel, gm, "ButtonMainMenu");
		}

		static void Cooldown(Button button, float seconds)
		{
			// Adds a btnCd image child named after the button plus "Cd", carrying the given
			// cooldown.
			Add<btnCd>(Img(button.name + "Cd", button.transform).gameObject).cooldown = seconds;
		}

		static StatBar Gauge(string name, Transform parent, float y, bool active = true)
		{
			// A 200x20 bar at x -500. Its fill image starts at the full 200 width, which Look
			// prints as the bar's width.
			RectTransform r = SceneKit.Rect(name, parent, -500, y, 200, 20, active);
			StatBar bar = Add<StatBar>(r.gameObject);
			Img(name + "Bg", r);
			bar.bar = Img(name + "Fill", r);
			bar.bar.rectTransform.sizeDelta = new Vector2(200, 20);
			bar.fader = Img(name + "Fader", r);
			return bar;
		}

		static Bar Levels(string name, Transform parent)
		{
			// Five cells, each with an "On" image child; only those children are kept in
			// childsBgs.
			RectTransform r = SceneKit.Rect(name, parent, 150, 0, 250, 30);
			Bar bar = Add<Bar>(r.gameObject);
			bar.total = 5;
			bar.availableSprite = SceneKit.Sprite("LevelOpen");
			bar.unavailableSprite = SceneKit.Sprite("LevelLocked");
			bar.childsBgs = new GameObject[5];
			for (int i = 0; i < 5; i++)
				bar.childsBgs[i] = Img(name + "On" + (i + 1), Img(name + "Cell" + (i + 1), r).transform).gameObject;
			return bar;
		}

		static RectTransform Panel(string name, Transform parent, bool active)
		{
			// Full-screen 1280x720 panel at the centre.
			return SceneKit.Rect(name, parent, 0, 0, 1280, 720, active);
		}

		static Image Full(Image image, Color color)
		{
			image.rectTransform.sizeDelta = new Vector2(1280, 720);
			image.color = color;
			return image;
		}

		static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 scale, string material)
		{
			// Local position and scale, plus a MeshRenderer with the named material; no mesh
			// filter or collider is added here.
			GameObject go = Go(name, parent);
			go.transform.localPosition = position;
			go.transform.localScale = scale;
			Add<MeshRenderer>(go).sharedMaterial = SceneKit.Material(material);
			return go;
		}

		static AudioSource Sound(string name, string clip)
		{
			AudioSource source = Add<AudioSource>(Go(name));
			source.clip = SceneKit.Clip(clip);
			return source;
		}

		static Material[] Mats(params string[] names)
		{
			Material[] materials = new Material[names.Length];
			for (int i = 0; i < names.Length; i++)
				materials[i] = SceneKit.Material(names[i]);
			return materials;
		}

		static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			// Forwards to SceneKit, as do the wrappers below, keeping the calls in Build short.
			return SceneKit.Go(name, parent, active);
		}

		static T Add<T>(GameObject go) where T : Component
		{
			return SceneKit.Add<T>(go);
		}

		static Image Img(string name, Transform parent, bool active = true)
		{
			return SceneKit.Image(name, parent, active);
		}

		static Text Txt(string name, Transform parent, string text = "")
		{
			return SceneKit.Text(name, parent, text);
		}

		static Button Btn(string name, Transform parent, Object target, string method, object arg = null, bool active = true)
		{
			return SceneKit.Button(name, parent, target, method, arg, active);
		}
	}
}
