/*
 * Runs the in-game screens and money. SetGameState turns on only the panel objects whose
 * Panel.state matches the new state, and most buttons pair it with Time.timeScale: 0 for overlays,
 * 1 for play. The scores field mirrors the PlayerPrefs key "scores", and every change through Buy,
 * AddMoney or Reward is written back and pushed to UIController. Awake loads the money and decides
 * whether the tutorial shows, Start then picks the first state, and Win stores the best star count
 * for each level.
 */
using UnityEngine;
using System.Collections;

namespace LANRIDOR
{
	public class GameManager : MonoBehaviour
	{
		#region singleton
		static GameManager instance;
		public static GameManager Instance
		{
			get
			{
				if(instance == null){
					instance = FindObjectOfType<GameManager>();
				}
				return instance;
			}
		}
		#endregion

		#region unity interface functions
		/// <summary>
		/// Renames each panel after its state so inspector entries read by state.
		/// </summary>
		void OnValidate()
		{
			if(panels != null)
			{
				foreach(var item in panels)
				{
					item.name = item.state.ToString();
				}
			}
		}
		#endregion

		[System.Serializable]
		public class Panel
		{
			[HideInInspector]
			public string name;
			public GameState state;
			public GameObject[] gameObjects;
			public Vector2 initialSize;
		}
		public enum GameState{Game, Pause, Shop, Win, Lose, Map, Tutorial}

		public GameState state;
		public Panel[] panels;

		[Header("Game Parameters")]
		public int ScoresOnCurrentLevel;
		public int scores;
		public int crystals;
		public int xp;

		[Header("GUI")]
		public GameObject[] starsEnabled;
		public GameObject[] starsDisabled;
		public GameObject noMoneyPanel; //панелька с тем, что на счету не достаточно денег для покупки
		public GameObject loadingPanel;
		public UnityEngine.UI.Text infoText;
		private Coroutine infoCoroutine;
		public UnityEngine.UI.Text textScores; //текст с количеством денег

		[Header("Main Camera")]
		public Camera cameraMain;
		public AudioListener cameraAudioListener;

		[Header("Sounds")]
		public AudioSource soundEffects;
		public AudioSource music;

		public Transform mapMarksContainer;

		bool tutorial;

		public void OpenGameURL (string sURL)
		{
			Application.OpenURL(sURL);
		}

		public void ResetProgress()
		{
			MissionManager.Instance.Restart();

			var makeChildAbility = Player.Instance.GetAbility<MakeChildAbility>();
			if(makeChildAbility != null)
			{
				makeChildAbility.Restart();
			}
		}

		public void ButtonRestart()
		{
			ResetProgress();
			Time.timeScale = 1;
			Application.LoadLevel("Game");
		}

		public void ButtonNextLevel()
		{
			Debug.Log("<color=yellow><b>Уровень "+(PlayerPrefs.GetInt("levelCurrent")+1)+" загружен</b></color>");
			Time.timeScale = 1;
			// At the last unlocked level the index stays the same, so the same level reloads.
			if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
				PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
			Application.LoadLevel("Game");
		}

		//проигрывает определённый звук
		public void SoundPlay(string s)
		{
			// Needs a scene object named s that has an AudioSource, or the call fails.
			GameObject.Find (s).GetComponent<AudioSource>().Play();
		}

		public void ButtonMainMenu()
		{
			Time.timeScale = 1;
			Application.LoadLevel("Menu");
		}

		public void ButtonPause(bool pauseOn)
		{
			if (pauseOn)
			{
				Time.timeScale = 0;
				GBNHZshow.Instance.Show("pause");
				SetGameState(GameState.Pause);
			}
			else
			{
				Time.timeScale = 1;
				LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
				SetGameState(GameState.Game);
			}
		}

		public void ButtonShop(bool shopOn)
		{
			if (shopOn)
			{
				Time.timeScale = 0;
				SetGameState(GameState.Shop);
			} else
			{
				Time.timeScale = 1;
				SetGameState(GameState.Game);
			}
		}

		public void ButtonMap(bool mapOn)
		{
			if (mapOn)
			{
				Time.timeScale = 0;
				SetGameState(GameState.Map);
			} else
			{
				Time.timeScale = 1;
				SetGameState(GameState.Game);
			}
		}

		/// <summary>
		/// The level's score is added to the stored total before stars are chosen. For example, 250
		/// points is at least 200 but under 300, which gives 2 stars.
		/// </summary>
		public void Win()
		{
			Time.timeScale = 0;
			int stars = 0;

			PlayerPrefs.SetInt("scores", PlayerPrefs.GetInt("scores") + ScoresOnCurrentLevel);	// заносим очки

			SetGameState(GameState.Win);

			if (ScoresOnCurrentLevel >= 300)
			{
				stars = 3;
			} else if (ScoresOnCurrentLevel >= 200)
			{
				stars = 2;
			} else
			{
				stars = 1;
			}


			// starsEnabled and starsDisabled need at least 3 entries. With 2 stars, slots 0 and 1
			// show as earned and slot 2 shows grey.
			for (int i = 0; i < stars; i++)
			{
				starsEnabled[i].SetActive(true); // включаем заработанные звездочки
				starsDisabled[i].SetActive(false); // выключаем серые звездочки
			}

			for (int i = stars; i < 3; i++)
			{
				starsEnabled[i].SetActive(false); // выключаем заработанные звездочки
				starsDisabled[i].SetActive(true); // включаем серые звездочки
			}

			// записываем количество звезд на этом уровне
			if (PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString()) < stars)
			{
				// Written only when higher, so replaying a level never lowers its best.
				PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(), stars);
			}
		}

		public void Lose()
		{
			Time.timeScale = 0;

			SetGameState(GameState.Lose);

			if (!MissionManager.Instance.missionMode)
			{
				GBNHZshow.Instance.Show("lose");
			}
			else
			{
				GBNHZshow.Instance.Show("missiontrigger1");
				GBNHZshow.Instance.Show("lose");
			}
		}

		/// <summary>
		/// The tutorial flag is read only outside scene index 0, so it stays false there.
		/// UIController.Instance must exist here, before any Start.
		/// </summary>
		void Awake()
		{
			if (Application.loadedLevel != 0)
				tutorial = PlayerPrefs.GetInt("tutorialShown") == 0;
			ScoresOnCurrentLevel = 0; 								// очищаем текущий подсчёт очков
			scores = PlayerPrefs.GetInt("scores");                  // загружаем количество очков
			UIController.Instance.SetMoney(scores);					// обновляем количество денег в GUI
		}

		/// <summary>
		/// tutorialShown is set as soon as the tutorial opens, so the next load skips it. The
		/// ShopController is searched among inactive children too and must exist.
		/// </summary>
		void Start()
		{
			if (!tutorial)
			{
				SetGameState(GameState.Game);
				Time.timeScale = 1;
			} else
			{
				Time.timeScale = 0;
				SetGameState(GameState.Tutorial);
				PlayerPrefs.SetInt("tutorialShown", 1);
			}

			var shopController = GetComponentInChildren<ShopController>(true);
			shopController.Start();
		}

		public void ExitTutorial()
		{
			SetGameState(GameState.Game);
			Time.timeScale = 1;
		}

		//попытка покупки
		public bool Buy(int price)
		{
			// An exact balance is enough: 100 with a price of 100 leaves 0 and returns true. On
			// failure the balance is unchanged and the no-money panel opens.
			if (scores >= price)
			{
				scores -= price;
				PlayerPrefs.SetInt("scores", scores);
				UIController.Instance.SetMoney(scores);
				return true;
			}
			else
			{
				noMoneyPanel.SetActive(true);
				return false;
			}
		}

		//начислить очки/деньги
		public void AddMoney(int add)
		{
			scores += add;
			PlayerPrefs.SetInt("scores", scores);
			UIController.Instance.SetMoney(scores);
		}

		//начислить награду
		public void Reward(int reward)
		{
			scores += reward;
			PlayerPrefs.SetInt("scores", scores);
			UIController.Instance.SetMoney(scores);
		}

		//Установить состояние игры
		public void SetGameState(GameState _state)
		{
			// Null entries are skipped. An object listed under several panels ends with the value
			// set by the last panel in array order.
			state = _state;
			foreach(var panel in panels)
			{
				foreach(var item in panel.gameObjects)
				{
					if(item != null)
					{
						item.SetActive(panel.state == state);
					}
				}
			}
		}

		public void HideAll(float duration){
			StartCoroutine(HideAllCoroutine(duration));
		}

		/// <summary>
		/// Counts real time, so the wait still ends while timeScale is 0.
		/// </summary>
		IEnumerator HideAllCoroutine(float duration)
		{
			float t = Time.realtimeSinceStartup + duration;
			while(t > Time.realtimeSinceStartup)
			{
				yield return 0;
			}
		}

		//воскреснуть за деньги
		public void PaidResurrect()
		{
		}

		//воскреснуть бесплатно
		public void Resurrect()
		{
			SetGameState(GameState.Game);
			UnityEngine.Time.timeScale = 1;

			// Assumes the player has a Health ability.
			var health = Player.Instance.GetAbility<Health> ();
			
			health.Resurrect();
		}

		public void ShowInfo(string info)
		{
			// Stopping the running coroutine first means a new message replaces the old one
			// instead of two fades fighting over the color.
			if(infoCoroutine != null)
			{
				StopCoroutine(infoCoroutine);
			}
			infoCoroutine = StartCoroutine(ShowInfoCoroutine(info));
		}	

		IEnumerator ShowInfoCoroutine(string info)
		{
			infoText.text = info;
			var color = Color.white;
			infoText.color = color;
			// Real time lets the message run while the game is paused. It holds for 3 seconds,
			// then alpha falls from 1 to 0 over one second; 0.25 s into the fade, alpha is 0.75.
			for (float hold = Time.realtimeSinceStartup + 3; hold > Time.realtimeSinceStartup; )
				yield return 0;
			float t = Time.realtimeSinceStartup;
			while(t + 1 > Time.realtimeSinceStartup && color.a > 0)
			{
				color.a = t + 1 - Time.realtimeSinceStartup;
				infoText.color = color;
				yield return 0;
			}
		}
	}
}
