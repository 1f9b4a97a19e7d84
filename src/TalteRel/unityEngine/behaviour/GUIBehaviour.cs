using System.Collections.Generic;
using Assets.game;
using Assets.game.common.locale;
using UnityEngine;

namespace TalteRel.unityEngine.behaviour {
	/// <summary>
	/// A screen element: either an existing GameObject, or built by Create from a template or from
	/// the prefab at prefabPath (a Resources path) under parent. Named children are looked up after
	/// CreateElementsMap. OnChangeLocale is called whenever Locale.EVENT_CHANGE_LOCALE is raised
	/// until the element is dropped; Drop destroys its GameObject.
	/// </summary>
	public abstract class GUIBehaviour : ControlLoopBehaviour {
		private readonly Dictionary<string, GameObject> elements = new Dictionary<string, GameObject>();
		private readonly GameObject template;

		public GameObject gameObject { get; private set; }

		public RectTransform rectTransform { get; private set; }

		public RectTransform parent { get; private set; }

		protected string prefabPath { get; set; }

		protected GUIBehaviour(string prefabPath, RectTransform parent) {
			this.prefabPath = prefabPath;
			this.parent = parent;
			GEvent.Attach(Locale.EVENT_CHANGE_LOCALE, ChangeLocale, this);
		}

		protected GUIBehaviour(GameObject template, RectTransform parent) {
			this.template = template;
			this.parent = parent;
			GEvent.Attach(Locale.EVENT_CHANGE_LOCALE, ChangeLocale, this);
		}

		protected GUIBehaviour(GameObject gameObject) {
			SetGameObject(gameObject);
			GEvent.Attach(Locale.EVENT_CHANGE_LOCALE, ChangeLocale, this);
		}

		/// <summary>
		/// Instantiates the template or prefab under parent, named as it, then initializes.
		/// </summary>
		public virtual void Create() {
			if (gameObject == null) {
				GameObject source = template != null ? template : Resources.Load<GameObject>(prefabPath);
				SetGameObject(Object.Instantiate(source, parent, false));
				gameObject.name = source.name;
			}

			Initialize();
		}

		/// <summary>
		/// Maps every descendant whose name starts with prefix (all of them for an empty prefix).
		/// </summary>
		public void CreateElementsMap(string prefix = "") {
			elements.Clear();
			AddElements(gameObject.transform, prefix);
		}

		public bool Exist(string name) {
			return elements.ContainsKey(name);
		}

		public GameObject GetElement(string name) {
			return elements[name];
		}

		public T GetElementComponent<T>(string name) where T : Component {
			return GetElement(name).GetComponent<T>();
		}

		public RectTransform GetRectTransform(string name) {
			return GetElementComponent<RectTransform>(name);
		}

		public void SetActive(bool active) {
			gameObject.SetActive(active);
		}

		protected virtual void OnChangeLocale() {
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			base.Drop();

			if (gameObject != null) {
				Object.Destroy(gameObject);
			}
		}

		private void SetGameObject(GameObject go) {
			gameObject = go;
			rectTransform = go.GetComponent<RectTransform>();
		}

		private void AddElements(Transform root, string prefix) {
			for (int i = 0; i < root.childCount; i++) {
				Transform child = root.GetChild(i);

				if (child.name.StartsWith(prefix) && !elements.ContainsKey(child.name)) {
					elements.Add(child.name, child.gameObject);
				}

				AddElements(child, prefix);
			}
		}

		private void ChangeLocale(object obj) {
			OnChangeLocale();
		}
	}
}
