/*
 * Service contract whose Start and Stop methods each return a ManualStateFuture.
 */
using TalteRel.common.service.future;

namespace TalteRel.common.service {
	public interface IService {
		ManualStateFuture Start();

		ManualStateFuture Stop();
	}
}
