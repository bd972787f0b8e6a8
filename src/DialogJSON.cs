/// <summary>
/// Serializable wrapper holding a single array of Dialog entries in a field named Dialog.
/// </summary>
[System.Serializable]
public struct DialogJSON
{
    public Dialog[] Dialog;
}
