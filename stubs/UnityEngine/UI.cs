// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems) and Canvas: state holders that draw nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public string sortingLayerName = "Default";
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
	}

	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public class StandaloneInputModule : BaseInputModule
	{
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	/// <summary>
	/// Nothing in this stub ever invokes onClick, since there is no pointer or submit handling.
	/// Listeners run only when code calls onClick.Invoke, whereas Unity fires the event on a click
	/// while the button is interactable.
	/// </summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		/// <summary>
		/// In this stub these are plain fields, so changing them does not re-clamp the stored
		/// value. Unity's minValue and maxValue setters clamp the value again.
		/// </summary>
		public float minValue = 0f;
		public float maxValue = 1f;
		[SerializeField] private float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v != m_Value)
				{
					m_Value = v;
					onValueChanged.Invoke(v);
				}
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition;	// kept as a number only; the content is not moved
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public int constraintCount = 2;
	}

	public class Outline : UIBehaviour
	{
	}
}
