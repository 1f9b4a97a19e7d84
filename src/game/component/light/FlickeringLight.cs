/*
 * Makes the Light on this object flicker by easing its range toward a random target within its
 * starting range plus or minus flickeringPower, at 0.25 units per second, and picks a new target
 * each time the current one is reached.
 */
using System;
using UnityEngine;

namespace Assets.game.component.light
{
    public class FlickeringLight : MonoBehaviour
    {
        public float flickeringPower = 0;

        private Light myLight;
        private float toRange;
        private float initRange;

        private void Awake()
        {
            myLight = GetComponent<Light>();
            initRange = toRange = myLight.range;
        }

        private void Update()
        {
            if (Mathf.Approximately(myLight.range, toRange))
            {
                toRange = initRange + UnityEngine.Random.Range(-flickeringPower, flickeringPower);
            } else
            {
                myLight.range = Mathf.MoveTowards(myLight.range, toRange, 0.25f * Time.deltaTime);
            }
        }
    }
}
