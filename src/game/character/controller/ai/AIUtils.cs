/*
 * Static helpers shared by AI phases. Most character queries walk CharacterManager.collection,
 * skip dropped, dead and construct characters, and filter by layer, some also skipping characters
 * with an "invisibility" effect. The rest cover line-of-sight raycasts, picking points around a
 * target or on the active pathfinding graph, building move actions and queuing them on a phase,
 * and clearing targets or killing characters in bulk. Move and NearestMove share GetMoveAction and
 * differ only in how they pick the point near the target.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.model;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine.utils;
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;
using static TalteRel.unityEngine.utils.VectorUtil;

namespace Assets.game.character.controller.ai
{
    public static class AIUtils
    {
        /// <summary>
        /// Counts live, non-construct enemy-layer characters whose controller is an
        /// AIControllerBase with a target set; controllers of any other type are never counted.
        /// </summary>
        public static int GetAttackingEnemies()
        {
            int count = 0;
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct || character.character.layer != CustomLayers.CHARACTERS_ENEMY)
                {
                    continue;
                }
                if (character.controller is AIControllerBase controller)
                {
                    if (controller.data.target != null)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// See-and-move probability is applied only when see is true; the patrol radius check and
        /// the maximum distance from the destination apply to every action.
        /// </summary>
        private static AIMoveAction GetMoveAction(AIWorkObjectDescription description, AIWorkObject data, Vector2 startLocation, Vector2 point, bool see)
        {
            var action = new AIMoveAction(data, point, description.speed, description.moveInDirection);
            if (see)
            {
                action.IsSeeAndMove(description.seeAndMoveProbability);
            }
            action.IsWalkBeyongPatrol(startLocation, description.patrolRadius, description.walkBeyongPatrolProbability);
            action.SetMaxDistanceFromDestinationPoint(description.maxPlayerDistanceFromDestinationPoint);
            return action;
        }

        /// <summary>
        /// The radius is drawn from distanceFromPlayerRange and the angle is random, so each call
        /// aims at a fresh spot on that circle around the target. The action is queued only if it
        /// is not already done right after being built, and the return value reports whether it was
        /// queued. interrupt picks AddInterruptAction over AddAction.
        /// </summary>
        public static bool Move(AIWorkObjectDescription description, AIWorkObject data, Vector2 startLocation, AIPhaseBase phase, bool interrupt = true, bool see = true)
        {
            float distanceFromPlayer = RandomUtil.Range(description.distanceFromPlayerRange);

            Vector2 point = GetPointNearTarget(data.target, distanceFromPlayer);

            AIMoveAction action = GetMoveAction(description, data, startLocation, point, see);

            if (!action.isDone)
            {
                if (interrupt)
                {
                    phase.AddInterruptAction(action);
                }
                else
                {
                    phase.AddAction(action);
                }
            }

            return !action.isDone;
        }

        /// <summary>
        /// Same flow as Move, but the point is the sampled spot on the circle closest to the
        /// character itself.
        /// </summary>
        public static bool NearestMove(AIWorkObjectDescription description, AIWorkObject data, Vector2 startLocation, AIPhaseBase phase, bool interrupt = true, bool see = true)
        {
            float distanceFromPlayer = RandomUtil.Range(description.distanceFromPlayerRange);

            Vector2 point = GetNearestPointTarget(data.self, data.target, distanceFromPlayer);

            AIMoveAction action = GetMoveAction(description, data, startLocation, point, see);

            if (!action.isDone)
            {
                if (interrupt)
                {
                    phase.AddInterruptAction(action);
                }
                else
                {
                    phase.AddAction(action);
                }
            }

            return !action.isDone;
        }

        /// <summary>
        /// Both the raycast and the distance check must pass. The ray starts and ends at
        /// collider-offset positions, while the distance uses raw positions, so the two can
        /// disagree near the edge of range.
        /// </summary>
        public static bool SeeTargetInRange(CharacterView self, CharacterView target, float range)
        {
            bool seeTarget = SeeTargetInLine(self, target, range);
            if (!seeTarget)
            {
                return false;
            }
            Vector2 targetPosition = target.GetPosition();
            Vector2 selfPosition = self.GetPosition();
            float distance = Vector2.Distance(targetPosition, selfPosition);

            return distance <= range;
        }

        /// <summary>
        /// The target layer comes from the caller's own layer: a player-layer character looks for
        /// the enemy layer, and any other layer looks for the player layer. The target's own layer
        /// is not consulted.
        /// </summary>
        public static bool SeeTargetInLine(CharacterView self, CharacterView target, float range)
        {
            int targetLayerMask = CustomLayers.CHARACTERS_PLAYER;
            int selfLayerMask = self.character.layer;

            if (selfLayerMask == CustomLayers.CHARACTERS_PLAYER)
            {
                targetLayerMask = CustomLayers.CHARACTERS_ENEMY;
            }

            Vector2 targetPosition = target.GetPosition() + target.subCharacterView.collider.offset;
            Vector2 selfPosition = self.GetPosition() + self.subCharacterView.collider.offset;
            Vector2 dir = targetPosition - selfPosition;
            // BULLET_COLLIDER is in the mask, so such colliders block the ray. The result is true
            // when the first hit is on the target layer, which may be a different character from
            // target.
            int layerMask = 1 << Layers.BULLET_COLLIDER | 1 << targetLayerMask;
            RaycastHit2D hit = Physics2D.Raycast(selfPosition, dir, range, layerMask);

            return hit.collider != null && hit.transform.gameObject.layer == targetLayerMask;
        }

        /// <summary>
        /// The point lies on the circle of the given radius, not inside it, at a uniformly random
        /// angle.
        /// </summary>
        public static Vector2 GetPointNearTarget(CharacterView target, float radius)
        {
            float angle = UnityEngine.Random.value * 2 * Mathf.PI;
            Vector2 randomPoint = new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            Vector2 worldPoint = ((Vector3)target.GetPosition()).ToV2() + randomPoint;
            return worldPoint;
        }

        /// <summary>
        /// Samples 15 points at 24° steps, from 24° to 360°, so the whole circle is covered, and
        /// keeps the one nearest to self. Example: with self due east of the target, the 360°
        /// sample (radius, 0) wins.
        /// </summary>
        public static Vector2 GetNearestPointTarget(CharacterView self, CharacterView target, float radius)
        {
            float angle = 0;
            float stepAngle = Mathf.Deg2Rad * 24;
            float distance = float.MaxValue;
            Vector2 nearsPoint = target.GetPosition();

            for (int i = 0; i < 15; i++)
            {
                angle += stepAngle;

                Vector2 randomPoint = new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
                Vector2 worldPoint = ((Vector3)target.GetPosition()).ToV2() + randomPoint;

                float nearest = Vector2.Distance(self.GetPosition(), worldPoint);
                if (nearest < distance)
                {
                    distance = nearest;
                    nearsPoint = worldPoint;
                }
            }
            return nearsPoint;
        }

        /// <summary>
        /// Eight points at 45° steps, one tile size times distanceMod from center, each snapped to
        /// the nearest walkable node of the active A* graph. The list always has 8 entries, and
        /// several may be the same node position.
        /// </summary>
        public static List<Vector2> GetPositionsAround(Vector2 center, float distanceMod = 1f)
        {
            var constraint = new NNConstraint
            {
                walkable = true
            };
            var results = new List<Vector2>();

            for (int i = 0; i < 8; i++)
            {
                float angle = Mathf.Deg2Rad * 45 * i;

                float x = Mathf.Cos(angle) * SpriteUtil.GetTileSize() * distanceMod;
                float y = Mathf.Sin(angle) * SpriteUtil.GetTileSize() * distanceMod;
                Vector2 offset = new Vector2(x, y);

                var point = center + offset;

                var info = AstarPath.active.GetNearest(point, constraint);
                var pos = info.position;
                results.Add(pos);
            }

            return results;
        }

        /// <summary>
        /// Any "invisibility" entry hides the character, whatever its value.
        /// </summary>
        private static bool CanSeeTarget(Character character)
        {
            return !character.effects.effectValues.ContainsKey("invisibility");
        }

        /// <summary>
        /// Returns the first match in collection order within range, not the nearest; returns null
        /// when none matches.
        /// </summary>
        public static CharacterView GetFirstNearWithHealth(Vector2 position, float range, int[] layers)
        {
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] == character.character.layer && CanSeeTarget(character.character))
                    {
                        float distance = Vector2.Distance(position, character.GetPosition());
                        if (distance <= range)
                        {
                            return character;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The nearest match wins, and on equal distance the earlier one in the collection is kept;
        /// returns null when nothing is in range.
        /// </summary>
        public static CharacterView GetNearWithHealth(Vector2 position, float range, int[] layers)
        {
            float distance = float.MaxValue;
            CharacterView target = null;
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] == character.character.layer && CanSeeTarget(character.character))
                    {
                        float currentDistance = Vector2.Distance(position, character.GetPosition());
                        if (currentDistance <= range && currentDistance < distance)
                        {
                            distance = currentDistance;
                            target = character;
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Lazily yields every match in range. A layer value listed twice in layers yields the same
        /// character twice.
        /// </summary>
        public static IEnumerable<CharacterView> GetAllNearWithHealth(Vector2 position, float range, int[] layers)
        {
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] == character.character.layer && CanSeeTarget(character.character))
                    {
                        float distance = Vector2.Distance(position, character.GetPosition());
                        if (distance <= range)
                        {
                            yield return character;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the range queries, this has no distance limit and no invisibility check.
        /// </summary>
        public static IEnumerable<CharacterView> GetAllWithHealth(params int[] layers)
        {
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }

                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] == character.character.layer)
                    {
                        yield return character;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the target of every live AI controller that is currently targeting the given
        /// character.
        /// </summary>
        public static void ResetCurrentTarget(Character character)
        {
            foreach (CharacterView characterView in CharacterManager.collection)
            {
                if (characterView.dropped || characterView.character.subCharacter.health.died || characterView.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                if (characterView.controller is AIControllerBase controller)
                {
                    if (controller.data.target != null && controller.data.target.character == character)
                    {
                        controller.data.target = null;
                    }
                }
            }
        }

        /// <summary>
        /// Here the range and layer filter select the AI characters whose own targets are cleared,
        /// whatever those targets are.
        /// </summary>
        public static void ResetTargetInRange(Vector2 position, float range, int[] layers)
        {
            foreach (CharacterView character in CharacterManager.collection)
            {
                if (character.dropped || character.character.subCharacter.health.died || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i] == character.character.layer)
                    {
                        float distance = Vector2.Distance(position, character.GetPosition());
                        if (distance <= range && character.controller is AIControllerBase)
                        {
                            ((AIControllerBase)character.controller).data.target = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Iterates over a copy, so the loop is not disturbed if Kill changes
        /// CharacterManager.collection. Only the player's character and constructs are spared;
        /// dropped and dead characters are not skipped.
        /// </summary>
        public static void KillAll()
        {
            foreach (CharacterView character in new List<CharacterView>(CharacterManager.collection))
            {
                if (Player.character == character.character || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                character.character.subCharacter.health.Kill();
            }
        }

        /// <summary>
        /// Kills every non-construct character on the enemy layer, again iterating over a copy of
        /// the collection.
        /// </summary>
        public static void KillAllEnemy()
        {
            foreach (CharacterView character in new List<CharacterView>(CharacterManager.collection))
            {
                if (character.character.layer != CustomLayers.CHARACTERS_ENEMY || character.character.subCharacter.characterData.construct)
                {
                    continue;
                }
                character.character.subCharacter.health.Kill();
            }
        }
    }
}
