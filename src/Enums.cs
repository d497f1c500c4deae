/// <summary>
/// Side a unit fights for. Units and attacks of the same affinity don't hurt each other.
/// </summary>
public enum Affinity
{
    Friendly,
    Enemy
}

/// <summary>
/// Kind of ability, checked against the user's status effects.
/// </summary>
public enum AbilityType
{
    Attack,
    Movement
}

/// <summary>
/// Status effects held by a StatusChecker.
/// </summary>
public enum StatusEffect
{
    Stunned,
    Invulnerable
}
