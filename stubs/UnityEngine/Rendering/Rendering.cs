// Stand-in for the Unity engine (UnityEngine.Rendering): the code imports this namespace but uses none of its
// types; one is declared so the import resolves.
namespace UnityEngine.Rendering {
	public enum ShadowCastingMode {
		Off = 0,
		On = 1
	}
}
