/// <summary>
/// Explosion sizes, ordered SMALL (0), MEDIUM (1) and LARGE (2).
/// </summary>
public enum ExplosionSize
{
    SMALL,
    MEDIUM,
    LARGE
}
