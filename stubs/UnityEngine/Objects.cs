// Plain stand-in for Unity's engine: the object model (Object with Unity's "fake null",
// GameObject, Component, Transform, Behaviour, MonoBehaviour), Instantiate/Destroy, messages sent
// by reflection, and the frame loop (Engine, Time). Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		internal int id = NewId();
		internal static int NewId() => ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		/// <summary>
		/// A Transform passed here ends up marked destroyed. Unity refuses to destroy a Transform
		/// component and logs an error instead.
		/// </summary>
		public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0f);
		public static void DestroyObject(Object obj) => Engine.QueueDestroy(obj, 0f);

		/// <summary>Components (or GameObjects) of that type on active scene objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.InScene || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefabRoot;
		internal Transform trans;
		bool activeFlag = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			trans = new Transform();
			Attach(trans);
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(bool bare) { }

		public Transform transform => trans;
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (trans.parentT == null || trans.parentT.gameObject.activeInHierarchy);
		/// <summary>Part of the scene: not destroyed and not (under) a prefab.</summary>
		internal bool InScene { get { if (destroyed) return false; for (Transform t = trans; t != null; t = t.parentT) if (t.go.prefabRoot) return false; return true; } }
		internal bool Running => InScene && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			var all = new List<GameObject>();
			trans.Collect(all, true);
			var was = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) was[i] = all[i].activeInHierarchy;
			activeFlag = value;
			if (Engine.quiet || !InScene) return;
			for (int i = 0; i < all.Count; i++)
				if (all[i].activeInHierarchy != was[i]) Engine.ActivationChanged(all[i], !was[i]);
		}
		internal void SetActiveRaw(bool v) => activeFlag = v;

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform t) trans = t;
			components.Add(c);
			Engine.Register(c);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && !Engine.quiet && Running) Engine.Wake(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		/// <summary>Itself first, then children depth-first; inactive objects included.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(true);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var all = new List<GameObject>();
			trans.Collect(all, includeInactive);
			var l = new List<T>();
			foreach (GameObject g in all) foreach (Component c in g.components) if (!c.destroyed && c is T x) l.Add(x);
			return l.ToArray();
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				MethodInfo m = Messages.Find(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("error: SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Compares the whole name only, so a path such as "a/b" finds nothing unless an object has
		/// exactly that name. Unity's Find treats '/' as a path separator.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.name == name && go.Running) return go;
			return null;
		}
		/// <summary>
		/// A tag that matches no object gives null here, and an empty array below. Unity throws for
		/// a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.Running) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.Running) l.Add(go);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }

		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public AudioSource audio => go.audio;

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();

		/// <summary>Called on the copy after Instantiate's MemberwiseClone, before fields are remapped.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; EnabledChanged(); }
		}
		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		internal override void EnabledChanged()
		{
			if (Engine.quiet || !awoken || !go.Running) return;
			if (enabled && !live) { live = true; Engine.Send(this, Msg.OnEnable); }
			else if (!enabled && live) { live = false; Engine.Send(this, Msg.OnDisable); }
		}
		internal override void OnCloned() { awoken = started = live = false; }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> childList = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		internal override void OnCloned() { childList = new List<Transform>(childList); }

		internal void Collect(List<GameObject> into, bool includeInactive)
		{
			if (!includeInactive && !go.activeSelf) return;
			into.Add(go);
			foreach (Transform c in childList) c.Collect(into, includeInactive);
		}

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 localScale { get => scale; set => scale = value; }

		public Vector3 position
		{
			get => parentT == null ? localPos : parentT.TransformPoint(localPos);
			set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		/// <summary>
		/// With worldPositionStays, only the world position and rotation are restored, and
		/// localScale keeps its old value. Unity also adjusts localScale so that the world scale
		/// stays the same.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 wp = position; Quaternion wr = rotation;
			parentT?.childList.Remove(this);
			parentT = p;
			p?.childList.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
		}

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space space) => position += space == Space.Self ? TransformDirection(t) : t;
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRot = localRot * q; else rotation = q * rotation;
		}
		/// <summary>Unity 4's obsolete form: radians about a world axis through its own position.</summary>
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		/// <summary>Unity 4's obsolete form: radians about a local axis.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	/// <summary>The script messages the engine sends.</summary>
	internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit, OnCollisionEnter, OnApplicationPause, Count }

	internal static class Messages
	{
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> byName = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The most derived instance method of that name (public or private) with at most one parameter.</summary>
		internal static MethodInfo Find(Type type, string name)
		{
			if (byName.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			byName[(type, name)] = found;
			return found;
		}
		internal static MethodInfo Get(Type type, Msg msg)
		{
			if (!cache.TryGetValue(type, out MethodInfo[] ms))
			{
				ms = new MethodInfo[(int)Msg.Count];
				for (int i = 0; i < ms.Length; i++) ms[i] = Find(type, ((Msg)i).ToString());
				cache[type] = ms;
			}
			return ms[(int)msg];
		}
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(mb, m.Name, e.InnerException ?? e); }
			catch (ArgumentException e) { Report(mb, m.Name, e); }
		}
		internal static void Report(object where, string method, Exception e)
		{
			string type = where is Type t ? t.Name : where.GetType().Name;
			Console.WriteLine("exception: " + type + "." + method + ": " + e.GetType().Name + ": " + e.Message);
		}
	}

	/// <summary>Instantiate: deep copy of a hierarchy with references inside it remapped to the copy.</summary>
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) l.Add(f);
			return fieldCache[type] = l.ToArray();
		}

		/// <summary>
		/// Every field is copied by MemberwiseClone, and reference fields are then remapped or
		/// copied by Map. This includes private, non-serialized ones such as dictionaries. Unity's
		/// Instantiate copies only serialized fields and leaves the rest at their initial values.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) { var copy = (Object)memberwise.Invoke(original, null); copy.id = Object.NewId(); return copy; }

			var map = new Dictionary<Object, Object>();
			var srcObjs = new List<GameObject>();
			srcRoot.transform.Collect(srcObjs, true);
			var newObjs = new List<GameObject>();
			foreach (GameObject g in srcObjs)
			{
				var n = new GameObject(true) { name = g.name, tag = g.tag, layer = g.layer };
				n.SetActiveRaw(g.activeSelf);
				map[g] = n;
				newObjs.Add(n);
				Engine.objects.Add(n);
			}
			var newComps = new List<Component>();
			for (int i = 0; i < srcObjs.Count; i++)
				foreach (Component c in srcObjs[i].components)
				{
					if (c.destroyed) continue;
					var n = (Component)memberwise.Invoke(c, null);
					n.id = Object.NewId();
					n.OnCloned();
					map[c] = n;
					newComps.Add(n);
				}
			foreach (Component n in newComps)
			{
				Remap(n, map);
				n.go.components.Add(n);
				Engine.Register(n);
			}
			foreach (GameObject n in newObjs)
				foreach (Component c in n.components) if (c is Transform t) { n.trans = t; break; }
			GameObject root = newObjs[0];
			root.transform.parentT = null;
			root.name = srcRoot.name + "(Clone)";
			root.transform.position = position ?? srcRoot.transform.position;
			root.transform.rotation = rotation ?? srcRoot.transform.rotation;
			if (!Engine.quiet)
				foreach (GameObject n in newObjs)
					if (n.Running) Engine.ActivationChanged(n, true);
			return original is GameObject ? root : map[original];
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : v;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object r2)) copy.SetValue(r2, i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object r3) ? r3 : e);
				return copy;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().Namespace == "System.Collections.Generic")
			{
				try { return Activator.CreateInstance(v.GetType(), v); } catch (Exception) { return v; }
			}
			return v;
		}

		static void Remap(Component n, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(n.GetType()))
			{
				object v = f.GetValue(n);
				if (v == null || v is Delegate) continue;
				object r = Map(v, map);
				if (!ReferenceEquals(r, v)) f.SetValue(n, r);
			}
		}
	}

	public static class Time
	{
		internal static bool inFixed;
		/// <summary>
		/// Each Step advances Time.time by exactly 1/60 s. So deltaTime outside FixedUpdate and
		/// smoothDeltaTime never vary, unlike Unity's measured frame times.
		/// </summary>
		public const float frameDelta = 1f / 60f;
		public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
		public static float smoothDeltaTime => frameDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>Host side of the stand-in: scene loading and the frame loop (not part of Unity).</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static bool quiet;
		static List<Action> later = new List<Action>();
		static readonly List<(Object obj, float when)> toDestroy = new List<(Object, float)>();
		static bool needCompact;

		public static List<string> SoundsStarted = new List<string>();

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) scripts.Add(mb);
			else if (c is Collider col) colliders.Add(col);
			else if (c is Rigidbody rb) bodies.Add(rb);
		}

		public static void LoadScene(Action build)
		{
			quiet = true;
			try { build(); }
			finally { quiet = false; }
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.destroyed && mb.go.Running) Wake(mb);
		}

		public static GameObject Prefab(GameObject go)
		{
			go.prefabRoot = true;
			return go;
		}

		public static void Later(Action a) => later.Add(a);

		internal static void Send(MonoBehaviour mb, Msg msg, object arg = null)
		{
			MethodInfo m = Messages.Get(mb.GetType(), msg);
			if (m == null) return;
			Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		/// <summary>Awake if never awoken, then OnEnable if enabled (the script's object is active in the scene).</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Send(mb, Msg.Awake); }
			if (mb.enabled && !mb.live && !mb.destroyed && mb.go.Running) { mb.live = true; Send(mb, Msg.OnEnable); }
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (nowActive) { if (go.Running) Wake(mb); }
				else if (mb.live) { mb.live = false; Send(mb, Msg.OnDisable); }
			}
		}

		static bool Live(MonoBehaviour mb) => mb.live && !mb.destroyed && mb.go.activeInHierarchy;
		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.started) return;
			mb.started = true;
			Send(mb, Msg.Start);
		}
		static void SendAll(Msg msg, object arg = null)
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
			{
				if (!Live(mb)) continue;
				if (msg != Msg.OnApplicationPause) EnsureStarted(mb);
				if (Live(mb)) Send(mb, msg, arg);
			}
		}

		public static void ApplicationPause(bool paused) => SendAll(Msg.OnApplicationPause, paused);

		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.frameDelta;
			var now = later; later = new List<Action>();
			foreach (Action a in now)
			{
				try { a(); }
				catch (Exception e) { Messages.Report(typeof(Engine), "Later", e); }
			}
			foreach (MonoBehaviour mb in scripts.ToArray()) if (Live(mb)) EnsureStarted(mb);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				try { SendAll(Msg.FixedUpdate); Physics.Step(Time.fixedDeltaTime); }
				finally { Time.inFixed = false; }
			}
			SendAll(Msg.Update);
			SendAll(Msg.LateUpdate);
			GUI.BeginPass();
			try { SendAll(Msg.OnGUI); }
			finally { GUI.EndPass(); }
			DestroyDue();
			Input.EndFrame();
			if (needCompact) Compact();
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / Time.frameDelta);
			for (int i = 0; i < n; i++) Step();
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			toDestroy.Add((obj, Time.time + delay));
		}

		static void DestroyDue()
		{
			if (toDestroy.Count == 0) return;
			var due = new List<Object>();
			for (int i = toDestroy.Count - 1; i >= 0; i--)
				if (toDestroy[i].when <= Time.time + 1e-5f) { due.Insert(0, toDestroy[i].obj); toDestroy.RemoveAt(i); }
			foreach (Object o in due) DestroyNow(o);
		}

		static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			needCompact = true;
			if (o is GameObject go)
			{
				var all = new List<GameObject>();
				go.transform.Collect(all, true);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, Msg.OnDisable); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) Send(mb, Msg.OnDestroy);
				go.transform.parentT?.childList.Remove(go.transform);
				foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) { if (mb.live) { mb.live = false; Send(mb, Msg.OnDisable); } if (mb.awoken) Send(mb, Msg.OnDestroy); }
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Compact()
		{
			needCompact = false;
			objects.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(s => s.destroyed);
			colliders.RemoveAll(s => s.destroyed);
			bodies.RemoveAll(s => s.destroyed);
			Physics.Forget();
		}
	}
}
