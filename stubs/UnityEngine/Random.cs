// Stand-in for UnityEngine.Random: seeded pseudo-random numbers as Unity documents them.
namespace UnityEngine
{
    public static class Random
    {
        static int s_seed = System.Environment.TickCount;
        static System.Random rng = new System.Random(s_seed);

        /// <summary>
        /// A set seed repeats the same sequence on every run, but the numbers come from
        /// System.Random and are not the ones Unity's generator gives for that seed.
        /// </summary>
        public static int seed { get => s_seed; set { s_seed = value; rng = new System.Random(value); } }
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
        }
        public static Vector3 insideUnitSphere
        {
            get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
        }
        public static Vector3 onUnitSphere
        {
            get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1E-06f); return v.normalized; }
        }
        public static Vector2 insideUnitCircle
        {
            get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
        }
    }
}
