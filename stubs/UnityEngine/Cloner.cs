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
				Object copy = original.CopyAsset();
				copy.name = original.name + "(Clone)";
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
				foreach (Component c in cloned) CopyFields(c, (Component)map[c], map);
				// The clone has the original's local values under its new parent; without a parent, or in world space,
				// it has the original's world position and rotation, or those given.
				Transform rt = root.transform;
				rt.SetParent(parent, false);
				if (pose != null || parent == null || worldSpace) {
					rt.position = pose != null ? pose.Value.position : sourceGo.transform.position;
					rt.rotation = pose != null ? pose.Value.rotation : sourceGo.transform.rotation;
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
			GameObject go = new GameObject(src.name, newT);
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
				Component copy = IsScript(c.GetType()) ? NewScript(c) : null;
				if (copy == null) {
					copy = (Component)c.ShallowCopy();
					copy.OnCloned();
				}
				go.Attach(copy);
				map[c] = copy;
				cloned.Add(c);
			}
			foreach (Transform child in srcT.children.ToArray()) CloneNode(child.owner, newT, map, cloned);
			return go;
		}

		private static bool IsScript(Type type) => type.Assembly != typeof(Object).Assembly;

		// A script is made anew, as Unity does, so its fields start from their initial values.
		private static Component NewScript(Component original) {
			Component copy;
			try {
				copy = (Component)Activator.CreateInstance(original.GetType(), true);
			} catch (MissingMethodException) {
				return null;
			}
			if (original is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
			return copy;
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

		// Unity's rule for a script's fields: public, not readonly or [NonSerialized], of a type Unity can store.
		private static bool IsSerialized(FieldInfo f) {
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
			if (!f.IsPublic) return false;
			return StorableType(f.FieldType);
		}

		private static bool StorableType(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && StorableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return StorableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == typeof(Object).Assembly) return true;
			return !t.IsGenericType && !t.IsInterface && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Gives the copy the original's fields: every field of the stand-in's own components, the stored fields of a
		// script (the others keep the values the script started with). Events get no listeners.
		private static void CopyFields(Component original, Component copy, Dictionary<Object, Object> map) {
			bool script = IsScript(original.GetType());
			foreach (FieldInfo f in Fields(original.GetType())) {
				bool ownField = !IsScript(f.DeclaringType);
				if (script && !ownField && !IsSerialized(f)) continue;
				// A stand-in component's copy already holds its values (and its own containers); a script's copy does not.
				object value = f.GetValue(script ? original : copy);
				object mapped = value is UnityEventBase ev ? ev.CloneEmpty() : MapValue(value, map);
				if (script || !ReferenceEquals(mapped, value)) f.SetValue(copy, mapped);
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
			if (!t.IsValueType && IsScript(t) && t.IsDefined(typeof(SerializableAttribute), false)) return memberwiseClone.Invoke(value, null);
			return value;
		}
	}
}
