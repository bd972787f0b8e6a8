using System;

/// <summary>
/// The bonus colour and race that the current event favours.
/// </summary>
[Serializable]
public class Paradigm
{
    public ColorType colorBonus;
    public Google2u.RaceDB.rowIds raceBonus;

    public Paradigm(ColorType _colorBonus, Google2u.RaceDB.rowIds _raceBonus)
    {
        colorBonus = _colorBonus;
        raceBonus = _raceBonus;
    }
}
