// Stand-in for the Unity engine (UnityEngine.Assertions): the code imports this namespace but uses none of its
// types; one is declared so the import resolves.
namespace UnityEngine.Assertions {
	public static class Assert {
	}
}
