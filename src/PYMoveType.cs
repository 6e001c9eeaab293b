/// <summary>
/// Direction the Doll claw moves in; same order as MoveType (STOP is NONE), so a Rocker move casts to it.
/// </summary>
public enum PYMoveType
{
    NONE, LEFT, RIGHT
}
