/*
 * Places the chest chosen for this room by the level generator. While no chestId is assigned, Draw
 * does nothing. Otherwise it builds a ChestObj on each non-zero tile of the layer, with its sort
 * order taken from the tile row offset by roomY. Each chest is registered with
 * DroppableObjectManager, and chestObj keeps the last one built.
 */
using Assets.game.description;
using Assets.game.description.map;
using Assets.game.manager;
using Assets.game.map.chest;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.map.layer
{
    internal class ChestLayer : LayerBase
    {
        public ChestLayer(LayerData layerData, float sprSizeX, float sprSizeY) : base(layerData, sprSizeX, sprSizeY)
        {
        }

        public string chestId { get; set; }
        public ChestObj chestObj { get; set; }

        public override void Draw(GameObject parent, int roomY)
        {
            if (chestId == null) return;

            ClearObjects();
            CreateContainer(parent, null);

            for (var i = 0; i < layerData.height; i++)
            for (var j = 0; j < layerData.width; j++)
            {
                var num = layerData.data[i * layerData.width + j];
                if (num == 0U) continue;

                var data = DataRepo.chestCollection[chestId];
                chestObj = new ChestObj(data,
                    GetX(j), GetY(i),
                    SpriteUtil.GetYOrder(i + roomY), data.prefab, layerGroup);

                DroppableObjectManager.Add(chestObj);
            }
        }
    }
}
