// Stand-in for the engine (Unity): its player loop, with the host's side marked as such.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the imitated engine from the tests. Load builds a scene and holds back Awake until
	/// the whole build ends. Frame runs one frame in this order: physics moves, Start, Update,
	/// coroutine steps, LateUpdate, due destroys, then any pending scene load. Contacts, clicks and
	/// keys reach the scripts only when a test calls Trigger, Collide, Click or PressKey. Call,
	/// which every message goes through, logs a thrown exception as one line and carries on.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static bool building;
		internal static int? nextScene;
		internal static System.Random random = new System.Random();

		// --- The host's side ---

		public static bool quit;
		public static Action<string> output = Console.WriteLine;

		public static void RegisterScene(int index, Action build) => scenes[index] = build;
		public static void Seed(int seed) => random = new System.Random(seed);
		public static void PressKey(KeyCode key) => Input.down[key] = Time.frameCount + 1;
		public static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

		// Builds scene `index` at once, after destroying every object that DontDestroyOnLoad does not keep.
		public static void Load(int index)
		{
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
				DestroyNow(go);
			building = true;
			try { scenes[index](); }
			finally { building = false; }
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
				Awaken(go);
		}

		// Marks a built object as an asset (a prefab): out of the scene, only cloned by Instantiate.
		public static GameObject Asset(GameObject go)
		{
			go.asset = true;
			foreach (var t in go.transform.Tree()) objects.Remove(t.gameObject);
			return go;
		}

		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.gameTime += Time.deltaTime;
			Time.realTime += seconds;
			foreach (var body in Active<Rigidbody2D>())
				body.Move(Time.deltaTime);
			foreach (var b in Behaviours().Where(b => b.awoken && !b.started))
				if (b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (var b in Behaviours().Where(b => b.started))
				if (b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			foreach (var c in coroutines.ToList())
			{
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.frame < Time.frameCount && Time.gameTime >= c.gameUntil && Time.realTime >= c.realUntil && !Step(c)) coroutines.Remove(c);
			}
			foreach (var b in Behaviours().Where(b => b.started))
				if (b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
			foreach (var d in doomed.Where(d => d.at <= Time.gameTime).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.obj);
			}
			var load = loads.FirstOrDefault(l => l.allowSceneActivation);
			if (load != null) { loads.Remove(load); nextScene = load.index; }
			if (nextScene is int index) { nextScene = null; Load(index); }
		}

		// The physics messages: b enters or leaves the enabled trigger of a.
		public static bool Trigger(GameObject a, GameObject b, bool enter)
		{
			var trigger = a.GetComponents<Collider2D>().FirstOrDefault(c => c.isTrigger && c.enabled);
			if (trigger == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
			var message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
			a.SendMessage(message, b.GetComponent<Collider2D>());
			b.SendMessage(message, trigger);
			return true;
		}

		public static void Collide(GameObject a, GameObject b)
		{
			// Both messages are sent whatever colliders, bodies or active state the objects have,
			// unlike Unity, which raises OnCollisionEnter2D only for non-trigger colliders with a
			// Rigidbody2D involved.
			a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
			b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
		}

		// A tap on the active UI element `name`, while the EventSystem is active.
		public static bool Click(string name)
		{
			var ui = GameObject.Find(name)?.GetComponent<UI.Selectable>();
			if (ui == null || !ui.interactable || GameObject.Find("EventSystem") == null) return false;
			if (ui is UI.Button button) button.onClick.Invoke();
			if (ui is UI.Toggle toggle) toggle.isOn = !toggle.isOn;
			return true;
		}

		// Leaves nothing of an earlier run: objects, time, keys, preferences and the services' state.
		public static void Reset()
		{
			foreach (var go in objects.ToList()) DestroyNow(go);
			doomed.Clear(); coroutines.Clear(); loads.Clear(); Input.down.Clear();
			nextScene = null; quit = false; random = new System.Random();
			Time.gameTime = Time.realTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			Purchasing.UnityPurchasing.Reset();
			AppodealManager.Instance = new AppodealManager();
			LocalNotification.pending.Clear();
			Analytics.Analytics.events.Clear();
		}

		// --- The engine's side ---

		static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>();

		internal static GameObject Awaken(GameObject go)
		{
			if (!building)
				foreach (var b in go.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			return go;
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(original, parent, map);
			foreach (var c in map.Values.OfType<MonoBehaviour>())
				for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var inCopy)) f.SetValue(c, inCopy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { tag = original.tag };
			go.SetActive(original.activeSelf);
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.rotation = original.transform.rotation;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
				go.components.Add((Component)(map[c] = c.CloneFor(go)));
			foreach (var child in original.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void DestroyNow(Object o)
		{
			if (o is Component c && !(o is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			if (o == null || !(o is GameObject go)) return;
			foreach (var t in go.transform.Tree().ToList())
			{
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(x => x.destroyed = true);
				objects.Remove(t.gameObject);
			}
			go.transform.parent = null;
		}

		internal static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				LogException(e);
				return false;
			}
			c.frame = Time.frameCount;
			c.gameUntil = c.routine.Current is WaitForSeconds w ? Time.gameTime + w.seconds : double.MinValue;
			c.realUntil = c.routine.Current is WaitForSecondsRealtime r ? Time.realTime + r.seconds : double.MinValue;
			return true;
		}

		// Calls a behaviour's method by name, with `value` when it takes one; an exception is logged.
		internal static void Call(MonoBehaviour b, string name, object value = null)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var found))
			{
				var list = new List<MethodInfo>();
				for (var t = b.GetType(); t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[key] = found = list.ToArray();
			}
			var method = found.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
			if (method == null) return;
			try
			{
				var p = method.GetParameters();
				method.Invoke(b, p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType) });
			}
			catch (Exception e)
			{
				LogException(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		static void LogException(Exception e) => output($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
	}
}
