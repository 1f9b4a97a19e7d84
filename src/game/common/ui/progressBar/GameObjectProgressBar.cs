/*
 * Fill-style progress bar that follows a scene GameObject. Every LateUpdate it projects the
 * object's world position to the screen with Camera.main and places itself there, raised by the
 * base class's aspect-dependent offset; Create caches the fill Image that SetPosition writes.
 */
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.common.ui.progressBar
{
    public class GameObjectProgressBar : ProgressBarBase
    {
        Image pb;
        GameObject gameObject;
        public GameObjectProgressBar(string prefabPath, RectTransform parent, GameObject gameObject) : base(prefabPath, parent)
        {

            this.gameObject = gameObject;
            LoopOn(Loops.LATE_UPDATE, OnUpdate);

        }

        void OnUpdate()
        {
            Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, gameObject.transform.position);

            rectTransform.position = (pos + GetOffsetVector());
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
            // The value maps straight to fillAmount, so 0.25 fills a quarter.
            pb.fillAmount = value;
        }
    }
}
