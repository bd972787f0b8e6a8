/// <summary>
/// Two-state dialog flag: Active (0) or Inactive (1).
/// </summary>
public enum DialogState
{
    Active,
    Inactive
}
