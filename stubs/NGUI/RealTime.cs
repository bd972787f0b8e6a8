// Stand-in for NGUI's RealTime: the frame's unscaled delta time, from the host's Time; not NGUI's code.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
