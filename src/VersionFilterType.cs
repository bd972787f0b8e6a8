/// <summary>
/// AllVersions is value zero, so a news packet without the field reaches every version.
/// </summary>
public enum VersionFilterType
{
    AllVersions,
    TargetSpecificVersions,
    ExcludeSpecificVersions
}
