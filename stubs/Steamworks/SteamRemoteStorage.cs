// Stand-in for the Steam client API (Steamworks.NET names): SteamRemoteStorage, files kept in SteamStandIn.RemoteStorageFolder.
using System;
using System.IO;

namespace Steamworks {
	public static class SteamRemoteStorage {
		/// <summary>
		/// A fixed 100 MiB quota applies here, unlike Steam, where each app's cloud quota comes
		/// from its Steam settings; used space is the size on disk of every file under
		/// RemoteStorageFolder.
		/// </summary>
		private const ulong TotalQuota = 100UL * 1024 * 1024;

		public static bool FileWrite(string pchFile, byte[] pvData, int cubData) {
			string path = PathOf(pchFile);
			ulong old = File.Exists(path) ? (ulong) new FileInfo(path).Length : 0;
			if ((ulong) cubData > TotalQuota - UsedBytes() + old) {
				return false;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream stream = File.Create(path)) {
				stream.Write(pvData, 0, cubData);
			}
			return true;
		}

		/// Returns the number of bytes read: the file's size, cut to cubDataToRead; 0 if missing.
		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead) {
			string path = PathOf(pchFile);
			if (!File.Exists(path)) {
				return 0;
			}
			byte[] bytes = File.ReadAllBytes(path);
			int count = Math.Min(bytes.Length, cubDataToRead);
			Array.Copy(bytes, pvData, count);
			return count;
		}

		public static bool FileExists(string pchFile) {
			return File.Exists(PathOf(pchFile));
		}

		public static bool FileDelete(string pchFile) {
			string path = PathOf(pchFile);
			if (!File.Exists(path)) {
				return false;
			}
			File.Delete(path);
			return true;
		}

		public static bool GetQuota(out ulong pnTotalBytes, out ulong puAvailableBytes) {
			pnTotalBytes = TotalQuota;
			puAvailableBytes = TotalQuota - UsedBytes();
			return true;
		}

		private static string PathOf(string file) {
			return Path.Combine(SteamStandIn.RemoteStorageFolder, file);
		}

		private static ulong UsedBytes() {
			string folder = SteamStandIn.RemoteStorageFolder;
			if (!Directory.Exists(folder)) {
				return 0;
			}
			ulong used = 0;
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
				used += (ulong) new FileInfo(file).Length;
			}
			return used;
		}
	}
}
