/*
 * Puts a surface-effect trigger on each non-empty cell, on the SURFACE physics layer at z -1. Each
 * trigger receives the effect names from the tile's effect property, and Draw rebuilds the
 * container each time.
 */
using System.Collections.Generic;
using Assets.game.component;
using Assets.game.description.map;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class SurfaceEffectLayer : LayerBase
	{
		private static readonly GameObject surfaceTriggerTmpl = Resources.Load<GameObject>("prefab/service/SurfaceEffectTrigger");
		private readonly List<TileSetStruct> tileSetStructs;

		public SurfaceEffectLayer(LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY)
			: base(layerData, sprSizeX, sprSizeY)
		{
			this.tileSetStructs = tileSetStructs;
		}

		public override void Draw(GameObject parent, int roomY)
		{
			ClearObjects();
			CreateContainer(parent, null);

			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					var sprNum = layerData.data[y * layerData.width + x];
					if (sprNum == 0) continue;

					var spriteSetStruct = SpriteMapHelper.FindSpriteSetStruct(sprNum, tileSetStructs);
					var tileSetData = spriteSetStruct.value1.tileSet;
					var pureSprNum = spriteSetStruct.value2.ToString();

					var trigger = Object.Instantiate<GameObject>(surfaceTriggerTmpl);
					trigger.layer = Layers.SURFACE;
					trigger.transform.SetParent(layerGroup.transform);
					trigger.transform.localPosition = new Vector3(GetX(x), GetY(y), -1.0f);

					var sfComponent = trigger.GetComponent<SurfaceEffect>();
					var effect = tileSetData.GetPropValue<string>(pureSprNum, "effect");
					// Names are split on commas without trimming, so "a, b" yields "a" and " b";
					// each non-empty cell's tile must supply an effect string to split.
					sfComponent.effects = effect.Split(',');
				}
			}
		}
	}
}
