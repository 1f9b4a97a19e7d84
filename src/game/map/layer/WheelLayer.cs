/*
 * Places wheel objects on the marked cells of this layer, using the wheel description chosen by
 * wheelId; Draw does nothing while wheelId is null. Otherwise it rebuilds a container named wheel
 * and, for each non-empty cell, creates a WheelObj and registers it with DroppableObjectManager.
 * The wheel property keeps the last one created.
 */
using Assets.game.description.map;
using UnityEngine;
using Assets.game.description;
using Assets.game.map.wheel;
using Assets.game.manager;
using Assets.game.util;

namespace Assets.game.map.layer
{
    public class WheelLayer : LayerBase
    {
        public WheelLayer(LayerData layerData, float sprSizeX, float sprSizeY)
            :base(layerData, sprSizeX, sprSizeY)
        {
        }
        
		public string wheelId { get; set; }
        public WheelObj wheel { get; set; }

        public bool notUsed { get; set; }
        
        public override void Draw(GameObject parent, int roomY)
        {
            if (wheelId == null) return;

            ClearObjects();
            CreateContainer(parent, "wheel");

            for (var y=0; y< layerData.height; y++)
            {
                for (var x=0; x< layerData.width; x++)
                {
                    var dt = layerData.data[y * layerData.width + x];
                    if(dt == 0) continue;

                    var data =  DataRepo.wheelDataCollection[wheelId];
                    // Sort order uses the absolute row, cell row plus roomY.
                    wheel = new WheelObj(data, GetX(x), GetY(y), SpriteUtil.GetYOrder(y + roomY), layerGroup);
                    DroppableObjectManager.Add(wheel);
                }
            }
        }
    }
}
