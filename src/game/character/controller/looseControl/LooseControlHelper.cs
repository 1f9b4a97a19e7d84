/*
 * Tracks the named causes that currently take control away from the player and turns them into
 * seven permission flags. Each cause name maps to a LooseControlStruct in a fixed table; Calc
 * starts every flag at true and ANDs in the flags of each active cause, so a control is allowed
 * only when every active cause allows it. AddCause, RemoveCause and timed expiry in Update all
 * change the active list and then call Calc. In the table most causes block everything, impulse
 * and dash keep aim and shooting, and ninja_invisibility keeps movement, aim and weapon switching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.character.controller.looseControl
{
    public class LooseControlHelper
    {
        /// <summary>
        /// Each name appears at most once, since AddCause skips names already present.
        /// </summary>
        readonly List<Cause> activeCauses;
        /// <summary>
        /// A true flag lets that control stay on while the cause is active; every name given to
        /// AddCause must be a key here, or Calc throws KeyNotFoundException.
        /// </summary>
        readonly Dictionary<string, LooseControlStruct> causes;

        public LooseControlHelper()
        {
            this.activeCauses = new List<Cause>();
            this.causes = new Dictionary<string, LooseControlStruct>
            {
                { "inventory", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "speech", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "death", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "weapon_select", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "any", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "immobility", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "impulse", new LooseControlStruct(false, true, true, false, false, false, false) },
                { "dash", new LooseControlStruct(false, true, true, false, false, false, false) },
                { "stun", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "hit_shock", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "eat_weapon", new LooseControlStruct(false, false, false, false, false, false, false) },
                { "ninja_invisibility", new LooseControlStruct(true, true, false, false, true, false, false) },
                { "teleport", new LooseControlStruct(false, false, false, false, false, false, false) },
            };
            // With no active causes Calc sets every flag to true; without this call the flags
            // would keep their default false.
            this.Calc();
        }
        public bool moveControl { get; private set; }
        public bool aimControl { get; private set; }
        public bool shotControl { get; private set; }
        public bool skillControl { get; private set; }
        public bool weaponControl { get; private set; }
        public bool maskControl { get; private set; }
        public bool useControl { get; private set; }
        /// <summary>
        /// Zero means no cause is active and every flag is true.
        /// </summary>
        public int causeCount { get { return this.activeCauses.Count; } }

        public bool Contains(string cause)
        {
            for (int i = 0; i < this.activeCauses.Count; i++)
            {
                if (this.activeCauses[i].cause == cause)
                    return true;
            }
            return false;
        }
        public void AddCause(string cause, float time)
        {
            // A second AddCause with an active name is ignored, so its timer is not restarted or
            // extended.
            if (this.Contains(cause))
                return;

            this.activeCauses.Add(new Cause(cause, time));
            this.Calc();
        }
        /// <summary>
        /// Only the first match is removed; Calc runs even when the name was not found.
        /// </summary>
        public void RemoveCause(string cause)
        {
            for (int i = 0; i < this.activeCauses.Count; i++)
            {
                if (this.activeCauses[i].cause == cause)
                {
                    this.activeCauses.RemoveAt(i);
                    break;
                }
            }
            this.Calc();
        }

        /// <summary>
        /// timestep
        /// </summary>
        public void Update()
        {
            //check expired looseControl
            for (int i = 0; i < this.activeCauses.Count; i++)
            {
                var lcause = this.activeCauses[i];
                // Only non-negative counters tick down, so a cause added with a negative time
                // stays until RemoveCause. Example: time 0.5 with 0.2 s frames gives 0.3, 0.1,
                // then -0.1, and it is removed on the third Update.
                if (lcause.counter >= 0.0f)
                {
                    // Cause is a class, so this decrement changes the instance held in the list.
                    lcause.counter -= Time.deltaTime;
                    // After RemoveAt the index steps back so the next cause is not skipped, and
                    // Calc runs at once so the flags change in the same frame.
                    if (lcause.counter < 0.0f)
                    { this.activeCauses.RemoveAt(i); i--; this.Calc(); }
                }
            }
        }

        /// <summary>
        /// Example: impulse and ninja_invisibility active together leave only aimControl true.
        /// </summary>
        private void Calc()
        {
            this.moveControl = true;
            this.aimControl = true;
            this.shotControl = true;
            this.skillControl = true;
            this.weaponControl = true;
            this.maskControl = true;
            this.useControl = true;
            foreach (var item in this.activeCauses)
            {
                this.moveControl &= this.causes[item.cause].moveControl;
                this.aimControl &= this.causes[item.cause].aimControl;
                this.shotControl &= this.causes[item.cause].shotControl;
                this.skillControl &= this.causes[item.cause].skillControl;
                this.maskControl &= this.causes[item.cause].maskControl;
                this.useControl &= this.causes[item.cause].useControl;
                this.weaponControl &= this.causes[item.cause].weaponControl;
            }
        }

        #region class Cause
        internal class Cause
        {
            public Cause(String cause, float counter)
            {
                this.cause = cause;
                this.counter = counter;
            }
            public String cause;
            public float counter;
        }
        #endregion
    }
}
