/// <summary>
/// Camera shake intensity levels, ordered from none (0) to big (3).
/// </summary>
public enum CameraShakeStrength
{
    none,
    small,
    medium,
    big
}
