/// <summary>
/// States of the sea hook in SeaGame: STOP swings, SHENCHANG lets the line out, SHOUHUI reels it
/// in, XUANZHUAN means the line is back in and the swing is about to resume.
/// </summary>
public enum state
{
    STOP,
    SHENCHANG,
    SHOUHUI,
    XUANZHUAN
}
