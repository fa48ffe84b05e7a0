/*
 * Runs the game as a console program. Main picks the player-prefs file, registers the scenes,
 * loads the start scene and advances one frame. It then reads commands line by line, echoing each
 * one and printing what Commands.Execute captured, until a quit is requested, input ends or "quit"
 * is typed. Execute points Console.Out at a fresh StringWriter for each command, so game output
 * printed during the command lands in the same text. Run dispatches on the first word, and input
 * commands advance one frame afterwards. Look walks the UI tree and each scene's own Look.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			// UNITY_PLAYERPREFS overrides the prefs path; when it is unset or empty,
			// playerprefs.json in the current directory is used.
			EngineHost.Reset(string.IsNullOrEmpty(prefs) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : prefs);
			Scenes.Register();
			// A numeric first argument loads by build index, anything else by name, and no
			// argument loads index 0.
			Commands.Load(args.Length > 0 ? args[0] : "0");
			EngineHost.Step();
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
					continue;
				Console.WriteLine("> " + line);
				Console.Write(Commands.Execute(line));
				// Execute("quit") has already returned without stepping a frame, so the loop
				// simply ends here.
				if (line == "quit")
					break;
			}
		}
	}

	// The typed commands; each returns what it printed, game output included.
	public static class Commands
	{
		/// <summary>
		/// Parsing and formatting with the invariant culture keeps "0.5" meaning one half whatever
		/// the machine's locale.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Replaced on every Execute. All helpers write here, and while a command runs so does
		/// Console.Out.
		/// </summary>
		static StringWriter o;

		public static string Execute(string line)
		{
			TextWriter old = Console.Out;
			o = new StringWriter();
			Console.SetOut(o);
			try
			{
				// Empty entries are dropped, so "click   btn" splits into the two words "click"
				// and "btn".
				Run(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// Handlers called through reflection arrive wrapped, so the innermost exception is
				// reported. A command with too few words fails with IndexOutOfRangeException and
				// is printed as an error line.
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				o.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
			finally
			{
				Console.SetOut(old);
			}
			return o.ToString();
		}

		public static void Load(string scene)
		{
			int index;
			if (int.TryParse(scene, out index))
				EngineHost.LoadScene(index);
			else
				EngineHost.LoadScene(scene);
		}

		static float F(string s)
		{
			return float.Parse(s, Inv);
		}

		static void Run(string[] a)
		{
			if (a.Length == 0)
				return;
			switch (a[0])
			{
				case "click":
					// An optional third word picks the n-th object of that name, with 1 as the
					// default.
					GameObject go = Nth(a[1], a.Length > 2 ? int.Parse(a[2]) : 1);
					Button b = go != null ? go.GetComponent<Button>() : null;
					if (b == null)
						o.WriteLine("no button " + a[1]);
					else if (!b.interactable || !b.enabled)
						o.WriteLine(a[1] + " is not interactable");
					else
					{
						o.WriteLine("clicked " + a[1]);
						b.onClick.Invoke();
					}
					break;
				case "slider":
					GameObject sgo = GameObject.Find(a[1]);
					Slider sl = sgo != null ? sgo.GetComponent<Slider>() : null;
					if (sl == null)
						o.WriteLine("no slider " + a[1]);
					else
					{
						sl.value = F(a[2]);	// raises onValueChanged, as a drag does
						o.WriteLine("slider " + a[1] + " = " + V(sl.value));
					}
					break;
				case "axis":
					CrossPlatformInputManager.SetAxis(a[1], F(a[2]));
					o.WriteLine("axis " + a[1] + " = " + a[2]);
					break;
				case "mouse":
					// The optional fourth word sets the button state: "down" gives true, any other
					// word gives false, and no word gives null.
					EngineHost.SetMouse(F(a[1]), F(a[2]), a.Length > 3 ? a[3] == "down" : (bool?)null);
					o.WriteLine("mouse (" + a[1] + ", " + a[2] + ")" + (a.Length > 3 ? " " + a[3] : ""));
					break;
				case "touch":
					// Arguments come in groups of four (x, y, dx, dy), and integer division drops
					// a partial group. "touch 10 20 1 2 5" makes one touch, and a bare "touch"
					// makes zero, which lifts all touches.
					Touch[] t = new Touch[(a.Length - 1) / 4];
					for (int i = 0; i < t.Length; i++)
						t[i] = new Touch { fingerId = i, phase = TouchPhase.Moved, position = new Vector2(F(a[4 * i + 1]), F(a[4 * i + 2])), deltaPosition = new Vector2(F(a[4 * i + 3]), F(a[4 * i + 4])) };
					EngineHost.SetTouches(t);
					o.WriteLine(t.Length == 0 ? "touches lifted" : t.Length + " touch(es)");
					break;
				case "send":
					Send(a);
					break;
				case "wait":
					EngineHost.Run(F(a[1]));
					o.WriteLine("waited " + a[1] + " s");
					// EngineHost.Run advances time itself, so no extra Step follows.
					return;
				case "look":
					Look();
					return;
				case "gizmos":
					foreach (string s in EngineHost.DrawGizmos())
						o.WriteLine(s);
					return;
				case "scene":
					Load(a[1]);
					o.WriteLine("loaded " + SceneManager.GetActiveScene().name);
					break;
				case "quit":
					return;
				default:
					o.WriteLine("unknown command " + a[0]);
					return;
			}
			// One frame; when it loaded a scene, one more so the new scene's Start has run.
			GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
			GameObject probe = roots.Length > 0 ? roots[0] : null;
			EngineHost.Step();
			// The cast compares the real reference, while Unity's == also reports destroyed
			// objects as null. Both being true means the first root was destroyed during the step,
			// which happens when the scene was replaced.
			if ((object)probe != null && probe == null && !EngineHost.QuitRequested)
				EngineHost.Step();
			if (EngineHost.QuitRequested)
				o.WriteLine("application quit");
		}

		// The n-th (1-based) active object of that name, in the order GameObject.Find looks.
		static GameObject Nth(string name, int n)
		{
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (g.name == name && --n == 0)
					return g;
			return null;
		}

		/// <summary>
		/// Reads the object name from a[1] and the message name from a[2], joining any remaining
		/// words into one argument string.
		/// </summary>
		static void Send(string[] a)
		{
			GameObject go = GameObject.Find(a[1]);
			if (go == null)
			{
				o.WriteLine("no object " + a[1]);
				return;
			}
			object arg = null;
			if (a.Length > 3)
			{
				string v = string.Join(" ", a, 3, a.Length - 3);
				Type p = null;
				// Each component's type chain is searched for a one-parameter method of that name,
				// including non-public ones. Within one type the last matching overload seen wins,
				// and once a type is found no further chain is searched.
				foreach (Component c in go.GetComponents<Component>())
					for (Type t = c.GetType(); t != null && p == null; t = t.BaseType)
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (m.Name == a[2] && m.GetParameters().Length == 1)
								p = m.GetParameters()[0].ParameterType;
				// A string argument is passed as is, an enum is parsed ignoring case, and any
				// other type is converted with the invariant culture. For a float parameter, "send
				// X M 2.5" passes 2.5f.
				if (p == null || p == typeof(string))
					arg = v;
				else if (p.IsEnum)
					arg = Enum.Parse(p, v, true);
				else
					arg = Convert.ChangeType(v, p, Inv);
				go.SendMessage(a[2], arg);
			}
			else
				go.SendMessage(a[2]);
			o.WriteLine("sent " + a[2] + (arg != null ? "(" + arg + ")" : "") + " to " + a[1]);
		}

		/// <summary>
		/// Prints at most two decimals: 0.456 gives "0.46" and 1 gives "1".
		/// </summary>
		static string V(float f)
		{
			return f.ToString("0.##", Inv);
		}

		static void Look()
		{
			Scene sc = SceneManager.GetActiveScene();
			o.WriteLine("scene " + sc.name + " (" + sc.buildIndex + ") timeScale " + V(Time.timeScale));
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (gm != null)
				o.WriteLine("game " + gm.state + " scores " + gm.scores + " level scores " + gm.ScoresOnCurrentLevel);
			// Only root canvases are walked, because Ui reaches nested canvases through their
			// parents.
			foreach (Canvas c in UnityEngine.Object.FindObjectsOfType<Canvas>())
				if (c.transform.parent == null)
					Ui(c.transform, 0);
			Player p = UnityEngine.Object.FindObjectOfType<Player>();
			if (p != null)
			{
				StringBuilder s = new StringBuilder("player " + p.transform.position + " stats");
				foreach (StatAbility st in p.GetComponentsInChildren<StatAbility>())
					s.Append(" " + st.GetType().Name + " " + V(st.Value) + "/" + V(st.maxValue));
				o.WriteLine(s);
				s = new StringBuilder("abilities");
				foreach (Ability ab in p.abilities)
					if (ab != null)
						s.Append(" " + ab.GetType().Name.Replace("Ability", "") + (ab.active ? "+" : "-") + ab.level);
				o.WriteLine(s);
			}
			MenuScene.Look(o);
			GameScene.Look(o);
			DemoScene.Look(o);
		}

		/// <summary>
		/// Prints a node only if it has a Text, Image, Button or Slider, or is a root, indenting
		/// one space per depth. Only children that are activeSelf are visited, so hidden subtrees
		/// are skipped.
		/// </summary>
		static void Ui(Transform t, int depth)
		{
			StringBuilder s = new StringBuilder();
			Text text = t.GetComponent<Text>();
			if (text != null)
				s.Append(" \"" + text.text.Replace("\n", "|") + "\"" + (text.color.a < 1 ? " a=" + V(text.color.a) : ""));
			Image im = t.GetComponent<Image>();
			if (im != null)
			{
				s.Append(" img=" + (im.sprite != null ? im.sprite.name : "none"));
				if (im.fillAmount < 1)
					s.Append(" fill=" + V(im.fillAmount));
				Color c = im.color;
				if (c != Color.white)
					s.Append(" col=(" + V(c.r) + "," + V(c.g) + "," + V(c.b) + "," + V(c.a) + ")");
				if (!im.enabled)
					s.Append(" hidden");
			}
			Button b = t.GetComponent<Button>();
			if (b != null)
				s.Append(b.interactable && b.enabled ? " [btn]" : " [btn off]");
			Slider sl = t.GetComponent<Slider>();
			if (sl != null)
				s.Append(" slider=" + V(sl.value));
			if (s.Length > 0 || depth == 0)
				o.WriteLine(new string(' ', depth) + t.name + s);
			foreach (Transform ch in t)
				if (ch.gameObject.activeSelf)
					Ui(ch, depth + 1);
		}
	}
}
