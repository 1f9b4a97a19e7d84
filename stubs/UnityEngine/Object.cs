// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's
// "fake null" (a destroyed object compares equal to null), Destroy, Instantiate and object search.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Gives engine objects Unity's fake null, where == and the bool conversion treat a destroyed
	/// object as null, and passes Destroy and Instantiate on to the frame loop and the cloner.
	/// Unlike Unity, Destroy has no overload taking a delay, and Instantiate has no overload taking
	/// only a parent.
	/// </summary>
	public class Object {
		private static int nextInstanceId = 1;
		private int instanceId = nextInstanceId++;
		private string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal Object ShallowCopy() {
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextInstanceId++;
			copy.destroyed = false;
			return copy;
		}

		// The copy Instantiate makes of an object that is not a GameObject or a Component.
		internal virtual Object CopyAsset() => ShallowCopy();

		internal static bool IsAlive(Object o) => (object)o != null && !o.destroyed;

		public static implicit operator bool(Object exists) => IsAlive(exists);

		public static bool operator ==(Object x, Object y) {
			bool xNull = !IsAlive(x), yNull = !IsAlive(y);
			if (xNull && yNull) return true;
			if (xNull || yNull) return false;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public override bool Equals(object other) {
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() => instanceId;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) {
			if (!IsAlive(obj)) return;
			Engine.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj) {
			if (!IsAlive(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if (IsAlive(go)) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null);

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
			return (T)Cloner.Clone(original, parent, worldPositionStays, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Cloner.Clone(original, null, true, new ClonePose(position, rotation));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)Cloner.Clone(original, parent, true, new ClonePose(position, rotation));
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> result = new List<T>();
			foreach (Object o in Engine.FindObjects(typeof(T))) result.Add((T)o);
			return result.ToArray();
		}
	}

	internal struct ClonePose {
		public Vector3 position;
		public Quaternion rotation;

		public ClonePose(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}
	}
}
