/*
 * Two service states, Start and Stop, backed by 0 and 1.
 */
namespace TalteRel.common.service {
	public enum ServiceState {
		Start,
		Stop
	}
}
