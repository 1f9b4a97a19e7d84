/*
 * Watches the player and raises onOpenPoint with the current position each time the character has
 * moved at least 0.32 units since the last raise; Drop removes all handlers.
 */
using System;
using Assets.game.character;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.map
{
	public class MapOpener : ControlLoopBehaviour
	{
		private readonly CharacterView mainCharacter;
		private Vector2 lastPosition;
		
		public MapOpener(CharacterView mainCharacter)
		{
			this.mainCharacter = mainCharacter;
			// Starting far away makes the first update raise the event at once.
			lastPosition = new Vector2(float.MaxValue, float.MaxValue);
			
			LoopOn(Loops.UPDATE, Update);
			Play();
		}
		
		private event Action<Vector2> openPointHandlers;

		public event Action<Vector2> onOpenPoint
		{
			add => openPointHandlers += value;
			remove => openPointHandlers -= value;
		}
		private void Update()
		{
			var position = mainCharacter.GetPosition();
			if (Vector2.Distance(lastPosition, position) >= 0.32f)
			{
				if (openPointHandlers != null)
				{
					openPointHandlers(position);
				}
				lastPosition = position;
			}
		}

		public override void Drop()
		{
			if (dropped)
			{
				return;
			}

			openPointHandlers = null;

			base.Drop();
		}
	}
}
