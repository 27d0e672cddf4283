// Stand-in for the Unity engine (not rebuilt here): Object, GameObject, Component, Behaviour and
// MonoBehaviour, enough for the game's scripts to run on the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : (o == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public override string ToString()
		{
			// The type is given by its short name in this stub, whereas Unity's own text shows the
			// full name, such as "UnityEngine.GameObject".
			return name + " (" + GetType().Name + ")";
		}

		// Clones a GameObject (or the GameObject of a component) with its children and components;
		// the clone is named "Name(Clone)" and placed in the scene.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			Engine.Awaken(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true, source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyLocal(source.transform);
			if (parent != null) copy.transform.SetParentRaw(parent);
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				map[component] = clone;
				copy.Attach(clone);
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Public fields are copied; references into the copied hierarchy point at the copy.
		private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Only public fields that are not readonly are copied, walking up the types to
			// Component. Unity also copies private fields marked SerializeField, and it leaves out
			// fields of types it cannot serialize.
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly) continue;
					object value = field.GetValue(from);
					if (value != null && map.TryGetValue(value, out object inside)) value = inside;
					field.SetValue(to, value);
				}
			}
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// The body is empty, so the call has no effect in this stub, whereas Unity keeps the
		/// object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool _activeSelf = true;
		internal bool inScene;
		private readonly Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true, true)
		{
		}

		internal GameObject(string name, bool inScene, bool activeSelf)
		{
			this.name = name;
			this.inScene = inScene;
			_activeSelf = activeSelf;
			_transform = new Transform();
			Attach(_transform);
			Engine.Register(this);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			if (value && activeInHierarchy) Engine.Awaken(this);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Engine.Awaken(this);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Finds an active object of that name in the scene; prefabs are not found.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		// Calls the method of that name, private ones included, on every component of this object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo method = Engine.FindMethod(c.GetType(), methodName, value != null);
				if (method == null) continue;
				received = true;
				object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
				Engine.Invoke(c, method, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			owner.SendMessage(methodName, value);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			coroutines.Add(coroutine);
			// As in Unity, the routine runs at once up to its first yield.
			Engine.Step(this, coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value != null);
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator routine;
		internal object waitingOn;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until = -1f;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
