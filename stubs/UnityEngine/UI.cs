// Stand-in for the Unity engine's UI, events and input interfaces: components hold their values,
// buttons and toggles raise their events, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
	}

	public class CanvasRenderer
	{
		public Color color { get; private set; } = Color.white;
		public void SetColor(Color value) { color = value; }
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg) { foreach (Action<T0> call in listeners.ToArray()) call(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : Behaviour { }

	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite { get; set; }
		public Type type { get; set; }

		/// <summary>Sizes the box to the sprite, centred on the position.</summary>
		public void SetNativeSize()
		{
			if (sprite == null) return;
			RectTransform box = (RectTransform)transform;
			box.offsetMax = new Vector2(sprite.rect.width / 2, sprite.rect.height / 2);
			box.offsetMin = new Vector2(-sprite.rect.width / 2, -sprite.rect.height / 2);
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1;
	}

	public class Outline : Behaviour
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
	}

	public class Mask : Behaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public class Selectable : Behaviour
	{
		public Image image { get; set; }
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	/// <summary>A switch: a change of isOn raises onValueChanged, and its graphic shows only while on.</summary>
	public class Toggle : Selectable
	{
		bool on = true;
		Graphic shown;

		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		public Graphic graphic
		{
			get { return shown; }
			set { shown = value; if (shown != null) shown.enabled = on; }
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (shown != null) shown.enabled = on;
				onValueChanged.Invoke(on);
			}
		}
	}

	public class Scrollbar : Behaviour
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public Direction direction { get; set; }
		public RectTransform handleRect { get; set; }
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Scrollbar verticalScrollbar { get; set; }
	}
}
