// Example for the library parts no scene uses: the convex hull and the audio ad client against the local ad server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Adman;
using MIConvexHull;
using UnityEngine;

namespace Examples
{
	/// <summary>
	/// Command-line driver with two modes chosen by the first argument. Each mode returns the
	/// process exit code: 0 on success and 1 on a failure it detects; Main itself returns 2 when
	/// the mode is missing or unknown.
	/// </summary>
	public static class Program
	{
		// examples hull X,Y[,Z] ...   (or the points one per line on stdin)
		// examples ad [zone]          (the ad server stand-in must be running)
		public static int Main(string[] args)
		{
			// With no arguments the mode is the empty string, which matches neither branch and
			// falls through to the usage line.
			string mode = args.Length > 0 ? args[0] : "";
			if (mode == "hull")
				return Hull(args.Skip(1).ToList());
			// The zone is optional. Without a second argument null is passed, so Ad requests
			// without a zone and leaves the zone out of its request line.
			if (mode == "ad")
				return Ad(args.Length > 1 ? args[1] : null);
			Console.WriteLine("usage: hull X,Y[,Z] ... (or points on stdin) | ad [zone]");
			return 2;
		}

		/// <summary>
		/// Parses each point as comma-separated numbers, builds the convex hull and prints the
		/// hull's vertices, then each face as its vertex positions followed by its normal. When the
		/// list passed in is empty, it is filled in place from standard input.
		/// </summary>
		static int Hull(List<string> points)
		{
			// With no points on the command line, every stdin line is added until ReadLine returns
			// null at end of input.
			if (points.Count == 0)
				for (string line; (line = Console.ReadLine()) != null;)
					points.Add(line);
			// Only FormatException and ArgumentException are caught, which covers a bad number and
			// whatever the hull library reports as ArgumentException. Both print the message and
			// return 1; any other exception escapes Main.
			try
			{
				// Blank lines are dropped. Each other line is split on commas and parsed with the
				// invariant culture, so "1.5,2" is the point (1.5, 2) whatever the machine's
				// locale; a malformed part throws FormatException.
				List<double[]> data = points.Where(p => p.Trim() != "")
					.Select(p => p.Split(',').Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray()).ToList();
				var hull = ConvexHull.Create(data);
				Console.WriteLine("points:");
				foreach (DefaultVertex v in hull.Points)
					Console.WriteLine("  " + Show(v.Position));
				Console.WriteLine("faces:");
				foreach (DefaultConvexFace<DefaultVertex> f in hull.Faces)
					Console.WriteLine("  " + string.Join(" ", f.Vertices.Select(v => Show(v.Position))) + " normal " + Show(f.Normal));
				return 0;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				Console.WriteLine("error: " + e.Message);
				return 1;
			}
		}

		static string Show(double[] p)
		{
			// Rounds each coordinate to four decimals, then adds 0.0 so that a negative zero
			// prints as 0: -0.00001 rounds to -0, and -0 + 0.0 is +0.
			return "(" + string.Join(", ", p.Select(c => (Math.Round(c, 4) + 0.0).ToString(CultureInfo.InvariantCulture))) + ")";
		}

		/// <summary>
		/// Runs the ad client outside a game. It resets the engine host with a prefs file in the
		/// temp folder, requests an ad and steps the engine until a callback answers or 10 seconds
		/// pass, then prints the ad. Finally it plays the ad through ExampleBanner, presses two
		/// overlay buttons and steps frames until completion.
		/// </summary>
		static int Ad(string zone)
		{
			EngineHost.Reset(Path.Combine(Path.GetTempPath(), "adman-example-prefs.txt"));
			// The source and the banner both get this component as their parent MonoBehaviour.
			MonoBehaviour host = new GameObject("AdHost").AddComponent<AdHost>();
			MailruSource source = new MailruSource(host);
			AdmanData data = null;
			string error = null;
			// Either callback sets answered, and the wait loop below polls it.
			bool answered = false;
			source.OnSuccess += d => { data = d; answered = true; };
			// Only the first line of a failure message is kept for printing.
			source.OnFail += msg => { error = msg.Split('\n')[0]; answered = true; };
			Console.WriteLine("asking http://" + AdmanConst.MailStatDomain + AdmanConst.MailruWebSlot + (zone == null ? "" : " zone " + zone));
			source.Request(new AdmanId("1", zone), new UserId("example-device", null, null), null);
			// Steps the engine every 5 ms so the request can progress. The loop ends once a
			// callback sets answered, or after 10 seconds of wall-clock time.
			for (DateTime end = DateTime.Now.AddSeconds(10); !answered && DateTime.Now < end; Thread.Sleep(5))
				EngineHost.Step();
			if (!answered || error != null || data == null)
			{
				// Three outcomes are told apart: no callback in time, success with null data (no
				// ad), or a failure message.
				Console.WriteLine(!answered ? "failed: no answer (is the ad server running?)" : data == null && error == null ? "no ad" : "failed: " + error);
				return 1;
			}
			Console.WriteLine("ad: " + data);
			Console.WriteLine("sound: " + data.sound);
			Console.WriteLine("skip: " + data.settings.allowSkip + ", skip time " + data.settings.skipTime);
			// An ad without stat data prints no tracking lines.
			if (data.stat != null)
				foreach (TrackingEvent ev in data.stat.Events.Values)
					Console.WriteLine("tracking " + ev.Name + ": " + string.Join(" ", ev.Links));

			ExampleBanner banner = new ExampleBanner(host, data);
			bool completed = false;
			// For each stat event the banner reaches, the event's tracking links are printed when
			// the ad data has an event of that name.
			banner.StatEventReached += name => Console.WriteLine("stat " + name + (data.stat != null && data.stat.Events.ContainsKey(name) ? " -> " + string.Join(" ", data.stat.Events[name].Links) : ""));
			banner.ChangeProgress += (time, length) => Console.WriteLine("progress " + time.ToString("0.0", CultureInfo.InvariantCulture) + " / " + length + " s");
			banner.OnCompletion += () => completed = true;
			banner.OnClick += () => Console.WriteLine("click -> " + data.urlToNavigateOnClick);
			banner.StateChanged += state => Console.WriteLine("state " + state);
			banner.Play();
			banner.Describe();
			banner.ScaleBanner(0.5f);
			Console.WriteLine("scaled x0.5: banner " + banner.SizeOf("banner"));
			banner.Press("banner");
			banner.Press("action");
			// Frames are capped at 60 per second of sound plus 5 seconds of slack; a 30 s sound
			// allows (30 + 5) * 60 = 2100 steps.
			for (int frame = 0; !completed && frame < (data.sound.duration + 5) * 60; frame++)
				EngineHost.Step();
			Console.WriteLine(completed ? "completed" : "not completed");
			banner.HideBanner();
			EngineHost.Step();
			// Overlay is the canvas saved in Play. It is checked after one more step, and compares
			// equal to null once Unity has destroyed it.
			Console.WriteLine("hidden: " + (banner.Overlay == null ? "overlay destroyed" : "overlay still there"));
			return 0;
		}
	}

	/// <summary>
	/// Empty component whose only job is to give a GameObject a MonoBehaviour that the ad source
	/// and the banner can take as their parent.
	/// </summary>
	public class AdHost : MonoBehaviour
	{
	}

	// Does the SDK player's part: supplies the data, the banner image and a clip of the ad's length, then plays.
	public class ExampleBanner : AdmanBanner
	{
		/// <summary>
		/// The overlay's "canvas" item, set by Play; it stays null until Play runs.
		/// </summary>
		public GameObject Overlay;

		/// <summary>
		/// Stores the ad data. When the ad has a banner, it also creates an empty texture of the
		/// banner's width and height, named after the banner's source.
		/// </summary>
		public ExampleBanner(MonoBehaviour parent, AdmanData data) : base(parent)
		{
			this.data = data;
			if (data.banner != null)
			{
				this.image = new Texture2D(data.banner.width, data.banner.height);
				this.image.name = data.banner.src;
			}
		}

		/// <summary>
		/// The steps must run in this order: BuildPlayer comes before source is used, and
		/// ShowBanner comes before items["canvas"] is read. The silent clip is mono at 44100 Hz and
		/// lasts the ad's duration, with a floor of one second: a 0 s ad gets 44100 samples, a 15 s
		/// ad 661500.
		/// </summary>
		public void Play()
		{
			BuildPlayer();
			source.clip = AudioClip.Create(data.sound.src ?? "ad", (int)(Math.Max(1f, data.sound.duration) * 44100), 1, 44100, false);
			ShowBanner();
			Overlay = items["canvas"];
			source.Play();
			TogglePlaybackImage(AdmanState.PlaybackAction);
			StartPlayProgressUpdater();
		}

		public string SizeOf(string key)
		{
			// Reports the overlay item's RectTransform size, or "none" when the overlay has no
			// item of that key.
			return items.ContainsKey(key) ? "size " + items[key].GetComponent<RectTransform>().sizeDelta : "none";
		}

		// Presses an overlay button as a tap does (nothing if the overlay has none by that name).
		public void Press(string key)
		{
			if (items.ContainsKey(key))
				items[key].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}

		/// <summary>
		/// Prints one line per overlay item: "(hidden)" when the item's own active flag is off,
		/// then its anchored position and size when it has a RectTransform, then its text when it
		/// has a Text component.
		/// </summary>
		public void Describe()
		{
			foreach (KeyValuePair<string, GameObject> item in items)
			{
				RectTransform rt = item.Value.GetComponent<RectTransform>();
				UnityEngine.UI.Text text = item.Value.GetComponent<UnityEngine.UI.Text>();
				Console.WriteLine("overlay " + item.Key + (item.Value.activeSelf ? "" : " (hidden)")
					+ (rt == null ? "" : " at " + rt.anchoredPosition + " size " + rt.sizeDelta) + (text == null ? "" : " text " + text.text));
			}
		}
	}
}
