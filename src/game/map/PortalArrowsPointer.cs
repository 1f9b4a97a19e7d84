/*
 * Once the portals are placed, keeps an arrow beside the player for each portal that exists,
 * pointing toward it.
 */
using Assets.game.common;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.map
{
	public class PortalArrowsPointer : LoopBehaviour
	{
		private GameObject portalArrow;
		private GameObject portalHubArrow;
		private readonly Map map;
		private readonly character.CharacterView mainCharacter;

		public PortalArrowsPointer(character.CharacterView mainCharacter, Map map)
		{
			this.map = map;
			this.mainCharacter = mainCharacter;
			GEvent.Attach(GEventCaterories.SET_PORTAL_POINT, OnSetPortals, this);
		}

		private void OnSetPortals(object obj)
		{
			// Arrows start far off screen at (1000, 1000), and the update loop starts only now, so
			// nothing is drawn before the portals exist.
			portalArrow = Object.Instantiate(ResCache.objects.Load("prefab/map/ArrowPortalMap"), Vector2.one * 1000, Quaternion.identity);
			SpriteUtil.SetLayerAndOrder(portalArrow, SpriteUtil.LAYER_HIGH_TILE, 10000, false);

			portalHubArrow = Object.Instantiate(ResCache.objects.Load("prefab/map/ArrowHubMap"), Vector2.one * 1000, Quaternion.identity);
			SpriteUtil.SetLayerAndOrder(portalHubArrow, SpriteUtil.LAYER_HIGH_TILE, 10000, false);

			LoopOn(Loops.UPDATE, Update);
		}

		private void Update()
		{
			if (map.portalObj != null)
			{
				var position = map.portalObj.transform.position;
				DrawArrow(position, portalArrow);
			}

			if (map.portalHubObj != null)
			{
				var position = map.portalHubObj.transform.position;
				DrawArrow(position, portalHubArrow);
			}
		}

		private void DrawArrow(Vector2 point, GameObject arrow)
		{
			// Within 1 unit of the portal the arrow is hidden; otherwise it sits 0.5 units from
			// the player in the portal's direction.
			var v2 = point - mainCharacter.GetPosition();
			if (v2.magnitude > 1)
			{
				arrow.SetActive(true);
				var p = v2.normalized * 0.5f + mainCharacter.GetPosition();
				var angle = Vector2.SignedAngle(v2, Vector2.right);
				// Both branches give the direction's counterclockwise angle from the right, in the
				// range 0 to 360. Pointing up, SignedAngle is -90 and angleZ is 90; pointing down,
				// it is 90 and angleZ is 270.
				var angleZ = angle > 0 ? 360 - angle : -angle;
				arrow.transform.rotation = Quaternion.Euler(0, 0, angleZ);
				arrow.transform.position = p;
			}
			else
			{
				arrow.SetActive(false);
			}
		}

		public override void Drop()
		{
			if (dropped)
			{
				return;
			}

			Object.Destroy(portalArrow);
			Object.Destroy(portalHubArrow);
			base.Drop();
		}
	}
}
