/*
 * Makes a MeshRenderer's material flicker by easing its alpha toward random targets within the
 * starting alpha plus or minus flickeringPower, at flickeringTime alpha units per second. Reading
 * renderer.material gives this renderer its own material copy.
 */
using UnityEngine;

namespace Assets.game.component.light
{
    public class FlickeringLight2D : MonoBehaviour
    {
        public float flickeringPower = 0;
        public float flickeringTime = 1f;

        /// <summary>
        /// Starts at 0, so alpha first eases toward 0 unless it is already about 0.
        /// </summary>
        private float toAlpha;
        private float initAlpha;
        private Material mat;

        private void Awake()
        {
            mat = GetComponent<MeshRenderer>().material;
            initAlpha = mat.color.a;
        }

        private void Update()
        {
            Color color = mat.color;
            if (Mathf.Approximately(color.a, toAlpha))
            {
                toAlpha = initAlpha + UnityEngine.Random.Range(-flickeringPower, flickeringPower);
            }
            else
            {
                var alpha = Mathf.MoveTowards(mat.color.a, toAlpha, flickeringTime * Time.deltaTime);
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, alpha);
            }
        }
    }
}
