/*
 * Holds the data, position and creator shared by surfaces. Subclasses create obj, and Drop
 * destroys it once.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.subCharacter;
using Assets.game.description.surface;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.effect.surface._base
{
	public abstract class DynamicSurfaceBase : DroppableItemBase
	{
		public SurfaceData surfaceData
		{
			get;
			private set;
		}

		public Vector2 position
		{
			get;
			private set;
		}

		protected GameObject obj;

		protected CommonCharacterData commonCharacterData;

		protected DynamicSurfaceBase(Vector2 position, SurfaceData surfaceData, CommonCharacterData commonCharacterData)
		{
			this.commonCharacterData = commonCharacterData;
			this.surfaceData = surfaceData;
			this.position = position;
		}

		/// <summary>
		/// Deactivates every child of obj and reactivates one picked at random. Integer
		/// Random.Range excludes its upper bound, so any index from 0 to Count-1 can come up. obj
		/// needs at least one child, since an empty list has no index to pick.
		/// </summary>
		public void ActivateRandomChild()
		{
			List<GameObject> list = new List<GameObject>();
			int i = 0;
			while (i < this.obj.transform.childCount)
			{
				Transform child = this.obj.transform.GetChild(i);
				child.gameObject.SetActive(false);
				list.Add(child.gameObject);
				i++;
			}
			GameObject gameObject = list[UnityEngine.Random.Range(0, list.Count)];
			gameObject.SetActive(true);
		}

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			UnityEngine.Object.Destroy(this.obj);
			base.Drop();
		}
	}
}
