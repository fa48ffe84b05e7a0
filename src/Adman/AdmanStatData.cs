/*
 * Collects tracking links by event name. Append creates a TrackingEvent the first time a name
 * appears, while AddEvent throws if the name is already present.
 */
using System.Collections.Generic;

namespace Adman {
	public class AdmanStatData {

		public readonly Dictionary<string, TrackingEvent> Events;

		public AdmanStatData() {
			this.Events = new Dictionary<string, TrackingEvent>();
		}

		public void AddEvent(TrackingEvent ev) {
			this.Events.Add(ev.Name, ev);
		}

		public void Append(string name, string url) {
			// A null name is skipped, since Dictionary rejects null keys.
			if (name == null) {
				return;
			}
			if (!this.Events.ContainsKey(name)) {
				this.Events.Add(name, new TrackingEvent(name));
			}
			this.Events[name].AddLink(url);
		}
	}
}
