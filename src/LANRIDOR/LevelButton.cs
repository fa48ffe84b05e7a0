/*
 * Represents one level-select button. SetStars takes the stored star value, where -1 means locked
 * and 0 to 3 means open with that many stars. LoadLevel saves levelNumber as levelCurrent and
 * loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
	public class LevelButton : MonoBehaviour
	{
		public int levelNumber; //номер уровня
		public Text textLevelNumber; //номер уровня в сером состоянии
		public Sprite spriteButtonOpened;
		public Sprite spriteButtonLocked;
		public Image locker;
		public GameObject needInfo;
		public GameObject buyLevel;
		public GameObject starsBack;
		public GameObject[] starsOpened;
		public GameObject[] starsLocked;
		public bool[] needInfoFlags;
		public bool[] buyLevelFlags;

		//загружает данный уровень
		public void LoadLevel()
		{
			Time.timeScale = 1;
			PlayerPrefs.SetInt("levelCurrent", levelNumber);
			Debug.Log("<color=yellow><b><i>Уровень " + levelNumber + " загружен</i></b></color>");
			Application.LoadLevel("Game");
		}

		/// <summary>
		/// Locked buttons read needInfoFlags and buyLevelFlags at levelNumber - 1, so level 1 uses
		/// index 0, and they also disable the Button. For open buttons n must be at most 3: with n
		/// = 2, the first two locked stars hide, the first two opened stars show and the third
		/// hides.
		/// </summary>
		public void SetStars(int n)
		{
			if (n == -1)
			{
				starsBack.SetActive(false);
				needInfo.SetActive(false);
				buyLevel.SetActive(false);
				if (needInfoFlags[levelNumber - 1])
				{
					needInfo.SetActive(true);
				}

				if (buyLevelFlags[levelNumber - 1])
				{
					buyLevel.SetActive(true);
				}
				GetComponent<Image>().sprite = spriteButtonLocked;
				for (int i = 0; i < 3; i++)
				{
					starsOpened[i].SetActive(false);
					starsLocked[i].SetActive(false);	
				}
				GetComponent<Button>().enabled = false;
				textLevelNumber.text = string.Empty;
			}
			else
			{
				locker.GetComponent<Image>().enabled = false;
				needInfo.SetActive(false);
				buyLevel.SetActive(false);
				GetComponent<Image>().sprite = spriteButtonOpened;
				for (int i = 0; i < n; i++)
					starsLocked[i].SetActive(false);
				for (int i = 0; i < n; i++)
					starsOpened[i].SetActive(true);
				for (int i = n; i < 3; i++)
					starsOpened[i].SetActive(false);
				textLevelNumber.text = levelNumber.ToString();
			}
		}
	}
}
