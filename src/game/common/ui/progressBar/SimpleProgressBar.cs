/*
 * Fill-image progress bar that tracks a CharacterView, repositioning above the character every
 * LateUpdate from its screen projection plus the base class's offset. SetPosition writes the 0..1
 * progress to the cached Image's fillAmount, and Drop releases the character reference once,
 * guarded by the dropped flag.
 */
using Assets.game.character;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.common.ui.progressBar
{
    public class SimpleProgressBar : ProgressBarBase
    {

        Image pb;
        CharacterView character;
        public SimpleProgressBar(string prefabPath, RectTransform parent, CharacterView character) : base(prefabPath, parent)
        {

            this.character = character;
            LoopOn(Loops.LATE_UPDATE, OnUpdate);

        }

        void OnUpdate()
        {

            Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, this.character.GetPosition()) + GetOffsetVector();

            rectTransform.position = pos;
        }


        public override void Create()
        {

            base.Create();
            CreateElementsMap("_");
            pb = GetElementComponent<Image>("_ProgressBar");
            Play();
        }

        public override void SetPosition(float value)
        {
            pb.fillAmount = value;
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }
            // Cleared before base.Drop; OnUpdate reads it, so OnUpdate is expected not to run once
            // the bar is dropped.
            character = null;
            base.Drop();
        }
    }
}
