// Stand-in for Unity's UI classes, UnityEvent and the EventSystem. Nothing is drawn: the
// components keep their texts, values, colours and textures for the host to print.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		float m_value;

		/// <summary>Clamped to 0..1.</summary>
		public float value { get { return m_value; } set { m_value = value < 0f ? 0f : value > 1f ? 1f : value; } }
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : MonoBehaviour
	{
		/// <summary>Whether the field has the focus; the host sets it.</summary>
		public bool isFocused;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>Whether the pointer is over a UI object; the host sets it.</summary>
		public bool pointerOverGameObject;

		public static EventSystem current { get { List<EventSystem> all = EngineLoop.All<EventSystem>(); return all.Count > 0 ? all[0] : null; } }

		public bool IsPointerOverGameObject() { return pointerOverGameObject; }
	}
}
