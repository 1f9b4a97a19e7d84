/*
 * Plays a looping positional sound for a surface at a fixed point. A timer drops it after the
 * given time, and dropping it also drops its audio player.
 */
using Assets.game.common.audio;
using TalteRel.unityEngine;
using UnityEngine;
using TalteRel.unityEngine._base;

namespace Assets.game.effect.surface
{
	public class DynamicSurfaceSoundSource : DroppableItemBase
	{
		private readonly AudioPlayer audioPlayer;

		public string surfaceType
		{
			get;
			private set;
		}

		public Vector2 position
		{
			get;
			private set;
		}

		public DynamicSurfaceSoundSource(Vector2 position, string surfaceType, AudioClip clip, float time)
		{
			this.position = position;
			this.surfaceType = surfaceType;
			Timer.Create(time, new Timer.OnTimeUpVoid(this.Drop), this, true);
			this.audioPlayer = new AudioPlayer("audio_player", null);
			this.audioPlayer.sourceGroup.transform.position = position;
			AudioSource source = this.audioPlayer.AddNewSimpleSource("surface", 0);
			source.loop = true;
			this.Set3DSound(source);
			this.audioPlayer.Play("surface", clip, true);
		}

		private void Set3DSound(AudioSource source)
		{
			// Fully 3D sound that fades linearly from full volume within 1 unit to silence at 4.2
			// units.
			source.spatialize = true;
			source.spatialBlend = 1f;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = 1f;
			source.maxDistance = 4.2f;
		}

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			this.audioPlayer.Drop();
			base.Drop();
		}
	}
}
