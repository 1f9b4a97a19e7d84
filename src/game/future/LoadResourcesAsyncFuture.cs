/*
 * Loads an asset of type T asynchronously through Resources and completes when the request's
 * completed event fires. resource is set only inside that handler, so it has no value before
 * completion and is null if nothing was found at path.
 */
using TalteRel.common.future;
using UnityEngine;

namespace Assets.game.future
{
    public class LoadResourcesAsyncFuture<T> : Future where T : Object
    {

        private readonly string path;
        private ResourceRequest request;

        public LoadResourcesAsyncFuture(string path)
        {
            this.path = path;
        }

        public T resource { get; private set; }

        protected override void OnRun()
        {
            request = Resources.LoadAsync<T>(path);
            request.completed += RequestOnCompleted;
        }

        private void RequestOnCompleted(AsyncOperation asyncOperation)
        {
            resource = (T)request.asset;
            Complete();
        }

        protected override void OnComplete()
        {
            
        }
    }
}
