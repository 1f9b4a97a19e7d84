/*
 * Holds what every explosion needs: position, explosion data, owner character data and final
 * damage, which the constructor stores for the subclasses' Explode. SoundPlay plays a clip at the
 * explosion position on a new object carrying DestroyAfterSoundPlayback, passing 4 to Set3DSound.
 */
using Assets.game.character.subCharacter;
using Assets.game.component.destroy;
using Assets.game.description.shooting.explosion;
using TalteRel.unityEngine.behaviour;
using UnityEngine;

namespace Assets.game.shooting.explosion._base
{
    public abstract class ExplosionBase : ControlLoopBehaviour
    {
        protected ExplosionData explosionData;
        protected Vector2 position;
        protected int finalDamage;
        protected CommonCharacterData commonCharacterData;

        protected ExplosionBase(Vector2 position, ExplosionData explosionData, CommonCharacterData commonCharacterData,
            int finalDamage)
        {
            this.commonCharacterData = commonCharacterData;
            this.position = position;
            this.finalDamage = finalDamage;
            this.explosionData = explosionData;
        }

        public abstract void Explode();

        protected void SoundPlay(AudioClip audioClip)
        {
            var go = new GameObject("explosionSound");
            var expl = go.AddComponent<DestroyAfterSoundPlayback>();
            go.transform.position = position;
            expl.Set3DSound(4f);
            expl.clip = audioClip;
        }
    }
}
