/*
 * Stores the game save JSON in two places: PlayerPrefs under "SAVE", and, when a platform is
 * present, platform storage as a pair of files, a 4-byte length file plus a UTF-8 data file. Each
 * storage call returns an operation that is Sync()ed before its result is read, so every method
 * here waits for storage to finish. Loading reads the length file first and then requests exactly
 * that many bytes from the data file. The hub save uses its own file pair and no PlayerPrefs key,
 * and max difficulty is kept as the larger of the client and stored values.
 */
namespace Assets.game.manager {
    using Assets.platform.future;
    using fastJSON;
    using TalteRel.common;
    using System;
    using System.Text;
    using UnityEngine;

    public static class SaveManager {
        public static int usedSavesCount { get; set; }

        public static int maxSavesCount { get; set; }

        /// <summary>
        /// Copies only when a local save exists; Save rewrites PlayerPrefs with the same string as
        /// well as the remote files.
        /// </summary>
        public static void CopyLocalToRemote() { if (platform.CurrentPlatform.platform != null && SaveExist()) Save(PlayerPrefs.GetString("SAVE")); }

        /// <summary>
        /// Save writes the remote string back to platform storage as well as PlayerPrefs; nothing
        /// changes when no remote save is found.
        /// </summary>
        public static void CopyRemoteToLocal() { if (platform.CurrentPlatform.platform != null) { var json = LoadRemoteSaveString(); if (json != null) Save(json); } }

        /// <summary>
        /// Keeps the larger value: client 2 with stored 5 gives 5 on both server and PlayerPrefs,
        /// client 7 with stored 5 gives 7. Without a platform only PlayerPrefs gets the client
        /// value.
        /// </summary>
        public static void SyncMaxDifficulty(int clientDifficulty) {
            var maxDifficulty = clientDifficulty;
            if (platform.CurrentPlatform.platform != null) {
                var existFile = platform.CurrentPlatform.platform.storage.FileExist("SAVE_MAX_DIFFICULTY");
                existFile.Sync();
                if (existFile.exist) {
                    var difficultyFile = platform.CurrentPlatform.platform.storage.ReadFile("SAVE_MAX_DIFFICULTY", 4);
                    difficultyFile.Sync();
                    // A read of any size other than 4 bytes leaves maxDifficulty at the client
                    // value, which is then written to the server.
                    if (difficultyFile.readSize == 4) {
                        maxDifficulty = BitConverter.ToInt32(difficultyFile.data, 0);
                        if (clientDifficulty > maxDifficulty) maxDifficulty = clientDifficulty;
                    }
                }
                UpdateServerDifficulty(maxDifficulty);
            }
            PlayerPrefs.SetInt("MAX_DIFFICULTY", maxDifficulty);
        }
        /// <summary>
        /// BitConverter uses the machine's byte order both here and in ToInt32, so reader and
        /// writer agree on one device.
        /// </summary>
        private static void UpdateServerDifficulty(int difficulty) => platform.CurrentPlatform.platform.storage.WriteFile("SAVE_MAX_DIFFICULTY", BitConverter.GetBytes(difficulty)).Sync();

        public static void Save(string json) {
            if (platform.CurrentPlatform.platform != null) {
                // The buffer is sized by GetByteCount, not json.Length, because a character can
                // take several UTF-8 bytes ("é" is 1 char, 2 bytes); that byte count is what
                // SAVE_SIZE records.
                var bytes = new byte[Encoding.UTF8.GetByteCount(json)];
                Encoding.UTF8.GetBytes(json, 0, json.Length, bytes, 0);
                // The loader trusts SAVE_SIZE to know how many bytes of SAVE_0 to read, so the two
                // files must describe the same data.
                var sizeFile = platform.CurrentPlatform.platform.storage.WriteFile("SAVE_SIZE", BitConverter.GetBytes(bytes.Length));
                sizeFile.Sync();
                var dataFile = platform.CurrentPlatform.platform.storage.WriteFile("SAVE_0", bytes);
                dataFile.Sync();
            }
            // PlayerPrefs is written even when no platform exists.
            PlayerPrefs.SetString("SAVE", json);
        }

        /// <summary>
        /// Same layout as Save but on the hub file pair, with no local copy.
        /// </summary>
        public static void SaveHUB(string json) {
            if (platform.CurrentPlatform.platform != null) {
                var bytes = new byte[Encoding.UTF8.GetByteCount(json)];
                Encoding.UTF8.GetBytes(json, 0, json.Length, bytes, 0);
                var sizeFile = platform.CurrentPlatform.platform.storage.WriteFile("SAVE_SIZE_HUB", BitConverter.GetBytes(bytes.Length));
                sizeFile.Sync();
                var dataFile = platform.CurrentPlatform.platform.storage.WriteFile("SAVE_HUB", bytes);
                dataFile.Sync();
            }
        }

        public static RawNode LoadHUB() {
            var json = LoadRemoteHUBSaveString();
            if (json != null) return new RawNode(JSON.Instance.Parse(json));

            return null;
        }

        private static string LoadRemoteHUBSaveString() {
            if (platform.CurrentPlatform.platform != null) {
                var existFile = platform.CurrentPlatform.platform.storage.FileExist("SAVE_HUB");
                existFile.Sync();
                if (existFile.exist) {
                    // Existence is checked on SAVE_HUB, but a size file that does not yield 4
                    // bytes still gives null.
                    var sizeFile = platform.CurrentPlatform.platform.storage.ReadFile("SAVE_SIZE_HUB", 4);
                    sizeFile.Sync();
                    if (sizeFile.readSize == 4) {
                        var length = BitConverter.ToInt32(sizeFile.data, 0);
                        var dataFile = platform.CurrentPlatform.platform.storage.ReadFile("SAVE_HUB", length);
                        dataFile.Sync();
                        return Encoding.UTF8.GetString(dataFile.data);
                    }
                }
            }
            return null;
        }

        public static void Delete() {
            PlayerPrefs.DeleteKey("SAVE");
            // SAVE_SIZE is not deleted; LoadRemoteSaveString checks SAVE_0 first, so the remaining
            // size file is not read.
            if (platform.CurrentPlatform.platform != null) platform.CurrentPlatform.platform.storage.DeleteFile("SAVE_0").Sync();
        }
        public static bool SaveExist() => PlayerPrefs.HasKey("SAVE");

        /// <summary>
        /// Parses the stored string on every call; returns null when the key is absent.
        /// </summary>
        public static RawNode LoadLocalSave() { return SaveExist() ? new RawNode(JSON.Instance.Parse(PlayerPrefs.GetString("SAVE"))) : null; }
        private static RawNode LoadRemoteSave() {
            var json = LoadRemoteSaveString();
            if (json != null) return new RawNode(JSON.Instance.Parse(json));

            return null;
        }
        private static string LoadRemoteSaveString() {
            if (platform.CurrentPlatform.platform != null) {
                var existFile = platform.CurrentPlatform.platform.storage.FileExist("SAVE_0");
                existFile.Sync();
                if (existFile.exist) {
                    var sizeFile = platform.CurrentPlatform.platform.storage.ReadFile("SAVE_SIZE", 4);
                    sizeFile.Sync();
                    if (sizeFile.readSize == 4) {
                        var length = BitConverter.ToInt32(sizeFile.data, 0);
                        var dataFile = platform.CurrentPlatform.platform.storage.ReadFile("SAVE_0", length);
                        dataFile.Sync();
                        return Encoding.UTF8.GetString(dataFile.data);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// -1 marks a missing save; each side is loaded and parsed in full only to read its "ts"
        /// value.
        /// </summary>
        public static void GetSavesTimestamp(out long localTs, out long remoteTs) {
            localTs = -1L;
            remoteTs = -1L;
            var localSave = LoadLocalSave();
            if (localSave != null) localTs = localSave.GetLong("ts");
            var remoteSave = LoadRemoteSave();
            if (remoteSave != null) remoteTs = remoteSave.GetLong("ts");
        }
    }
}
