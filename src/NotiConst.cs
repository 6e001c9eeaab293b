/// <summary>
/// 通知常量。
/// </summary>
public class NotiConst
{

    /// <summary>
    /// 启动。
    /// </summary>
    public const string START_UP = "StartUp";

    /// <summary>
    /// Like START_UP, each value here is the constant's own name in Pascal case, kept as a plain
    /// string.
    /// </summary>
    public const string DISPATCH_MESSAGE = "DispatchMessage";

    public const string UPDATE_MESSAGE = "UpdateMessage";

    public const string UPDATE_EXTRACT = "UpdateExtract";

    public const string UPDATE_DOWNLOAD = "UpdateDownload";

    public const string UPDATE_PROGRESS = "UpdateProgress";
}
