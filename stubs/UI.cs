// Stand-in for Unity's uGUI (UnityEngine.UI): Canvas, RectTransform and the controls the game uses.
// Nothing is drawn; each keeps its properties. A Button's onClick runs its listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100), anchoredPosition, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Uses sizeDelta and pivot only, while Unity also adds the parent's size times the spread
		/// between anchorMin and anchorMax.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}
	public class UnityEvent<T>
	{
		List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> call) { listeners.Add(call); }
		public void Invoke(T value) { foreach (Action<T> a in listeners.ToArray()) a(value); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool IsActive() { return isActiveAndEnabled; }
		/// <summary>
		/// Sets color at once and ignores duration and ignoreTimeScale, whereas uGUI fades the
		/// CanvasRenderer's colour over the duration and leaves color unchanged.
		/// </summary>
		public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? target : new Color(target.r, target.g, target.b, color.a); }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public bool IsActive() { return isActiveAndEnabled; }
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : Events.UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		public RectTransform handleRect;
		float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	/// <summary>Out of a drag, the content keeps moving by its velocity, which decays while inertia is on.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public float decelerationRate = 0.135f;
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType = MovementType.Elastic;
		public RectTransform content;
		public bool horizontal = true, vertical = true, inertia = true;
		public Vector2 velocity;

		void LateUpdate()
		{
			// Ignores movementType, horizontal and vertical, unlike uGUI, which moves content only
			// on the enabled axes and keeps it within bounds.
			if (content == null || velocity == Vector2.zero) return;
			if (!inertia) { velocity = Vector2.zero; return; }
			content.localPosition += (Vector3)(velocity * Time.deltaTime);
			velocity *= Mathf.Pow(decelerationRate, Time.deltaTime);
			if (velocity.magnitude < 1) velocity = Vector2.zero;
		}
	}
}
