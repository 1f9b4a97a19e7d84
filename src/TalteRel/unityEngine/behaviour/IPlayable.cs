/*
 * Minimal contract with Pause and Play, which IControllable extends.
 */
namespace TalteRel.unityEngine.behaviour {
    public interface IPlayable {
		void Pause();

		void Play();
	}
}
