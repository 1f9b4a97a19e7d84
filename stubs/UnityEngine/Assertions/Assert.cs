// Stand-in for the Unity engine (UnityEngine.Assertions): the code imports this namespace but uses none of its
// types; it is declared so the import resolves.
namespace UnityEngine.Assertions {
	public static class Assert {
		public static void IsTrue(bool condition) {
			if (!condition) throw new AssertionException("Assertion failed. Value was False", "Expected: True");
		}
	}

	public class AssertionException : System.Exception {
		public AssertionException(string message, string userMessage) : base(message + "\n" + userMessage) {
		}
	}
}
