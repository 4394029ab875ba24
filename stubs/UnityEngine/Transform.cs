// Stand-in for the Unity engine's Transform and RectTransform: parent and child order, positions
// as the parent's position plus the local one, scale, rotation, and the UI rect layout.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		/// <summary>
		/// Unlike Unity, which also applies the parent's rotation and scale, this stub's world
		/// position is only the parent's position plus localPosition.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation
		{
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Unlike Unity, which also follows a path such as "a/b", this stub matches only a direct
		/// child's exact name.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public void SetAsFirstSibling() { _parent?.children.Remove(this); _parent?.children.Insert(0, this); }
		public void SetAsLastSibling() { _parent?.children.Remove(this); _parent?.children.Add(this); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			Attach(newParent);
			if (worldPositionStays) position = world;
			EngineHost.ActiveChanged(gameObject, was);
		}

		internal void Attach(Transform newParent)
		{
			_parent?.children.Remove(this);
			_parent = newParent;
			_parent?.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);

		Vector2 ParentSize()
		{
			if (!(parent is RectTransform p)) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}

		public Rect rect
		{
			get
			{
				Vector2 p = ParentSize();
				float w = sizeDelta.x + p.x * (anchorMax.x - anchorMin.x);
				float h = sizeDelta.y + p.y * (anchorMax.y - anchorMin.y);
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 p = ParentSize();
			if (axis == Axis.Horizontal) sizeDelta.x = size - p.x * (anchorMax.x - anchorMin.x);
			else sizeDelta.y = size - p.y * (anchorMax.y - anchorMin.y);
		}
	}
}
