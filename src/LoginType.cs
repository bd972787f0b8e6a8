/// <summary>
/// Login method with three values; Device is 0, the default.
/// </summary>
public enum LoginType
{
    Device,
    GameService,
    KTPlay
}
