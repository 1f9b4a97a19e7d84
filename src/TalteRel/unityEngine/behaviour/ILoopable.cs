/*
 * Contract that switches a looping action on or off for each integer loopType.
 */
using System;

namespace TalteRel.unityEngine.behaviour {
    public interface ILoopable {
		void LoopOn(int loopType, Action action);
		void LoopOff(int loopType);
	}
}
