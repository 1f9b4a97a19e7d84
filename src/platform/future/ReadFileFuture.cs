/*
 * When run, this future reads a file from Steam Remote Storage into a new buffer of the expected
 * size. It completes only when exactly that many bytes arrive and cancels otherwise.
 */
using TalteRel.common.future;
using TalteRel.common.service;
using Steamworks;

namespace Assets.platform.future {
	public class ReadFileFuture : Future {
		public int readSize { get; private set; }
		public byte[] data  { get; private set; }

		private readonly string file;
		private readonly int size;

		public ReadFileFuture(string file, int size) {
			this.file = file;
			this.size = size;
		}

		protected override void OnRun() {
			data = new byte[size];
			readSize = SteamRemoteStorage.FileRead(file, data, data.Length);

			// For example, with size 100 and a 60-byte file, readSize is 60, the future cancels,
			// and data keeps 40 trailing zero bytes.
			if (readSize == size) {
				this.Complete();
			} else {
				this.Cancel();
			}
		}

		protected override void OnComplete() { }
	}
}
