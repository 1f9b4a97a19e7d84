/*
 * Builds a character from sub-characters, weapons, effects and perks. The constructor hooks the
 * two inventories so that adding, equipping and unequipping items run the handlers below. Those
 * handlers apply passive and weapon effects, subscribe to the equipped sub-character's health
 * events and hand out weapons. Hit dice, base damage and mana limit combine start values,
 * additions and modifiers read from effects.effectValues. Health changes and deaths of the
 * equipped sub-character are re-raised as this character's events. A death either switches to
 * another sub-character or, for the last one, raises onDeath.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Assets.game.character.inventory;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.effect;
using Assets.game.description.perks;
using Assets.game.description.shooting.weapon;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.shooting.model;
using TalteRel.unityEngine._base;

namespace Assets.game.character.model
{
	public class Character : ISerialize
	{
		/// <summary>
		/// Public field, so writing it directly skips the canWalk and canFly checks that
		/// SetMoveMode makes.
		/// </summary>
		public MoveMode moveMode;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action onEnterLevelAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<SubCharacter, string> onLoseSubCharacterAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<SubCharacter, string> onDeathAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<int, int> changeFactionAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<int, int> changeManaAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, int, int, string, bool> onChangeHealthAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<Character, Weapon> onEquipWeaponAction;

		/// <summary>
		/// Zero means unset: AddSubCharacter then copies the hit dice of the sub-character being
		/// added, so a nonzero constructor argument wins.
		/// </summary>
		private int startHitDice;

		/// <summary>
		/// Zero means unset in the same way as startHitDice. SetBaseDamage writes it directly, and
		/// a nonzero value here is not replaced by later sub-character additions.
		/// </summary>
		private int startBaseDamage;

		public List<EffectData> globalPassiveEffects = new List<EffectData>();

		public SubCharacterInventory subCharacters { get; private set; }

		public WeaponInventory weapons { get; private set; }

		public Effects effects { get; private set; }

		public List<string> perks { get; private set; }

		/// <summary>
		/// Many methods below read characterData through this property without a null check, so
		/// they need a sub-character to be equipped.
		/// </summary>
		public SubCharacter subCharacter
		{
			get { return subCharacters.current; }
		}

		/// <summary>
		/// Read only in OnChangeHeath, where it decides whether taking damage grants the
		/// resist_any_girl effect.
		/// </summary>
		public bool main { get; set; }

		public int layer { get; protected set; }

		public event Action onEnterLevel
		{
			// Lock-free subscribe: it builds the combined delegate from the value read, and
			// CompareExchange stores it only if the field still holds that value; otherwise it
			// retries with the newer value. Every event in both files uses this same pattern for
			// add and remove.
			add
			{
				Action action = onEnterLevelAction;
				Action action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action>(ref onEnterLevelAction, (Action)Delegate.Combine(action2, value),
						action);
				} while (action != action2);
			}

			remove
			{
				Action action = onEnterLevelAction;
				Action action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action>(ref onEnterLevelAction, (Action)Delegate.Remove(action2, value),
						action);
				} while (action != action2);
			}
		}

		public event Action<SubCharacter, string> onLoseSubCharacter
		{
			add
			{
				Action<SubCharacter, string> action = onLoseSubCharacterAction;
				Action<SubCharacter, string> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<SubCharacter, string>>(ref onLoseSubCharacterAction,
						(Action<SubCharacter, string>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<SubCharacter, string> action = onLoseSubCharacterAction;
				Action<SubCharacter, string> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<SubCharacter, string>>(ref onLoseSubCharacterAction,
						(Action<SubCharacter, string>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<SubCharacter, string> onDeath
		{
			add
			{
				Action<SubCharacter, string> action = onDeathAction;
				Action<SubCharacter, string> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<SubCharacter, string>>(ref onDeathAction,
						(Action<SubCharacter, string>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<SubCharacter, string> action = onDeathAction;
				Action<SubCharacter, string> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<SubCharacter, string>>(ref onDeathAction,
						(Action<SubCharacter, string>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<int, int> changeFaction
		{
			add
			{
				Action<int, int> action = changeFactionAction;
				Action<int, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<int, int>>(ref changeFactionAction,
						(Action<int, int>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<int, int> action = changeFactionAction;
				Action<int, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<int, int>>(ref changeFactionAction,
						(Action<int, int>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<int, int> changeMana
		{
			add
			{
				Action<int, int> action = changeManaAction;
				Action<int, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<int, int>>(ref changeManaAction,
						(Action<int, int>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<int, int> action = changeManaAction;
				Action<int, int> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<int, int>>(ref changeManaAction,
						(Action<int, int>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<Character, int, int, string, bool> onChangeHealth
		{
			add
			{
				Action<Character, int, int, string, bool> action = onChangeHealthAction;
				Action<Character, int, int, string, bool> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, int, int, string, bool>>(ref onChangeHealthAction,
						(Action<Character, int, int, string, bool>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, int, int, string, bool> action = onChangeHealthAction;
				Action<Character, int, int, string, bool> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, int, int, string, bool>>(ref onChangeHealthAction,
						(Action<Character, int, int, string, bool>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public event Action<Character, Weapon> onEquipWeapon
		{
			add
			{
				Action<Character, Weapon> action = onEquipWeaponAction;
				Action<Character, Weapon> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, Weapon>>(ref onEquipWeaponAction,
						(Action<Character, Weapon>)Delegate.Combine(action2, value), action);
				} while (action != action2);
			}

			remove
			{
				Action<Character, Weapon> action = onEquipWeaponAction;
				Action<Character, Weapon> action2;
				do
				{
					action2 = action;
					action = Interlocked.CompareExchange<Action<Character, Weapon>>(ref onEquipWeaponAction,
						(Action<Character, Weapon>)Delegate.Remove(action2, value), action);
				} while (action != action2);
			}
		}

		public int additionHitDice { get; set; }

		public int additionBaseDamage { get; set; }

		public int mana { get; set; }

		public bool useMana { get; set; }

		/// <summary>
		/// The capacities are 4 sub-characters and 3 weapons. Effects is created and the handlers
		/// subscribed before the initial sub-character is added, so that sub-character goes through
		/// AddSubCharacter and can be equipped with its effects applied.
		/// </summary>
		public Character(int layer, SubCharacter initSubCharacter = null, int startHitDice = 0)
		{
			this.startHitDice = startHitDice;
			this.layer = layer;
			subCharacters = new SubCharacterInventory(4);
			weapons = new WeaponInventory(3);
			effects = new Effects(this);
			perks = new List<string>();
			subCharacters.onAddItem += AddSubCharacter;
			subCharacters.onEquipItem += OnEquipSubCharacter;
			subCharacters.onUnEquipItem += OnUnEquipSubCharacter;
			weapons.onAddItem += OnAddWeapon;
			weapons.onEquipItem += EquipWeapon;
			weapons.onUnEquipItem += UnEquipWeapon;
			if (initSubCharacter != null)
			{
				subCharacters.AddItem(initSubCharacter);
			}
		}

		/// <summary>
		/// Records the perk id, then adds each of the perk's effects with the current sub-character
		/// as caster, so a sub-character must be equipped.
		/// </summary>
		public void AddAndApplyPerk(PerkData perk)
		{
			perks.Add(perk.id);
			foreach (EffectData effectData in perk.effects)
			{
				effects.AddEffect(new CommonCharacterData(subCharacter, null), effectData, null);
			}
		}

		/// <summary>
		/// Listeners receive the old layer first, then the new one.
		/// </summary>
		public void ChangeFaction(int l)
		{
			int faction = layer;
			layer = l;
			if (changeFactionAction != null)
			{
				changeFactionAction(faction, layer);
			}
		}

		/// <summary>
		/// The modifier scales the summed value and the cast truncates. Example: start 10 +
		/// addition 2 = 12, and with a modifier of 0.5 that gives 12 + 6 = 18. The unboxing cast
		/// needs the stored value to be a boxed float.
		/// </summary>
		public int GetHitDice()
		{
			int hitDice = startHitDice + additionHitDice;
			if (effects.effectValues.ContainsKey("modify_hit_dice"))
			{
				float modifier = (float)effects.effectValues["modify_hit_dice"];
				return (int)(hitDice + hitDice * modifier);
			}

			return hitDice;
		}

		/// <summary>
		/// Example: manaLimit 100 with a modifier of 0.2 gives 120. Without the key the limit comes
		/// straight from the equipped sub-character's data.
		/// </summary>
		public int GetManaLimit()
		{
			if (effects.effectValues.ContainsKey("perk_modify_mana_limit"))
			{
				float modifier = (float)effects.effectValues["perk_modify_mana_limit"];
				return (int)(subCharacter.characterData.manaLimit + subCharacter.characterData.manaLimit * modifier);
			}
			else
			{
				return subCharacter.characterData.manaLimit;
			}
		}

		/// <summary>
		/// The bonus scales negative amounts too, and the result is clamped to the range 0 to
		/// GetManaLimit(). Example: mana 50, amount 10, modifier 0.5 gives 50 + 10 + 5 = 65, then
		/// it is capped at the limit. The event fires even when mana did not change.
		/// </summary>
		public void AddMana(int amount)
		{
			int oldMana = mana;
			float modifier = 0f;
			if (effects.effectValues.ContainsKey("perk_more_rage"))
			{
				modifier = Convert.ToSingle(effects.effectValues["perk_more_rage"]);
			}

			mana += amount + (int)(amount * modifier);
			mana = Math.Min(mana, GetManaLimit());
			if (mana < 0)
			{
				mana = 0;
			}

			if (changeManaAction != null)
			{
				changeManaAction(oldMana, mana);
			}
		}

		/// <summary>
		/// Modifiers are added together before scaling, and the result is never below 0. Example:
		/// base 20, modify_base_damage 0.25 and an elixir value of -0.5 give a modifier of -0.25,
		/// so 20 - 5 = 15.
		/// </summary>
		public int GetBaseDamage()
		{
			int baseDamage = startBaseDamage + additionBaseDamage;
			float modifier = 0f;
			if (effects.effectValues.ContainsKey("modify_base_damage"))
			{
				modifier += (float)effects.effectValues["modify_base_damage"];
			}

			// Non-boss members on the enemy layer also take the modifier of the hub's current elixir.
			if (subCharacter.characterData.boss == false && layer == Layers.ENEMY_COLLIDER)
			{
				modifier += Player.hub.currentElixir.elixirData.modifyEnemyBaseDamage;
			}

			return Math.Max((int)(baseDamage + baseDamage * modifier), 0);
		}

		public void SetBaseDamage(int baseDamage)
		{
			startBaseDamage = baseDamage;
		}

		/// <summary>
		/// Handler for subCharacters.onAddItem. It parents the item to this character and equips it
		/// only when the inventory reports it as last.
		/// </summary>
		private void AddSubCharacter(SubCharacter item)
		{
			if (startHitDice == 0)
			{
				startHitDice = item.characterData.hitDice;
			}

			if (startBaseDamage == 0)
			{
				startBaseDamage = item.characterData.baseDamage;
			}

			item.SetParent(this);
			if (subCharacters.IsLast(item))
			{
				subCharacters.Equip(item);
			}
		}

		/// <summary>
		/// Each added weapon is parented to the current sub-character and equipped at once.
		/// </summary>
		private void OnAddWeapon(Weapon obj)
		{
			obj.SetParent(subCharacter);
			weapons.Equip(obj);
		}

		/// <summary>
		/// Undoes the equip effect that EquipWeapon applies.
		/// </summary>
		private void UnEquipWeapon(Weapon item)
		{
			if (item.weaponData.equipEffect != null)
			{
				EffectUtil.Remove(this, item.weaponData.equipEffect);
			}
		}

		/// <summary>
		/// Listeners are notified before the weapon's equip effect is applied.
		/// </summary>
		private void EquipWeapon(Weapon item)
		{
			if (onEquipWeaponAction != null)
			{
				onEquipWeaponAction.Invoke(this, item);
			}

			if (item.weaponData.equipEffect != null)
			{
				EffectUtil.Apply(this, new CommonCharacterData(subCharacter, null), item.weaponData.equipEffect);
			}
		}

		/// <summary>
		/// A mode the current sub-character cannot use leaves moveMode unchanged. Only Walk and Fly
		/// are ever assigned here.
		/// </summary>
		public void SetMoveMode(MoveMode mode)
		{
			if (mode == MoveMode.Walk && subCharacter.characterData.canWalk)
			{
				moveMode = mode;
			}

			if (mode == MoveMode.Fly && subCharacter.characterData.canFly)
			{
				moveMode = mode;
			}
		}

		/// <summary>
		/// Reverses OnEquipSubCharacter. It removes passive effects that have no applyTo and the
		/// skill effects, and clears the special weapon.
		/// </summary>
		private void OnUnEquipSubCharacter(SubCharacter item)
		{
			foreach (EffectData effectData in item.characterData.passiveEffects)
			{
				if (string.IsNullOrEmpty(effectData.applyTo))
				{
					EffectUtil.Remove(this, effectData);
				}
			}

			foreach (var skillBase in subCharacter.skills.collection)
			{
				foreach (EffectData effectData in skillBase.skillData.effectDatas)
				{
					effects.RemoveEffect(effectData.type, effectData.addType, effectData.inflictionType);
				}
			}

			// Once unequipped, this sub-character's deaths and health changes no longer reach this
			// character.
			item.health.onDeath -= OnDeath;
			item.health.onHealthChange -= OnChangeHeath;
			weapons.SetSpecialItem(null);
		}

		/// <summary>
		/// Re-raises the health change as this character's event. For the main character, any drop
		/// in health not caused by "elixir" damage adds the resist_any_girl effect.
		/// </summary>
		private void OnChangeHeath(SubCharacter obj, int oldAmount, int newAmount, string damageType,
			bool isCritical)
		{
			if (onChangeHealthAction != null)
			{
				onChangeHealthAction.Invoke(this, oldAmount, newAmount, damageType, isCritical);
			}

			if (main && oldAmount > newAmount && damageType != "elixir")
			{
				effects.AddEffect(new CommonCharacterData(subCharacter, null),
					DataRepo.effectCollection["resist_any_girl"], null);
			}
		}

		/// <summary>
		/// Null entries are skipped. When the inventory is full, additionCapacity is raised by one
		/// before the weapon is added.
		/// </summary>
		private void AddDefaultWeapon(WeaponData weaponData)
		{
			if (weaponData == null)
			{
				return;
			}

			if (weapons.CanAdd() == false)
			{
				weapons.additionCapacity++;
			}

			Weapon newWeapon = new Weapon(weaponData);
			weapons.AddItem(newWeapon);
		}

		/// <summary>
		/// Passive effects are applied before the default move type is set. A sub-character with a
		/// special weapon gets it as the special item.
		/// </summary>
		private void OnEquipSubCharacter(SubCharacter item)
		{
			foreach (EffectData effectData in item.characterData.passiveEffects)
			{
				if (string.IsNullOrEmpty(effectData.applyTo))
				{
					EffectUtil.Apply(this, new CommonCharacterData(item, null), effectData);
				}
			}

			if (subCharacter.characterData.defaultMoveType == "walk")
			{
				SetMoveMode(MoveMode.Walk);
			}
			else if (subCharacter.characterData.defaultMoveType == "fly")
			{
				SetMoveMode(MoveMode.Fly);
			}

			item.health.onDeath += OnDeath;
			item.health.onHealthChange += OnChangeHeath;
			if (item.characterData.specialWeapon != null)
			{
				Weapon newWeapon = new Weapon(item.characterData.specialWeapon);
				newWeapon.SetParent(item);
				weapons.SetSpecialItem(newWeapon);
			}
			else
			{
				weapons.SetSpecialItem(null);
				// Defaults are added only when no weapon is current, so switching sub-characters
				// keeps the weapons already held.
				if (weapons.current == null)
				{
					// Default weapons are added in this fixed order, up to seven per
					// sub-character.
					AddDefaultWeapon(item.characterData.defaultWeapon);
					AddDefaultWeapon(item.characterData.weapon1);
					AddDefaultWeapon(item.characterData.weapon2);
					AddDefaultWeapon(item.characterData.weapon3);
					AddDefaultWeapon(item.characterData.weapon4);
					AddDefaultWeapon(item.characterData.weapon5);
					AddDefaultWeapon(item.characterData.weapon6);
				}
			}

			// Re-clamps mana to the new sub-character's limit and notifies listeners. Example:
			// mana 120 with a new limit of 100 becomes 100.
			AddMana(0);
			// Every weapon, including those carried over, is re-parented to the newly equipped
			// sub-character.
			foreach (Weapon weapon in weapons.collection)
			{
				weapon.SetParent(item);
			}
		}

		/// <summary>
		/// With more than one sub-character, the dead one is destroyed and the last remaining one
		/// equipped. Example: with 3, after the destroy index 1 of the 2 left is equipped. The
		/// first one then casts the resist effect. With one left, onDeath is raised and temporary
		/// effects are dropped.
		/// </summary>
		private void OnDeath(SubCharacter target, int damage, string damageType)
		{
			if (subCharacters.count > 1)
			{
				subCharacters.DestroyItem(target);
				subCharacters.Equip(subCharacters.collection[subCharacters.collection.Count - 1]);
				if (onLoseSubCharacterAction != null)
				{
					onLoseSubCharacterAction(target, damageType);
				}

				effects.AddEffect(new CommonCharacterData(subCharacters.collection[0], null),
					DataRepo.effectCollection["resist_any_girl"], null);
			}
			else
			{
				if (onDeathAction != null)
				{
					onDeathAction(target, damageType);
				}

				effects.RemoveAllTemporary();
			}
		}

		/// <summary>
		/// Raises onEnterLevel. Nothing in this class calls it, so the owner must call it at level
		/// start.
		/// </summary>
		public void CallStartLevel()
		{
			if (onEnterLevelAction != null)
			{
				onEnterLevelAction();
			}
		}

		/// <summary>
		/// Writes only these six entries. Layer, move mode, effects and the start values are not
		/// included.
		/// </summary>
		public object Serialize()
		{
			return new Dictionary<string, object>
			{
				{ "weapons", weapons.Serialize() },
				{ "subcharacters", subCharacters.Serialize() },
				{ "perks", perks },
				{ "mana", mana },
				{ "addition_base_damage", additionBaseDamage },
				{ "addition_hit_dice", additionHitDice }
			};
		}
	}
}
