using System.Collections.Generic;

namespace Adman {
	/// <summary>
	/// One tracking event name and the links to call when it is reached.
	/// </summary>
	public class TrackingEvent {

		public readonly string Name;

		public readonly List<string> Links = new List<string>();

		public TrackingEvent(string name) {
			this.Name = name;
		}

		public void AddLink(string url) {
			this.Links.Add(url);
		}
	}
}
