/*
 * Random helpers built on UnityEngine.Random: probability checks, ranges from two-element arrays,
 * uniform element picks and weighted picks.
 */
using System;
using System.Collections.Generic;
using TalteRel.common;
using TalteRel.unityEngine.loop;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.util {
    public static class RandomUtil {
        public static bool Check(float probability) {
            float value = Random.value;
            // Random.value includes both 0 and 1, so a probability of 1 always passes and 0 passes
            // only on an exact zero.
            return value <= probability;
        }

        public static float Range(float[] arr) {
            return Random.Range(arr[0], arr[1]);
        }

        public static int Range(int[] arr, bool inclusiveMax = false) {
            // The int Random.Range excludes its max, so [2,5] yields 2..4, or 2..5 with
            // inclusiveMax.
            return Random.Range(arr[0], inclusiveMax ? (arr[1] + 1) : arr[1]);
        }

        public static T GetRndElement<T>(T[] arr) {
            int rndElem = Random.Range(0, arr.Length);
            return arr[rndElem];
        }

        public static T GetRndElement<T>(IList<T> list) {
            int rndElem = Random.Range(0, list.Count);
            return list[rndElem];
        }

        public static T Proportion<T>(Dictionary<T, int> dict) {
            var values = new List<KeyValuePair<T, int>>();
            foreach (KeyValuePair<T, int> value in dict) {
                values.Add(new KeyValuePair<T, int>(value.Key, value.Value));
            }
            
            return Proportion(values);
        }

        /// <summary>
        /// Each entry owns a slice of 0..sum-1 as wide as its weight. With A:1 and B:3 the sum is
        /// 4, rnd 0 picks A and 1..3 pick B. A zero-weight entry is never picked, and an empty list
        /// or all-zero weights reach the throw.
        /// </summary>
        public static T Proportion<T>(List<KeyValuePair<T, int>> values) {
            int sumOfWeights = 0;
            foreach (KeyValuePair<T,int> value in values) {
                sumOfWeights += value.Value;
            }

            int rnd = Random.Range(0, sumOfWeights);
            int currentWeight = 0;
            foreach (KeyValuePair<T, int> pair in values) {
                if (rnd >= currentWeight && rnd < currentWeight + pair.Value) {
                    return pair.Key;
                }
                currentWeight += pair.Value;
            }
            throw new Exception(" Proportion: Nothing selected");
        }
    }
}
