/*
 * Creates enemy characters from character data, either as a registered view at a position or as a
 * bare model. One variant moves the spawn point to the nearest walkable pathfinding node.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.manager;
using UnityEngine;
using Pathfinding;

namespace Assets.game.util {
    class SpawnUtil {
        public SpawnUtil() {}

        public static string Rnd(string[] arr) {
            return arr[Random.Range(0, arr.Length)];
        }

        public static CharacterView Spawn(CharacterData data, int layer, Vector2 position) {
            var char0 = new Character(Layers.ENEMY_COLLIDER, new SubCharacter(data, false), 0);
            // Registering with CharacterManager is what produces the view, and the position is set
            // on that view afterwards.
            CharacterView character = CharacterManager.Add(char0);
            character.SetPosition(position);
            return character;
        }

        public static Character SpawnModel(CharacterData data, int layer) {
            var character = new Character(Layers.ENEMY_COLLIDER, null, 0);
            // Nothing here passes this model to CharacterManager, so no view exists for it.
            character.subCharacters.AddItem(new SubCharacter(data, false), -1);
            return character;
        }

        public static CharacterView Spawn(string id, int layer, Vector2 position) {
            return Spawn(DataRepo.characterCollection[id], layer, position);
        }

        public static void SpawnNear(string id, int layer, Vector2 position) {
            NNConstraint constr = new NNConstraint(); constr.walkable = true;
            // Needs an active AstarPath. The constraint limits the search to walkable nodes, and
            // the spawn goes to that node's position.
            NNInfo nn = AstarPath.active.GetNearest(position, constr);
            Vector3 nearestPos = nn.position;
            Spawn(id, layer, nearestPos);
        }
    }
}
