/*
 * Records Time.time per object hash and cooldown key and reports the seconds elapsed since. A pair
 * that was never set reads as float.MaxValue, so it counts as long expired.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.manager {
    public static class CooldownManager {
        private static readonly Dictionary<int, Dictionary<string, float>> allCooldowns = new Dictionary<int, Dictionary<string, float>>();
        
        public static void SetTimestamp(int hash, string cooldownKey) {
            if (allCooldowns.TryGetValue(hash, out var timestamps)) {
                // Overwrites any earlier timestamp, which restarts the cooldown.
                timestamps[cooldownKey] = Time.time;
            }
            else {
                timestamps = new Dictionary<string, float> {
                    {cooldownKey, Time.time}
                };
                
                allCooldowns.Add(hash, timestamps);
            }
        }

        public static float GetTimePassed(int hash, string cooldownKey) {
            if (allCooldowns.TryGetValue(hash, out var timestamps)) {
                // Example: set at Time.time 10 and queried at 12.5, this returns 2.5.
                if(timestamps.TryGetValue(cooldownKey, out var time)) return Time.time - time;
            }

            return float.MaxValue;
        }
        
        public static void Clear() {
            allCooldowns.Clear();
        }
    }
}
