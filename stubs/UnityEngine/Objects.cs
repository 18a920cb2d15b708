// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
// Only what the game calls, doing the plain real work; the frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's objects. Object treats a destroyed object as equal to null. GameObject
	/// keeps a list of components with its transform first and looks them up by type, skipping
	/// destroyed ones. MonoBehaviour keeps its coroutines and timed Invokes in lists for Engine to
	/// run. Creation, destruction, activation and searches are passed on to Engine.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public partial class Object
	{
		private static int nextId;
		private int instanceId = ++nextId;
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) { return ToTyped(type, Engine.FindObjectsOfType(type)); }

		public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }

		private static Object[] ToTyped(Type type, IEnumerable<Object> found)
		{
			List<Object> list = found.ToList();
			Array array = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				array.SetValue(list[i], i);
			}
			return (Object[])array;
		}
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		private Transform transformValue;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isPrefab = Engine.BuildingPrefab;
			tag = "Untagged";
			transformValue = new Transform();
			Attach(transformValue);
			Engine.Register(this);
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public string tag { get; set; }

		public int layer { get; set; }

		public Transform transform { get { return transformValue; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfValue) return false;
				Transform parent = transformValue.parent;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Unity 4's shortcut: reads as active in the hierarchy, sets the object itself.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) { Engine.SetActive(this, value, false); }

		public void SetActiveRecursively(bool state) { Engine.SetActive(this, state, true); }

		internal void Attach(Component component)
		{
			component.gameObjectValue = this;
			components.Add(component);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Engine.ComponentAdded(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var result = new List<Component>();
			foreach (GameObject go in Engine.Hierarchy(this))
			{
				if (includeInactive || go.activeInHierarchy)
				{
					result.AddRange(go.GetComponents(type));
				}
			}
			return result.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= Messages.Call(c, methodName, value, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) { return Engine.Find(name); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public partial class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }

		public Transform transform { get { return gameObjectValue == null ? null : gameObjectValue.transform; } }

		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }

		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }

		public T[] GetComponents<T>() where T : Component { return gameObjectValue.GetComponents<T>(); }

		public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectValue.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public partial class Behaviour : Component
	{
		private bool enabledValue = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.EnabledChanged(this, value);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal readonly List<Routine> routines = new List<Routine>();
		internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { value };
			return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Routine r in routines.Where(r => r.MethodName == methodName).ToList())
			{
				r.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Routine r in routines.ToList())
			{
				r.Stop();
			}
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Routine routine;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component in this stub, unlike
		/// Unity, which adds it along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}
}
