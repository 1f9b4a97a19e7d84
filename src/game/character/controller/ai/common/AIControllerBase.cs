/*
 * Base controller for AI characters that can be bound to an owning character. SetOwner subscribes
 * to the owner's unequip event. Each unequip runs the OnFormChange hook and, when killOnFormChange
 * is set, unsubscribes and kills this character. Drop unsubscribes from the owner before the base
 * drop.
 */
using Assets.game.character.controller._base;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.model;

namespace Assets.game.character.controller.ai.common
{
    public abstract class AIControllerBase : CharacterControllerBase
    {
        protected AIControllerBase(CharacterView characterView)
            : base(characterView)
        {
        }

        public AIWorkObject data { get; protected set; }

        /// <summary>
        /// Needs data assigned by a subclass first; calling it twice subscribes the handler twice.
        /// </summary>
        public void SetOwner(CharacterView owner, bool killOnFormChange = false)
        {
            data.owner = owner;
            data.killOnFormChange = killOnFormChange;
            owner.character.subCharacters.onUnEquipItem += CharactersOnUnEquipItem;
        }

        private void CharactersOnUnEquipItem(SubCharacter obj)
        {
            OnFormChange();
            if (data.killOnFormChange && data.owner != null)
            {
                data.owner.character.subCharacters.onUnEquipItem -= CharactersOnUnEquipItem;
                this.characterView.character.subCharacter.health.Kill();
            }
        }

        protected virtual void OnFormChange()
        {
            
        }

        public override void Drop()
        {
            if (dropped)
                return;
            if (data.owner != null)
            {
                data.owner.character.subCharacters.onUnEquipItem -= CharactersOnUnEquipItem;
            }
            base.Drop();
        }
    }
}
