/*
 * Tests, outside any scene, the libraries the game uses: convex hulls, the audio ad client and its
 * banner, ragdoll and animator helpers, balance records and list extensions. Probe is a bare
 * MonoBehaviour that hosts coroutines and counts Click messages. Banner subclasses AdmanBanner to
 * expose its items and start playback with a generated clip. The ad tests share one local server,
 * started lazily through Server. Until steps the engine until an asynchronous callback has
 * reported back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Adman;
using LANRIDOR;
using MIConvexHull;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Click has no caller here; it is reached by name, as the delayed animation event in the
	/// Mecanim test shows.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public int clicks;

		void Click()
		{
			clicks++;
		}
	}

	public class Banner : AdmanBanner
	{
		/// <summary>
		/// The ad data is passed in directly; a blank texture of the banner's size is made as its
		/// image only when banner data exists.
		/// </summary>
		public Banner(MonoBehaviour parent, AdmanData data) : base(parent)
		{
			this.data = data;
			if (data.banner != null)
				image = new Texture2D(data.banner.width, data.banner.height);
		}

		public Dictionary<string, GameObject> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Builds the player and gives its source a silent mono clip at 44100 Hz; for example, 8 s
		/// gives 352800 samples. It then shows the banner, starts playback and starts the progress
		/// updater.
		/// </summary>
		public void Play(float seconds)
		{
			BuildPlayer();
			source.clip = AudioClip.Create("ad", (int)(seconds * 44100), 1, 44100, false);
			ShowBanner();
			source.Play();
			StartPlayProgressUpdater();
		}
	}

	public class LibraryTests
	{
		[Fact]
		public void L1_Convex_hull_keeps_corners_with_outward_faces()
		{
			var data = new List<double[]> { new double[] { 1, 0, 0 }, new double[] { -1, 0, 0 }, new double[] { 0, 1, 0 },
				new double[] { 0, -1, 0 }, new double[] { 0, 0, 1 }, new double[] { 0, 0, -1 }, new double[] { 0.1, 0.2, 0.1 } };
			// Six axis points plus one interior point: the hull keeps the six, drops the interior
			// one and has the 8 triangles of an octahedron.
			var hull = ConvexHull.Create(data);
			Assert.Equal(6, hull.Points.Count());
			Assert.DoesNotContain(hull.Points, p => p.Position[0] == 0.1);
			Assert.Equal(8, hull.Faces.Count());
			// Each face normal dotted with each of its vertices must give 1/√3, the distance of
			// every octahedron face plane from the origin, so every normal is of unit length and
			// points outward.
			foreach (var f in hull.Faces)
				foreach (var v in f.Vertices)
					Assert.Equal(1 / Math.Sqrt(3), f.Normal.Zip(v.Position, (a, b) => a * b).Sum(), 6);
			// A unit cube with its edge midpoints, face centres and centre: the 8 corners, 12 outward triangles of area 6 in all.
			var grid = new[] { 0, 0.5, 1 };
			// The 27 points of a 3×3×3 grid over the unit cube.
			var cube = grid.SelectMany(x => grid.SelectMany(y => grid.Select(z => new[] { x, y, z }))).ToList();
			var box = ConvexHull.Create(cube);
			Assert.Equal(8, box.Points.Count());
			Assert.DoesNotContain(box.Points, p => p.Position.Contains(0.5));
			Assert.Equal(12, box.Faces.Count());
			// For every face, every grid point lies on or behind its plane within 1e-9, so each
			// normal points outward.
			Assert.All(box.Faces, f => Assert.All(cube, q => Assert.True(f.Normal.Select((c, k) => c * (q[k] - f.Vertices[0].Position[k])).Sum() <= 1e-9)));
			// Six unit square sides, each split into two triangles, add up to an area of 6.
			Assert.Equal(6, box.Faces.Sum(f => Area(f.Vertices[0].Position, f.Vertices[1].Position, f.Vertices[2].Position)), 6);
			// In 2D, the hull of six points keeps only the four corners of the square from 0,0 to
			// 2,2, in the order checked below, and its four faces are the edges.
			var square = ConvexHull.Create(new List<double[]> { new double[] { 1, 0 }, new double[] { 0, 0 }, new double[] { 2, 1 },
				new double[] { 2, 2 }, new double[] { 2, 0 }, new double[] { 0, 2 } });
			Assert.Equal("0,0 2,2 2,0 0,2", string.Join(" ", square.Points.Select(p => string.Join(",", p.Position))));
			Assert.Equal(4, square.Faces.Count());
			Assert.Throws<ArgumentNullException>(() => ConvexHull.Create<DefaultVertex>(null));
		}

		/// <summary>
		/// Half the length of the cross product of the edge vectors from a; for example, a=(0,0,0),
		/// b=(1,0,0), c=(0,1,0) gives (0,0,1) and an area of 0.5.
		/// </summary>
		static double Area(double[] a, double[] b, double[] c)
		{
			double[] u = { b[0] - a[0], b[1] - a[1], b[2] - a[2] }, w = { c[0] - a[0], c[1] - a[1], c[2] - a[2] };
			return Math.Sqrt(Math.Pow(u[1] * w[2] - u[2] * w[1], 2) + Math.Pow(u[2] * w[0] - u[0] * w[2], 2) + Math.Pow(u[0] * w[1] - u[1] * w[0], 2)) / 2;
		}

		/// <summary>
		/// Reply for the "full" zone; the parsed sound src is expected to carry the real server
		/// address in place of {server}. Of the four companion ads, the 300x250 one is expected to
		/// be picked; width 728 is written as a string, and the progress entries mix pvalue strings
		/// with a numeric value.
		/// </summary>
		const string Full = "{\"sections\":{\"preroll\":[{\"src\":\"http://{server}/ad.mp3\",\"duration\":12,\"adText\":\"Hi\",\"urlToNavigateOnClick\":\"http://{server}/click\","
			+ "\"allowSkip\":true,\"skipTime\":\"5\",\"companionAds\":[{\"width\":1,\"height\":1,\"staticResource\":\"tiny.png\"},{\"width\":320,\"height\":50,\"staticResource\":\"small.png\"},"
			+ "{\"width\":300,\"height\":250,\"staticResource\":\"big.png\"},{\"width\":\"728\",\"height\":90,\"staticResource\":\"wide.png\"}]}]},"
			+ "\"settings\":{\"postroll\":{\"statistics\":[{\"type\":\"impression\",\"url\":\"i\"},{\"type\":\"progress\",\"pvalue\":\"25\",\"url\":\"q1\"},"
			+ "{\"type\":\"progress\",\"value\":50,\"url\":\"q2\"},{\"type\":\"progress\",\"pvalue\":\"75\",\"url\":\"q3\"}]}}}";

		/// <summary>
		/// Lazy, so the files are written and the server started once, on first use, and every
		/// caller sees the same address.
		/// </summary>
		static readonly Lazy<string> Server = new Lazy<string>(() =>
		{
			string dir = Directory.CreateTempSubdirectory("ads").FullName;
			File.WriteAllText(Path.Combine(dir, "full.json"), Full);
			File.WriteAllText(Path.Combine(dir, "nosections.json"), "{ \"settings\": {} }");
			// Same as full except that allowSkip is a string, which the theory expects to fail.
			File.WriteAllText(Path.Combine(dir, "badskip.json"), Full.Replace("\"allowSkip\":true", "\"allowSkip\":\"maybe\""));
			File.WriteAllText(Path.Combine(dir, "noad.json"), "no ad today");
			// Port 0 lets the OS pick a free port; the listener is stopped at once so the server
			// can bind it, and the 300 ms sleep gives the server thread time to start listening.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string address = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Environment.SetEnvironmentVariable("ADMAN_SERVER", address);
			new Thread(() => AdServer.Program.Main(new[] { dir, address })) { IsBackground = true }.Start();
			Thread.Sleep(300);
			return address;
		});

		/// <summary>
		/// Steps the engine every 2 ms of real time for up to 10 s, stopping as soon as done is
		/// true, then asserts it so a timeout fails with a message instead of hanging.
		/// </summary>
		static void Until(Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(2))
				EngineHost.Step();
			Assert.True(done(), "no answer in time");
		}

		/// <summary>
		/// Resets TestKit, requests the zone through a new source hosted on a Probe and waits for
		/// either callback; the pair holds the data on success or the message on failure.
		/// </summary>
		static (AdmanData data, string error) Ask(string zone)
		{
			string at = Server.Value;
			TestKit.Start(null);
			MailruSource source = new MailruSource(new GameObject("AdHost").AddComponent<Probe>());
			AdmanData data = null;
			string error = null;
			bool done = false;
			source.OnSuccess += d => { data = d; done = true; };
			source.OnFail += m => { error = m; done = true; };
			// The zone name picks the reply file; for example, "full" is answered with full.json.
			source.Request(new AdmanId("1", zone), new UserId("dev", null, null), null);
			Until(() => done);
			return (data, error);
		}

		[Fact]
		public void L2_Audio_ad_request_parses_sound_banner_tracking_and_skip()
		{
			// Console output is captured around the request to check that it logs request.send (),
			// and the original writer is put back before the asserts.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			var (ad, error) = Ask("full");
			Console.SetOut(console);
			Assert.Contains("request.send ()", log.ToString());
			Assert.Null(error);
			Assert.Equal("http://" + Server.Value + "/ad.mp3", ad.sound.src);
			Assert.Equal(12, ad.sound.duration);
			// The 300x250 companion ad is expected, and each progress entry lands in its own
			// quartile by its pvalue or value.
			Assert.Equal("big.png 300x250", ad.banner.src + " " + ad.banner.width + "x" + ad.banner.height);
			Assert.Equal(new[] { "i" }, ad.stat.Events[AdmanStat.Impression].Links);
			Assert.Equal(new[] { "q1" }, ad.stat.Events[AdmanStat.FirstQuartile].Links);
			Assert.Equal(new[] { "q2" }, ad.stat.Events[AdmanStat.SecondQuartile].Links);
			Assert.Equal(new[] { "q3" }, ad.stat.Events[AdmanStat.ThirdQuartile].Links);
			Assert.True(ad.settings.allowSkip);
			// skipTime arrives as the string "5" and is read as 5.0.
			Assert.Equal(5.0, ad.settings.skipTime.Value);
			Assert.Equal("Hi", ad.adText);
		}

		[Theory]
		[InlineData("nosections", true)]
		[InlineData("badskip", true)]
		[InlineData("noad", false)]
		public void Unusable_ad_reply_fails_or_gives_no_ad(string zone, bool fails)
		{
			var (ad, error) = Ask(zone);
			Assert.Null(ad);
			// A reply without sections, or with a non-boolean allowSkip, must fail with the
			// source's message; plain text gives no ad and no failure of that kind.
			Assert.Equal(fails, error != null && error.StartsWith("MailruSource, Request failed"));
		}

		[Fact]
		public void Loader_gets_replays_as_post_and_reports_http_errors()
		{
			string at = "http://" + Server.Value;
			TestKit.Start(null);
			Probe host = new GameObject("AdHost").AddComponent<Probe>();
			Loader loader = new Loader(host);
			var texts = new List<string>();
			string fail = null;
			loader.OnSuccess += w => texts.Add(w.text);
			loader.OnFail += m => fail = m;
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			// The server thread writes to the console too, so a synchronized writer is used, and
			// finally puts the original back even if a wait times out.
			Console.SetOut(TextWriter.Synchronized(log));
			try
			{
				loader.Get(at + "/noad.json");
				Until(() => texts.Count == 1);
				// Request is a coroutine, so it is started on the host; the server log must then
				// show it as a POST.
				host.StartCoroutine(loader.Request(at + "/full.json", RequestMethod.POST));
				Until(() => texts.Count == 2);
				// DoCall is expected to replay the last request, adding a third text.
				loader.DoCall();
				Until(() => texts.Count == 3);
				loader.Get(at + "/missing.json");
				Until(() => fail != null);
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Equal("no ad today", texts[0]);
			Assert.Contains("POST /full.json", log.ToString());
			Assert.StartsWith("Failed to open url:", fail);
		}

		/// <summary>
		/// Ad data with an 8-second sound, settings (true, 5) and the given banner, which may be
		/// null for an audio-only ad.
		/// </summary>
		static AdmanData Ad(AdmanBannerData banner)
		{
			return new AdmanData(null, "c", "t", new AdmanSoundData("s.mp3", 8), banner, null, new AdmanSettingsData(true, 5));
		}

		/// <summary>
		/// Throws KeyNotFoundException when the banner never built an item under that key.
		/// </summary>
		static T Item<T>(Banner banner, string key) where T : Component
		{
			return banner.Items[key].GetComponent<T>();
		}

		[Fact]
		public void Ad_banner_lays_out_reports_playback_and_closes()
		{
			TestKit.Start(null);
			Banner banner = new Banner(new GameObject("AdHost").AddComponent<Probe>(), Ad(new AdmanBannerData("b.png", 300, 250)));
			var events = new List<string>();
			banner.StatEventReached += events.Add;
			banner.StateChanged += s => events.Add(s.ToString());
			banner.OnClick += () => events.Add("click");
			banner.OnCompletion += () => events.Add("done");
			banner.Play(8);
			// An 8 s clip makes the timer read 00:08; the 300x250 banner is laid out 705.6 wide at
			// x -280, and only the impression is reported before playback runs.
			Assert.Equal("00:08", Item<UnityEngine.UI.Text>(banner, "timer").text);
			Assert.Equal(705.6f, Item<RectTransform>(banner, "banner").sizeDelta.x, 2);
			Assert.Equal(-280f, Item<RectTransform>(banner, "banner").anchoredPosition.x, 2);
			Assert.Equal(new[] { AdmanStat.Impression }, events);
			Assert.False(banner.Items["close"].activeSelf);
			// The action and banner presses show up as PlaybackAction and click; after 10 s the
			// quartiles, midpoint and completion follow in order, with Distinct removing repeated
			// entries.
			Item<UnityEngine.UI.Button>(banner, "action").onClick.Invoke();
			Item<UnityEngine.UI.Button>(banner, "banner").onClick.Invoke();
			EngineHost.Run(10);
			Assert.Equal(new[] { "impression", "PlaybackAction", "click", "firstQuartile", "secondQuartile", "midpoint", "thirdQuartile", "done" }, events.Distinct());
			GameObject canvas = banner.Items["canvas"];
			Assert.True(banner.Items["close"].activeSelf);
			// The close button appears at the end, and pressing it destroys the canvas after one
			// step.
			Item<UnityEngine.UI.Button>(banner, "close").onClick.Invoke();
			EngineHost.Step();
			Assert.True(canvas == null);
		}

		[Fact]
		public void Ad_banner_audio_only_has_no_image_and_size_rules_hold()
		{
			TestKit.Start(null);
			Probe host = new GameObject("AdHost").AddComponent<Probe>();
			var events = new List<string>();
			Banner audio = new Banner(host, Ad(null));
			audio.StatEventReached += events.Add;
			audio.Play(3);
			// Without banner data only the action control is built, with no banner or close, and
			// nothing is reported after Play.
			Assert.True(audio.Items.ContainsKey("action") && !audio.Items.ContainsKey("banner") && !audio.Items.ContainsKey("close"));
			Assert.Empty(events);
			Banner full = new Banner(host, Ad(new AdmanBannerData("b.png", 300, 250)));
			full.StatEventReached += events.Add;
			full.Play(3);
			// ScaleBanner(2) doubles 300x250 to 600x500; showing the banner in a zero-width rect
			// throws.
			full.ScaleBanner(2);
			Assert.Equal(new Vector2(600, 500), Item<RectTransform>(full, "banner").sizeDelta);
			Assert.Throws<Exception>(() => full.ShowBanner(new Rect(0, 0, 0, 10)));
			// With no subscribers: impression, quartiles and completion are skipped, the render mode reads its fallback.
			Banner bare = new Banner(host, Ad(new AdmanBannerData("b.png", 300, 250)));
			Assert.Equal(RenderMode.ScreenSpaceCamera, bare.GetRenderMode());
			bare.Play(3);
			// Four seconds into a 3 s clip, both rewind controls are hidden.
			EngineHost.Run(4);
			Assert.False(audio.Items["rewind"].activeSelf);
			Assert.False(bare.Items["rewind"].activeSelf);
			bare.HideBanner();
			bare.SetRenderMode(RenderMode.WorldSpace);
		}

		/// <summary>
		/// A root at the given point with one child, Hips, one unit above it.
		/// </summary>
		static GameObject Rig(string name, Vector3 at)
		{
			GameObject root = new GameObject(name);
			root.transform.position = at;
			GameObject hips = new GameObject("Hips");
			hips.transform.SetParent(root.transform);
			hips.transform.localPosition = Vector3.up;
			return root;
		}

		/// <summary>
		/// The ragdoll template sits at the origin with a Rigidbody on its hips and is marked as a
		/// prefab; the loader goes on a separate model rig at the given point.
		/// </summary>
		static RagdollLoader Ragdoll(Vector3 at)
		{
			GameObject ragdoll = Rig("Ragdoll", Vector3.zero);
			ragdoll.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
			EngineHost.MarkPrefab(ragdoll);
			RagdollLoader loader = Rig("Model", at).AddComponent<RagdollLoader>();
			loader.ragdoll = ragdoll;
			return loader;
		}

		[Fact]
		public void L3_Ragdoll_loader_swaps_model_and_punches_hips()
		{
			TestKit.Start(null);
			RagdollLoader loader = Ragdoll(new Vector3(5, 0, 0));
			// PunchLoad hides the model and spawns a ragdoll copy whose hips land on the model's
			// hips at (5,1,0), moving at (0,5,0).
			loader.PunchLoad(new Vector3(5, 0, 0), 5);
			Assert.False(loader.gameObject.activeSelf);
			Transform hips = loader.newModel.transform.GetChild(0);
			Assert.Equal(new Vector3(5, 1, 0), hips.position);
			Assert.Equal(new Vector3(0, 5, 0), hips.GetComponent<Rigidbody>().velocity);
		}

		[Fact]
		public void Ragdoll_freezes_bodies_then_explosion_frees_and_pushes_them()
		{
			TestKit.Start(null);
			GameObject body = Rig("Body", Vector3.zero);
			Rigidbody rb = body.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
			// Creating the helper freezes every body: kinematic, no gravity, all constraints set;
			// TurnOn(50) releases them.
			RagdollHelper helper = new RagdollHelper(body);
			Assert.True(rb.isKinematic && !rb.useGravity && rb.constraints == RigidbodyConstraints.FreezeAll);
			helper.TurnOn(50);
			Assert.True(!rb.isKinematic && rb.useGravity && rb.constraints == RigidbodyConstraints.None);
			RagdollLoader loader = Ragdoll(Vector3.zero);
			// A blast at (-3,1,0) with force 50 pushes the copy along +x, and 0.1 s later the body
			// released by TurnOn is rising.
			loader.ExplosionLoad(new Vector3(-3, 1, 0), 50);
			Rigidbody copy = loader.newModel.GetComponentInChildren<Rigidbody>();
			EngineHost.Run(0.1f);
			Assert.True(rb.velocity.y > 0);
			Assert.True(copy.velocity.x > 0);
		}

		[Fact]
		public void Mecanim_short_bool_resets_and_delayed_event_is_broadcast()
		{
			TestKit.Start(null);
			Animator animator = new GameObject("Rig").AddComponent<Animator>();
			// Run is held for 0.5 s and Jump for the default time; at 0.2 s Jump is off and Run
			// still on, and by 0.6 s Run is off too.
			MecanimHelper.SetFinitAnimation(animator, "Run", true, 0.5f);
			MecanimHelper.SetFinitAnimation(animator, "Jump");
			Assert.True(animator.GetBool("Jump"));
			EngineHost.Run(0.2f);
			Assert.False(animator.GetBool("Jump"));
			Assert.True(animator.GetBool("Run"));
			EngineHost.Run(0.4f);
			Assert.False(animator.GetBool("Run"));
			Probe probe = new GameObject("Target").AddComponent<Probe>();
			// The event calls Click on its target by name after 1 s: no click at 0.5 s, one by 1.5
			// s.
			MecanimHelper.SetAnimationEvent(new CharacterAction.AnimationEvent { go = probe.gameObject, functionName = "Click", delay = 1 });
			EngineHost.Run(0.5f);
			Assert.Equal(0, probe.clicks);
			EngineHost.Run(1);
			Assert.Equal(1, probe.clicks);
		}

		[Fact]
		public void Balance_lookup_keeps_first_name_and_prints_values()
		{
			// Both items are named wolf; GetItem returns the first, null for an unknown name, and
			// ToString wraps labels and values in rich-text colour tags.
			var first = new ShopItemBalance { name = "wolf", price = 10, value = 2 };
			var shop = new ShopBalance(new[] { first, new ShopItemBalance { name = "wolf", price = 99 } });
			Assert.Same(first, shop.GetItem("wolf"));
			Assert.Null(shop.GetItem("bear"));
			Assert.Equal("<color=green>ShopItem</color> Name:<color=yellow>wolf</color> Price:<color=yellow>10</color> Value:<color=yellow>2</color>", first.ToString());
			Assert.Equal("<color=green>Level</color> index:<color=yellow>3</color> speed:<color=yellow>2</color> time:<color=yellow>60</color> score:<color=yellow>500</color>",
				new LevelBalance { index = 3, speed = 2, time = 60, score = 500 }.ToString());
		}

		[Fact]
		public void Random_array_has_no_repeats_below_source_length()
		{
			TestKit.Start(null);
			// Each of twenty draws of 4 from 5 must give 4 distinct source items, since Intersect
			// counts each match once.
			string[] source = { "a", "b", "c", "d", "e" };
			for (int i = 0; i < 20; i++)
				Assert.Equal(4, source.RandomArray(4).Intersect(source).Count());
		}

		[Fact]
		public void List_helpers_handle_empty_nulls_and_last()
		{
			// RandomItem on an empty list gives null; CheckEmptyItems removes the nulls in place
			// and returns how many it removed, 3 here, leaving a and b.
			Assert.Null(new List<string>().RandomItem());
			var list = new List<string> { null, null, "a", null, "b" };
			Assert.Equal(3, list.CheckEmptyItems());
			Assert.Equal(new[] { "a", "b" }, list);
			Assert.Equal("b", list.LastItem());
		}
	}
}
