/// <summary>
/// Login status with three values numbered 0 to 2; NotLoggedIn is the default.
/// </summary>
public enum LoginState
{
    NotLoggedIn,
    LoggedIn,
    LoggedInFacebook
}
