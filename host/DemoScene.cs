/*
 * Builds the demo scene from code and reads its state back. Build places a camera with a cube
 * child carrying HighlightNearestFace, a canvas whose buttons call TestAds and SceneSwaper, and
 * four collider shapes, each with a DrawCollider gizmo child. It also adds an AnimationsHelper
 * whose attack action fires the click button, and that button's ClickBehaviour is pointed at
 * TestAds' "Reward". Objects and components are made through SceneKit helpers. Look writes out the
 * face colours of the pb_Object and the playing and queued animations.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	// Scene 2: the components that neither the menu nor the game places.
	public static class DemoScene
	{
		/// <summary>
		/// Handed to TestAds through its "bookId" field.
		/// </summary>
		public const string BookId = "demo";

		public static void Build()
		{
			GameObject cam = Go("Main Camera");
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			Add<HighlightNearestFace>(Go("Cube", cam.transform));

			// Ads and cloud check (the ads stand-in is kept from the Menu; this one serves a start in Demo)
			Add<GBNHZinit>(Go("GBNHZinit"));
			Transform canvas = Canvas("Canvas").transform;
			TestAds ads = Add<TestAds>(Go("TestAds"));
			Set(ads, "loadingPanel", Image("LoadingPanel", canvas).gameObject);
			Set(ads, "charText", Text("CharText", canvas));
			Set(ads, "bookId", BookId);
			Button("btnReward", canvas, ads, "Reward");
			Button("btnRestart", canvas, ads, "Restart");
			Button("btnNextScene", canvas, Add<SceneSwaper>(Go("SceneSwaper")), "NextScene");

			// Collider gizmos
			Box(Go("Box").transform, new Vector3(0, 0, 0), new Vector3(3, 1, 1), Add<BoxCollider>, DrawCollider.ColliderType.Box).size = new Vector3(2, 1, 1);
			// Box sets the root's position and scale, so each collider's own dimensions are set
			// after it returns. The sphere sits at x 5 with radius 0.5, and the capsule at x 10.
			Box(Go("Sphere").transform, new Vector3(5, 0, 0), Vector3.one, Add<SphereCollider>, DrawCollider.ColliderType.Sphere).radius = 0.5f;
			CapsuleCollider caps = Box(Go("Capsule").transform, new Vector3(10, 0, 0), Vector3.one, Add<CapsuleCollider>, DrawCollider.ColliderType.Capsule);
			caps.height = 2;
			caps.radius = 0.5f;
			// Two triangles covering the unit square in the XZ plane; the root's scale of (2, 1,
			// 2) stretches it to 2 by 2.
			Mesh mesh = new Mesh();
			mesh.name = "Quad";
			mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) };
			mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
			MeshCollider mc = Box(Go("MeshObject").transform, new Vector3(15, 0, 0), new Vector3(2, 1, 2), Add<MeshCollider>, DrawCollider.ColliderType.Mesh);
			mc.sharedMesh = mesh;
			// The gizmo gets the same mesh, so it draws the quad the collider uses.
			mc.GetComponentInChildren<DrawCollider>().mesh = mesh;

			// Animation actions and a click
			GameObject helperGo = Go("AnimHelper");
			AnimationsHelper helper = Add<AnimationsHelper>(helperGo);
			Animation anim = Add<Animation>(Go("Model", helperGo.transform));
			anim.clip = AnimClip(anim, "idle", 2f, WrapMode.Loop);
			AnimClip(anim, "attack", 1f, WrapMode.Once);
			AnimClip(anim, "walk", 1f, WrapMode.Once);
			Button click = Button("btnClick", canvas, null, null);
			ClickBehaviour cb = Add<ClickBehaviour>(click.gameObject);
			// The button's persistent listener calls PerformClick, and this ClickBehaviour is set
			// to call "Reward" on the ads object.
			click.onClick.AddPersistentListener(cb, "PerformClick");
			cb.clickObject = ads.gameObject;
			cb.clickFunction = "Reward";
			helper.actions = new CharacterAction[]
			{
				Action("idle", true, false),
				Action("attack", true, true, new CharacterAction.AnimationEvent { go = click.gameObject, functionName = "PerformClick" }),
				Action("walk", false, false)
			};
			// Only attack, the second entry, plays at speed 2.
			helper.actions[1].speed = 2;
			// This is a separate CharacterAction with the same fields as the idle entry, not the
			// same object as actions[0].
			helper.currentAction = Action("idle", true, false);
		}

		/// <summary>
		/// Positions and scales the root, adds the collider through the add delegate, and hangs a
		/// child named after the root plus "Gizmo" carrying a DrawCollider. The gizmo is linked to
		/// that collider and draws a 30% opaque green fill with a green wire.
		/// </summary>
		static T Box<T>(Transform parent, Vector3 pos, Vector3 scale, System.Func<GameObject, T> add, DrawCollider.ColliderType type) where T : Collider
		{
			parent.position = pos;
			parent.localScale = scale;
			T coll = add(parent.gameObject);
			DrawCollider d = Add<DrawCollider>(Go(parent.name + "Gizmo", parent));
			d.coll = coll;
			d.colliderType = type;
			d.objColor = new Color(0, 1, 0, 0.3f);
			d.wireColor = Color.green;
			return coll;
		}

		/// <summary>
		/// The clip has only a name, a length and a wrap mode, and is registered on the Animation
		/// under its own name.
		/// </summary>
		static AnimationClip AnimClip(Animation anim, string name, float length, WrapMode mode)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.length = length;
			c.wrapMode = mode;
			anim.AddClip(c, name);
			return c;
		}

		/// <summary>
		/// The animation name always equals the action name, blending is 0.2 s, and when no events
		/// are passed, events is an empty array.
		/// </summary>
		static CharacterAction Action(string name, bool interrupt, bool mustEnd, params CharacterAction.AnimationEvent[] events)
		{
			return new CharacterAction { name = name, animationName = name, interrupt = interrupt, mustEnd = mustEnd, blendTime = 0.2f, events = events };
		}

		// Non-UI state of the demo: the highlighted face and the animation.
		public static void Look(TextWriter o)
		{
			// Counts faces coloured exactly blue or exactly white. "at" keeps the index of the
			// last blue face, or -1 when there is none.
			pb_Object pb = Object.FindObjectOfType<pb_Object>();
			if (pb != null)
			{
				int blue = 0, white = 0, at = -1;
				for (int i = 0; i < pb.faces.Length; i++)
				{
					Color c = pb.faces[i].color;
					if (c == Color.blue)
					{
						blue++;
						at = i;
					}
					else if (c == Color.white)
						white++;
				}
				o.WriteLine("plane faces " + pb.faces.Length + ": blue " + blue + " (face " + at + ") white " + white);
			}
			AnimationsHelper h = Object.FindObjectOfType<AnimationsHelper>();
			if (h != null && h.animation != null)
			{
				string playing = "none";
				// If more than one action is playing, the last one in actions order is reported.
				foreach (CharacterAction a in h.actions)
					if (h.animation.IsPlaying(a.animationName))
						playing = a.animationName;
				string queue = "";
				// Reads the Animation's non-public "queue" field by reflection. When that field is
				// not found, the queue prints as empty.
				FieldInfo f = typeof(Animation).GetField("queue", BindingFlags.Instance | BindingFlags.NonPublic);
				if (f != null)
					foreach (AnimationState s in (IEnumerable)f.GetValue(h.animation))
						queue += " " + s.name;
				o.WriteLine("animation " + playing + " queue" + (queue.Length > 0 ? queue : " empty") + " action " + (h.currentAction != null ? h.currentAction.name : "none"));
			}
		}
	}
}
