// Stand-in for the Unity engine (UnityEngine): Resources. Assets are art, so Load returns a blank placeholder of the
// asked type, cached per path: a prefab is a GameObject outside any scene named after the path's last part, holding
// its transform (a RectTransform, as UI prefabs have) and what the host registered for the path
// (EngineHost.RegisterPrefab); Instantiate makes a live object of it. Async loads are done at once.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// What the host says a prefab holds beside its transform (scripts, colliders), by path.
		internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

		internal static void Clear() => cache.Clear();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance) {
			if (path == null) return null;
			Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object found) && Object.IsAlive(found)) return found;
			Object asset = Placeholder(type, path);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		private static Object Placeholder(Type type, string path) {
			string name = path;
			int slash = name.LastIndexOf('/');
			if (slash >= 0) name = name.Substring(slash + 1);
			if (type == typeof(GameObject)) {
				Engine.creatingAsset = true;
				try {
					GameObject prefab = new GameObject(name, typeof(RectTransform));
					if (prefabs.TryGetValue(path, out Action<GameObject> build)) build(prefab);
					return prefab;
				} finally {
					Engine.creatingAsset = false;
				}
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
			if (type == typeof(Sprite)) {
				Sprite sprite = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
				sprite.name = name;
				return sprite;
			}
			if (type == typeof(Material)) return new Material() { name = name };
			// A blank controller plays one blank clip, named after the asset, of no length.
			if (type == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController { name = name, animationClips = new[] { new AnimationClip { name = name } } };
			if (typeof(Component).IsAssignableFrom(type)) return null;
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone => true;

		public float progress => 1f;

		// The operation is done at once, so a handler added runs at once (as Unity does for a finished operation).
		public event Action<AsyncOperation> completed {
			add {
				if (value != null) value(this);
			}
			remove {
			}
		}
	}

	public class ResourceRequest : AsyncOperation {
		private readonly Object loaded;

		internal ResourceRequest(Object asset) {
			loaded = asset;
		}

		public Object asset => loaded;
	}
}
