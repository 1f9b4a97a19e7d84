/*
 * When run, this future asks Steam Remote Storage to delete a file. It keeps in result whether the
 * deletion succeeded and completes within OnRun.
 */
using TalteRel.common.future;
using TalteRel.common.service;
using Steamworks;

namespace Assets.platform.future {
	public class DeleteFileFuture : Future {
		public bool result { get; private set; }

		private readonly string file;

		public DeleteFileFuture(string file) {
			this.file = file;
		}

		protected override void OnRun() {
			// A false result still completes the future, so callers must check result.
			result = SteamRemoteStorage.FileDelete(file);
			this.Complete();
		}

		protected override void OnComplete() {}
	}
}
