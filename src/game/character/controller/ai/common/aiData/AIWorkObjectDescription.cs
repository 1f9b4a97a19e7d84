/*
 * Reads an AI's tuning values from a RawNode once, in the constructor. Each scalar gets the given
 * fallback when its key is absent: mostly 0, but 100000 for patrol_radius and 100 for
 * max_player_distance_from_destination_point. The array fields take whatever GetFloatArray or
 * GetIntArray return, and nothing here checks their length. Derived boss descriptions run this
 * constructor first and then read their own keys.
 */
using TalteRel.common;

namespace Assets.game.character.controller.ai.common.aiData {
	/// <summary>
	/// Описание данных для AI, должно парситься при инициализации как Data
	/// </summary>
	public class AIWorkObjectDescription {
		public readonly float[] distanceFromPlayerRange;
		public readonly float findRange;
		public readonly float[] attackTimeRange;
		public readonly float attackDistance;
		public readonly float speed;
		public readonly float patrolRadius;
		public readonly float walkBeyongPatrolProbability;
		public readonly float seeAndMoveProbability;
		public readonly bool moveInDirection;
		public readonly float maxPlayerDistanceFromDestinationPoint;
		public readonly int[] attackCyclesRange;
		public readonly float normalizedAttackTime01;
		/// <summary>
		/// Unlike most fields this one is not readonly, and neither are noTeleportDistance or
		/// teleportProbabilityInSec, so they can change after parsing.
		/// </summary>
		public bool teleport;
		public readonly float teleportDistanceFromPlayer;
		public float noTeleportDistance;
		public float teleportProbabilityInSec;

		public AIWorkObjectDescription(RawNode node) {
			this.findRange = node.GetFloat("find_range", 0);
			// Key names differ from field names: attack_period fills attackTimeRange and
			// attack_range fills attackDistance.
			this.attackTimeRange = node.GetFloatArray("attack_period");
			this.attackDistance = node.GetFloat("attack_range", 0);
			this.speed = node.GetFloat("speed", 0);
			this.walkBeyongPatrolProbability = node.GetFloat("walk_beyong_patrol_probability", 0);

			this.patrolRadius = node.GetFloat("patrol_radius", 100000);
			this.distanceFromPlayerRange = node.GetFloatArray("distance_from_player"); //расстояние от игрока
			this.seeAndMoveProbability = node.GetFloat("see_and_move_probability", 0); //вероятность в секунду гулять, когда видишь игрока
			this.moveInDirection = node.GetBool("move_in_direction", false); //после нескольких попыток объекта подойти к игроку, объект двигается по направлению к игроку.
			this.maxPlayerDistanceFromDestinationPoint = node.GetFloat("max_player_distance_from_destination_point", 100);
			this.attackCyclesRange = node.GetIntArray("attack_cycles");
			this.normalizedAttackTime01 = node.GetFloat("normalized_attack_time", 0);
			this.teleport = node.GetBool("teleport", false);
			// Read from tp_tile_distance_from_player.
			this.teleportDistanceFromPlayer = node.GetFloat("tp_tile_distance_from_player", 0);
			this.noTeleportDistance = node.GetFloat("no_tp_distance", 0);
			this.teleportProbabilityInSec = node.GetFloat("tp_probability", 0);
		}
	}
}
