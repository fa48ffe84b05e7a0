/*
 * Scales a UI content rect with a two-finger pinch. While exactly two touches are down, the scroll
 * rect is disabled. The scale then changes by the change in distance between the fingers, divided
 * by screen width, and is clamped to the zoom fields. The anchored position is rescaled by the
 * same factor, so it stays proportional to the scale.
 */
using UnityEngine;
using UnityEngine.UI;


public class PinchZoom : MonoBehaviour
{
	public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.5f;         // The rate of change of the orthographic size in orthographic mode.

	public float minZoom = 1f;
	public float maxZoom = 7f;

	public float screenScale;

	public ScrollRect scrollRect;

	RectTransform rect;
	
	
	
	void Awake ()
	{
		// Screen width in pixels is read once. Dividing by it makes the zoom rate independent of
		// resolution.
		screenScale = Screen.width;
		rect = GetComponent<RectTransform>();
	}

	void Update()
	{
		if(Input.touchCount == 2)
		{
			scrollRect.enabled = false;
			// Store both touches.
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			// The position is divided by the old scale before the scale changes, so it can be
			// multiplied by the new one below.
			Vector2 needSize = rect.anchoredPosition / transform.localScale.x;
			
			// Change the scale based on the change in distance between the touches.
			transform.localScale -= Vector3.one * deltaMagnitudeDiff * orthoZoomSpeed / screenScale;
			
			if(transform.localScale.x > maxZoom)
			{
				transform.localScale = Vector3.one * maxZoom;
			}
			else if(transform.localScale.x < minZoom)
			{
				transform.localScale = Vector3.one * minZoom;
			}
			
			
			rect.anchoredPosition = needSize * transform.localScale.x;
		}
		else
		{
			// Scrolling comes back whenever there are not exactly two touches.
			scrollRect.enabled = true;
		}
	}
}
