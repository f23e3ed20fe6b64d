// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component): a plain
// object model with a hierarchy of game objects and their components, so that the
// game's scripts run outside Unity. Not Unity's code; only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		// Unity compares a destroyed object equal to null ("fake null").
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			T clone = Instantiate(original, parent, false);
			Transform t = clone is GameObject g ? g.transform : ((Component)(Object)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object
		{
			GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
			GameObject clone = Cloner.Clone(source, parent, worldSpace);
			if (original is GameObject) return (T)(Object)clone;
			int index = source.components.IndexOf((Component)(Object)original);
			return (T)(Object)clone.components[index];
		}

		public static void Destroy(Object obj)
		{
			if (!(obj is null)) Host.MarkForDestroy(obj);
		}

		public static void DestroyObject(Object obj) => Destroy(obj);

		public static T FindObjectOfType<T>() where T : Object =>
			Host.AllGameObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => c);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		Transform t;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object", params Type[] componentTypes)
		{
			this.name = name;
			bool rect = componentTypes.Contains(typeof(RectTransform));
			t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			components.Add(t);
			Host.Register(this);
			foreach (Type type in componentTypes)
				if (type != typeof(RectTransform)) AddComponent(type);
		}

		public Transform transform => t;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy);

		internal void SetActiveSilently(bool value) { active = value; }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy) Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(t is RectTransform)) t = Transform.Replace(t, new RectTransform());
				return t;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.ComponentAdded(c);
			return c;
		}

		internal void ReplaceTransform(Transform old, Transform replacement)
		{
			components[components.IndexOf(old)] = replacement;
			t = replacement;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			found.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.transform) Collect(child.gameObject, found, includeInactive);
		}

		/// <summary>
		/// Matches the whole name only, where Unity reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) =>
			Host.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		// Called on the copy that Instantiate made, to drop state that belongs to the original.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Host.Refresh(mb);
			}
		}

		public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	// Instantiate: copies a game object with its children and components, and points
	// the references that lead inside the original at their copies; arrays are copied, as Unity does.
	static class Cloner
	{
		public static GameObject Clone(GameObject source, Transform parent, bool worldSpace)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (parent != null) root.transform.SetParent(parent, false);
			if (worldSpace)
			{
				root.transform.position = source.transform.position;
				root.transform.rotation = source.transform.rotation;
			}
			Host.Refresh(root);
			return root;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveSilently(false);
			map[source] = copy;
			if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
			copy.transform.CopyLocal(source.transform);
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = copy;
				cc.OnCloned();
				copy.components.Add(cc);
				Host.ComponentAdded(cc, false);
				map[c] = cc;
			}
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			copy.SetActiveSilently(source.activeSelf);
			return copy;
		}

		/// <summary>
		/// Only UnityEvents, Object references, arrays and generic lists of Objects get their own
		/// values. Every other reference-type field stays shared with the original after
		/// MemberwiseClone, so a public List&lt;int&gt; field is one list for both, where Unity's
		/// serialization gives the copy its own list. Fields declared on Component itself are never
		/// visited.
		/// </summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Events.UnityEvent ev) f.SetValue(c, ev.CopyFor(t => map.TryGetValue(t, out Object m) ? m : t));
					else if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (value is Array array)
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; copy.Rank == 1 && i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
					{
						IList copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(c, copy);
					}
				}
			}
		}
	}
}
