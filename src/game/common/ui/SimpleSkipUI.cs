/*
 * Removes itself when any key is held, or after skipTime real-time seconds if that value is
 * positive. The GameObject constructor sets up at once, while the prefab and template constructors
 * leave setup to Create.
 */
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.common.ui
{
    public class SimpleSkipUI : GUIBehaviour
    {
        /// <summary>
        /// Seconds before the automatic drop. The default of -1, or any value that is zero or less,
        /// starts no timer, so only a key press closes the UI.
        /// </summary>
        private readonly float skipTime;

        public SimpleSkipUI(GameObject go, float skipTime = -1f) : base(go)
        {
            this.skipTime = skipTime;
            InnerCreate();
        }

        public SimpleSkipUI(string prefabPath, RectTransform parent, float skipTime = -1f) : base(prefabPath, parent)
        {
            this.skipTime = skipTime;
        }

        public SimpleSkipUI(GameObject template, RectTransform parent, float skipTime = -1f) : base(template, parent)
        {
            this.skipTime = skipTime;
        }

        public override void Create()
        {
            base.Create();
            InnerCreate();
        }

        private void InnerCreate()
        {
            CreateElementsMap("_");
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
            if (skipTime > 0f)
            {
                Timer.CreateRealtime(skipTime, Drop, this, true);
            }
        }

        private void OnUpdate()
        {
            if (Input.anyKey)
            {
                Drop();
            }
        }
    }
}
