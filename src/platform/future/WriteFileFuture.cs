/*
 * When run, this future writes a byte array to a Steam Remote Storage file. It records in result
 * whether the write succeeded and completes within OnRun.
 */
using TalteRel.common.future;
using TalteRel.common.service;
using Steamworks;

namespace Assets.platform.future {
	public class WriteFileFuture : Future {
		public bool result { get; private set; }

		private readonly string file;
		private readonly byte[] message;

		public WriteFileFuture(string file, byte[] message) {
			this.file = file;
			this.message = message;
		}

		protected override void OnRun() {
			result = SteamRemoteStorage.FileWrite(file, message, message.Length);
			this.Complete();
		}

		protected override void OnComplete() { }
	}
}
