/*
 * Base for progress bars that hover above a tracked point: subclasses add this screen-space
 * vertical offset in their update and implement SetPosition for 0..1 progress.
 */
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;

namespace Assets.game.common.ui.progressBar
{
    public abstract class ProgressBarBase : GUIBehaviour
    {
        protected ProgressBarBase(string prefabPath, RectTransform parent) : base(prefabPath, parent)
        {
        }

        public Vector2 GetOffsetVector()
        {
            float ratio = (float)Screen.width / (float)Screen.height;
            int offset;
            float res;

            if (ratio >= 1.7f)
            {
                res = 1080f;
                offset = 130;
            }
            else if (ratio >= 1.5f)
            {
                res = 1200;
                offset = 120;
            }
            else
            {
                res = 1200;
                offset = 90;
            }

            // Example: 1920x1080 has ratio 1.78, giving 130*1080/1080 = 130 px; 1024x768 has ratio
            // 1.33, giving 90*768/1200 = 57.6 px.
            return new Vector2(0, (offset * Screen.height) / res);
        }

        public abstract void SetPosition(float value);
    }
}
