using System.Collections.Generic;
using Assets.game.future;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.common.ui.comix {
    /// <summary>
    /// Comic pages played in the order added; the future of Start completes when the last page is
    /// dropped.
    /// </summary>
    public class CompositeComix {
        private readonly List<Comix> pages = new List<Comix>();

        public void AddPage(Comix page) {
            pages.Add(page);
        }

        public IFuture Start() {
            return FutureUtils.Coroutine(PlayPages).Run();
        }

        private IEnumerator<IFuture> PlayPages() {
            foreach (var page in pages) {
                page.Create();
                yield return new DroppableItemFuture(page).Run();
            }
        }
    }
}
