/*
 * Waits for an item's onDrop event and completes the first time it fires; the handler ignores the
 * dropped-item argument.
 */
using TalteRel.common.future;
using TalteRel.unityEngine._base;

namespace Assets.game.future
{
    public class DroppableItemFuture : Future
    {

        private readonly IDroppableItem item;

        public DroppableItemFuture(IDroppableItem item)
        {
            this.item = item;
        }

        protected override void OnRun()
        {
            item.onDrop += droppableItem => Complete();
        }

        protected override void OnComplete()
        {

        }
    }
}
