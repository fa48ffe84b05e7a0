/*
 * Steps a horizontal scroll view by a fixed number of items. Each call moves a target normalized
 * position by itemsPerScroll/totalItems, clamped to 0..1. A coroutine then eases the view toward
 * that target and replaces any glide still running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScrollViewHelper : MonoBehaviour
{
	public ScrollRect scrollRect;
	public int totalItems;
	public bool contentIsChild = true;
	public int itemsPerScroll = 3;
	float scrollTarget;
	Coroutine moveScrollCoroutine;
	
	void Start ()
	{
		if(scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
		}

		if(contentIsChild)
		{
			// Items are counted under the content's first child when contentIsChild is true,
			// otherwise directly under the content. Start must run before scrolling so that
			// totalItems is set.
			totalItems = scrollRect.content.GetChild(0).childCount;
		}
		else
		{
			totalItems = scrollRect.content.childCount;
		}
		scrollTarget = scrollRect.horizontalNormalizedPosition;
	}
	
	public void ScrollRight ()
	{
		// For example, 3 items out of 12 moves the target by 0.25 per step.
		scrollTarget += (float)itemsPerScroll / totalItems;
		if(scrollTarget > 1)
		{
			scrollTarget = 1;
		}
		MoveScroll ();
	}
	
	public void ScrollLeft ()
	{
		scrollTarget -= (float)itemsPerScroll / totalItems;
		if(scrollTarget < 0)
		{
			scrollTarget = 0;
		}
		MoveScroll ();
	}
	
	void MoveScroll ()
	{
		if(moveScrollCoroutine != null)
		{
			// Stops the previous glide so two coroutines never pull the position at the same time.
			StopCoroutine(moveScrollCoroutine);
		}
		
		moveScrollCoroutine = StartCoroutine(MoveScrollCoroutine());
	}
	
	IEnumerator MoveScrollCoroutine ()
	{
		float distance = float.PositiveInfinity;
		
		while(scrollRect.horizontalNormalizedPosition != scrollTarget && distance > 0.01f)
		{
			// Each frame halves the remaining gap. A 0.25 gap drops below 0.01 after five frames,
			// which leaves the view within 0.01 of the target.
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollTarget, 0.5f);
			distance = Mathf.Abs(scrollTarget - scrollRect.horizontalNormalizedPosition);
			
			yield return 0;
		}
	}
}
