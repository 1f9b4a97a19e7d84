/*
 * Places a pedestal from its data: the prefab with its icon, a looping 3D sound, the wall layer
 * for a solid collider, and a trigger whose PedestalPointer leads back to this object. Use either
 * heals a character to full or gives it a new sub-character, then removes the pedestal. The
 * minimap is told when the pedestal is created and when it is removed.
 */
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.common.sprite;
using Assets.game.description;
using Assets.game.description.pedestal;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.map.pedestal
{
	public class PedestalObj : DroppableItemBase
	{
		private readonly GameObject go;
		private AudioPlayer audioPlayer;

		public PedestalObj(PedestalData pedestalData, float x, float y, int orderY, GameObject parent)
		{
			this.pedestalData = pedestalData;
			var prefab = Resources.Load<GameObject>(pedestalData.prefab);
			go = Object.Instantiate(prefab);
			audioPlayer = new AudioPlayer("audio_player", go.transform);
			var source = audioPlayer.AddNewSimpleSource("open_pedestal", SaboteurClipPlay.CONTINUOUS_OPEN_TREASURE_CHEST);
			source.loop = true;
			Set3DSound(source);

			
			if (parent != null)
			{
				go.transform.SetParent(parent.transform);
			}
			// The position is local to parent when one is given.
			go.transform.localPosition = new Vector3(x, y);
			var spriteRenderer = go.GetComponent<SpriteRenderer>();
			SpriteUtil.SetLayerAndOrder(spriteRenderer, SpriteUtil.LAYER_OBJECT, orderY, false);
			var spriteIcon = go.transform.Find("Mask").GetComponent<SpriteRenderer>();
			spriteIcon.sprite = SpriteAtlasCache.GetSprite(pedestalData.icon);
			var col = go.GetComponent<Collider2D>();
			if (col != null)
			{
				// A solid collider is put on the wall layer; a trigger collider keeps the prefab's
				// layer.
				if (!col.isTrigger)
				{
					go.layer = Layers.WALL_COLLIDER;
				}
			}

			var trigger = go.transform.Find("Trigger");
			if (trigger != null)
			{
				trigger.gameObject.layer = Layers.PEDESTAL;
				var pedestalPointer = trigger.gameObject.AddComponent<component.pointer.PedestalPointer>();
				pedestalPointer.pointer = this;
			}
			
			GEvent.Call(GEventCaterories.ADD_PEDESTAL_MINIMAP, this);
		}

		public PedestalData pedestalData { get; private set; }

		public Vector2 position => go.transform.position;
		
		private void Set3DSound(AudioSource source)
		{
			source.spatialize = true; // 空间化
			// Fully 3D with linear falloff: full volume within 1 unit, fading to silence at 2
			// units.
			source.spatialBlend = 1.0f;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = 1f;
			source.maxDistance = 2f;
		}

		public void Use(Character character)
		{
			// An empty character name means a healing pedestal.
			if (string.IsNullOrEmpty(pedestalData.character))
			{
				var prevHealth = character.subCharacter.health.healthAmount;
				var view = manager.CharacterManager.GetView(character);
				character.subCharacter.health.Heal(character.subCharacter.health.GetMaxHealth());
				// The text shows max minus previous health; for example, max 100 reached from 65
				// shows +35.
				var add = character.subCharacter.health.GetMaxHealth() - prevHealth;
				component.text.FloatingTextUtil.Create("+" + add , Color.green, 200, 1, view.subCharacterView.bodyObj);
				FXUtil.Create("prefab/FX/healAdd", 1, Vector2.up*0.3f, SpriteUtil.LAYER_HIGH_FX, 0, view.subCharacterView.bodyObj);
				GEvent.Call(GEventCaterories.REPAINT_HEALH_BAR, null);
			}
			else
			{
				character.subCharacters.AddItem(new SubCharacter(DataRepo.characterCollection[pedestalData.character], false), -1);
			}
			// Each pedestal can be used once.
			Drop();
		}


		public override void Drop()
		{
			if (dropped)
			{
				return;
			}

			// Repeat calls return at once; the minimap is told before the object is destroyed.
			GEvent.Call(GEventCaterories.REMOVE_PEDESTAL_MINIMAP, this);
			audioPlayer.Drop();
			Object.Destroy(go);
			base.Drop();
		}
	}
}
