using UnityEngine;

/// <summary>
/// The runner of the sight-word running game (RunnerScene); CoinManager, on the same object, plays
/// the coin sound on its audio source.
/// </summary>
public class RunnerManager : MonoBehaviour
{
    public AudioSource audioSource;
}
