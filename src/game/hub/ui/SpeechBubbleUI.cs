using Assets.game.common.locale;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.hub.ui {
    /// <summary>
    /// A trader's line over a point of the shop; it hides itself after showTime seconds.
    /// </summary>
    public class SpeechBubbleUI : GUIBehaviour {
        private readonly string textId;
        private readonly int showTime;
        private Vector2 point;

        public SpeechBubbleUI(string prefabPath, string textId, int showTime, RectTransform parent) : base(prefabPath, parent) {
            this.textId = textId;
            this.showTime = showTime;
        }

        public override void Create() {
            base.Create();
            CreateElementsMap("_");
            GetElementComponent<Text>("_Text").text = Locale.GetString(textId);
            LoopOn(Loops.LATE_UPDATE, OnUpdate);
            Play();
            Timer.Create(showTime, Drop, this, true);
        }

        /// <summary>
        /// Keeps the bubble over a world point as the camera moves.
        /// </summary>
        public void PinPosition(Vector2 point) {
            this.point = point;
            OnUpdate();
        }

        private void OnUpdate() {
            rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, point);
        }
    }
}
