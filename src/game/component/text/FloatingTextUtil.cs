/*
 * Both public Create overloads lead to the private one, which instantiates the cached prefab under
 * the canvas, sets its Text and attaches a FloatingText holding the target, world point, speed and
 * lifetime. Each frame the component projects the world point to the screen through the main
 * camera and adds the rise. Create calls Update once itself, so the text is already in place on
 * its first frame rather than at the prefab's own position.
 */
using Assets.game.common;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Assets.game.component.text {
    /// <summary>
    /// A short text on the interface canvas over a world point or object, rising at speed pixels
    /// per second and removed after time seconds.
    /// </summary>
    public static class FloatingTextUtil {
        private const string PREFAB = "prefab/ui/FloatingText";

        public static void Create(string text, Color color, float speed, float time, GameObject parent) {
            Create(text, color, speed, time, parent, parent.transform.position);
        }

        public static void Create(string text, Color color, float speed, float time, Vector2 position) {
            Create(text, color, speed, time, null, position);
        }

        private static void Create(string text, Color color, float speed, float time, GameObject parent, Vector2 position) {
            var go = Object.Instantiate(ResCache.objects.Load(PREFAB));
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position when it is parented.
            go.transform.SetParent(CurrentCanvas.CanvasRect(), false);
            var label = go.GetComponentInChildren<Text>();
            label.text = text;
            label.color = color;
            var floating = go.AddComponent<FloatingText>();
            floating.target = parent;
            floating.position = position;
            floating.speed = speed;
            floating.time = time;
            floating.Update();
        }

        private class FloatingText : MonoBehaviour {
            public GameObject target;
            public Vector2 position;
            public float speed;
            public float time;
            private float elapsed;

            public void Update() {
                // A time of zero or less destroys the text on the first call, inside Create
                // itself.
                if (elapsed >= time) {
                    Destroy(gameObject);
                    return;
                }
                // Follows the object while it lives, then stays at its last point.
                if (target != null) position = target.transform.position;
                Vector2 screen = RectTransformUtility.WorldToScreenPoint(Camera.main, position);
                // The rise is speed times elapsed seconds: speed 50 after 0.4 seconds puts the
                // text 20 above the projected point.
                transform.position = screen + Vector2.up * speed * elapsed;
                elapsed += Time.deltaTime;
            }
        }
    }
}
