/// <summary>
/// A hero away on the mission with this id.
/// </summary>
[System.Serializable]
public struct ActiveMissionHeroData
{
    public string name;
    public int missionId;

    public ActiveMissionHeroData(string _name, int _missionId)
    {
        name = _name;
        missionId = _missionId;
    }
}
