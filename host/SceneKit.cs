/*
 * Static builders, brought in by using static, that make GameObjects, UI elements, sprites, clips
 * and materials in code. Every UI element is made by UiGo, which creates a RectTransform object,
 * parents it while keeping local values and deactivates it if asked. Image gives each image a
 * placeholder sprite named after its object, and Button builds on Image. Set assigns a field or
 * writable property by reflection, climbing the base types.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// Builder helpers for the scenes: what a designer does in the editor, in code.
	public static class SceneKit
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static GameObject Go(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			if (!active)
				go.SetActive(false);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		/// <summary>
		/// DeclaredOnly on each level of the chain reaches private members of base classes. At each
		/// level a field is tried before a property. If neither matches, including when there is
		/// only a read-only property, MissingFieldException is thrown. The target is returned so
		/// calls can be chained.
		/// </summary>
		public static T Set<T>(T target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, All | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return target;
				}
				PropertyInfo p = t.GetProperty(field, All | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, value);
					return target;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static GameObject Canvas(string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);	// where Unity places an overlay canvas
			go.AddComponent<GraphicRaycaster>();
			return go;
		}

		public static RectTransform Rect(string name, Transform parent, float x, float y, float w, float h, bool active = true)
		{
			RectTransform rt = UiGo(name, parent, active);
			// The anchored position is measured from the default centre anchors.
			rt.anchoredPosition = new Vector2(x, y);
			rt.sizeDelta = new Vector2(w, h);
			return rt;
		}

		public static Image Image(string name, Transform parent, bool active = true)
		{
			Image image = UiGo(name, parent, active).gameObject.AddComponent<Image>();
			// The sprite carries the object's name, so the look output shows img= followed by that
			// name.
			image.sprite = Sprite(name);
			return image;
		}

		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			Text t = UiGo(name, parent, active).gameObject.AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object arg = null, bool active = true)
		{
			Image image = Image(name, parent, active);
			Button button = image.gameObject.AddComponent<Button>();
			button.targetGraphic = image;
			// With a null target no listener is added, and callers attach their own.
			if (target != null)
				button.onClick.AddPersistentListener(target, method, arg);
			return button;
		}

		public static Sprite Sprite(string name)
		{
			// A 4 by 4 blank texture with a centre pivot.
			Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new UnityEngine.Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		public static AudioClip Clip(string name, float seconds = 1f)
		{
			// The sample count is 44100 times the seconds, truncated: 1.5 s gives 66150 samples.
			// The clip is mono and not streamed.
			return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
		}

		public static Material Material(string name)
		{
			Material m = new Material((Shader)null);
			m.name = name;
			return m;
		}

		public static GameObject Prefab(GameObject go)
		{
			// The same object is returned so the call can be used inline.
			EngineHost.MarkPrefab(go);
			return go;
		}

		static RectTransform UiGo(string name, Transform parent, bool active)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent(parent, false);
			if (!active)
				go.SetActive(false);
			return (RectTransform)go.transform;
		}
	}
}
