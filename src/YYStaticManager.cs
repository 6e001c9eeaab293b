/// <summary>
/// Holds three static flags shared across scenes. Each is false until other code sets it.
/// </summary>
public class YYStaticManager {

	public static bool collideEnabled;

	public static bool moveEnabled;

	public static bool firstInitNative;

}
