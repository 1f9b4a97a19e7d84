/*
 * Base for map layers: keeps the layer data, tile size and one container GameObject that
 * subclasses rebuild in Draw, and converts grid cells to local positions. Subclasses call
 * ClearObjects and then CreateContainer before adding children, so each redraw replaces the
 * previous container.
 */
using Assets.game.description.map;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.map.layer
{
	public abstract class LayerBase : DroppableItemBase
	{
		protected readonly float sprSizeX;
		protected readonly float sprSizeY;

		protected GameObject layerGroup;

		protected LayerBase(LayerData layerData, float sprSizeX, float sprSizeY)
		{
			this.sprSizeX = sprSizeX;
			this.sprSizeY = sprSizeY;

			active = true;
			this.layerData = layerData;
			layerOrder = 0;
		}

		public LayerData layerData { get; private set; }
		public bool active { get; set; }
		public int layerOrder { get; protected set; }

		public abstract void Draw(GameObject parent, int roomY);

		/// <summary>
		/// Columns grow rightward and rows downward: GetY negates the row, so with tile height 0.5
		/// row 3 maps to -1.5.
		/// </summary>
		public float GetX(int x)
		{
			return sprSizeX * x;
		}

		public float GetY(int y)
		{
			return sprSizeY * -y;
		}

		protected void ClearObjects()
		{
			// Unity destroys the object at the end of the frame, so the old container still exists
			// until then.
			Object.Destroy(layerGroup);
		}

		protected void CreateContainer(GameObject parent, string newName = null)
		{
			layerGroup = new GameObject(newName ?? layerData.name);
			layerGroup.transform.SetParent(parent.transform);
		}

		public virtual void UpdateActive()
		{
			layerGroup.SetActive(active);
		}

		public override void Drop()
		{
			// The dropped flag makes a second Drop do nothing.
			if(dropped) return;
			Object.Destroy(layerGroup);
			base.Drop();
		}
    }
}
