/*
 * Keeps a character's active effects, created through EffectFactory and identified by the triple
 * of type, addType and inflictionType. An effect that is added again does not create a second
 * entry: a temporary one has its tick count reset or stacked, and other kinds are ignored.
 * "instant" effects are applied and dropped immediately without being stored. The methods here
 * remove effects by calling Drop, and the onDrop handler takes each one out of the collection and
 * raises onRemoveEffect. effectValues is the dictionary that Character reads stat modifiers from.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Assets.game.character.subCharacter;
using Assets.game.description.effect;
using Assets.game.effect;
using Assets.game.factory;
using TalteRel.unityEngine._base;

namespace Assets.game.character.model
{
	public class Effects
	{
		/// <summary>
		/// Owner whose current sub-character's death blocks new effects. It is also passed to the
		/// factory and to every event.
		/// </summary>
		private readonly Character character;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, EffectBase> onAddEffectAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, EffectBase> onRemoveEffectAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, EffectBase, int> onEffectStackAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, EffectBase, int> onEffectTimeUpdateAction;

		/// <summary>
		/// Entries added by AddEffect are removed by EffectDrop when they drop.
		/// </summary>
		public List<EffectBase> collection = new List<EffectBase>();

		/// <summary>
		/// This class never writes to it. Character reads keys such as modify_hit_dice and
		/// perk_more_rage from it.
		/// </summary>
		public Dictionary<string, object> effectValues = new Dictionary<string, object>();

		public Effects(Character character)
		{
			this.character = character;
		}

		public event Action<Character, EffectBase> onAddEffect
		{
			add
			{
				Action<Character, EffectBase> action = onAddEffectAction;
				Action<Character, EffectBase> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase>>(ref onAddEffectAction,
						(Action<Character, EffectBase>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, EffectBase> action = onAddEffectAction;
				Action<Character, EffectBase> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase>>(ref onAddEffectAction,
						(Action<Character, EffectBase>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<Character, EffectBase> onRemoveEffect
		{
			add
			{
				Action<Character, EffectBase> action = onRemoveEffectAction;
				Action<Character, EffectBase> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase>>(ref onRemoveEffectAction,
						(Action<Character, EffectBase>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, EffectBase> action = onRemoveEffectAction;
				Action<Character, EffectBase> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase>>(ref onRemoveEffectAction,
						(Action<Character, EffectBase>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<Character, EffectBase, int> onEffectStack
		{
			add
			{
				Action<Character, EffectBase, int> action = onEffectStackAction;
				Action<Character, EffectBase, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase, int>>(ref onEffectStackAction,
						(Action<Character, EffectBase, int>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, EffectBase, int> action = onEffectStackAction;
				Action<Character, EffectBase, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase, int>>(ref onEffectStackAction,
						(Action<Character, EffectBase, int>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<Character, EffectBase, int> onEffectTimeUpdate
		{
			add
			{
				Action<Character, EffectBase, int> action = onEffectTimeUpdateAction;
				Action<Character, EffectBase, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase, int>>(ref onEffectTimeUpdateAction,
						(Action<Character, EffectBase, int>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, EffectBase, int> action = onEffectTimeUpdateAction;
				Action<Character, EffectBase, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, EffectBase, int>>(ref onEffectTimeUpdateAction,
						(Action<Character, EffectBase, int>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when nothing matches.
		/// </summary>
		public List<EffectBase> FindEffectsByType(string type)
		{
			List<EffectBase> list = new List<EffectBase>();
			foreach (EffectBase effectBase in collection)
			{
				if (effectBase.type == type)
				{
					list.Add(effectBase);
				}
			}

			if (list.Count <= 0)
			{
				return null;
			}

			return list;
		}

		/// <summary>
		/// Returns the first match. Because AddEffect checks this before adding, the collection
		/// holds at most one effect per triple.
		/// </summary>
		public EffectBase FindSameEffect(string type, string addType, string inflictionType)
		{
			foreach (EffectBase effectBase in collection)
			{
				if (effectBase.type == type && effectBase.addType == addType && effectBase.inflictionType == inflictionType)
				{
					return effectBase;
				}
			}

			return null;
		}

		/// <summary>
		/// Does nothing if no matching effect exists. Drop leads to EffectDrop, which removes the
		/// effect from the collection.
		/// </summary>
		public void RemoveEffect(string type, string addType, string inflictionType)
		{
			EffectBase effectBase = FindSameEffect(type, addType, inflictionType);
			if (effectBase != null)
			{
				effectBase.Drop();
			}
		}

		/// <summary>
		/// Copies the data's parameters so that merging the extra ones leaves the shared EffectData
		/// unchanged. An extra key that already exists makes Dictionary.Add throw.
		/// </summary>
		public void AddEffect(CommonCharacterData caster, EffectData effectData,
			Dictionary<string, object> additionParams = null)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>(effectData.additionParams);
			if (additionParams != null && additionParams.Count > 0)
			{
				foreach (KeyValuePair<string, object> keyValuePair in additionParams)
				{
					dictionary.Add(keyValuePair.Key, keyValuePair.Value);
				}
			}

			AddEffect(caster, effectData.type, effectData.addType, effectData.ticksCount, effectData.tickTime,
				dictionary, effectData.inflictionType, effectData);
		}

		/// <summary>
		/// Three outcomes: a new effect is built and applied, an existing temporary one is
		/// refreshed or stacked, and any other repeat is ignored.
		/// </summary>
		public void AddEffect(CommonCharacterData caster, string type, string addType, int ticksCount, float tickTime,
			Dictionary<string, object> additionParams, string inflictionType, EffectData effectData = null)
		{
			// While the equipped sub-character is dead, all effects are ignored.
			if (character.subCharacter.health.died)
			{
				return;
			}

			EffectBase effectBase = FindSameEffect(type, addType, inflictionType);
			if (effectBase == null)
			{
				EffectBase newEffect = EffectFactory.Build(character, caster, type, addType, additionParams, inflictionType, tickTime);
				newEffect.effectData = effectData;
				// If the new effect cannot apply, nothing is stored and no event fires.
				if (newEffect.CanApply())
				{
					// The instant path returns before onDrop is hooked, so dropping the effect
					// raises no onRemoveEffect.
					if (inflictionType == "instant")
					{
						if (onAddEffectAction != null)
						{
							onAddEffectAction.Invoke(character, newEffect);
						}

						newEffect.Apply();
						newEffect.Drop();
						return;
					}

					collection.Add(newEffect);
					if (onAddEffectAction != null)
					{
						onAddEffectAction.Invoke(character, newEffect);
					}

					// Hooked before Apply so an effect that drops during Apply still leaves the
					// collection.
					newEffect.onDrop += EffectDrop;
					if (inflictionType == "temporary")
					{
						// With stacking, the given ticks are added to whatever count the factory
						// set; otherwise they replace it.
						if (effectData != null && effectData.temporaryStack)
						{
							newEffect.ticksCount += ticksCount;
						}
						else
						{
							newEffect.ticksCount = ticksCount;
						}
					}

					newEffect.Apply();
					// A stacking effect reports onEffectStack and any other temporary one reports
					// onEffectTimeUpdate, each with the added tick count.
					if (inflictionType == "temporary")
					{
						if (effectData != null && effectData.temporaryStack)
						{
							if (onEffectStackAction != null)
							{
								onEffectStackAction.Invoke(character, newEffect, ticksCount);
							}
						}
						else if (onEffectTimeUpdateAction != null)
						{
							onEffectTimeUpdateAction.Invoke(character, newEffect, ticksCount);
						}
					}

					return;
				}
			}
			else if (inflictionType == "temporary")
			{
				if (effectData != null && effectData.temporaryStack)
				{
					effectBase.ticksCount += ticksCount;
					if (onEffectStackAction != null)
					{
						onEffectStackAction.Invoke(character, effectBase, ticksCount);
					}

					return;
				}

				effectBase.ticksCount = ticksCount;
				if (onEffectTimeUpdateAction != null)
				{
					onEffectTimeUpdateAction.Invoke(character, effectBase, ticksCount);
				}
			}
		}

		/// <summary>
		/// onDrop handler for stored effects. It removes the effect and notifies listeners.
		/// </summary>
		private void EffectDrop(IDroppableItem droppableItem)
		{
			EffectBase effectBase = (EffectBase)droppableItem;
			collection.Remove(effectBase);
			if (onRemoveEffectAction != null)
			{
				onRemoveEffectAction.Invoke(character, effectBase);
			}
		}

		/// <summary>
		/// Iterates over a copy because each Drop removes its item from collection through
		/// EffectDrop.
		/// </summary>
		public void RemoveAll()
		{
			List<EffectBase> list = new List<EffectBase>(collection);
			foreach (EffectBase item in list)
			{
				item.Drop();
			}
		}

		/// <summary>
		/// Uses the same copy-then-drop approach as RemoveAll, limited to "temporary" effects.
		/// </summary>
		public void RemoveAllTemporary()
		{
			List<EffectBase> list = new List<EffectBase>(collection);
			foreach (EffectBase item in list)
			{
				if (item.inflictionType == "temporary")
				{
					item.Drop();
				}
			}
		}

		/// <summary>
		/// When an effect reports selfDrop, i is decremented before Drop removes it. This way the
		/// next effect, which shifts into the same index, is not skipped.
		/// </summary>
		public void Tick(float deltaTime)
		{
			for (int i = 0; i < collection.Count; i++)
			{
				EffectBase effectBase = collection[i];
				effectBase.Tick(deltaTime);
				if (effectBase.selfDrop)
				{
					i--;
					effectBase.Drop();
				}
			}
		}
	}
}
