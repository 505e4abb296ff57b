// Stand-in for the engine (Unity): the object tree, components and behaviours that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Object identity, the GameObject and Transform tree, components, behaviours and coroutines as
	/// the host drives them. A destroyed object compares equal to null, as in Unity.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here: passing a component throws
			// InvalidCastException, while Unity clones the component's object and returns the
			// copied component.
			var go = Host.Clone((GameObject)original, null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return Host.Awaken(go);
		}

		public static Object Instantiate(Object original, Transform parent) => Host.Awaken(Host.Clone((GameObject)original, parent));

		// Takes effect at the end of the frame, or t seconds of game time later.
		public static void Destroy(Object obj, float t = 0) => Host.doomed.Add((obj, Time.gameTime + t));

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, asset;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) Host.Awaken(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour && !Host.building && activeInHierarchy) Host.Awaken(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		/// <summary>
		/// Inactive children are searched here, unlike Unity's parameterless
		/// GetComponentInChildren, which skips them.
		/// </summary>
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(true).FirstOrDefault();

		// Self first, then depth first in child order.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		// Calls the method on every behaviour of the object, disabled ones too, as the engine does.
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no behaviour takes is dropped silently, while Unity's SendMessage
			// with its default option logs an error.
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Host.Call(b, methodName, value);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		internal Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.owner = go;
			if (c is MonoBehaviour b) b.awoken = b.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (Host.Step(c)) Host.coroutines.Add(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double gameUntil = double.MinValue, realUntil = double.MinValue;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	// Plain: position is the parent's position plus localPosition; rotation is kept as it is set.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		internal Transform root => parent == null ? this : parent.root;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 up => rotation * Vector3.up;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
		public Vector3 InverseTransformPoint(Vector3 position) => position - this.position;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
	}
}
