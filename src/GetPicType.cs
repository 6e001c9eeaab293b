/// <summary>
/// Where a recommend or lock picture comes from: downloaded from its URL (then cached) or read
/// back from the cached file.
/// </summary>
public enum GetPicType
{
    DownLoad,
    LocalLoad
}
