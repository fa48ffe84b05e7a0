/*
 * Loads the next scene in build order and wraps to the first one after the last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneSwaper : MonoBehaviour {
	int curScene;
	// Use this for initialization
	void Awake () {
		curScene = SceneManager.GetActiveScene().buildIndex;
	}
	

    public void NextScene()
    {
        // With 3 scenes and index 2 active, 3 exceeds the last index 2, so scene 0 loads.
        if (curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
        {
            SceneManager.LoadScene(curScene + 1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

}
