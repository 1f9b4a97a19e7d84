using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.section.endGame.ui
{
    /// <summary>
    /// Full-screen credits panel that scales itself to the screen and closes itself on any key.
    /// </summary>
    public class CreditsUI : GUIBehaviour
    {
        public CreditsUI(RectTransform parent) : base("prefab/ui/credits/CreditsBackground", parent) { }

        public override void Create()
        {
            base.Create();

            // 4k crutch
            float xRatio = Screen.width / 1920.0f;
            float yRatio = Screen.height / 1080.0f;
            // The smaller ratio is used so the panel fits both axes. At 3840x2160 both ratios are
            // 2, giving scale 2; at 1920x1200 they are 1 and 1.11, giving scale 1.
            float targetRatio = Mathf.Min(xRatio, yRatio);
            gameObject.transform.localScale = Vector3.one * targetRatio;

            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (Input.anyKey)
            {
                Drop();
            }
        }
    }
}
