// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, the parts attached to a GameObject.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject => owner;

		// Called when the component is put on a GameObject (added or cloned).
		internal virtual void Attached() {
		}

		// Called on a copy made by Instantiate: a component gives the copy its own containers.
		internal virtual void OnCloned() {
		}

		public Transform transform => owner.transform;

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() => owner.GetComponent<T>();

		public T[] GetComponents<T>() => owner.GetComponents<T>();

		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component {
		private bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null) Engine.RefreshState(this);
			}
		}

		public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
	}
}
