/*
 * Button handlers that add currency through the game manager and delete all saved PlayerPrefs,
 * then reload the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LANRIDOR;

public class NotFinalVersionAddMoney : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void AddMoney (int count)
	{
		GameManager.Instance.Reward(count);
	}

	public void  ClearPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		
		SceneManager.LoadScene(Application.loadedLevel);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
