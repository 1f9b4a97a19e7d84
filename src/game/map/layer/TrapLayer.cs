/*
 * Reads trap definitions from a tile layer when it is built; Draw creates nothing. For each
 * non-empty cell whose tile has a character property, it fills a TrapProperties with the
 * character, optional AI, shot settings and rotation speed. It stores that with the cell position
 * in traps, and difficulty is read from the layer when present.
 */
using System.Collections.Generic;
using Assets.game.description.map;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class TrapProperties
	{
		public string ai;
		public string character;

		public float shotPeriod;
		public float shotTime;
		public int shotDirection;

		public float rotationSpeed;

		/// <summary>
		/// Key/value node holding the shot and rotation settings under their tile property names.
		/// </summary>
		public RawNode node;
	}

	public class TrapLayer : LayerBase
	{
		public TrapLayer(LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY)
			: base(layerData, sprSizeX, sprSizeY)
		{
			// Without the property difficulty stays null.
			if (layerData.PropExist("difficulty"))
			{
				difficulty = layerData.GetPropValue<string>("difficulty");
			}

			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					var sprNum = layerData.data[y*layerData.width + x];
					if (sprNum == 0) continue;

					var spriteSetStruct = SpriteMapHelper.FindSpriteSetStruct(sprNum, tileSetStructs);
					var tileSetData = spriteSetStruct.value1.tileSet;
					var pureSprNum = spriteSetStruct.value2.ToString();
					if (tileSetData.ExistPropValue(pureSprNum, "character"))
					{
						var data = new TrapProperties();
						data.character = tileSetData.GetPropValue<string>(pureSprNum, "character");
						tileSetData.TryGetProp(pureSprNum, "ai", out data.ai);
						tileSetData.TryGetProp(pureSprNum, "shot_direction", out data.shotDirection);
						tileSetData.TryGetProp(pureSprNum, "shot_period", out data.shotPeriod);
						tileSetData.TryGetProp(pureSprNum, "shot_time", out data.shotTime);
						tileSetData.TryGetProp(pureSprNum, "rotation_speed", out data.rotationSpeed);

						// The node is built after the lookups, so it carries the same values as
						// the fields above.
						data.node = new RawNode("shot_direction", data.shotDirection,
												"shot_period", data.shotPeriod,
												"shot_time", data.shotTime,
												"rotation_speed", data.rotationSpeed);

						// Positions are grid cells, not local units: the cell at column 3, row 2
						// is stored as (3, 2).
						traps.Add(new Tuple<Vector2, TrapProperties>(new Vector2(x,y), data));
					}
				}
			}
		}

		public List<Tuple<Vector2, TrapProperties>> traps = new List<Tuple<Vector2, TrapProperties>>(); 

		public string difficulty { get; private set; }

		public override void Draw(GameObject parent, int roomY)
		{
		}
	}
}
