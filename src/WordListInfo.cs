using System.Collections.Generic;

/// <summary>
/// The pinyin course, section by section (sec_id 1 to 10): its pinyin, each one a lesson and an
/// answer in the games, and its games. The games' scenes are "PY" + the game's name.
/// </summary>
public class WordListInfo
{
    private static string[][] words = new string[][]
    {
        new string[] { "a", "o", "e", "i", "u", "v" },
        new string[] { "b", "p", "m", "f", "d", "t", "n", "l" },
        new string[] { "g", "k", "h", "j", "q", "x" },
        new string[] { "z", "c", "s", "r", "zh", "ch", "sh", "y", "w" },
        new string[] { "ai", "ei", "ui", "ao", "ou", "iu", "ie", "ve", "er" },
        new string[] { "an", "en", "in", "un", "vn", "ang", "eng", "ing", "ong" },
        new string[] { "zhi", "chi", "shi", "ri" },
        new string[] { "zi", "ci", "si", "yi" },
        new string[] { "wu", "yu", "ye", "yue" },
        new string[] { "yin", "yun", "yuan", "ying" },
    };

    private static string[][] games = new string[][]
    {
        new string[] { "Doll", "Puzzle" },
        new string[] { "Line", "Candy" },
        new string[] { "Doll", "Puzzle" },
        new string[] { "Line", "Candy" },
        new string[] { "Doll", "Puzzle" },
        new string[] { "Line", "Candy" },
        new string[] { "Doll" },
        new string[] { "Puzzle" },
        new string[] { "Line" },
        new string[] { "Candy" },
    };

    /// <summary>
    /// The section's levels in order: its pinyin, then its games. A new list on every call.
    /// </summary>
    public static List<string> GetLevelList(int secId)
    {
        List<string> list = GetWordList(secId);
        list.AddRange(games[secId - 1]);
        return list;
    }

    /// <summary>
    /// The section's pinyin. A new list on every call.
    /// </summary>
    public static List<string> GetWordList(int secId)
    {
        return new List<string>(words[secId - 1]);
    }
}
