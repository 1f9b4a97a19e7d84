/*
 * Makes this object's sprite or particle renderer draw relative to a parent renderer. Each frame
 * it copies the parent's sorting layer and sets its own sorting order to the parent's order plus
 * an offset. The parent is customParent when set, otherwise the transform parent. Start caches
 * both sets of renderers and reads the offset from the object's name. If either side lacks a
 * renderer, Update does nothing.
 */
using System;
using Assets.game.component.animation;
using UnityEngine;

namespace Assets.game.component {
    class AutoChildOrder : MonoBehaviour {
        #region Private Fields

        /// <summary>
        /// Offset added to the parent's sorting order. It stays 0 unless the object's name has a
        /// plus or minus suffix.
        /// </summary>
        private int addOrder = 0;

        private SpriteRenderer parentSpriteRenderer;
        private ParticleSystemRenderer parentParticleSystemRenderer;

        private SpriteRenderer spriteRenderer;
        private ParticleSystemRenderer particleSystemRenderer;

        public Transform customParent;

        #endregion
        #region Methods

        Transform GetParent() {
            if (customParent != null) {
                return customParent;
            }
            return transform.parent;
        }

        /// <summary>
        /// When the parent has both renderer kinds, the sprite renderer wins. When it has neither,
        /// the result is 0.
        /// </summary>
        int GetParentSortingOrder() {
            if (parentSpriteRenderer != null) {
                return parentSpriteRenderer.sortingOrder;
            }
            else if (parentParticleSystemRenderer != null) {
                return parentParticleSystemRenderer.sortingOrder;
            }
            return 0;
        }

        int GetParentLayer() {
            if (parentSpriteRenderer != null) {
                return parentSpriteRenderer.sortingLayerID;
            }
            else if (parentParticleSystemRenderer != null) {
                return parentParticleSystemRenderer.sortingLayerID;
            }
            return 0;
        }

        /// <summary>
        /// True when the parent or this object has neither renderer kind. Start and Update then
        /// skip all their work.
        /// </summary>
        bool NoRender() {
            bool parent = parentSpriteRenderer == null && parentParticleSystemRenderer == null;
            bool mine = spriteRenderer == null && particleSystemRenderer == null;
            return parent || mine;
        }

        void Start() {
            parentSpriteRenderer = GetParent().GetComponent<SpriteRenderer>();
            parentParticleSystemRenderer = GetParent().GetComponent<ParticleSystemRenderer>();

            spriteRenderer = GetComponent<SpriteRenderer>();
            particleSystemRenderer = GetComponent<ParticleSystemRenderer>();

            if (NoRender()) {
                return;
            }

            // Text after the first plus sign is parsed as the offset, so a name ending in "+2"
            // gives 2. Only when there is no plus sign, text after the first minus sign gives the
            // negated value, so "-3" gives -3. int.Parse throws if that text is not a whole
            // number.
            int t = name.IndexOf("+", StringComparison.Ordinal);
            if (t >= 0) {
                addOrder = int.Parse(name.Substring(t + 1, name.Length - (t + 1)));
            }
            else {
                t = name.IndexOf("-", StringComparison.Ordinal);
                if (t >= 0) {
                    addOrder = -int.Parse(name.Substring(t + 1, name.Length - (t + 1)));
                }
            }
        }

        void Update() {
            if (NoRender()) {
                return;
            }

            int order = GetParentSortingOrder();
            int layer = GetParentLayer();

            if (spriteRenderer != null) {
                spriteRenderer.sortingOrder = order + addOrder;
                spriteRenderer.sortingLayerID = layer;
            }
            if (particleSystemRenderer != null) {
                particleSystemRenderer.sortingOrder = order + addOrder;
                particleSystemRenderer.sortingLayerID = layer;
            }
        }

        #endregion
    }
}
