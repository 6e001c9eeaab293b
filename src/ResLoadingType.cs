/// <summary>
/// Where a project's resources come from: LR ships them with the app, External has the phone app
/// put them under Util.DataPath, HaveDownloadTips has the game download them with its progress tip.
/// </summary>
public enum ResLoadingType
{
    LR,
    External,
    HaveDownloadTips
}
