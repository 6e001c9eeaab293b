/// <summary>
/// Direction the Rocker reports: STOP on release, LEFT or RIGHT while dragged.
/// </summary>
public enum MoveType
{
    STOP, LEFT, RIGHT
}
