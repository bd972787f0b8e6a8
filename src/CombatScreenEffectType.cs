/// <summary>
/// Full-screen combat effect kinds; HighNoon is the sole member, with value 0.
/// </summary>
public enum CombatScreenEffectType
{
    HighNoon
}
