/// <summary>
/// Whether a dimension is measured in world space (0) or screen space (1).
/// </summary>
public enum DimensionSpace
{
    World,
    Screen
}
