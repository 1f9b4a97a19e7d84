/*
 * Keeps global counts of bomb objects and spider companions by listening to the character and
 * droppable-object manager events. Attach must run before the counts mean anything, and Detach
 * undoes it and zeroes both counts. A second Attach without a Detach in between throws. The counts
 * reflect only objects added or removed while attached.
 */
using System;
using Assets.game.character;
using Assets.game.manager;
using Assets.game.skills.bomber;
using Assets.game.skills.fat;
using Assets.game.skills.samurai;
using TalteRel.unityEngine._base;

namespace Assets.game.skills {
    public static class SkillStatesService {
        public static int bombsCount { get; private set; }
        public static int spidersCount { get; private set; }

        private static bool attached;

        public static void Attach() {
            if(attached)
                throw new Exception("error");
            attached = true;

            CharacterManager.onAdd += CharacterOnAdd;
            CharacterManager.onDeath += CharacterOnDeath;
            DroppableObjectManager.onAdd += DroppableObjectOnAdd;
            DroppableObjectManager.onRemove += DroppableObjectOnRemove;
        }

        static void DroppableObjectOnRemove(IDroppableItem droppableItem) {
            if (droppableItem is BombObject) {
                bombsCount--;
            }
        }

        static void DroppableObjectOnAdd(IDroppableItem droppableItem) {
            if (droppableItem is BombObject) {
                bombsCount++;
            }
        }

        /// <summary>
        /// Spiders are recognised by their character data id, the same id that the death handler
        /// checks.
        /// </summary>
        static void CharacterOnAdd(CharacterView characterView) {
            if (characterView.character.subCharacter.characterData.id == "spider_companion") {
                spidersCount++;
            }
        }

        static void CharacterOnDeath(game.character.model.SubCharacter subCharacter) {
            if (subCharacter.characterData.id == "spider_companion") {
                spidersCount--;
            }
        }

        /// <summary>
        /// Counts are zeroed here so the next Attach starts from nothing. Removing a handler that
        /// is not subscribed does nothing for a C# event.
        /// </summary>
        public static void Detach()
        {
            bombsCount = 0;
            spidersCount = 0;
            attached = false;

            CharacterManager.onAdd -= CharacterOnAdd;
            CharacterManager.onDeath -= CharacterOnDeath;
            DroppableObjectManager.onAdd -= DroppableObjectOnAdd;
            DroppableObjectManager.onRemove -= DroppableObjectOnRemove;
        }

    }
}
