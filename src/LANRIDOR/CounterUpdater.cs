/*
 * Shows scores, crystals or xp in this object's Text each frame. The values come from the
 * GameManager when one exists in the scene, and from the MenuManager otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class CounterUpdater : MonoBehaviour
    {
        public CounterType counterType;
        MenuManager mm;
        GameManager gm;
        bool isGame;
        Text text;

        void Start()
        {
            mm = FindObjectOfType<MenuManager>();
            gm = FindObjectOfType<GameManager>();

            if (gm != null)
            {
                // Without a GameManager, Update reads mm, so a MenuManager must then be in the
                // scene.
                isGame = true;
            }

            text = GetComponent<Text>();
        }


        void Update()
        {
            // Other CounterType values leave the text unchanged.
            if (counterType == CounterType.Scores)
            {
                text.text = (isGame) ? gm.scores.ToString() : mm.scores.ToString();
            }
            else if (counterType == CounterType.Crystals)
            {
                text.text = (isGame) ? gm.crystals.ToString() : mm.crystals.ToString();
            }
            else if (counterType == CounterType.Xp)
            {
                text.text = (isGame) ? gm.xp.ToString() : mm.xp.ToString();
            }
        }
    }
}
