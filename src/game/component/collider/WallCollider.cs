/*
 * Moves its object onto the WallCollider layer when it wakes.
 */
using UnityEngine;

namespace Assets.game.component.collider
{
    class WallCollider : MonoBehaviour
    {
        void Awake()
        {
            gameObject.layer = LayerMask.NameToLayer("WallCollider");
        }
    }
}
