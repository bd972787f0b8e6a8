/// <summary>
/// A deployed mission: when it started (TimeTools string), which mission and the success rate
/// shown at deploy time.
/// </summary>
[System.Serializable]
public struct ActiveMissionData
{
    public string startTime;
    public int missionId;
    public float successRate;

    public ActiveMissionData(string _startTime, int _missionId, float _successRate)
    {
        startTime = _startTime;
        missionId = _missionId;
        successRate = _successRate;
    }
}
