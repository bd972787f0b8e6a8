// Stand-in for Unity's Time (clock advanced by the host's frame loop); not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled, unscaled;

        public static float unscaledTime { get { return (float)unscaled; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
