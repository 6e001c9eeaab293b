using UnityEngine;

/// <summary>
/// Bone pieces the dinosaur sites have handed in during one play; each finished site adds one, and
/// the town menu and the honour's Restart clear it with the site flags.
/// </summary>
public class BonePuzzleManager : MonoBehaviour
{
    public static int BonePuzzleCount = 0;
}
