/*
 * Runs a status effect attached to a Character. Subclasses supply OnApply, OnTick, OnCancel and
 * CanApply, and this class drives the timing and raises events for listeners such as views. Apply
 * runs OnApply and then the onApply event. Tick is called with elapsed time and runs InnerTick
 * once per tickTime period. For "temporary" effects, InnerTick counts ticksCount down and sets
 * selfDrop instead of ticking when it reaches zero. Drop runs Cancel a single time, then clears
 * every event subscriber and the target.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description.effect;
using Assets.game.manager;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;

namespace Assets.game.effect
{
	public abstract class EffectBase : DroppableItemBase
	{
		protected Dictionary<string, object> effectValues;

		private float tickCounter;

		public CommonCharacterData caster;

		public Character target
		{
			get;
			private set;
		}

		public string type
		{
			get;
			private set;
		}

		public string addType
		{
			get;
			private set;
		}

		public Dictionary<string, object> additionParams
		{
			get;
			private set;
		}

		public int ticksCount
		{
			get;
			set;
		}

		public float tickTime
		{
			get;
			private set;
		}

		public EffectData effectData
		{
			get;
			set;
		}

		public string inflictionType
		{
			get;
			private set;
		}

		public bool selfDrop
		{
			get;
			private set;
		}

		public event Action<EffectBase> onApply;

		public event Action<EffectBase> onTick;

		public event Action<EffectBase, float> onTickUpdate;

		public event Action<EffectBase> onCancel;

		protected EffectBase(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime)
		{
			// The dictionary object belongs to the target, so all effects on one character read
			// and write the same entries, and stacked effects of one type share a single value.
			this.effectValues = target.effects.effectValues;
			this.caster = caster;
			this.inflictionType = inflictionType;
			this.additionParams = additionParams;
			this.type = type;
			this.addType = addType;
			this.target = target;
			this.tickTime = tickTime;
		}

		protected Dictionary<string, object> ToDict(object obj)
		{
			return (Dictionary<string, object>)obj;
		}

		public void Apply()
		{
			this.OnApply();
			if (this.onApply != null)
			{
				this.onApply(this);
			}
		}

		public void Tick(float deltaTime)
		{
			if (this.inflictionType == "instant")
			{
				return;
			}
			if (this.tickTime <= 0f)
			{
				return;
			}
			this.tickCounter += deltaTime;
			if (this.onTickUpdate != null)
			{
				this.onTickUpdate(this, this.tickCounter);
			}
			if (this.tickCounter >= this.tickTime)
			{
				// The modulo keeps the overshoot: with tickTime 1 and a counter of 1.3, it becomes
				// 0.3 and one tick runs. A frame that spans several periods still yields only one
				// tick.
				this.tickCounter %= this.tickTime;
				this.InnerTick();
			}
		}

		private void InnerTick()
		{
			if (this.inflictionType == "temporary")
			{
				this.ticksCount--;
				// The count is lowered before it is checked, so with ticksCount 3, OnTick runs on
				// the first two periods and the third period sets selfDrop without ticking.
				if (this.ticksCount == 0)
				{
					this.selfDrop = true;
					return;
				}
			}
			this.OnTick();
			if (this.onTick != null)
			{
				this.onTick(this);
			}
		}

		protected virtual void Cancel()
		{
			this.OnCancel();
			if (this.onCancel != null)
			{
				this.onCancel(this);
			}
		}

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			// Cancel runs before the events are cleared, so onCancel subscribers are still
			// notified.
			this.Cancel();
			this.onApply = null;
			this.onCancel = null;
			this.onTick = null;
			this.target = null;
			this.onTickUpdate = null;
			base.Drop();
		}

		protected abstract void OnTick();

		protected abstract void OnApply();

		protected abstract void OnCancel();

		public abstract bool CanApply();
	}
}
