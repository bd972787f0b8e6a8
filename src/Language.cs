/// <summary>
/// Supported languages, from English (0) through Russian (9) in declaration order.
/// </summary>
public enum Language
{
    English,
    Japanese,
    German,
    Spanish,
    Chinese,
    Italian,
    French,
    Korean,
    Portuguese,
    Russian
}
