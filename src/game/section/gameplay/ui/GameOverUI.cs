using Assets.game.common.locale;
using Assets.game.future;
using Assets.game.section.gameplay.ui;
using TalteRel.common.future;
using TalteRel.common.future.utils;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui
{
    /// <summary>
    /// Game-over screen that fades in, stays above its siblings and closes itself on any key.
    /// Create fills in the localized texts and starts the update loop. Appear starts five fades
    /// from 0 to 1, each with duration argument 2, as one composite future. Drop cancels that
    /// future if the screen closes early.
    /// </summary>
    public class GameOverUI : GUIBehaviour
    {
        /// <summary>
        /// Set by Appear. It is null if Appear was never called, which Drop checks for.
        /// </summary>
        private CompositeFuture f;

        public GameOverUI(RectTransform parent) : base("prefab/ui/GameOver", parent)
        {

        }

        public override void Create()
        {
            base.Create();

            CreateElementsMap("_");

            GetElementComponent<Text>("_GameOverText").text = Locale.GetString("game_over");
            GetElementComponent<Text>("_PressKeyText").text = Locale.GetString("press_any_key");
            GetElementComponent<Text>("_RoadmapText").text = Locale.GetString("roadmap_text");

            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }

        private void OnUpdate()
        {
            // Moved to the last sibling every frame so it draws over UI elements added after it.
            rectTransform.SetAsLastSibling();

            // A key pressed while the fade is still running closes the screen immediately.
            if (Input.anyKey)
            {
                Drop();
            }
        }

        public void Appear()
        {
            var f1 = new UIAlphaFuture(GetElementComponent<Image>("_Image"), 2).SetFrom(0).SetTo(1);
            var f2 = new UIAlphaFuture(GetElementComponent<Text>("_GameOverText"), 2).SetFrom(0).SetTo(1);
            var f3 = new UIAlphaFuture(GetElementComponent<Text>("_PressKeyText"), 2).SetFrom(0).SetTo(1);
            var f4 = new UIAlphaFuture(gameObject.GetComponent<Image>(), 2).SetFrom(0).SetTo(1);
            var f5 = new UIAlphaFuture(GetElementComponent<Text>("_RoadmapText"), 2).SetFrom(0).SetTo(1);

            f = new CompositeFuture();

            f.AddFuture(f1);
            f.AddFuture(f2);
            f.AddFuture(f3);
            f.AddFuture(f4);
            f.AddFuture(f5);

            f.Run();
        }

        public override void Drop()
        {
            // A second Drop is ignored.
            if (dropped)
                return;

            // Stops any fades still running before the object is dropped.
            if (f != null)
                f.Cancel();

            base.Drop();
        }
    }
}
