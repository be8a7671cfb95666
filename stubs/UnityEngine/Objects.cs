// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Compares references only, so a destroyed object does not equal null here; Unity's Equals
		/// treats a destroyed object as equal to null, as its == operator does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.Destroy(o, 0); }
		public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original, null);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		public static Object[] FindObjectsOfType(Type type) { return Engine.Find(type, false); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Find(type, true); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		readonly Transform t;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.makingPrefab;
			t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!isAsset) Engine.objects.Add(this);
		}
		public GameObject() : this("New Game Object") { }

		public Transform transform { get { return t; } }
		/// <summary>
		/// Here only destruction of this object or of an ancestor clears this; in Unity,
		/// SetActive(false) on the object or an ancestor clears it as well.
		/// </summary>
		public bool activeInHierarchy { get { return !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component { return t.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return t.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// Matches the whole name only; Unity's GameObject.Find also accepts a path with slashes,
		/// such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that no object uses gives an empty array here; Unity throws when the tag is not
		/// defined in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Collider collider { get { return gameObject.collider; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return Tree().SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component { return Tree().SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray(); }

		// This object and its descendants, depth first.
		internal IEnumerable<GameObject> Tree()
		{
			yield return gameObject;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.Tree()) yield return g;
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				// Only a change to true sends a message; Unity also sends OnDisable when a
				// behaviour is disabled, which this setter never does.
				if (value && gameObject.activeInHierarchy && this is MonoBehaviour && ((MonoBehaviour)this).awoken) Engine.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = (T)Activator.CreateInstance(typeof(T));
			Engine.Send(o, "Awake");
			Engine.Send(o, "OnEnable");
			return o;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public class Transform : Component
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform up;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Transform parent { get { return up; } set { SetParent(value); } }
		public Vector3 position {
			get { return up == null ? lp : up.TransformPoint(lp); }
			set { lp = up == null ? value : up.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return up == null ? lr : up.rotation * lr; }
			set { lr = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}
		public Vector3 lossyScale { get { return up == null ? ls : Vector3.Scale(up.lossyScale, ls); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public int childCount { get { return children.Count; } }
		public Transform root { get { return up == null ? this : up.root; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lp + lr * Vector3.Scale(ls, p);
			return up == null ? local : up.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((up == null ? p : up.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void SetParent(Transform p)
		{
			for (Transform a = p; a != null; a = a.up)
				if (a == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (up != null) up.children.Remove(this);
			up = p;
			if (p != null) p.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Looks among direct children by exact name only; Unity's Transform.Find also follows
		/// paths such as "a/b".
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}
}
