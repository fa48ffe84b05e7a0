/*
 * Reports pointer motion per frame in dx and dy while the primary mouse button is held, scaled by
 * scaled or unscaled frame time. Releasing the button switches isOn off and zeroes both values, so
 * SetIsOn(true) must be called again before the next swipe can be read.
 */
using UnityEngine;

namespace LANRIDOR
{
	public class SimpleSwipe : MonoBehaviour
	{
		public bool isOn = true;
		public float dx, dy;
		public bool isUnscaledDeltaTime;
		float mouseCurrX, mousePrevX, mouseCurrY, mousePrevY;
		bool tracking;
		float dt = 0;

		public void SetIsOn(bool b)
		{
			isOn = b;
			if (!isOn) {
				mouseCurrX = mousePrevX = mouseCurrY = mousePrevY = 0;
				dy = dx = 0;
			}
		}

		void Update()
		{
			if (isOn)
			{
				if (Input.GetMouseButtonDown(0))
				{
					dt = 1000;
					tracking = true;
					dy = 0;
					mouseCurrX = Input.mousePosition.x;
					mousePrevX = mouseCurrX;
					mouseCurrY = Input.mousePosition.y;
					mousePrevY = mouseCurrY;
				}
				if (Input.GetMouseButtonUp(0)) {isOn = false; dy = dx = 0;}
				if (dt < 0)
				{
					dt = 0;
					tracking = false;
				}
				else
				{
					if (isUnscaledDeltaTime) dt -= Time.unscaledDeltaTime;
					else
						dt -= Time.deltaTime;
					if (tracking)
					{
						mousePrevX = mouseCurrX;
						mouseCurrX = Input.mousePosition.x;
						dx = mouseCurrX - mousePrevX;
						mousePrevY = mouseCurrY;
						mouseCurrY = Input.mousePosition.y;
						dy = mouseCurrY - mousePrevY;

					}
				}
				// Pixel delta times frame time: moving 20 px in a 0.02 s frame gives 0.4.
				if (isUnscaledDeltaTime)
				{
					dx *= Time.unscaledDeltaTime;
					dy *= Time.unscaledDeltaTime;

				} else
				{
					dx *= Time.deltaTime;
					dy *= Time.deltaTime;
				}
			}
			else
			{
				dx = 0;
				dy = 0;
			}
		}
	}
}
