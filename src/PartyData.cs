using System.Collections.Generic;

/// <summary>
/// The saved team (party0: three hero names, an empty slot written "EMPTYSLOT" plus its index),
/// the heroes away on missions and the missions under way.
/// </summary>
[System.Serializable]
public class PartyData
{
    public List<string> party0 = new List<string> { "EMPTYSLOT0", "Buddy", "EMPTYSLOT2" };
    public List<ActiveMissionHeroData> heroesInMissionsList = new List<ActiveMissionHeroData>();
    public List<ActiveMissionData> activeMissionsList = new List<ActiveMissionData>();

    public List<string> GetCurrentPartyList()
    {
        return party0;
    }
}
