/*
 * When showTopPanel is false, Awake destroys PanelTop and resets PanelMain to origin with zero
 * size delta, so it fills its anchors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
	public class MainMenuView : MonoBehaviour
	{
		public bool showTopPanel;
		void Awake()
		{
			if (!showTopPanel)
			{
				Destroy(GameObject.Find ("PanelTop"));
				GameObject.Find ("PanelMain").GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
				GameObject.Find ("PanelMain").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
			}
		}
	}
}
