/*
 * Drags a panel sideways with the pointer. SetActiveSwipe(true) records the start pointer and
 * panel position, and Update then eases x toward that start plus the pointer's horizontal offset,
 * kept between leftBorderX and half the screen width.
 */
using UnityEngine;

namespace LANRIDOR
{
	public class SwipePanelLevel : MonoBehaviour
	{
		public bool isOn;
		public float leftBorderX;

		Transform tr;
		RectTransform rtr;
		Vector3 target;
		Vector3 targetStart;
		Vector3 posStart;
		Vector3 posDelta;
		public float speed = 1;
		float px;

		void Awake()
		{
			tr = GetComponent<Transform>();
			rtr = GetComponent<RectTransform>();
		}

		public void SetActiveSwipe(bool b)
		{
			isOn = b;
			if (isOn)
			{
				targetStart = Input.mousePosition;
				posStart = tr.position;
				px = tr.position.x;
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (isOn)
			{
				target = posStart + new Vector3((Input.mousePosition - targetStart).x, 0, 0);
				px = Mathf.Lerp(px, target.x, Time.deltaTime * speed);
				tr.position = new Vector3(px, tr.position.y, tr.position.z);
				// The left bound is checked first. The right bound uses integer division, so a
				// width of 1081 gives 540.
				if (leftBorderX > tr.position.x)
				{
					tr.position = new Vector3(leftBorderX, tr.position.y, tr.position.z);
					px = leftBorderX;
				}
				else
				{
					if (tr.position.x > Screen.width / 2)
					{
						tr.position = new Vector3(Screen.width / 2, tr.position.y, tr.position.z);
						px = Screen.width / 2;
					}
				}
			}
		}
	}
}
