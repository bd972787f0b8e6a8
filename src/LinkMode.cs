/// <summary>
/// How a link is opened: a deep link (0) or a web link (1).
/// </summary>
public enum LinkMode
{
    KTPlayDeepLink, WebLink
}
