/*
 * Reads door tiles when the layer is built. Each non-zero tile's "direction" property becomes a
 * key, mapped to its column and row and an open flag that starts true. Dictionary.Add throws if
 * two tiles share a direction, so a room may have only one door per side. Draw does nothing, so
 * the layer only supplies data. GetDoorXY, SetOpen and IsOpen throw for a side with no door, so
 * callers check DoorExist first.
 */
using System.Collections.Generic;
using Assets.game.description.map;
using UnityEngine;

namespace Assets.game.map.layer
{
    public class DoorLayer : LayerBase
    {
        private readonly Dictionary<string, DoorData> openDirection = new Dictionary<string, DoorData>();

        public DoorLayer(LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY) :
            base(layerData, sprSizeX, sprSizeY)
        {
            for (var i = 0; i < layerData.height; i++)
            for (var j = 0; j < layerData.width; j++)
            {
                var num = layerData.data[i * layerData.width + j];
                if (num == 0U) continue;

                var tuple = SpriteMapHelper.FindSpriteSetStruct(num, tileSetStructs);
                var propValue = tuple.value1.tileSet
                    .GetPropValue<string>(tuple.value2.ToString(), "direction");
                
                openDirection.Add(propValue, new DoorData
                {
                    open = true, xy = new Vector2(j, i)
                });
            }
        }

        public override void Draw(GameObject parent, int roomY)
        {
        }

        public bool DoorExist(string direction)
        {
            return openDirection.ContainsKey(direction);
        }

        public Vector2 GetDoorXY(string direction)
        {
            return openDirection[direction].xy;
        }

        public void SetOpen(string direction, bool open)
        {
            openDirection[direction].open = open;
        }

        public bool IsOpen(string direction)
        {
            return openDirection[direction].open;
        }

        internal class DoorData
        {
            /// <summary>
            /// Grid position of the door tile as (column, row) within the layer.
            /// </summary>
            public Vector2 xy;
            public bool open;
        }
    }
}
