// Stand-in for the Unity engine: objects, game objects, components and transforms.
// Plain: no renderer, physics solver or audio output; written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool Alive => !destroyed;

		// The engine's null test: a destroyed or missing object counts as null.
		public static implicit operator bool(Object o) => (object)o != null && o.Alive;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (((object)a == null || (object)b == null) && !a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		/// <summary>
		/// Takes effect at once, so the object counts as null on the next line; Unity destroys it
		/// only after the current update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
				Engine.DestroyGameObject(go);
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if ((object)obj != null)
				obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (original as Component)?.gameObject ?? (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				if (clone is Transform t)
				{
					copy.transform = t;
					// The copy gets no children, unlike Unity, which copies the whole hierarchy.
					t.children = new List<Transform>();
					t.parentTransform = null;
				}
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		public Collider collider => GetComponent<Collider>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && !Engine.Building)
				Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.Building && transform != null)
				Engine.Awaken(this);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();

		/// <summary>
		/// Matches the whole name only; Unity also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public override string name
		{
			get => (object)gameObject != null ? gameObject.name : base.name;
			set { if ((object)gameObject != null) gameObject.name = value; else base.name = value; }
		}

		internal override bool Alive => !destroyed && ((object)gameObject == null || gameObject.Alive);

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// Position and rotation are held per object and don't follow the parent, unlike Unity,
		/// where moving a parent moves its children.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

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

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles);
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}
}
