/*
 * Exposes Steam Remote Storage operations as futures. Each method builds the matching future and
 * runs it before returning it to the caller. Writing is the only operation that checks conditions
 * first.
 */
using System;
using Assets.platform._base;
using Assets.platform.future;
using TalteRel.common.future;
using Steamworks;

namespace Assets.platform.steam {
	public class SteamRemoteStorageService : IStorageService {
		public SteamRemoteStorageService() { }

		public ExistFileFuture FileExist(string file) {
			ExistFileFuture future = new ExistFileFuture(file);
			future.Run();
			return future;
		}

		public WriteFileFuture WriteFile(string file, byte[] message) {
			bool result;
			ulong quote;
			ulong available;
			// GetQuota gives the total and available byte counts. The write goes ahead only when
			// the query succeeds and the message fits in the available space.
			result = SteamRemoteStorage.GetQuota(out quote, out available);
			if (result) {
				if ((ulong) message.Length <= available) {
					WriteFileFuture future = new WriteFileFuture(file, message);
					future.Run();
					return future;
				}
			}
			// For example, 1,200 bytes against 1,000 available bytes lands here, as does a failed
			// quota query.
			throw new Exception("Steam storage error");
		}

		public ReadFileFuture ReadFile(string file, int size){
			ReadFileFuture future = new ReadFileFuture(file, size);
			future.Run();
			return future;
		}

		public DeleteFileFuture DeleteFile(string file){
			DeleteFileFuture future = new DeleteFileFuture(file);
			future.Run();
			return future;
		}
	}
}
