namespace TalteRel.common {
    /// <summary>
    /// Two values carried together, e.g. as one GEvent argument.
    /// </summary>
    public class Tuple<T1, T2> {
        public readonly T1 value1;
        public readonly T2 value2;

        public Tuple(T1 value1, T2 value2) {
            this.value1 = value1;
            this.value2 = value2;
        }
    }
}
