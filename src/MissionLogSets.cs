/*
 * Asset holding mission log row ids, a list of float values, and a size that defaults to 32.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;

[System.Serializable]
public class MissionLogSets : ScriptableObject
{
    public int size = 32;
    public List<MissionLogDB.rowIds> logs = new List<MissionLogDB.rowIds>();
    public List<float> logValues = new List<float>();
}
