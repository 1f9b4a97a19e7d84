// Stand-in for the Unity engine (UnityEngine): the player loop. Keeps the scene's objects, runs the MonoBehaviour
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), destroys objects
// at the end of the frame, loads the scenes the host registered and advances the clock by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool creatingAsset;
		internal static bool inFrame;
		internal static bool quitRequested;
		private static bool quitMessageSent;
		internal static bool suspendLifecycle;
		private static bool objectsDirty;
		private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static readonly List<Exception> exceptions = new List<Exception>();

		internal static void Register(GameObject go) => objects.Add(go);

		// The number of the frame running now, or of the next one between frames.
		internal static int CurrentOrNextFrame => inFrame ? Time.frameCount : Time.frameCount + 1;

		internal static IEnumerable<GameObject> AllActive() {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) yield return go;
			}
		}

		internal static List<Object> FindObjects(Type type) {
			List<Object> result = new List<Object>();
			foreach (GameObject go in AllActive()) {
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) result.Add(c);
				}
			}
			return result;
		}

		internal static GameObject FindByPath(string path) {
			bool fromRoot = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in AllActive()) {
				if (go.name != parts[0]) continue;
				if (fromRoot && go.transform.parentTransform != null) continue;
				if (rest.Length == 0) return go;
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- lifecycle ----

		internal static void RefreshHierarchy(GameObject root) {
			if (suspendLifecycle) return;
			foreach (GameObject go in root.Walk(true)) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb) RefreshState(mb);
				}
			}
		}

		internal static void RefreshState(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || suspendLifecycle || mb.destroyed || mb.owner == null || mb.owner.destroyed) return;
			bool activeH = mb.owner.activeInHierarchy;
			if (activeH && !mb.awoken) {
				mb.awoken = true;
				Messages.Call(mb, "Awake");
				if (mb.destroyed || !mb.owner.activeInHierarchy) return;
			}
			bool want = activeH && mb.enabled && mb.awoken;
			if (want && !mb.onEnableCalled) {
				mb.onEnableCalled = true;
				Messages.Call(mb, "OnEnable");
				if (!mb.started && !mb.startQueued) {
					mb.startQueued = true;
					startQueue.Add(mb);
				}
			} else if (!want) {
				Disable(mb);
			}
			if (!activeH) Coroutines.StopAll(mb);
		}

		internal static Component ReplaceWithRectTransform(GameObject go) {
			Transform old = go.transformComponent;
			RectTransform rt = new RectTransform();
			rt.CopyLocalFrom(old);
			rt.owner = go;
			rt.parentTransform = old.parentTransform;
			rt.children = old.children;
			if (old.parentTransform != null) {
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = rt;
			}
			foreach (Transform child in rt.children) child.parentTransform = rt;
			go.components[go.components.IndexOf(old)] = rt;
			go.transformComponent = rt;
			old.destroyed = true;
			return rt;
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj) => destroyQueue.Add(obj);

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			GameObject go = obj as GameObject;
			List<GameObject> all = go != null ? new List<GameObject>(go.Walk(true)) : new List<GameObject>();
			List<Component> parts = new List<Component>();
			foreach (GameObject g in all) parts.AddRange(g.components);
			if (obj is Component single) parts.Add(single);
			foreach (Component c in parts) {
				if (c is MonoBehaviour mb) Disable(mb);
			}
			foreach (Component c in parts) {
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
			}
			foreach (Component c in parts) {
				if (c is MonoBehaviour mb) {
					Coroutines.StopAll(mb);
					startQueue.Remove(mb);
				}
				c.destroyed = true;
			}
			obj.destroyed = true;
			if ((object)go != null) {
				foreach (GameObject g in all) g.destroyed = true;
				objectsDirty = true;
				Transform t = go.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
			} else if (obj is Component c && c.owner != null) {
				c.owner.components.Remove(c);
			}
		}

		private static void Disable(MonoBehaviour mb) {
			if (!mb.onEnableCalled) return;
			mb.onEnableCalled = false;
			Messages.Call(mb, "OnDisable");
		}

		private static void ProcessDestroys() {
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			if (objectsDirty) {
				objects.RemoveAll(g => g.destroyed);
				objectsDirty = false;
			}
		}

		// ---- scenes ----

		// Destroys every scene root; those marked DontDestroyOnLoad only when asked.
		private static void DestroyRoots(bool evenDontDestroyOnLoad) {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parentTransform == null && (evenDontDestroyOnLoad || !go.dontDestroyOnLoad)) DestroyNow(go);
			}
		}

		internal static void LoadPendingScene() {
			while (pendingScene != null) {
				string sceneName = pendingScene;
				pendingScene = null;
				DestroyRoots(false);
				if (scenes.TryGetValue(sceneName, out Action build)) {
					try {
						build();
					} catch (Exception e) {
						Debug.LogException(e);
					}
				} else {
					Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				}
			}
		}

		// ---- the frame loop ----

		private static void RunPendingStarts() {
			while (startQueue.Count > 0) {
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch) {
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			}
		}

		private static List<MonoBehaviour> LiveBehaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllActive()) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb) list.Add(mb);
				}
			}
			return list;
		}

		private static void Broadcast(string message) {
			foreach (MonoBehaviour mb in LiveBehaviours()) {
				if (mb.started && mb.onEnableCalled && !mb.destroyed) Messages.Call(mb, message);
			}
		}

		internal static void RunFrame() {
			inFrame = true;
			try {
				Time.BeginFrame();
				Input.BeginFrame();
				LoadPendingScene();
				RunPendingStarts();
				// Fixed steps repeat until the fixed clock catches up with Time.time, with no
				// limit on how many run in one frame; Unity caps the catch-up through
				// Time.maximumDeltaTime.
				while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1E-5f) {
					Time.fixedTime += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try {
						Broadcast("FixedUpdate");
						if (Physics2D.autoSimulation) Physics2D.Step(Time.fixedDeltaTime);
					} finally {
						Time.inFixedStep = false;
					}
					RunPendingStarts();
				}
				RunPendingStarts();
				Broadcast("Update");
				Coroutines.Run();
				RunPendingStarts();
				Broadcast("LateUpdate");
				// OnGUI is sent once per frame here, unlike Unity, which calls it several times
				// per frame (at least a layout and a repaint pass).
				Broadcast("OnGUI");
				ProcessDestroys();
				SendQuitIfRequested();
			} finally {
				inFrame = false;
			}
		}

		// After Application.Quit: OnApplicationQuit once to every live behaviour.
		internal static void SendQuitIfRequested() {
			// Only OnApplicationQuit is sent and the objects stay alive until Reset; Unity then
			// goes on to disable and destroy every object, sending OnDisable and OnDestroy after
			// OnApplicationQuit.
			if (!quitRequested || quitMessageSent) return;
			quitMessageSent = true;
			foreach (MonoBehaviour mb in LiveBehaviours()) {
				if (!mb.destroyed) Messages.Call(mb, "OnApplicationQuit");
			}
		}

		internal static void Reset() {
			DestroyRoots(true);
			objects.Clear();
			startQueue.Clear();
			destroyQueue.Clear();
			Coroutines.Clear();
			pendingScene = null;
			quitRequested = false;
			quitMessageSent = false;
			exceptions.Clear();
			Time.Reset();
			Input.Clear();
			Resources.Clear();
			PlayerPrefs.Forget();
			Physics2D.Reset();
		}
	}

	// Finds and calls message methods (private or public; no argument, or the one a message carries) by reflection.
	internal static class Messages {
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static readonly Dictionary<KeyValuePair<Type, string>, List<MethodInfo>> named = new Dictionary<KeyValuePair<Type, string>, List<MethodInfo>>();

		internal static MethodInfo Find(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			foreach (MethodInfo m in Named(type, name)) {
				if (m.GetParameters().Length == 0) {
					found = m;
					break;
				}
			}
			cache[key] = found;
			return found;
		}

		// The script's methods of that name, the most derived class first.
		private static List<MethodInfo> Named(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			if (named.TryGetValue(key, out List<MethodInfo> found)) return found;
			found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition) found.Add(m);
				}
			}
			named[key] = found;
			return found;
		}

		// Calls the method of that name taking the value (or nothing) on every script of the active object.
		internal static void SendToObject(GameObject go, string name, object value) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, name, value);
			}
		}

		private static void Send(MonoBehaviour mb, string name, object value) {
			foreach (MethodInfo m in Named(mb.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length > 1 || (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(value))) continue;
				Invoke(mb, m, ps.Length == 0 ? null : new[] { value });
				return;
			}
		}

		internal static void Call(MonoBehaviour mb, string name) {
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			if (Invoke(mb, m, null) is IEnumerator routine && !mb.destroyed) Coroutines.Start(mb, routine);
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}

	// Runs coroutines after Update; they yield null (the next frame), WaitForSeconds or a nested IEnumerator.
	internal static class Coroutines {
		private static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine co in running.ToArray()) {
				if ((object)co.owner == owner) Finish(co);
			}
		}

		internal static void Clear() => running.Clear();

		private static void Finish(Coroutine co) {
			co.finished = true;
			co.stack.Clear();
			running.Remove(co);
		}

		private static bool Ready(Coroutine co) {
			if (Time.frameCount < co.readyFrame) return false;
			return !(co.waitingOn is WaitForSeconds) || Time.time >= co.waitUntil;
		}

		internal static void Run() {
			foreach (Coroutine co in running.ToArray()) {
				if (co.finished) continue;
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) {
					Finish(co);
					continue;
				}
				if (Ready(co)) Step(co);
			}
		}

		private static void Step(Coroutine co) {
			while (!co.finished) {
				IEnumerator top = co.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.finished) return;
				if (!moved) {
					co.stack.Pop();
					if (co.stack.Count == 0) {
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.waitingOn = y;
				co.readyFrame = Time.frameCount + 1;
				if (y is IEnumerator nested) {
					co.stack.Push(nested);
					continue;
				}
				// Any yielded value other than an IEnumerator or WaitForSeconds, a Coroutine
				// included, resumes on the next frame here; Unity makes a coroutine that yields a
				// Coroutine wait until that one has finished.
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.m_Seconds;
				return;
			}
		}
	}
}
