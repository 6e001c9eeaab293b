/// <summary>
/// States of one pop-up figure in the pirate game (SpacePirateController): Up rises, Normal stays
/// up, Down sinks, Hit was struck, Start sinks and removes it.
/// </summary>
public enum MouseStates
{
    Normal,
    Start,
    Hit,
    Up,
    Down
}
