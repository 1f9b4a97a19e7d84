/*
 * Spawns a surface prefab at a point and fades its P0 sprite in over half a second. It passes the
 * surface's effects and creator to the prefab's SurfaceEffect component and enables one random
 * child. Two timers end it: one starts a half-second fade out, and the other drops the surface at
 * its duration, cancelling both fades before the base destroys the object. A sound source is added
 * only when SurfaceSoundSourceManager reports a distance above 1 for that sound type.
 */
using System;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.component;
using Assets.game.description.surface;
using Assets.game.effect.surface._base;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.effect.surface
{
	public class SimpleDynamicSurface : DynamicSurfaceBase
	{
		private IFuture fade;

		private IFuture show;

		public SimpleDynamicSurface(Vector2 position, SurfaceData surfaceData, CommonCharacterData commonCharacterData) : base(position, surfaceData, commonCharacterData)
		{
			this.obj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>(surfaceData.prefab));
			// The object stays inactive while it is configured and positioned, and is activated
			// only afterwards.
			this.obj.SetActive(false);
			this.obj.layer = Layers.SURFACE;
			SpriteUtil.SetLayerAndOrder(this.obj.transform.Find("P0"), SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(position.y), false);
			this.show = new SpriteAlphaFuture(this.obj.transform.Find("P0").GetComponent<SpriteRenderer>(), 0f, 1f, 0.5f).Run();
			SurfaceEffect component = this.obj.GetComponent<SurfaceEffect>();
			component.effects = surfaceData.effects;
			component.creator = commonCharacterData;
			this.obj.transform.position = position;
			Timer.Create(surfaceData.duration, new Timer.OnTimeUpVoid(this.Drop), this, true);
			// With a duration of 3, the fade starts at 2.5 and ends with the drop at 3. Durations
			// under 0.5 start the fade at once.
			float time = Mathf.Max(0f, surfaceData.duration - 0.5f);
			Timer.Create(time, new Timer.OnTimeUpVoid(this.Fade), this, true);
			this.obj.SetActive(true);
			float distanceToNear = SurfaceSoundSourceManager.GetDistanceToNear(surfaceData.soundType, position);
			if (distanceToNear > 1f)
			{
				DynamicSurfaceSoundSource source = new DynamicSurfaceSoundSource(position, surfaceData.soundType, AudioClipHelper.GetRandom(surfaceData.sounds), surfaceData.duration);
				SurfaceSoundSourceManager.Add(source);
			}
			this.ActivateRandomChild();
		}

		private void Fade()
		{
			this.fade = new SpriteAlphaFuture(this.obj.transform.Find("P0").GetComponent<SpriteRenderer>(), 1f, 0f, 0.5f).Run();
		}

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			if (this.fade != null)
			{
				this.fade.Cancel();
			}
			if (this.show != null)
			{
				this.show.Cancel();
			}
			base.Drop();
		}
	}
}
