/// <summary>
/// The sight words' pulsing picture: the same pulse as GOScaleAnimation (GOClickManager stops it
/// when the picture is tapped).
/// </summary>
public class SW_GOScaleAnimation : GOScaleAnimation
{
}
