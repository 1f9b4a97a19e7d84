/*
 * After a 0.5-second timer, moves a living player who stands outside every room to the main-room
 * spawn point nearest them.
 */
using Assets.game.character;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;

namespace Assets.game.map
{
	public class OutOfMapResolver : DroppableItemBase
	{
		private readonly CharacterView mainCharacter;
		private readonly Map map;

		public OutOfMapResolver(Map map, CharacterView mainCharacter)
		{
			this.mainCharacter = mainCharacter;
			this.map = map;
			Timer.Create(0.5f, Check, this, false);
		}

		private void Check()
		{
			if (!mainCharacter.character.subCharacter.health.died)
			{
				var pos = mainCharacter.GetPosition();
				var room = this.map.FindRoomByPosition(pos);
				if (room == null)
				{
					mainCharacter.SetPosition(this.map.FindNearSpawnPoint(mainCharacter).Key);
				}
			}
		}
	}
}
