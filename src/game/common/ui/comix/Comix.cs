using System.Collections.Generic;
using Assets.game.common.locale;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.common.ui.comix {
    /// <summary>
    /// A comic page: its pictures start hidden and appear one by one, each on a key press, with
    /// their phrases; a key press after the last picture drops the page.
    /// </summary>
    public class Comix : GUIBehaviour {
        private readonly List<ComixFrame> frames;
        private int current = -1;

        public Comix(List<ComixFrame> frames, string prefabPath, RectTransform parent) : base(prefabPath, parent) {
            this.frames = frames;
        }

        public override void Create() {
            base.Create();
            CreateElementsMap("_");
            foreach (var frame in frames) {
                GetElement(frame.image).SetActive(false);
                foreach (var phrase in frame.phrases) GetElement(phrase.field).SetActive(false);
            }
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
            Next();
        }

        private void Next() {
            current++;
            if (current >= frames.Count) {
                Drop();
                return;
            }
            var frame = frames[current];
            GetElement(frame.image).SetActive(true);
            foreach (var phrase in frame.phrases) {
                GetElement(phrase.field).SetActive(true);
                GetElementComponent<Text>(phrase.text).text = Locale.GetString(phrase.textId);
            }
        }

        private void OnUpdate() {
            if (Input.anyKeyDown) Next();
        }
    }
}
