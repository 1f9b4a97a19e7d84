/*
 * Draws a tile layer in one of two ways. When the layer's merge property is true, it shows a
 * single pre-rendered sprite loaded by room and layer name. Otherwise it walks the grid and
 * instantiates a prefab only for cells whose tile names one, sorts it by row and collects tagged
 * ones in taggedObjects. The top property moves the output to the high sorting layers.
 */
using System.Collections.Generic;
using Assets.game.description.map;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class TileLayer : LayerBase
	{
		public static GameObject tileTmpl = Resources.Load<GameObject>("prefab/service/Tile");
		public static GameObject tileTmplNoLight = Resources.Load<GameObject>("prefab/service/TileNoLight");
		private readonly List<TileSetStruct> tileSetStructs;
		private readonly float ppu;
		private readonly string roomName;
		private bool topLayer;

		/// <summary>
		/// Maps each tag to all prefabs created with it, in creation order.
		/// </summary>
		public Dictionary<string, List<GameObject>> taggedObjects = new Dictionary<string, List<GameObject>>(); 
		public TileLayer(string roomName, LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY, ref int tileLayerOrder)
			: base(layerData, sprSizeX, sprSizeY)
		{
			this.roomName = roomName;
			ppu = SpriteUtil.GetPPU();
			// Takes the caller's counter and advances it: three layers built from a counter at 0
			// get orders 0, 1 and 2, and leave it at 3.
			layerOrder = tileLayerOrder++;
			this.tileSetStructs = tileSetStructs;
		}

		public override void Draw(GameObject parent, int roomY)
		{
			if (layerData.PropExist("top"))
			{
				// When the property is absent, topLayer keeps whatever value it had.
				topLayer = layerData.GetPropValue<bool>("top");
			}

			if (layerData.PropExist("merge") && layerData.GetPropValue<bool>("merge"))
			{
				// The path joins room and layer name: room r1 and layer floor load
				// texture/merged/r1_floor.
				var mergedSprite = Resources.Load<Sprite>("texture/merged/" + roomName + "_" + layerData.name);
				// Only the presence of no_light matters, not its value.
				var noLight = layerData.PropExist("no_light");
				var i = Object.Instantiate(noLight ? tileTmplNoLight : tileTmpl);
				i.name = "merged_" + layerData.name;
				var spriteRenderer = i.GetComponent<SpriteRenderer>();
				spriteRenderer.sprite = mergedSprite;
				// The layer's order property is added to layerOrder to get the sorting order.
				var order = 0;
				if (layerData.PropExist("order"))
				{
					order = layerData.GetPropValue<int>("order");
				}

				if (topLayer)
				{
					spriteRenderer.SetLayerAndOrder(SpriteUtil.LAYER_HIGH_TILE, layerOrder + order);
				}
				else
				{
					spriteRenderer.SetLayerAndOrder(SpriteUtil.LAYER_TILE, layerOrder + order);
				}
				
				// The merged sprite is parented straight to parent; this branch creates no layer
				// container.
				i.transform.SetParent(parent.transform);
				// Half the sprite size in units, shifted by half a tile: a 320×160 px sprite at 32
				// ppu with tile size 1 gives (4.5, -2).
				i.transform.localPosition = new Vector3(mergedSprite.rect.size.x / ppu / 2 - sprSizeX*0.5f, -mergedSprite.rect.size.y / ppu / 2 + sprSizeY*0.5f);
				return;
			}

			ClearObjects();
			CreateContainer(parent, null);

			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					var dataValue = layerData.data[y*layerData.width + x];
                    if (dataValue == 0) continue;

					var spriteSetStruct = SpriteMapHelper.GetSprite(dataValue, tileSetStructs);
					var pureSprNum = spriteSetStruct.pureSprNum.ToString();
					spriteSetStruct.tileSetStruct.tileSet.TryGetProp(pureSprNum, "prefab", out string prefab);
					spriteSetStruct.tileSetStruct.tileSet.TryGetProp(pureSprNum, "tag", out string tag);

					// Cells whose tile has no prefab property produce nothing here.
					if (!string.IsNullOrEmpty(prefab))
					{
						var obj = DrawPrefab(GetX(x), GetY(y), prefab);
						if (!string.IsNullOrEmpty(tag))
						{
							AddTagObject(tag, obj);
						}

						if (topLayer)
						{
							// Top-layer objects get no row-based order.
							obj.SetLayerAndOrder(SpriteUtil.LAYER_HIGH_OBJECT);
						}
						else
						{
							// Non-top objects are ordered by their absolute row, cell row plus
							// roomY.
							obj.SetLayerAndOrder(SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(y+roomY));
						}
					}
				}
			}
		}

		private void AddTagObject(string tag, GameObject obj)
		{
			if (!taggedObjects.ContainsKey(tag))
			{
				taggedObjects.Add(tag, new List<GameObject>());
			}

			taggedObjects[tag].Add(obj);
		}

		private GameObject DrawPrefab(float x, float y, string prefab)
		{
			// prefab is a Resources path.
			var pfb = Resources.Load<GameObject>(prefab);
			var gameObject = Object.Instantiate(pfb);
			gameObject.transform.SetParent(layerGroup.transform);
			gameObject.transform.localPosition = new Vector3(x, y);

			var colider = gameObject.GetComponent<Collider2D>();
			// Only solid colliders put the object on the wall layer; triggers keep the prefab's
			// layer.
			if (colider != null && !colider.isTrigger)
			{
				gameObject.layer = Layers.WALL_COLLIDER;
			}

			// A direct child named BulletCollider is moved to the bullet-collider layer.
			var bulletCollider = gameObject.transform.Find("BulletCollider");
			if (bulletCollider != null)
			{
				bulletCollider.gameObject.layer = Layers.BULLET_COLLIDER;
			}

			return gameObject;
		}
	}
}
