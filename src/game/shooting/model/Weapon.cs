/*
 * Turns a per-tick trigger signal into shots and tracks the weapon's ammo, heat and charge. Fire
 * checks aiming, ammo, heat, the fire-rate and burst timers and charging, then reaches Shot
 * through FireSingle or FireQueue. Shot spends ammo and raises the shot events that listeners act
 * on. Capacity, rates, refunds and damage read effect values from parent.parent, so SetParent must
 * run before them and before Fire.
 */
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.description.shooting.ammo;
using Assets.game.description.shooting.weapon;
using Assets.game.character.model;
using Assets.game.util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.shooting.model
{
    public class Weapon : ISerialize
    {
        public WeaponData weaponData { get; private set; }
        public int ammoAmount { get; private set; }

        public Weapon(WeaponData weaponData)
        {
            this.weaponData = weaponData;
            // -2 marks an unset count: the first SetParent replaces it with full capacity, while a
            // value given by an earlier SetAmmo call is kept.
            ammoAmount = -2;
        }

        /// <summary>
        /// Raised with the before and after counts by AddAmmo and UseAmmo; SetAmmo and SetParent
        /// change the count without raising it.
        /// </summary>
        public event Action<Weapon, int, int> onAmmoAmountChange;

        /// <summary>
        /// Adds an effect percentage to the base size and truncates the extra: base 30 with 0.25
        /// gives 30 + (int)7.5 = 37.
        /// </summary>
        public int GetCapacity()
        {
            if (parent.parent != null && parent.parent.effects.effectValues.ContainsKey("perk_increase_ammo_capacity"))
            {
                var perc = (float)parent.parent.effects.effectValues["perk_increase_ammo_capacity"];
                return weaponData.ammoAmount + (int)(weaponData.ammoAmount * perc);
            }
            return weaponData.ammoAmount;
        }

        private double GetTimeStamp()
        {
            return TimeValue.GetUnixTime();
        }

        public void AddAmmo(int amount)
        {
            var previous = ammoAmount;
            ammoAmount += amount;
            // Only the upper bound is enforced, and the event fires even when the clamp leaves the
            // count unchanged.
            ammoAmount = Math.Min(GetCapacity(), ammoAmount);
            if (onAmmoAmountChange != null)
            {
                onAmmoAmountChange(this, previous, ammoAmount);
            }
        }

        public void SetAmmo(int amount)
        {
            ammoAmount = amount;
        }

        private void UseAmmo()
        {
            // A count of -1 is never decremented and raises no event, so firing never empties it.
            if (ammoAmount == -1)
            {
                return;
            }
            var previous = ammoAmount;
            ammoAmount--;
            if (onAmmoAmountChange != null)
            {
                onAmmoAmountChange(this, previous, ammoAmount);
            }
        }

        /// <summary>
        /// True only when every listed category is present; called with no arguments it returns
        /// true.
        /// </summary>
        private bool IsCategoryOf(params string[] cats)
        {
            for (var j = 0; j < cats.Length; j++)
            {
                var find = false;
                for (var i = 0; i < weaponData.categories.Length; i++)
                {
                    if (cats[j] == weaponData.categories[i])
                    {
                        find = true;
                        break;
                    }
                }
                if (!find)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Acts as the minimum interval between shots, since Fire compares it with the time since
        /// the last shot, so a bigger bonus slows firing: fireRate 0.5 with bonuses 0.2 and 0.1
        /// gives 0.5 + 0.5 × 0.3 = 0.65.
        /// </summary>
        public float GetFireRate()
        {
            var bonus = 0.0f;
            if (parent.parent != null && parent.parent.effects.effectValues.ContainsKey("modify_fire_rate_value"))
                bonus += (float)parent.parent.effects.effectValues["modify_fire_rate_value"];

            if (IsCategoryOf("melee") && parent.parent != null && parent.parent.effects.effectValues.ContainsKey("modify_fire_rate_melee_value"))
                bonus += (float)parent.parent.effects.effectValues["modify_fire_rate_melee_value"];

            if (IsCategoryOf("range", "single") && parent.parent != null && parent.parent.effects.effectValues.ContainsKey("modify_fire_rate_range_single_value"))
                bonus += (float)parent.parent.effects.effectValues["modify_fire_rate_range_single_value"];

            return weaponData.fireRate + weaponData.fireRate * bonus;
        }

        /// <summary>
        /// Spacing of rounds inside a burst, scaled like GetFireRate; a positive value makes Fire
        /// use FireQueue.
        /// </summary>
        public float GetQueueFireRate()
        {
            if (parent.parent != null && parent.parent.effects.effectValues.ContainsKey("modify_queue_fire_rate_value"))
            {
                var perc = (float)parent.parent.effects.effectValues["modify_queue_fire_rate_value"];
                return weaponData.queueFireRate + weaponData.queueFireRate * perc;
            }
            return weaponData.queueFireRate;
        }

        public double lastFireTimestamp { get; private set; }
        public bool reload { get; private set; }
        public float timeToShotCounter01 { get; private set; }
        public bool chargeInProgress { get; private set; }
        public float chargePower { get; private set; }
        public double chargeTimestamp { get; private set; }
        public float overheatCounter { get; private set; }
        public float aimingCounter { get; private set; }
        public bool wasCritical { get; private set; }

        private double lastQueueFireTimestamp;
        private int ammoInQueue;
        private float timeToShotCounter;
        /// <summary>
        /// Call every tick with state true while the trigger is held; tick feeds the hold, aiming
        /// and heat counters, and reload is refreshed on every call whichever branch runs.
        /// </summary>
        public void Fire(bool state, float tick)
        {
            var d = GetTimeStamp() - lastFireTimestamp;
            var fireRate = GetFireRate();
            reload = d < fireRate;
            if (state)
            {
                timeToShotCounter += tick;
                timeToShotCounter01 = timeToShotCounter / fireRate;
                if (timeToShotCounter01 > 1f)
                    timeToShotCounter01 = 1f;

                if (weaponData.aiming)
                {
                    aimingCounter += tick;
                    if (aimingCounter < fireRate)
                    {
                        return;
                    }
                }

                if (ammoAmount == 0)
                    return;

                // Heat builds only while trying to fire and, at the limit, blocks shots until
                // release cools it by tick per call; perk_cooling turns heat off.
                if (!parent.parent.effects.effectValues.ContainsKey("perk_cooling") && weaponData.overheat > 0)
                {
                    overheatCounter += tick;
                    if (overheatCounter >= weaponData.overheat)
                    {
                        overheatCounter = weaponData.overheat;
                        return;
                    }
                }

                if (reload)
                    return;

                // Reached only after the fire-rate wait has passed, so the hold timer restarts
                // here even if the checks below still return.
                timeToShotCounter = 0;

                if (GetTimeStamp() - lastQueueFireTimestamp < GetQueueFireRate())
                {
                    return;
                }

                if (chargeInProgress)
                    return;

                // Charged weapons only start charging while held; the shot comes on release, and
                // later held ticks stop at the chargeInProgress check.
                if (weaponData.chargeTime > 0)
                {
                    chargeInProgress = true;
                    chargeTimestamp = GetTimeStamp();
                    return;
                }

                if (GetQueueFireRate() > 0)
                    FireQueue();
                else
                    FireSingle();
            }
            else
            {
                    aimingCounter = 0;
                    timeToShotCounter = 0;
                    timeToShotCounter01 = 0;

                    if (chargeInProgress)
                    {
                        // Held time over chargeTime, clamped to 0..1, picks a point between the
                        // min and max factors: chargeTime 2 held for 1 gives t 0.5, so factors 0.5
                        // to 2 give 1.25.
                        var t = (float)(GetTimeStamp() - chargeTimestamp) / weaponData.chargeTime;
                        t = Mathf.Clamp01(t);
                        chargePower = weaponData.chargeMinFactor + (weaponData.chargeMaxFactor - weaponData.chargeMinFactor) * t;
                        FireSingle();
                        chargeInProgress = false;
                        // Zeroed right after the shot, so GetDamage sees the charge only inside
                        // handlers raised by FireSingle.
                        chargePower = 0;
                    }

                    if (overheatCounter > 0)
                    {
                        overheatCounter -= tick;
                        if (overheatCounter <= 0)
                        {
                            overheatCounter = 0;
                        }
                    }

                    StopQueue();
            }
        }

        /// <summary>
        /// Ends an unfinished burst, stamping lastFireTimestamp so the next burst waits a full
        /// fire-rate interval; does nothing when no burst is running.
        /// </summary>
        private void StopQueue()
        {
            if (ammoInQueue == 0)
            {
                return;
            }
            ammoInQueue = 0;
            lastFireTimestamp = GetTimeStamp();
            if (onShotEnd != null)
            {
                onShotEnd(this);
            }
        }

        private void TryMultiShot()
        {
            if (weaponData.multishotAmount > 0 && RandomUtil.Check(weaponData.multishotProbability))
            {
                if (onMultiShot != null)
                {
                    onMultiShot(this, weaponData.ammo);
                }
            }
            else
            {
                if (onShot != null)
                {
                    onShot(this, weaponData.ammo);
                }
            }
        }

        /// <summary>
        /// Spends ammo unless the ammo_back_after_shot roll succeeds. A successful secondary roll
        /// either replaces the primary round or fires alongside it, depending on
        /// secondaryAmmoReplace; knockback follows every round.
        /// </summary>
        private void Shot()
        {
            var bonus = 0f;
            if (parent.parent.effects.effectValues.ContainsKey("ammo_back_after_shot"))
                bonus = (float)parent.parent.effects.effectValues["ammo_back_after_shot"];

            if (!RandomUtil.Check(bonus))
                UseAmmo();

            if (weaponData.secondaryAmmo != null && RandomUtil.Check(weaponData.secondaryAmmoProbability))
            {
                if (weaponData.secondaryAmmoReplace)
                {
                    if (onSecondaryShot != null)
                    {
                        onSecondaryShot(this, weaponData.secondaryAmmo);
                    }
                }
                else
                {
                    TryMultiShot();
                    if (onSecondaryShot != null)
                    {
                        onSecondaryShot(this, weaponData.secondaryAmmo);
                    }
                }
            }
            else
            {
                TryMultiShot();
            }
            if (weaponData.knockBack > 0f && onKnockback != null)
            {
                onKnockback(this);
            }
        }

        private void FireSingle()
        {
            lastFireTimestamp = GetTimeStamp();
            Shot();
            if (onShotEnd != null)
            {
                onShotEnd(this);
            }
        }

        private void FireQueue()
        {
            if (ammoInQueue == 0)
            {
                // Integer Random.Range excludes its upper bound, hence the + 1: range [3, 5] gives
                // 3, 4 or 5 rounds.
                ammoInQueue = UnityEngine.Random.Range(weaponData.queueAmountRange[0], weaponData.queueAmountRange[1] + 1);
            }

            ammoInQueue--;

            lastQueueFireTimestamp = GetTimeStamp();

            Shot();

            // Only the last round stamps lastFireTimestamp, so the fire-rate wait starts after the
            // whole burst.
            if (ammoInQueue == 0)
            {
                lastFireTimestamp = GetTimeStamp();
                if (onShotEnd != null)
                {
                    onShotEnd(this);
                }
            }
        }

        public SubCharacter parent { get; private set; }

        public void SetParent(SubCharacter subCharacter)
        {
            parent = subCharacter;
            if (ammoAmount == -2)
            {
                ammoAmount = GetCapacity();
            }
        }

        /// <summary>
        /// On a critical roll criticalFactor replaces damage as the multiplier rather than stacking
        /// with it; wasCritical records which case ran for the caller to read.
        /// </summary>
        public int GetDamage()
        {
            wasCritical = false;
            float result;
            if (RandomUtil.Check(weaponData.criticalProbability))
            {
                result = parent.parent.GetBaseDamage() * weaponData.criticalFactor;
                wasCritical = true;
            }
            else
            {
                result = parent.parent.GetBaseDamage() * weaponData.damage;
            }
            if (weaponData.chargeTime > 0)
            {
                result *= chargePower;
            }
            return (int)result;
        }

        public event Action<Weapon, AmmoData> onShot;

        public event Action<Weapon> onShotEnd;

        public event Action<Weapon, AmmoData> onSecondaryShot;

        public event Action<Weapon, AmmoData> onMultiShot;

        public event Action<Weapon> onKnockback;

        public void NullEvents()
        {
            onKnockback = null;
            onAmmoAmountChange = null;
            this.onShot = null;
            this.onMultiShot = null;
            this.onSecondaryShot = null;
            this.onShotEnd = null;
        }

        /// <summary>
        /// Returns the price of the first item built on this weapon's id, or 0 when none matches.
        /// </summary>
        public int GetPrice()
        {
            foreach (var kv in DataRepo.itemCollection)
            {
                if (kv.Value.weaponId == weaponData.id)
                {
                    return kv.Value.price;
                }
            }
            return 0;
        }

        public object Serialize()
        {
            var o = new Dictionary<string, object>();
            o.Add("id", weaponData.id);
            o.Add("ammo_amount", ammoAmount);
            return o;
        }
    }
}
