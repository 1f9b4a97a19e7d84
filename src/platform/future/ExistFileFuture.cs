/*
 * When run, this future checks whether a file exists in Steam Remote Storage. It stores the answer
 * in exist and completes within OnRun.
 */
using TalteRel.common.future;
using TalteRel.common.service;
using Steamworks;

namespace Assets.platform.future {
	public class ExistFileFuture : Future {
		public bool exist { get; private set; }

		private readonly string file;

		public ExistFileFuture(string file) {
			this.file = file;
		}

		protected override void OnRun() {
			exist = SteamRemoteStorage.FileExists(file);
			this.Complete();
		}

		protected override void OnComplete() { }
	}
}
