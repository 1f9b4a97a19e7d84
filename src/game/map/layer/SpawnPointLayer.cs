/*
 * Collects spawn areas from a tile layer when it is built; Draw creates nothing. The constructor
 * scans each non-empty cell. Where the cell's tile has a spawnpoint property, it floods outward
 * from that cell to gather the connected region of non-empty cells as a SpawnPointArea carrying
 * that id.
 */
using System.Collections.Generic;
using Assets.game.description.map;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class SpawnPointLayer : LayerBase
	{
		private readonly List<SpawnPointArea> areas = new List<SpawnPointArea>();

		public SpawnPointLayer(LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY)
			: base(layerData, sprSizeX, sprSizeY)
		{
			difficulty = layerData.GetPropValue<string>("difficulty");

			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					var sprNum = layerData.data[y*layerData.width + x];
					if (sprNum == 0) continue;

					var spriteSetStruct = SpriteMapHelper.FindSpriteSetStruct(sprNum, tileSetStructs);
					var tileSetData = spriteSetStruct.value1.tileSet;
					var pureSprNum = spriteSetStruct.value2.ToString();

					// Each tagged cell starts its own area, so two tagged cells in one connected
					// region give two areas with the same points.
					if (tileSetData.ExistPropValue(pureSprNum, "spawnpoint"))
					{
						var id = tileSetData.GetPropValue<string>(pureSprNum, "spawnpoint");
						areas.Add(new SpawnPointArea(id, x, y, layerData));
					}
				}
			}
		}

		public string difficulty { get; private set; }

		public List<SpawnPointArea> GetSpawnAreas()
		{
			return areas;
		}

		public override void Draw(GameObject parent, int roomY)
		{
		}


		public class SpawnPointArea
		{
			private bool[,] map;
			private readonly Queue<Vector2> activePoints = new Queue<Vector2>();

			/// <summary>
			/// Eight neighbours, diagonals included: cells (0,0) and (1,1) join one area even
			/// though they share only a corner.
			/// </summary>
			private readonly Vector2[] directions = { Vector2.down,
                                          Vector2.down + Vector2.right,
                                          Vector2.right,
                                          Vector2.right + Vector2.up,
                                          Vector2.up,
                                          Vector2.up + Vector2.left,
                                          Vector2.left,
                                          Vector2.left + Vector2.down };

			public List<Vector2> points = new List<Vector2>();

			public SpawnPointArea(string id, int x, int y, LayerData layerData)
			{
				this.id = id;
				// map is indexed [x, y] and marks visited cells; marking on enqueue keeps a cell
				// from entering the queue twice.
				map = new bool[layerData.width, layerData.height];
				map[x, y] = true;
				activePoints.Enqueue(new Vector2(x, y));

				// Breadth-first fill: points are added in order of distance from the seed, seed
				// first, and any non-empty cell counts whether or not its tile has a spawnpoint
				// property.
				while (activePoints.Count > 0)
				{
					var p = activePoints.Dequeue();

					foreach (var d in directions)
					{
						var v = p + d;

						// Bounds are checked before indexing; the int casts are exact because only
						// whole-number offsets are added.
						if (v.x >= 0 && v.y >= 0 && v.x < layerData.width && v.y < layerData.height
							&& layerData.data[(int) v.y * layerData.width + (int) v.x] != 0
							&& !map[(int) v.x, (int) v.y])
						{
							activePoints.Enqueue(v);
							map[(int) v.x, (int) v.y] = true;
						}
					}

					points.Add(p);
				}
			}

			public string id { get; private set; }
		}
	}
}
