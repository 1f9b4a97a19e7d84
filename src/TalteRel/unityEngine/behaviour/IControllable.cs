/*
 * Extends IPlayable with Initialize, Uninitialize and an initialized flag.
 */
namespace TalteRel.unityEngine.behaviour {
    public interface IControllable: IPlayable {
        bool initialized { get; }
        void Initialize();
        void Uninitialize();
    }
}
