// Stand-in for the Unity engine (UnityEngine): GameObject, a named node holding a Transform and components,
// with active state, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool active = true;
		internal bool inScene = true;
		internal bool dontDestroyOnLoad;
		private int layerIndex;
		private string tagName = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, new Type[0]) {
		}

		public GameObject(string name, params Type[] components) {
			Type[] types = components ?? new Type[0];
			this.name = name;
			inScene = !Engine.creatingAsset;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			transformComponent = rect ? new RectTransform() : new Transform();
			transformComponent.owner = this;
			this.components.Add(transformComponent);
			if (inScene) Engine.Register(this);
			foreach (Type t in types) {
				if (t == typeof(RectTransform) || t == typeof(Transform)) continue;
				AddComponent(t);
			}
		}

		// Used by Instantiate: a scene object that gets a copy of the original's Transform.
		internal GameObject(string name, Transform transform) {
			this.name = name;
			transformComponent = transform;
			transformComponent.owner = this;
			components.Add(transformComponent);
			Engine.Register(this);
		}

		public Transform transform => transformComponent;

		public GameObject gameObject => this;

		public int layer {
			get { return layerIndex; }
			set {
				if (value < 0 || value > 31) {
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				layerIndex = value;
			}
		}

		public string tag {
			get { return tagName; }
			// Any string is accepted in this stub; Unity rejects a tag that is not defined in the
			// project's tag manager with an error.
			set { tagName = value ?? "Untagged"; }
		}

		public bool activeSelf => active;

		// An object is in the scene when its root is: objects put under a loaded prefab are part of the asset.
		private bool InScene => transformComponent.root.owner.inScene;

		public bool activeInHierarchy {
			get {
				if (destroyed) return false;
				Transform t = transformComponent;
				for (; t.parentTransform != null; t = t.parentTransform) {
					if (!t.owner.active) return false;
				}
				return t.owner.active && t.owner.inScene;
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType) {
			if (componentType == typeof(Transform)) return null;
			if (componentType == typeof(RectTransform)) {
				if (transformComponent is RectTransform) return null;
				return Engine.ReplaceWithRectTransform(this);
			}
			if (componentType.IsAbstract) throw new ArgumentException("Cannot add component of abstract type " + componentType.Name);
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is Behaviour b) Engine.RefreshState(b);
			return c;
		}

		// Puts a component on this object without running its messages.
		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
			c.Attached();
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> result = new List<T>();
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) result.Add(t);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			foreach (GameObject go in Walk(includeInactive)) {
				T t = go.GetComponent<T>();
				if (t != null) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> result = new List<T>();
			foreach (GameObject go in Walk(false)) result.AddRange(go.GetComponents<T>());
			return result.ToArray();
		}

		// This object and its descendants, depth first; inactive ones only when asked (or outside a scene).
		internal IEnumerable<GameObject> Walk(bool includeInactive) {
			if (!includeInactive && InScene && !activeInHierarchy) yield break;
			yield return this;
			for (int i = 0; i < transformComponent.children.Count; i++) {
				foreach (GameObject go in transformComponent.children[i].owner.Walk(includeInactive)) yield return go;
			}
		}

		public static GameObject Find(string name) => Engine.FindByPath(name);
	}
}
