using System.Collections.Generic;

namespace Assets.game.common.ui.comix {
    /// <summary>
    /// One picture of a comic page (an element of the page's prefab) with its speech fields. Each
    /// phrase names a field element, the Text element inside it and the locale key; an empty field
    /// means the picture has no text.
    /// </summary>
    public class ComixFrame {
        public class Phrase {
            public string field;
            public string text;
            public string textId;
        }

        public readonly string image;
        public readonly List<Phrase> phrases = new List<Phrase>();

        public ComixFrame(string image, string field, string text, string textId) {
            this.image = image;
            AddPhrase(field, text, textId);
        }

        public ComixFrame AddPhrase(string field, string text, string textId) {
            if (!string.IsNullOrEmpty(field)) phrases.Add(new Phrase { field = field, text = text, textId = textId });
            return this;
        }
    }
}
