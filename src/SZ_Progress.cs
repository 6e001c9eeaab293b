/// <summary>
/// The four stages of a character lesson, in the order the stage bar shows them: character, word,
/// sentence and practice.
/// </summary>
public enum SZ_Progress
{
    ZI,//字
    CI,//词
    JU,//句
    LIAN,//练
}
