/// <summary>
/// Modes the hero panel can open in; NORMAL is 0, the default.
/// </summary>
public enum HeroPanelMode
{
    NORMAL,
    EVENT_COMBAT_SETUP,
    COMBAT_SETUP,
}
