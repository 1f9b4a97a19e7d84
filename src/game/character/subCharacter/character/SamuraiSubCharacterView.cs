/*
 * Playable samurai view with a skill sphere: a child at "View/SkillSphere" on the
 * RICHOCHET_COLLIDER layer, hidden until needed. SphereOn shows it and adds a trigger handler.
 * SphereOff hides it and clears all handlers. sphereRadius is read once from the sphere's
 * CircleCollider2D.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter._base;
using Assets.game.component.animation;
using Assets.game.manager;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;
using System;
using TalteRel.unityEngine.transit;
using UnityEngine.Scripting.APIUpdating;

namespace Assets.game.character.subCharacter.character
{
    internal class SamuraiSubCharacterView : PlayableSubCharacterView
    {
        private readonly GameObject skillSphere;
        private readonly CollisionTransit collisionTransit;
        public float sphereRadius { get; private set; }

        public SamuraiSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            customAnimator = bodyObj.GetComponent<SamuraiCustomAnimator>();
            customAnimator.live = true;

            skillSphere = mainObj.transform.Find("View/SkillSphere").gameObject;
            collisionTransit = skillSphere.AddComponent<CollisionTransit>();
            skillSphere.layer = Layers.RICHOCHET_COLLIDER;
            skillSphere.SetActive(false);
            sphereRadius = skillSphere.GetComponent<CircleCollider2D>().radius;
        }

        /// <summary>
        /// Handlers accumulate with +=, so two SphereOn calls without a SphereOff invoke both
        /// handlers on each trigger.
        /// </summary>
        public void SphereOn(Action<GameObject, Collider2D> method)
        {
            skillSphere.SetActive(true);
            collisionTransit.onTriggerEnter2D += method;
        }

        public void SphereOff()
        {
            skillSphere.SetActive(false);
            collisionTransit.ClearEvents();
        }
    }
}
