// Stand-in for the Unity engine (UnityEngine): what Object.Instantiate does. A GameObject is cloned with its
// hierarchy and components; component fields are copied (Unity's rule: serialized fields of the game's scripts are
// copied, the others start from the script's initial values), references to objects inside the cloned hierarchy
// point to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	internal static class Cloner {
		internal static Object Clone(Object original, Transform parent, bool worldSpace, ClonePose? pose) {
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null) sourceGo = sourceComponent.gameObject;
			if (sourceGo == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				if (copy is Texture2D tex) tex.CopyPixelsFrom((Texture2D)original);
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> cloned = new List<Component>();
			bool wasSuspended = Engine.suspendLifecycle;
			Engine.suspendLifecycle = true;
			GameObject root;
			try {
				root = CloneNode(sourceGo, null, map, cloned);
				root.name = sourceGo.name + "(Clone)";
				foreach (Component c in cloned) Remap(c, map);
				Transform rt = root.transform;
				Transform st = sourceGo.transform;
				if (parent != null) {
					rt.SetParent(parent, worldSpace && pose == null ? true : false);
					if (pose == null && worldSpace) {
						rt.position = st.position;
						rt.rotation = st.rotation;
					}
				} else if (st.parentTransform != null) {
					rt.position = st.position;
					rt.rotation = st.rotation;
				}
				if (pose != null) {
					rt.position = pose.Value.position;
					rt.rotation = pose.Value.rotation;
				}
			} finally {
				Engine.suspendLifecycle = wasSuspended;
			}
			Engine.RefreshHierarchy(root);
			if (sourceComponent != null) return map.TryGetValue(sourceComponent, out Object result) ? result : null;
			return root;
		}

		private static GameObject CloneNode(GameObject src, Transform parentClone, Dictionary<Object, Object> map, List<Component> cloned) {
			Transform srcT = src.transform;
			Transform newT = (Transform)srcT.ShallowCopy();
			newT.ResetHierarchyLinks();
			GameObject go = new GameObject(src.name, newT, true);
			go.layer = src.layer;
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			map[srcT] = newT;
			if (parentClone != null) {
				newT.parentTransform = parentClone;
				parentClone.children.Add(newT);
			}
			foreach (Component c in src.components.ToArray()) {
				if (c == srcT || c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				if (copy is MonoBehaviour mb) {
					mb.awoken = false;
					mb.onEnableCalled = false;
					mb.started = false;
					mb.startQueued = false;
				}
				copy.OnCloned();
				go.AttachWithoutLifecycle(copy);
				map[c] = copy;
				cloned.Add(copy);
			}
			foreach (Transform child in srcT.children.ToArray()) CloneNode(child.owner, newT, map, cloned);
			return go;
		}

		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		private static FieldInfo[] Fields(Type type) {
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		private static bool IsSerialized(FieldInfo f) {
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsPublic) return true;
			return f.IsDefined(typeof(SerializeField), true);
		}

		private static void Remap(Component c, Dictionary<Object, Object> map) {
			Type type = c.GetType();
			bool script = type.Assembly != typeof(Object).Assembly;
			Component fresh = null;
			foreach (FieldInfo f in Fields(type)) {
				bool ownField = f.DeclaringType.Assembly == typeof(Object).Assembly;
				object value = f.GetValue(c);
				if (script && !ownField && !IsSerialized(f)) {
					if (fresh == null) {
						try {
							fresh = (Component)Activator.CreateInstance(type, true);
						} catch (Exception) {
							fresh = c;
						}
					}
					f.SetValue(c, f.GetValue(fresh));
					continue;
				}
				if (value is UnityEventBase ev) {
					f.SetValue(c, ev.CloneEmpty());
					continue;
				}
				object mapped = MapValue(value, map);
				if (!ReferenceEquals(mapped, value)) f.SetValue(c, mapped);
			}
		}

		private static object MapValue(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object to) ? to : value;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0])) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(MapValue(item, map));
				return list;
			}
			return value;
		}
	}
}
