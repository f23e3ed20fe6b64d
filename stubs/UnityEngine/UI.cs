// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// canvas elements that keep their text, sprite and colour, buttons with onClick, and an
// EventSystem that tells whether the pointer is over a UI element. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	// The stand-in's canvases are screen-space overlays: their elements are placed in screen pixels.
	public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();

		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();

		// A call wired in the editor (the scene): kept by Instantiate, pointed at the copy's
		// component, and not removed by RemoveAllListeners, as in Unity.
		public void AddPersistentListener(UnityAction call) => persistent.Add(((Object)call.Target, call.Method));

		public void Invoke()
		{
			foreach (var (target, method) in persistent.ToList()) method.Invoke(target, null);
			foreach (UnityAction call in listeners.ToList()) call();
		}

		internal UnityEvent CopyFor(Func<Object, Object> map)
		{
			var copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (var (target, method) in persistent) copy.persistent.Add((map(target), method));
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1f;

		// Without a font renderer the width is estimated at half the font size a character.
		public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent : UnityEvent { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current =>
			Host.AllGameObjects().Where(g => g.activeInHierarchy)
				.Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

		// True when an active UI element that takes touches lies under the mouse.
		public bool IsPointerOverGameObject()
		{
			Vector2 p = Input.mousePosition;
			return Host.AllGameObjects().Where(g => g.activeInHierarchy && g.transform is RectTransform)
				.SelectMany(g => g.GetComponents<UI.Graphic>())
				.Any(gr => gr.enabled && gr.raycastTarget && ((RectTransform)gr.transform).Contains(p));
		}
	}
}
