using UnityEngine;

/// <summary>
/// A coin slot of the pay panel's slot board (Level11 rounds 4 and 5); SlotGold takes the drops.
/// </summary>
public class GoldSlotDrop : MonoBehaviour
{
}
