/*
 * Base for the layer setters; add is the order offset they pass on.
 */
using UnityEngine;

namespace Assets.game.component.spriteOrder
{
    public abstract class RenderLayer : MonoBehaviour
    {
        public int add = 0; 
    }
}
