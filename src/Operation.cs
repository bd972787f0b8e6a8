/// <summary>
/// Serializable ways to apply a value: Overwrite (0), Subtract (1) or Addition (2).
/// </summary>
[System.Serializable]
public enum Operation
{
    Overwrite,
    Subtract,
    Addition,
}
