// Stand-in for the Unity engine: objects, the scene graph and the components the scripts call.
// No renderer, physics or audio output; the host sends the engine's messages itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool _destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroy takes effect at once here, so the object fails the bool test right after the
		/// call. Unity delays the actual destruction until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			o._destroyed = true;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				go.transform.parent = null;
				foreach (MonoBehaviour b in go.All<MonoBehaviour>(true)) b.StopAll();
				foreach (Transform t in go.All<Transform>(true)) { t.gameObject._destroyed = true; Engine.objects.Remove(t.gameObject); }
			}
			else if (c != null)
			{
				c.gameObject._components.Remove(c);
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAll();
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and passing a component throws
			// InvalidCastException. Unity clones the component's GameObject and returns the copied
			// component.
			GameObject go = ((GameObject)original).Copy();
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			if (go.activeSelf) go.Wake();
			return go;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are collected, so asking for GameObject gives an empty array in this
			// stub. Unity returns the active GameObjects.
			return Engine.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g._components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		bool _active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			_components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Deactivating stops the coroutines here and below; activating wakes what has not been awake.</summary>
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			if (!value) foreach (MonoBehaviour b in All<MonoBehaviour>(true)) b.StopAll();
			else if (activeInHierarchy) Wake();
		}

		internal void Wake()
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>(false)) b.Wake();
		}

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return All<T>(false).ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			_components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour) (c as MonoBehaviour).Wake();
			return c;
		}

		/// <summary>Components of this object and its children, depth first; inactive ones only when asked.</summary>
		internal List<T> All<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (!includeInactive && !_active) return list;
			list.AddRange(_components.OfType<T>());
			foreach (Transform child in transform._children.ToArray()) list.AddRange(child.gameObject.All<T>(includeInactive));
			return list;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in _components.ToArray()) Engine.Call(c, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (Component c in All<Component>(false)) Engine.Call(c, methodName, value);
		}

		internal GameObject Copy()
		{
			GameObject go = new GameObject(name) { layer = layer, tag = tag, _active = _active };
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in _components.Where(c => !(c is Transform)))
			{
				// Field values are copied as they stand, so a copied component that pointed at an
				// object inside the original hierarchy still points at the original. Unity
				// redirects such references to the matching clones.
				Component copy = c.Copy();
				copy.gameObject = go;
				go._components.Add(copy);
			}
			foreach (Transform child in transform._children)
			{
				Transform t = child.gameObject.Copy().transform;
				t._parent = go.transform;
				go.transform._children.Add(t);
			}
			return go;
		}

		/// <summary>Finds an active object by name, or by a path of names such as "modal/holder".</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			foreach (GameObject go in Engine.objects.Where(g => g.name == names[0] && g.activeInHierarchy))
			{
				Transform t = go.transform;
				for (int i = 1; i < names.Length && t != null; i++) t = t.FindChild(names[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> _coroutines = new List<Coroutine>();
		internal bool _awake, _started;

		internal override Component Copy()
		{
			MonoBehaviour b = (MonoBehaviour)base.Copy();
			b._coroutines = new List<Coroutine>();
			b._awake = b._started = false;
			return b;
		}

		internal void Wake()
		{
			if (_awake) return;
			_awake = true;
			Engine.Call(this, "Awake", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Run((IEnumerator)Engine.Call(this, methodName, null), methodName); }

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.name == methodName).ToArray()) { c.done = true; _coroutines.Remove(c); }
		}

		internal void StopAll()
		{
			foreach (Coroutine c in _coroutines) c.done = true;
			_coroutines.Clear();
		}

		Coroutine Run(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { routine = routine, name = name };
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield; null waits a frame, WaitForSeconds waits game time.</summary>
		internal void Step(Coroutine c)
		{
			c.frame = Engine.frame;
			bool more = false;
			try { more = c.routine != null && c.routine.MoveNext(); }
			catch (Exception e) { Engine.Log(e); }
			if (!more) { c.done = true; _coroutines.Remove(c); return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}
}
