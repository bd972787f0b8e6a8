/// <summary>
/// Whom a CharacterAction goes for: DEFAULT is the other side (the targeted or a random enemy for
/// a war pod, a war pod for an enemy).
/// </summary>
[System.Serializable]
public enum ActionTarget
{
    DEFAULT
}
