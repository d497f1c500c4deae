using UnityEngine;

public enum PickupType
{
    Coin
}

/// <summary>
/// Marks an object that the hero can pick up.
/// </summary>
public class Pickupable : MonoBehaviour
{
    public PickupType type;
}
