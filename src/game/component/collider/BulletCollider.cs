/*
 * Moves its object onto the BulletCollider layer when it wakes.
 */
using UnityEngine;

namespace Assets.game.component.collider
{
    class BulletCollider : MonoBehaviour
    {
        void Awake()
        {
            gameObject.layer = LayerMask.NameToLayer("BulletCollider");
        }
    }
}
