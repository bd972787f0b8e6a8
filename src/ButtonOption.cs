/// <summary>
/// Button layout choice between SINGLE (0) and DOUBLE (1).
/// </summary>
public enum ButtonOption
{
    SINGLE,
    DOUBLE
}
