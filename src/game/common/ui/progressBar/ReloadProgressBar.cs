/*
 * Reload indicator that keeps itself above a CharacterView: each LateUpdate it converts the
 * character's position to screen space with Camera.main and adds the base offset. Progress is
 * shown by sliding a dot along a track rather than by filling an image.
 */
using Assets.game.character;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.common.ui.progressBar
{
    public class ReloadProgressBar : ProgressBarBase
    {
        RectTransform reloadDot;
        CharacterView character;
        float startPos = -8.5f;
        float length = 17f;
        public ReloadProgressBar(string prefabPath, RectTransform parent, CharacterView character) : base(prefabPath, parent)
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
            reloadDot = GetRectTransform("_ReloadDot");
            Play();

        }


        public override void SetPosition(float value)
        {
            // The dot's local x covers a 17-unit span centred on zero: 0 gives -8.5, 0.5 gives 0,
            // 1 gives 8.5; values outside 0..1 are not clamped.
            reloadDot.localPosition = new Vector2(startPos + length * value, 0);
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }
            character = null;
            base.Drop();
        }
    }
}
