/// <summary>
/// A space tool (kettle, hammer, shovel): actFunc 2 plays the use animation once and then idles
/// again, as ToolDigController does for the dig tools.
/// </summary>
public class SpaceToolController : ToolDigController
{
}
