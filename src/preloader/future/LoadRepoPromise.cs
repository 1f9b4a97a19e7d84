/*
 * Loads all game data sections into data, keyed by section name. Files are read from the _data
 * folder next to Unity's data folder. If repo.dat exists, it is read as alternating id and
 * JSON-body lines, and the bodies are parsed on four worker threads. Otherwise files.json maps
 * each section name to a JSON file, which is parsed on the calling thread. Both paths block until
 * parsing ends and then complete the future. A repeated section name makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.common.thread;
using System.Threading;
using System;
using System.IO;
using fastJSON;
using UnityEngine;

namespace Assets.preloader.future {
	public class LoadRepoPromise : Future {
		public Dictionary<string, RawNode> data = new Dictionary<string, RawNode>();
		/// <summary>
		/// Guards data while worker threads add to it, because Dictionary does not support
		/// concurrent writes.
		/// </summary>
		private object locker = new object();

		public LoadRepoPromise() { }

		private void FromFiles() {
			RawNode listFile = new RawNode(JSON.Instance.Parse(File.ReadAllText(Application.dataPath + "/../_data/files.json")));

			foreach (KeyValuePair<string, RawNode> child in listFile.GetUnsortedCollection()) {
				string node_name = child.Key;
				RawNode file_data = child.Value;
				// The file entry of each listing gives a file name relative to the _data folder.
				string text = File.ReadAllText(Application.dataPath + "/../_data/" + file_data.GetString("file", string.Empty));

				try {
					this.data.Add(node_name, new RawNode(JSON.Instance.Parse(text)));
				} catch (Exception) {
					// The failing section name is logged and the exception is rethrown, so loading
					// stops at the first bad file.
					Debug.LogError("Error parsing: " + child.Key);
					throw;
				}
			}
		}

		private void FromRepo() {
			FixedThreadsExecutor executor = new FixedThreadsExecutor(4, System.Threading.ThreadPriority.Normal);

			string[] dataTemp = File.ReadAllLines(Application.dataPath + "/../_data/repo.dat");

			// Integer division drops a trailing unpaired line. For example, 7 lines give 3
			// sections.
			for (int i = 0; i < dataTemp.Length/2; ++i) {
				string id  = dataTemp[i*2];
				// id and body are declared inside the loop, so each task captures its own pair.
				string body = dataTemp[i*2+1];

				executor.Execute(
					() => {
						RawNode root = new RawNode(JSON.Instance.Parse(body));

						lock (this.locker) {
							this.data.Add(id, root);
						}
					}
				);
			}
			
			// Polls the executor's task count every 10 ms and blocks this thread until it reads
			// zero. The executor is then shut down.
			while (executor.taskCount > 0) {
				Thread.Sleep(10);
			}

			executor.Shutdown();
		}

		private bool RepoExist() {
			return File.Exists(Application.dataPath + "/../_data/repo.dat");
		}

		protected override void OnRun() {
			if (this.RepoExist()) {
				this.FromRepo();
			}
			else {
				FromFiles();
			}

			Complete();
		}

		protected override void OnComplete() { }
	}
}
