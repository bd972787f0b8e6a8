/// <summary>
/// One hidden item of the hunt: its location id and whether the player found it.
/// </summary>
[System.Serializable]
public struct HiddenStuff
{
    public int id;
    public bool isFound;

    public HiddenStuff (int _id, bool _isFound) {
        id = _id;
        isFound = _isFound;
    }
}
