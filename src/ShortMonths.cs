/// <summary>
/// Cast from DateTime.Month, so January is 1.
/// </summary>
public enum ShortMonths
{
    Jan = 1, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec
}
