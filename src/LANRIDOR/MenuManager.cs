using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LANRIDOR
{
	// Менеджер, отвечающий за настройки, выбор уровней, и магазины в главном меню
	public class MenuManager : MonoBehaviour
	{
		public int scores;
		public int crystals;
		public int xp;

		[Header("GUI")]
		public GameObject popupMainMenu;
		public GameObject popupLevels;
		public GameObject popupOptions;
		public GameObject textLoading;
		public GameObject textLoadingLevel;
		public GameObject loadingPanel;
		public GameObject canvasLoading;

		public GameObject mainPanel;
		public Text textScores;
		public Text textCrystals;

		public GridLayoutGroup panelLevel;
		public SwipePanelLevel panelLevelSwipe;

		public Image [] controlTypeImage;

		[Header("Button Audio On/Off")]
		public Image imageSoundButton;
		public Sprite soundEnabled;
		public Sprite soundDisabled;
		public Slider soundSlider;
		public float soundValue;

		[Header("Buttons Select Level")]
		public GameObject panelLevels;
		public GameObject levelButton;
		public LevelButton [] levelButtons;

		[Header("Main")]
		public Camera cameraMain;
		public AudioListener cameraAudioListener;
		public AudioSource soundEffects;
		public AudioSource music;
		public bool soundOn;
		public int controlType;
		private float ftimer;

		[Header("IAP")]
		public GameObject iapMessage;
		public GameObject iapMessageGold;

		//функция для кнопки перехода к apps
		public void OpenGameURL (string sURL)
		{
			Application.OpenURL(sURL);
		}

		//выход из игры
		public void btnQuit()
		{
			Application.Quit ();

		}
		
		//запуск игры (с главного меню)
		//если доступен только один уровень - сразу грузится он, иначе открывается панель выбора уровня
		public void btnStart()
		{
			Time.timeScale = 1;
			if (PlayerPrefs.GetInt("levelMax") == 1)
			{
				PlayerPrefs.SetInt ("levelCurrent", 1); // загрузка первого уровня
				textLoading.SetActive(true);
				Application.LoadLevel("Game");
			}
			else
			{
				popupMainMenu.SetActive (false); // закрытие панельки кнопок
				popupLevels.SetActive (true); // открытие панельки уровней
			}
		}
		
		// запуск уровня (с меню выбора уровней)
		public void btnLevel(int n)
		{
			Debug.Log("<color=yellow><b>Уровень " + n + " загружен</b></color>");
			Time.timeScale = 1;
			PlayerPrefs.SetInt ("levelCurrent", n);
			textLoadingLevel.SetActive(true);
			Application.LoadLevel("Game");
		}

		//Инициализация PlayerPrefs параметров значениями по умолчанию и создание кнопок выбора уровней
		public void PlayerPrefsLoad()
		{
			// levelMax is overwritten on every load from the inspector value, so changing LevelMax
			// takes effect on the next menu start.
			PlayerPrefs.SetInt("levelMax", LevelMax);
			if (!PlayerPrefs.HasKey("sound"))
				PlayerPrefs.SetFloat("sound", 1); // есть ли вообще звуки
			if (!PlayerPrefs.HasKey("scores"))
				PlayerPrefs.SetInt("scores", 0); // количество очков/денег (начальное значение - 0)
			scores = PlayerPrefs.GetInt("scores"); // загружаем количество очков
			if (!PlayerPrefs.HasKey("levelCurrent"))
				PlayerPrefs.SetInt("levelCurrent", 0); // текущий выбранный уровень - уровень 0
			if (!PlayerPrefs.HasKey("levelStars1"))
				PlayerPrefs.SetInt("levelStars1", 0); // начальное значение первого уровня - открыт
			// Unseen levels are written as -1 (locked); any level with at least one star unlocks
			// the next one by setting it to 0, except the last.
			for (int i = 1; i < LevelMax + 1; i++)
			{
				if (!PlayerPrefs.HasKey("levelStars" + i.ToString()))
				{
					PlayerPrefs.SetInt("levelStars" + i.ToString(), -1);
				} else if ((PlayerPrefs.GetInt("levelStars" + i.ToString()) > 0) && (i != PlayerPrefs.GetInt("levelMax")))
				{
					if (PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()) == -1)
					{
						PlayerPrefs.SetInt("levelStars" + (i + 1).ToString(), 0);
					}
				}
			}




			//Level Buttons создание
			if (LevelMax != 1)
			{	
				// The scene button serves as level 1; clones are made for levels 2 to LevelMax and
				// stored at index level - 1.
				levelButtons = new LevelButton [LevelMax];
				levelButtons[0] = levelButton.GetComponent<LevelButton>();
				for (int i = 2; i < LevelMax + 1; i++)
				{
					GameObject newButton = Instantiate(levelButton);
					newButton.transform.parent = panelLevels.transform;
					newButton.name = "btnLevel" + i.ToString();
					newButton.GetComponent<LevelButton>().levelNumber = i;
					newButton.GetComponent<LevelButton>().textLevelNumber.text = i.ToString();
					// Reparenting can change scale, so it is reset to 1.
					newButton.transform.localScale = new Vector3(1, 1, 1);
					levelButtons[i - 1] = newButton.GetComponent<LevelButton>();
				}
			}

			//Настройка панели выбора уровней
			//Кнопки уровней не прокручиваются
			if (LevelMax <= 4)
			{
				panelLevel.transform.position = panelLevel.transform.position + new Vector3(0, Screen.width / 10, 0);
				panelLevel.constraintCount = 1;
				panelLevel.childAlignment = TextAnchor.MiddleCenter;
				panelLevelSwipe.enabled = false;
			} else if (LevelMax <= 8)
			{
				panelLevel.constraintCount = 2;
				panelLevel.childAlignment = TextAnchor.MiddleCenter;
				panelLevelSwipe.enabled = false;
			} else
			{
				//Кнопки уровней прокручиваются
				panelLevel.constraintCount = 2;
				panelLevelSwipe.enabled = true; //включается прокручивание;
				// Left scroll limit grows with level count; e.g. height 900, 10 levels: 1197 -
				// 5*200 = 197. LevelMax / 2 is integer division.
				panelLevelSwipe.leftBorderX = (Screen.height * 1.33f) - (LevelMax / 2 * Screen.height / 4.5f);
			}

			// The saved control type indexes controlTypeImage, so it must be below the array
			// length.
			SetControlType(PlayerPrefs.GetInt("controlType", 0));
		}

		//Установка количества открытых/закрытых звезд на кнопках
		public void LoadLevelButtons()
		{
			for (int i = 0; i < LevelMax; i++)
			{
				levelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()));
			}
		}

		//Включение/выключение звуков
		public void btnSoundOnOff()
		{
			bool listenerOn;
			// soundOnOff 0 means sound was off, so this branch turns it on and restores the saved
			// volume to the slider.
			if (PlayerPrefs.GetInt("soundOnOff", 1) == 0)
			{
				PlayerPrefs.SetInt("soundOnOff", 1);        // ставим звуки включенными
				listenerOn = true;                          // флаг включения AudioListener'а камеры (1)
				imageSoundButton.sprite = soundEnabled;     // ставим картинку включенных звуков
				soundSlider.value = PlayerPrefs.GetFloat("sound"); // перемещаем ползунок
			} else
			{
				PlayerPrefs.SetInt("soundOnOff", 0);        // ставим звуки выключенными
				PlayerPrefs.SetFloat("sound", soundSlider.value); // Сохраняем текущую громкость
				listenerOn = false;                         // флаг включения AudioListener'а камеры (0)
				imageSoundButton.sprite = soundDisabled;    // ставим картинку выюключенных звуков
				soundSlider.value = 0; // перемещаем ползунок
			}
			cameraAudioListener.enabled = listenerOn;       // включаем/выключаем AudioListener камеры
		}

		void Awake()
		{
			PlayerPrefsLoad();								// инициализация настроек по умолчанию
			mainPanel.SetActive(true);
			loadingPanel.SetActive(false);

		}

		//сохраняет значение громкости из ползунка
		public void SaveSoundValue()
		{
			if (PlayerPrefs.GetInt("soundOnOff", 1) == 1) // выключенный звук ставит ползунок на 0: громкость не затираем
				PlayerPrefs.SetFloat("sound", soundSlider.value);
		}



		//установить тип управления
		public void SetControlType(int n)
		{
			controlType = n;
			for (int i = 0; i < controlTypeImage.Length; i++)
			{
				// All icons are dimmed to quarter opacity, then only the selected one is drawn
				// fully opaque.
				controlTypeImage[i].color = new Color(1, 1, 1, 0.25f);
			}
			controlTypeImage[controlType].color = new Color(1, 1, 1, 1);
			PlayerPrefs.SetInt("controlType", controlType);
		}

		//выбор режима игры с миссиями
		public void MissionsMode()
		{
			PlayerPrefs.SetInt("MissionsMode", 1);
			SceneManager.LoadScene(1);
		}

		//выбор режима игры в свободном режиме
		public void FreeMode()
		{
			PlayerPrefs.SetInt("MissionsMode", 0);
			SceneManager.LoadScene(1);
		}

		void Start()
		{
			// A loading canvas covers the menu until GBNHZinit reports loaded; Update hides it
			// once that flag is set.
			if (!GBNHZinit.isLoaded)
			{
				canvasLoading.SetActive (true);
			}
		}

		void Update()
		{
			if (GBNHZinit.isLoaded)
			{
				canvasLoading.SetActive (false);
			}
		}

		[Header("Game Parameters")]
		public int LevelMax = 6;
		public int paidVersionStartMoney = 10000;
	}
}
