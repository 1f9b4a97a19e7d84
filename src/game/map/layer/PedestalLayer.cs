/*
 * Places pedestal objects on the marked cells of this layer, using the pedestal description chosen
 * by pedestalId. Draw does nothing until pedestalId is set. Once it is, Draw rebuilds the
 * container and, for each non-empty cell, creates a PedestalObj under it and registers it with
 * DroppableObjectManager.
 */
using Assets.game.description;
using Assets.game.description.map;
using Assets.game.map.pedestal;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.map.layer
{
    public class PedestalLayer : LayerBase
    {
        public PedestalLayer(LayerData layerData, float sprSizeX, float sprSizeY)
            :base(layerData, sprSizeX, sprSizeY)
        {
        }

        public string pedestalId { get; set; }
        public PedestalObj pedestal { get; set; }

        public override void Draw(GameObject parent, int roomY)
        {
            // Returning before ClearObjects leaves any earlier container in place.
            if (pedestalId == null) return;

            ClearObjects();
            CreateContainer(parent);

            for (var y=0; y< layerData.height; y++)
            {
                for (var x=0; x< layerData.width; x++)
                {
                    var dt = layerData.data[y * layerData.width + x];
                    if(dt == 0) continue;

                    var data = DataRepo.pedestalCollection[pedestalId];
                    // With several marked cells each gets a pedestal and the property keeps the
                    // last one created; sort order uses the cell row plus roomY.
                    pedestal = new PedestalObj(data, GetX(x), GetY(y), SpriteUtil.GetYOrder(y+roomY), layerGroup);
                    DroppableObjectManager.Add(pedestal);
                }
            }
        }
    }
}
