/*
 * Checks the player's room each time they have moved at least one tile's length, and raises
 * ENTER_IN_ROOM with the map and room when they reach a room that locks after entry.
 */
using Assets.game.character;
using Assets.game.util;
using TalteRel.common;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.map
{
	public class PlayerOnMap : LoopBehaviour
	{
		private readonly CharacterView characterView;
		private readonly Map map;
		private Vector2 lastPosition;
		private Room lastRoom;

		public PlayerOnMap(CharacterView characterView, Map map)
		{
			this.characterView = characterView;
			this.map = map;
			LoopOn(Loops.UPDATE, OnUpdate);
		}

		private void OnUpdate()
		{
			if (Vector2.Distance(lastPosition, characterView.GetPosition()) >= SpriteUtil.GetTileSize())
			{
				lastPosition = characterView.GetPosition();
				var room = map.FindRoomByInnerPosition(lastPosition);
				if (room != null)
				{
					// Only locked rooms are remembered, so walking through open rooms and back
					// into the same locked room does not raise the event again.
					if (lastRoom != room)
					{
						if (room.lockedAfterEnter)
						{
							GEvent.Call(GEventCaterories.ENTER_IN_ROOM, new Tuple<Map, Room>(map, room));
							lastRoom = room;
						}
					}
				}
			}
		}
	}
}
