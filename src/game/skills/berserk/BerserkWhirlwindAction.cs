/*
 * Runs a whirlwind skill that spins a weapon prefab in a circle around a character. OnInitialize
 * instantiates the prefab, hooks trigger callbacks on it and on an optional "bullet" child, gives
 * it the owner side's bullet layer and starts OnUpdate. Each frame the prefab orbits one tile
 * above the character and records the radial normal. Characters entering the main trigger are
 * injured, and other-side bullets touching the "bullet" child are moved to the other side's layer
 * and reflected off that normal. The owner's death drops the action, which destroys the prefab.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.component.pointer;
using Assets.game.description;
using Assets.game.description.shooting.weapon;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.game.skills.berserk
{
	internal class BerserkWhirlwindAction : ControlLoopBehaviour
	{
		/// <summary>
		/// Layer indices: 20 and 21 are the player and enemy character layers, 29 and 30 the
		/// matching bullet layers.
		/// </summary>
		private const int LAYER_COLLISION_PLAYER = 20;
		private const int LAYER_COLLISION_ENEMY = 21;
		private const int LAYER_BULLET_PLAYER = 29;
		private const int LAYER_BULLET_ENEMY = 30;

		private readonly CharacterView character;
		private readonly SubCharacter subCharacter;
		private readonly WeaponData weaponData;
		private SpriteRenderer render;

		private float angle;

		private GameObject main;
		private CollisionTransit collisionTransit;
		/// <summary>
		/// Written each frame by OnUpdate and read by BulletCollision as the reflection normal.
		/// </summary>
		private Vector2 normal;


		public BerserkWhirlwindAction(SubCharacter subCharacter, WeaponData weaponData)
		{
			this.subCharacter = subCharacter;
			character = CharacterManager.GetView(subCharacter.parent);
			this.weaponData = weaponData;
			subCharacter.parent.onDeath += OnDeath;
		}

		private void OnDeath(SubCharacter arg1, string dType)
		{
			Drop();
		}

		protected override void OnInitialize()
		{
			main = Object.Instantiate(Resources.Load<GameObject>(weaponData.prefab));
			render = main.transform.Find("Image").GetComponent<SpriteRenderer>();
			collisionTransit = main.AddComponent<CollisionTransit>();
			collisionTransit.onTriggerEnter2D = TriggerEnter;

			var bullet = main.transform.Find("bullet");
			if (bullet != null)
			{
				var bulletCollider = bullet.gameObject.AddComponent<CollisionTransit>();
				bulletCollider.onTriggerEnter2D = BulletCollision;
			}
			
			// The prefab takes the owner side's bullet layer; owners on any other layer leave the
			// prefab's layer unchanged.
			var layer = character.character.layer;
			if (layer == LAYER_COLLISION_PLAYER)
			{
				main.layer = LAYER_BULLET_PLAYER;
			}
			else if (layer == LAYER_COLLISION_ENEMY)
			{
				main.layer = LAYER_BULLET_ENEMY;
			}
			LoopOn(Loops.UPDATE, OnUpdate);
			Play();
		}

		private void BulletCollision(GameObject go, Collider2D c)
		{
			var bulletLayer = c.gameObject.layer;
			if (bulletLayer == LAYER_BULLET_ENEMY || bulletLayer == LAYER_BULLET_PLAYER)
			{
				var ownerLayer = character.character.layer;
				// The owner's own side's bullets pass through untouched.
				if (ownerLayer == LAYER_COLLISION_PLAYER && bulletLayer == LAYER_BULLET_PLAYER ||
				    ownerLayer == LAYER_COLLISION_ENEMY && bulletLayer == LAYER_BULLET_ENEMY)
					return;

				var pointer = c.gameObject.GetComponent<AmmoPointer>();
				// Ammo that has already been dropped is skipped.
				if (pointer != null && !pointer.pointer.dropped)
				{
					// Moving the bullet to the other side's layer makes it count as the reflecting
					// side's projectile before its behaviour is reflected.
					c.gameObject.layer = c.gameObject.layer == LAYER_BULLET_PLAYER
						? LAYER_BULLET_ENEMY
						: LAYER_BULLET_PLAYER;
					pointer.pointer.ammoBehaviour.Refrect(normal);
				}
			}
		}

		private bool Hit(int layer)
		{
			// Accepts either character layer; which characters reach the trigger depends on the
			// physics layer given to main.
			return layer == LAYER_COLLISION_ENEMY || layer == LAYER_COLLISION_PLAYER;
		}

		private void TriggerEnter(GameObject go, Collider2D c)
		{
			var enemyPointer = c.gameObject.GetComponent<CharacterPointer>();
			if (enemyPointer == null)
				return;

			if (Hit(c.gameObject.layer))
			{
				// Damage is weaponData.damage scaled by the owner's base damage and truncated: 10
				// × 1.5 gives 15.
				enemyPointer.pointer.character.subCharacter.health.Injure(
					(int) (weaponData.damage * character.character.GetBaseDamage()),
					weaponData.damageType, false);
			}
		}

		private void OnUpdate()
		{
			var pos = character.subCharacterView.mainObj.transform.position;

			// One above the character's Y-based order, so the prefab draws in front of it.
			render.SetLayerAndOrder(SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(pos.y) + 1);

			// The angle is in turns, at 4 revolutions per second; the modulo keeps it in [0, 1).
			angle += Time.deltaTime * 4;
			angle %= 1;
			var xx = Mathf.Cos(angle * Mathf.PI * 2) * SpriteUtil.GetTileSize() * 1f;
			var yy = Mathf.Sin(angle * Mathf.PI * 2) * SpriteUtil.GetTileSize() * 1f;

			// Circle of radius one tile, centred one tile above the character.
			var p = pos + (Vector2.up * SpriteUtil.GetTileSize()).ToV3() + new Vector3(xx, yy);
			main.transform.position = p;
			main.transform.rotation = Quaternion.Euler(0, 0, angle * 360);
			// The same rotation applied to +x gives the outward radial direction from the circle's
			// centre.
			normal = Quaternion.Euler(0, 0, angle * 360) * (Vector3) Vector2.right;
		}

		public override void Drop()
		{
			if (dropped)
				return;
			subCharacter.parent.onDeath -= OnDeath;

			Object.Destroy(main);

			base.Drop();
		}
	}
}
