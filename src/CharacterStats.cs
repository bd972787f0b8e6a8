using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's stats a level: statList[0] is level 1.
/// </summary>
[CreateAssetMenu]
public class CharacterStats : ScriptableObject
{
    public List<Character> statList = new List<Character> ();
}
