using System;
using System.Collections;
using UnityEngine;

namespace Adman {
	/// <summary>
	/// Coroutine body for parent.StartCoroutine: waits the given seconds (scaled time), then calls
	/// the action; with repeat it goes on calling it at that interval.
	/// </summary>
	public static class Timer {

		public static IEnumerator Start(float seconds, bool repeat, Action action) {
			do {
				yield return new WaitForSeconds(seconds);
				action();
			}
			while (repeat);
		}
	}
}
