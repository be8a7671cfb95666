// Stand-in for the Unity engine: the host's frame loop, scenes, messages, coroutines, cloning and
// destruction. The example and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool makingPrefab;
		static int loading;
		static List<Component> pendingWake = new List<Component>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static object pendingLevel;
		internal static AsyncOperation pendingAsync;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Every exception a script threw; the loop logs it and goes on, as Unity does.</summary>
		public static List<Exception> errors = new List<Exception>();

		/// <summary>Registers a scene builder under the next build index.</summary>
		public static int AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
			return scenes.Count - 1;
		}

		/// <summary>Clears scenes, objects, time, input and the screen, for a fresh run.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			pendingWake.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			errors.Clear();
			pendingLevel = null;
			pendingAsync = null;
			Time.Reset();
			Input.Reset();
			Screen.width = 1920;
			Screen.height = 1080;
			Application.loadedLevel = 0;
			Application.loadedLevelName = string.Empty;
			Application.openedURLs.Clear();
			Physics.contacts.Clear();
		}

		/// <summary>Makes a prefab: a GameObject kept out of the scene, only copied by Instantiate.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			makingPrefab = true;
			try {
				GameObject g = new GameObject(name);
				build(g);
				return g;
			} finally {
				makingPrefab = false;
			}
		}

		/// <summary>Builds objects as a scene file would: Awake and OnEnable run once all are built.</summary>
		public static void Build(Action build)
		{
			loading++;
			try {
				build();
			} finally {
				loading--;
			}
			if (loading == 0) {
				List<Component> wake = pendingWake.ToList();
				pendingWake.Clear();
				foreach (Component c in wake) Wake(c);
			}
		}

		public static void LoadLevel(object level)
		{
			int index = level is int ? (int)level : scenes.FindIndex(s => s.Key == (string)level);
			if (index < 0 || index >= scenes.Count) {
				Debug.Log("Level '" + level + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			Physics.contacts.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Build(scenes[index].Value);
		}

		internal static int SceneCount { get { return scenes.Count; } }

		/// <summary>Runs frames of 0.02 s in Unity's order.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void StepSeconds(float seconds)
		{
			Step(Mathf.CeilToInt(seconds / Time.fixedDeltaTime - 0.001f));
		}

		/// <summary>An editor update: Update, then LateUpdate, of [ExecuteInEditMode] scripts with isPlaying false.</summary>
		public static void EditStep()
		{
			Application.isPlaying = false;
			try {
				foreach (MonoBehaviour b in Live().Where(b => b.GetType().IsDefined(typeof(ExecuteInEditMode), true))) {
					if (!b.started) {
						b.started = true;
						Send(b, "Start");
					}
					if (Runs(b)) Send(b, "Update");
				}
				foreach (MonoBehaviour b in Live().Where(b => b.started && b.GetType().IsDefined(typeof(ExecuteInEditMode), true)))
					if (Runs(b)) Send(b, "LateUpdate");
			} finally {
				Application.isPlaying = true;
			}
		}

		static void Frame()
		{
			Time.Advance();
			Starts();
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame to keep to the fixed timestep.
			Call("FixedUpdate");
			Physics.Step();
			Starts();
			Call("Update");
			RunCoroutines();
			Starts();
			Call("LateUpdate");
			GUI.drawn.Clear();
			// OnGUI runs once per frame here; Unity calls it once for each GUI event, so several
			// times a frame.
			Call("OnGUI");
			foreach (AudioSource a in Find(typeof(AudioSource), false))
				if (a.isPlaying) a.time += Time.deltaTime;
			foreach (var d in pendingDestroy.ToArray()) {
				if (d.Value <= Time.time) {
					pendingDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (pendingAsync != null && pendingAsync.allowSceneActivation) {
				pendingAsync.isDone = true;
				pendingLevel = pendingAsync.level;
				pendingAsync = null;
			}
			if (pendingLevel != null) {
				object level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Starts()
		{
			foreach (MonoBehaviour b in Live().ToArray()) {
				if (b.awoken && !b.started && Runs(b)) {
					b.started = true;
					object r = Send(b, "Start");
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
				}
			}
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.started && Runs(b)) Send(b, method);
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls an event method by name, at any access level, as Unity's messages do.</summary>
		public static object Send(object target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			try {
				return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			} catch (TargetInvocationException e) {
				errors.Add(e.InnerException);
				Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>Sends a message to the enabled scripts of a GameObject.</summary>
		internal static void Message(GameObject g, string name, object arg)
		{
			// Disabled scripts get no message here; Unity also delivers collision messages to
			// disabled MonoBehaviours.
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
				if (Runs(b) && b.awoken) Send(b, name, arg);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (loading > 0) pendingWake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled) Send(b, "OnEnable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				errors.Add(e);
				Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			object w = c.routine.Current;
			c.waitFor = w is IEnumerator ? StartCoroutine(c.owner, (IEnumerator)w) : w;
			if (w is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.lastFrame == Time.frameCount) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(c);
					continue;
				}
				if (c.waitFor is WaitForSeconds && Time.time < c.resumeAt - 1e-4f) continue;
				if (c.waitFor is Coroutine && !((Coroutine)c.waitFor).done) continue;
				if (c.waitFor is AsyncOperation && !((AsyncOperation)c.waitFor).isDone) continue;
				Advance(c);
			}
		}

		internal static void Destroy(Object o, float t)
		{
			if (o != null) pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null) {
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				// Neither OnDisable nor OnDestroy is sent here, while Unity calls both on an
				// active script that it destroys.
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			} else if (o is Component) {
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		internal static Object[] Find(Type type, bool inactive)
		{
			IEnumerable<GameObject> all = objects.Where(g => !g.destroyed && (inactive || g.activeInHierarchy));
			if (type == typeof(GameObject)) return all.ToArray();
			return all.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		/// <summary>Deep copy of a GameObject tree; references inside the tree point into the copy.</summary>
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(root, map, made);
			foreach (Component c in made) CopyFields(c, (Component)map.First(p => p.Value == c).Key, map);
			copy.name = root.name + "(Clone)";
			copy.transform.position = root.transform.position;
			copy.transform.rotation = root.transform.rotation;
			foreach (Component c in made) Added(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map, List<Component> made)
		{
			bool prefab = makingPrefab;
			makingPrefab = false;
			GameObject copy = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			makingPrefab = prefab;
			map[g] = copy;
			map[g.transform] = copy.transform;
			copy.transform.lp = g.transform.lp;
			copy.transform.lr = g.transform.lr;
			copy.transform.ls = g.transform.ls;
			foreach (Component c in g.components.Skip(1)) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform child in g.transform.children) {
				GameObject cc = CopyTree(child.gameObject, map, made);
				cc.transform.up = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(Component to, Component from, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					object v = f.GetValue(from);
					if (v == null || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!(v is Object) && !(v is IList) && !(v is string) && !f.FieldType.IsValueType && !f.FieldType.IsSerializable) continue;
					f.SetValue(to, Remap(v, map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) return map.ContainsKey(o) ? map[o] : o;
			Array a = v as Array;
			if (a != null) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			// Any other reference, such as a [Serializable] class instance, is shared by the
			// original and the copy; Unity's Instantiate gives the copy its own instance of each
			// serialized class.
			return v;
		}
	}
}
