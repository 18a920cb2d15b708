// Stand-in for the Unity engine: the player's frame loop, messages, coroutines, scenes and prefabs.
// The host program drives it (Engine.Frame) and registers the scene builders and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		private static List<Behaviour> deferred;
		private static string pendingLevel;

		/// <summary>Scene builders by scene name, in build order (the order gives the level index).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		/// <summary>What Resources.Load answers for a prefab path.</summary>
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

		/// <summary>True while a prefab is made: its objects stay out of the scene and get no messages.</summary>
		public static bool BuildingPrefab { get; private set; }

		public static int FrameCount { get; private set; }

		public static bool QuitRequested { get; internal set; }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			Scenes.Clear();
			Prefabs.Clear();
			pendingLevel = null;
			FrameCount = 0;
			Time.Reset();
			Input.Reset();
			GuiFrame.Reset();
			QuitRequested = false;
			Application.loadedLevelName = "";
			AudioListener.volume = 1f;
		}

		public static T MakePrefab<T>(Func<T> build)
		{
			bool was = BuildingPrefab;
			BuildingPrefab = true;
			try { return build(); }
			finally { BuildingPrefab = was; }
		}

		/// <summary>Builds objects as a scene file would: Awake and OnEnable run once all values are set.</summary>
		public static void Build(Action build)
		{
			List<Behaviour> outer = deferred;
			deferred = new List<Behaviour>();
			try { build(); }
			finally
			{
				List<Behaviour> mine = deferred;
				deferred = outer;
				foreach (Behaviour b in mine) Wake(b);
			}
		}

		public static void LoadLevelNow(string name)
		{
			pendingLevel = name;
			LoadPendingLevel();
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static void Register(GameObject go)
		{
			if (!go.isPrefab) objects.Add(go);
		}

		/// <summary>Every object of the scene, inactive ones included.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.LiveChildren())
				foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
		}

		internal static void ComponentAdded(Component c)
		{
			var b = c as Behaviour;
			if (b == null || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy) return;
			if (deferred != null) deferred.Add(b);
			else Wake(b);
		}

		private static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Messages.Call(b, "Awake", null, false);
			if (b.enabled && !b.destroyed) Messages.Call(b, "OnEnable", null, false);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (!b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			Messages.Call(b, value ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> all = Hierarchy(go).ToList();
			Dictionary<GameObject, bool> before = all.ToDictionary(g => g, g => g.activeInHierarchy);
			go.activeSelfValue = value;
			if (recursive) foreach (GameObject g in all) g.activeSelfValue = value;
			if (go.isPrefab) return;
			foreach (GameObject g in all)
			{
				bool now = g.activeInHierarchy;
				if (now == before[g]) continue;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (now)
					{
						if (deferred != null) { deferred.Add(b); continue; }
						if (!b.awoken) Wake(b);
						else if (b.enabled) Messages.Call(b, "OnEnable", null, false);
					}
					else if (b.awoken)
					{
						if (b.enabled) Messages.Call(b, "OnDisable", null, false);
						var mb = b as MonoBehaviour;
						if (mb != null) mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in SceneObjects().Where(g => (object)g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static IEnumerable<Object> FindObjectsOfType(Type type)
		{
			foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy))
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		#region Instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				return original.CloneAsset();
			}
			var map = new Dictionary<Object, Object>();
			var woken = new List<Behaviour>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (!clone.isPrefab)
			{
				foreach (GameObject go in Hierarchy(clone).ToList())
					foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) ComponentAdded(b);
			}
			return original is GameObject ? (Object)clone : map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			Transform t = go.transform;
			map[source.transform] = t;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.LiveChildren())
			{
				CloneTree(child.gameObject, map).transform.SetParentLocal(t);
			}
			return go;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields, references into the copied tree remapped.
		/// The stand-in's own components (renderers, cameras, textures) copy all they keep.</summary>
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool own = type.Assembly == typeof(Engine).Assembly;
				if (type == typeof(MonoBehaviour)) break;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!own && (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		internal static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			var obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1) return array.Clone();
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			// An object of a type that is not serializable goes back as the same reference, so the
			// clone shares it with the original; Unity does not serialize such a field, so its
			// clone keeps whatever its own constructor set.
			return value;
		}

		#endregion

		#region Destroy

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		public static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.LiveChildren()) DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToList()) DestroyComponent(c, wasActive);
				go.destroyed = true;
				if ((object)go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			// A Transform passed here is destroyed like any other component, unlike Unity, which
			// refuses to destroy a Transform and logs an error.
			var component = obj as Component;
			if (component != null)
			{
				DestroyComponent(component, component.gameObject.activeInHierarchy);
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		private static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			var b = c as Behaviour;
			if (b != null && b.awoken && wasActive)
			{
				var mb = b as MonoBehaviour;
				if (mb != null) mb.StopAllCoroutines();
				if (b.enabled) Messages.Call(b, "OnDisable", null, false);
				Messages.Call(b, "OnDestroy", null, false);
			}
			c.destroyed = true;
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator enumerator, string name)
		{
			var routine = new Routine(owner, enumerator, name);
			owner.routines.Add(routine);
			routine.Step();
			return routine.Handle;
		}

		#endregion

		#region The frame

		private static IEnumerable<T> Live<T>() where T : Behaviour
		{
			return SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<T>()).Where(b => !b.destroyed && b.enabled && b.awoken).ToList();
		}

		/// <summary>Runs one frame of 1/60 s: input, Start, FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, then destroys and level loads.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.Advance();
			List<Event> events = Input.BeginFrame();

			foreach (Behaviour b in Live<Behaviour>())
			{
				if (b.started || b.destroyed) continue;
				b.started = true;
				Messages.Call(b, "Start", null, false);
			}
			// FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
			// which runs them zero or more times per frame depending on the fixed timestep.
			Call("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Call("Update");
			foreach (MonoBehaviour mb in SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				foreach (Routine r in mb.routines.ToList()) r.Step();
				foreach (KeyValuePair<float, string> invoke in mb.invokes.Where(i => i.Key <= Time.time).ToList())
				{
					mb.invokes.Remove(invoke);
					if (!mb.destroyed) Messages.Call(mb, invoke.Value, null, false);
				}
			}
			Call("LateUpdate");
			GuiFrame.Run(Live<MonoBehaviour>().Where(m => Messages.Find(m.GetType(), "OnGUI") != null).ToList(), events);

			foreach (KeyValuePair<float, Object> item in destroyQueue.Where(d => d.Key <= Time.time).ToList())
			{
				destroyQueue.Remove(item);
				DestroyNow(item.Value);
			}
			if (pendingLevel != null) LoadPendingLevel();
		}

		private static void Call(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (!mb.destroyed && mb.enabled && mb.started) Messages.Call(mb, message, null, false);
		}

		private static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Application.isLoadingLevel = true;
			foreach (GameObject go in SceneObjects().Where(g => (object)g.transform.parent == null && !g.keepOnLoad).ToList())
			{
				DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Build(Scenes[index].Value);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) Messages.Call(mb, "OnLevelWasLoaded", index, false);
			Application.isLoadingLevel = false;
		}

		/// <summary>Sends a message with no argument to every live behaviour (OnApplicationQuit, OnApplicationPause).</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) Messages.Call(mb, message, value, false);
		}

		#endregion
	}

	/// <summary>Finds and calls the game's message methods by name, private ones included.</summary>
	public static class Messages
	{
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public static MethodInfo Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo method;
			if (cache.TryGetValue(key, out method)) return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			cache[key] = method;
			return method;
		}

		/// <summary>Calls the method if the object has it; a method returning IEnumerator runs as a coroutine.</summary>
		public static bool Call(Object target, string name, object value, bool passValue)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null) return false;
			ParameterInfo[] ps = method.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { ConvertArg(value, ps[0].ParameterType) };
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			var routine = result as IEnumerator;
			var mb = target as MonoBehaviour;
			if (routine != null && mb != null) Engine.StartRoutine(mb, routine, name);
			return true;
		}

		private static object ConvertArg(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(value, type);
			return value;
		}
	}

	/// <summary>One running coroutine: a stack of enumerators and what it waits for.</summary>
	internal sealed class Routine
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float resumeTime;
		private Coroutine waitingFor;
		private int lastFrame = -1;

		public Routine(MonoBehaviour owner, IEnumerator enumerator, string methodName)
		{
			this.owner = owner;
			MethodName = methodName;
			stack.Push(enumerator);
			Handle = new Coroutine { routine = this };
		}

		public string MethodName { get; private set; }

		public Coroutine Handle { get; private set; }

		public bool Finished { get; private set; }

		public void Stop()
		{
			Finished = true;
			owner.routines.Remove(this);
		}

		public void Step()
		{
			if (lastFrame == Engine.FrameCount) return;
			lastFrame = Engine.FrameCount;
			while (!Finished)
			{
				if (owner.destroyed) { Stop(); return; }
				if (waitingFor != null && !waitingFor.routine.Finished) return;
				waitingFor = null;
				if (Time.time < resumeTime) return;
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is WaitForSeconds)
				{
					resumeTime = Time.time + ((WaitForSeconds)current).seconds;
					return;
				}
				if (current is Coroutine)
				{
					waitingFor = (Coroutine)current;
					if (waitingFor.routine.Finished) continue;
					return;
				}
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				// Any other yielded value, including null, WaitForEndOfFrame and
				// WaitForFixedUpdate, resumes one frame later here, unlike Unity, which resumes
				// WaitForEndOfFrame after rendering the same frame and WaitForFixedUpdate after
				// the next physics step.
				return;
			}
		}
	}
}

namespace UnityEngine
{
	public partial class Object
	{
		/// <summary>Instantiate of an asset (material, texture): a copy of it.</summary>
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextId;
			return copy;
		}
	}
}
