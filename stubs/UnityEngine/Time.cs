// Stand-in for the Unity engine (UnityEngine): Time. The frame loop advances the clock by a fixed step
// (EngineHost.frameStep); timeScale scales time and deltaTime, unscaledDeltaTime ignores it.
namespace UnityEngine {
	public class Time {
		internal static float step = 1f / 60f;
		private static float scale = 1f;
		private static float scaledTime;
		private static float lastDelta;
		private static int frames;
		internal static bool inFixedStep;

		public static float time => inFixedStep ? fixedTime : scaledTime;

		public static float deltaTime => inFixedStep ? fixedDeltaTime : lastDelta;

		public static float unscaledDeltaTime => frames > 0 ? step : 0f;

		public static int frameCount => frames;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static float fixedTime;

		public static float timeScale {
			get { return scale; }
			set {
				if (value < 0f) {
					Debug.LogError("Time.timeScale is out of range. The value must be greater than or equal to 0.");
					return;
				}
				scale = value;
			}
		}

		internal static void BeginFrame() {
			frames++;
			lastDelta = step * scale;
			scaledTime += lastDelta;
		}

		internal static void Reset() {
			scale = 1f;
			scaledTime = 0f;
			lastDelta = 0f;
			frames = 0;
			fixedTime = 0f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
