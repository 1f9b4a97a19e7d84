/*
 * Finds the start position when built. It takes the first non-empty cell in row order, top row
 * first and left to right, and converts it to local units; with no such cell both coordinates stay
 * 0.
 */
using Assets.game.description.map;
using UnityEngine;

namespace Assets.game.map.layer
{
	class StartPointLayer : LayerBase
	{
		public StartPointLayer(LayerData layerData, float sprSizeX, float sprSizeY)
			: base(layerData, sprSizeX, sprSizeY)
		{
			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					var sprNum = layerData.data[y*layerData.width + x];
					if (sprNum != 0)
					{
						startPointX = GetX(x);
						startPointY = GetY(y);
						return;
					}
				}
			}
		}

		public float startPointX { get; private set; }
		public float startPointY { get; private set; }

		public override void Draw(GameObject parent, int roomY)
		{
		}
	}
}
