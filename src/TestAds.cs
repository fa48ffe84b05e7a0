/*
 * Test screen that keeps a loading panel up until both the ad system and a cloud sheet book report
 * in, in either order. Each callback appends a status line, sets its own flag, and hides the panel
 * only if the other flag is already set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LANRIDOR;

public class TestAds : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text charText;
    [SerializeField]
    private string bookId;
    
    private bool adsLoaded;
    private bool balanceLoaded;

    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

	void Start ()
    {
        loadingPanel.SetActive(true);
        LANRIDORCloud.FetchBook(bookId, OnLoad);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        charText.text = "Загрузка данных..\n";
	}

    void OnDestroy()
    {
        // Removing the listener stops the static loader from calling back into a destroyed object.
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
    }
	void OnAdsLoad(bool ok)
    {
        charText.text += !ok ? "Не загружены данные по Crosspromo и Youtube\n" : "Загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        if (balanceLoaded)
        {
            loadingPanel.SetActive(false);
        }
    }
 
    void OnLoad(string id, bool success)
    {
        // Callbacks for other books are ignored, so only this book's load can set balanceLoaded.
        if (id == bookId)
        {
            var characters = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            if (characters != null)
            {
                // The success flag only changes which status text is appended; the rows are listed
                // either way.
                charText.text += !success ? "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n" : "Облако доступно\nЗагружены данные из <b>облака</b>\n";
                for (int i = 0; i < characters.Length; i++)
                {
                    // Each row reads index, name, age in brackets, and health in red.
                    charText.text += i + " - " + characters[i].name + " (" + characters[i].age + ") <color=red>" + characters[i].health + "</color>\n";
                }
            }
            else
            {
                charText.text += !success ? "<color=red>Облако недоступно</color>\nДанных в файле нет\n" : "Облако доступно\nДанных нет\n";
            }
            balanceLoaded = true;
            if (adsLoaded)
            {
                loadingPanel.SetActive(false);
            }
        }
    }

    public void Restart()
    {
        loadingPanel.SetActive(true);
        // Reloads build scene 0 with the panel shown.
        SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
