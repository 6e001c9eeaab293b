/// <summary>
/// SoundManager plays each type on its own AudioSource: Scene for the voice that leads the
/// player, Operate for the answer to an action, Effect for the rest.
/// </summary>
public enum SoundType
{
    Scene,
    Operate,
    Effect
}
