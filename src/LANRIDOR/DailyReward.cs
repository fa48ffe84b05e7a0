/*
 * Shows the current day's reward image; GetCurrentDay sets the day to 0, so todayImage takes the
 * sprite of dayImages[0].
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class DailyReward : MonoBehaviour
    {
        public Image[] dayImages;
        public Image todayImage;

        public int currentDay;

        void GetCurrentDay()
        {
            currentDay = 0;
        }

        void Start()
        {
            this.GetCurrentDay();
            todayImage.sprite = dayImages[currentDay].sprite;
        }
    }
}
