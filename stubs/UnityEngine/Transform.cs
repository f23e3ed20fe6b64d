// Stand-in for the Unity engine's Transform and RectTransform: position, rotation and
// scale, local and world, through a hierarchy of parents and children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
			set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform p = parentTransform; p != null; p = p.parentTransform) s = Vector3.Scale(s, p.localScl);
				return s;
			}
		}

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

		/// <summary>
		/// Looks only at direct children by exact name, where Unity also follows a path such as
		/// "a/b" down the hierarchy.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children) if (child.name == name) return child;
			return null;
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Host.Refresh(gameObject);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(parentTransform == null ? 0 : parentTransform.children.Count - 1);

		public void SetSiblingIndex(int index)
		{
			// A transform without a parent keeps its place, where Unity reorders it among the
			// scene's root objects.
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(index, this);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

		internal void CopyLocal(Transform other)
		{
			localPos = other.localPos;
			localRot = other.localRot;
			localScl = other.localScl;
			if (this is RectTransform r && other is RectTransform o) r.sizeDelta = o.sizeDelta;
		}

		internal static Transform Replace(Transform old, Transform replacement)
		{
			replacement.gameObject = old.gameObject;
			replacement.CopyLocal(old);
			replacement.parentTransform = old.parentTransform;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = replacement;
			replacement.children = old.children;
			foreach (Transform child in replacement.children) child.parentTransform = replacement;
			old.gameObject.ReplaceTransform(old, replacement);
			return replacement;
		}
	}

	// A UI element's transform. Its position is in canvas units (screen pixels for the
	// stand-in's overlay canvas); sizeDelta is the element's size.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		/// <summary>
		/// Assumes a centred pivot and fixed anchors, so the rectangle is sizeDelta centred on the
		/// origin; Unity shifts it by the pivot and widens it by stretched anchors.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

		// True when the screen point lies inside this element's rectangle.
		internal bool Contains(Vector2 screenPoint)
		{
			Vector3 local = InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, position.z));
			return rect.Contains(new Vector2(local.x, local.y));
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height;
	}
}
