// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): a plain stand-in that keeps the scene's objects in memory and sends
// the engine's messages through EngineHost. No renderer, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : ReferenceEquals(o, null) && !Alive(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && Alive(c))
			{
				EngineHost.Disable(c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (Alive(obj)) obj.destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(map, null);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from) ((Component)pair.Value).CopyFields(from, map);
			if (copy.activeInHierarchy) EngineHost.Activate(copy);
			return original is Component ? map[original] : copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return EngineHost.FindAll(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.FindAll(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool _activeSelf = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool ui = types.Contains(typeof(RectTransform));
			AttachComponent(ui ? new RectTransform() : new Transform());
			if (EngineHost.assetLoading) isAsset = true; else EngineHost.Register(this);
			foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !isAsset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			EngineHost.ActiveChanged(this, was);
		}

		Component AttachComponent(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AttachComponent((Component)Activator.CreateInstance(type));
			if (activeInHierarchy) EngineHost.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = tag;
			copy.layer = layer;
			copy._activeSelf = _activeSelf;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components.Skip(1))
				map[c] = copy.AttachComponent((Component)Activator.CreateInstance(c.GetType()));
			if (parent != null) copy.transform.Attach(parent);
			foreach (Transform child in transform.children.ToList())
				child.gameObject.CloneTree(map, copy.transform);
			return copy;
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			if (activeInHierarchy) { bool was = true; _activeSelf = false; EngineHost.ActiveChanged(this, was); }
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
			transform.Attach(null);
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			EngineHost.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>()
		{
			foreach (Component c in _gameObject.components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is T x) found.Add(x);
			foreach (Transform child in t.children) Collect(child, found, includeInactive);
		}

		// Copies what the engine serializes: every field of an engine component, and the public fields
		// of a script; references into the copied tree point at the copies.
		internal void CopyFields(Component from, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)this)._enabled = b._enabled;
			for (Type t = GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.Name == "_parent") continue;
					if (!engine && !f.IsPublic) continue;
					if (!engine && typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(this, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is IList list && !(value is Array))
			{
				var copyList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copyList.Add(CopyValue(item, map));
				return copyList;
			}
			if (value is Array array)
			{
				Array copyArray = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) copyArray.SetValue(CopyValue(array.GetValue(i), map), i);
				return copyArray;
			}
			return value;
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool awoken, enableSent, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!gameObject.activeInHierarchy) return;
				if (value) EngineHost.Activate(this); else EngineHost.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine on " + name + ": the object is not active, so the coroutine does not run.");
				return c;
			}
			routines.Add(c);
			c.Advance();
			return c;
		}
	}

	public sealed class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is CustomYieldInstruction y) return !y.keepWaiting;
			return true;
		}

		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { EngineHost.Report(e); done = true; break; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				wait = top.Current;
				if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) { stack.Push(nested); continue; }
				if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				return;
			}
			owner.routines.Remove(this);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }
}
