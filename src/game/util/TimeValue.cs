/*
 * Returns the seconds since the Unix epoch as a double, including the fractional part.
 */
using System;
using UnityEngine;

namespace Assets.game.util {


    public static class TimeValue {

        static readonly DateTime shift = new DateTime(1970, 1, 1);

        public static double GetUnixTime() {
            return (System.DateTime.UtcNow - shift).TotalSeconds;
        }




    }
}
