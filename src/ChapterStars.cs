using System.Collections.Generic;

/// <summary>
/// Stars earned on each level of one chapter, by level index.
/// </summary>
[System.Serializable]
public class ChapterStars
{
    public List<int> levelStarsCount = new List<int> ();
}
