public class Pinyin_Const {

	/// <summary>
	/// Shared mutable state: the letter of the current level, used to build bundle and asset names
	/// such as "PY" + levelName.
	/// </summary>
	public static string levelName = "a";
	public static bool isFirstLoad = true;



	/// <summary>
	/// The pinyin project name and bundle prefix, e.g. "PY" + abSound.
	/// </summary>
	public static string abName = "PY";
	public static string abPrefab ="Prefabs";
    public static string abSprite = "Sprites";
    public static string abSound = "Sounds";
    public static string abScene = "Scenes";

}
