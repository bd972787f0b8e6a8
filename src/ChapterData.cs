using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chapter of the main campaign: its levels in play order.
/// </summary>
[CreateAssetMenu]
public class ChapterData : ScriptableObject
{
    public List<LevelData> levels = new List<LevelData>();
}
