/*
 * Serializable save record holding a transaction count, a list of levels and a selected artifact
 * index.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ArtifactSaveData
{
    public int transactions;
    public List<int> levels;
    public int selectedArtifact;
}
