/*
 * Internal contract for pooled objects, which are reset with ToInitialState and let go with
 * Release.
 */
namespace TalteRel.common.pool {
    interface IPooled {
		void ToInitialState();

		void Release();
	}
}
