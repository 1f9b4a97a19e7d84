/*
 * Builds 2D colliders from a layer's vector objects rather than its cell grid. Draw rebuilds the
 * container and sends each object to one of three builders. Ellipses become capsule colliders,
 * objects with positive width and height become box colliders, and the rest become polygon
 * colliders from their polyline. Object coordinates are in pixels; they are divided by the
 * pixels-per-unit value and then offset by the layer's block position. Box and polygon colliders
 * are also collected in the public lists.
 */
using System.Collections.Generic;
using Assets.game.description.map;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class PolyLayer : LayerBase
	{
		private readonly float ppu;
		/// <summary>
		/// Unity layer assigned to every collider object this layer creates.
		/// </summary>
		private int layer;
		public List<BoxCollider2D> boxes = new List<BoxCollider2D>();
		public List<PolygonCollider2D> polygons = new List<PolygonCollider2D>();

		public PolyLayer(LayerData layerData, float sprSizeX, float sprSizeY, int layer)
			: base(layerData, sprSizeX, sprSizeY)
		{
			this.layer = layer;
			ppu = SpriteUtil.GetPPU();
		}

		private void DrawEllipse(LayerObject obj)
		{
			var go = new GameObject();

			var blockOffsetX = sprSizeX * layerData.x;
			var blockOffsetY = sprSizeY * layerData.y;

			// Example: tile width 1, layerData.x 2, ppu 32 and obj.x 64 give 2 + 2 - 0.5 = 3.5.
			// The half-tile shift aligns the pixel origin with tile centers, and pixel y is
			// subtracted because it grows downward.
			var x = blockOffsetX + obj.x / ppu - sprSizeX * 0.5f;
			var y = blockOffsetY - obj.y / ppu + sprSizeY * 0.5f;

			var capsule = go.AddComponent<CapsuleCollider2D>();
			// Equal width and height yield a horizontal capsule.
			capsule.direction = obj.height > obj.width ? CapsuleDirection2D.Vertical : CapsuleDirection2D.Horizontal;
			capsule.size = new Vector2(obj.width / ppu, obj.height / ppu);
			// Offsetting by half the size right and down puts the object's position at the
			// collider's top-left corner.
			capsule.offset = new Vector2(obj.width / ppu / 2, -obj.height / ppu / 2);

			go.layer = layer;
			go.transform.SetParent(layerGroup.transform);
			go.transform.localPosition = new Vector3(x, y, 0);
		}

		private void DrawPolyline(LayerObject obj)
		{
			GameObject go = new GameObject();
			var poly = go.AddComponent<PolygonCollider2D>();
			poly.pathCount = 1;

			float x;
			float y;

			var points = new Vector2[obj.polyline.Count];
			for (var i = 0; i < obj.polyline.Count; i++)
			{
				// The points are relative to the object; the transform below adds the block offset.
				x = obj.polyline[i].x / ppu;

				// Y is negated because pixel y grows downward while world y grows upward.
				y = -obj.polyline[i].y / ppu;

				points[i] = new Vector2(x, y);
			}

			poly.points = points;

			var globalX = sprSizeX * layerData.x + obj.x / ppu - sprSizeX *0.5f;
			var globalY = sprSizeY * layerData.y - obj.y / ppu + sprSizeY *0.5f;

			go.layer = layer;
			go.transform.SetParent(layerGroup.transform);
			go.transform.localPosition = new Vector3(globalX, globalY, 0);
			polygons.Add(poly);
		}

		private void DrawBox(LayerObject obj)
		{
			GameObject go = new GameObject();

			var blockOffsetX = sprSizeX * layerData.x;
			var blockOffsetY = sprSizeY * layerData.y;

			var x = blockOffsetX + obj.x / ppu - sprSizeX * 0.5f;
			var y = blockOffsetY - obj.y / ppu + sprSizeY * 0.5f;

			var box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(obj.width /ppu, obj.height / ppu);
			box.offset = new Vector2(obj.width / ppu / 2, -obj.height /ppu /2);

			go.layer = layer;
			go.transform.SetParent(layerGroup.transform);
			go.transform.localPosition = new Vector3(x, y, 0);
			boxes.Add(box);
		}

		public override void Draw(GameObject parent, int roomY)
		{
			ClearObjects();
			CreateContainer(parent, null);

            // With no objects the layer keeps only an empty container.
            if (layerData.objects == null)
            {
                return;
            }

			foreach (var obj in layerData.objects)
			{
				// Ellipse is tested first, so an ellipse with a positive size never becomes a box.
				if (obj.ellipse)
				{
					DrawEllipse(obj);
				}
				else if (obj.height > 0 && obj.width > 0)
				{
					DrawBox(obj);
				}
				else
				{
					DrawPolyline(obj);
				}
			}
		}
	}
}
