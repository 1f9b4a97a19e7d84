/*
 * Registers characters as views in a list and in a map keyed by character, forwards their deaths
 * to static events, and removes views when they drop. Each drop rescans the remaining views and
 * raises SPAWN_PORTAL with the player's view once no non-construct enemy is left.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;

namespace Assets.game.manager {
    public static class CharacterManager {
        public static event System.Action<CharacterView> onAdd;
        public static event System.Action<SubCharacter> onEnemyDeath;
        public static event System.Action<SubCharacter> onDeath;

        public static readonly List<CharacterView> collection = new List<CharacterView>();
        private static readonly Dictionary<Character, CharacterView> viewCollection = new Dictionary<Character, CharacterView>();

        /// <summary>
        /// Lazy: the filter runs while the caller iterates and skips dropped or dead views, so
        /// changing collection during that iteration throws.
        /// </summary>
        public static IEnumerable<CharacterView> GetAllWithId(string id) {
            foreach (var characterView in collection) {
                if(characterView.dropped) continue;
                if(characterView.character.subCharacter.health.died) continue;
                if (characterView.character.subCharacter.characterData.id == id) {
                    yield return characterView;
                }
            }
        }

        /// <summary>
        /// Same filter as GetAllWithId, counted in one pass.
        /// </summary>
        public static int GetCountWithId(string id) {
            var count = 0;
            foreach (var characterView in collection) {
                if(characterView.dropped) continue;
                if(characterView.character.subCharacter.health.died) continue;
                if (characterView.character.subCharacter.characterData.id == id) {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns null for a character that was never added or whose view has already dropped.
        /// </summary>
        public static CharacterView GetView(Character character) {
            viewCollection.TryGetValue(character, out var view);

            return view;
        }

        /// <summary>
        /// Dictionary.Add throws if the same character is added twice, and by then onDeath is
        /// already subscribed.
        /// </summary>
        public static CharacterView Add(Character character) {
            character.onDeath += OnDeath;

            var characterView = new CharacterView(character);
            viewCollection.Add(character, characterView);
            collection.Add(characterView);

            characterView.onDrop += CharacterDrop;
            
            onAdd?.Invoke(characterView);
            return characterView;
        }

        /// <summary>
        /// onDeath fires for every death, onEnemyDeath only when the parent's layer is
        /// ENEMY_COLLIDER; the damage type is not used.
        /// </summary>
        private static void OnDeath(SubCharacter subCharacter, string dType) {
            onDeath?.Invoke(subCharacter);
            
            if (subCharacter.parent.layer == Layers.ENEMY_COLLIDER) {
                onEnemyDeath?.Invoke(subCharacter);
            }
        }

        private static void CharacterDrop(IDroppableItem droppableItem) {
            collection.Remove((CharacterView) droppableItem);
            viewCollection.Remove(((CharacterView) droppableItem).character);

            // Example: if only constructs or non-enemy views remain, the loop finds nothing and
            // the portal event fires. It fires again on every later drop, non-enemies included.
            var containsMonsters = false;
            
            foreach (var pair in collection) {
                if (pair.character.layer == Layers.ENEMY_COLLIDER && !pair.character.subCharacter.characterData.construct) {
                    containsMonsters = true;
                    break;
                }
            }

            if (!containsMonsters) {
                // GetView yields null when the player character is not registered.
                GEvent.Call(GEventCaterories.SPAWN_PORTAL, GetView(Player.character));
            }
        }

        public static void Clear() {
            // Handlers are removed before Drop so clearing bypasses CharacterDrop and its portal
            // check.
            foreach (var characterView in new List<CharacterView>(collection)) {
                var character = characterView.character;
                
                character.onDeath -= OnDeath;
                characterView.onDrop -= CharacterDrop;
                characterView.Drop();
            }
            
            collection.Clear();
            viewCollection.Clear();
        }
    }
}
