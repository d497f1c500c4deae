using UnityEngine;

/// <summary>
/// Heals the user by healAmount once per activation, through the user's own AddHp.
/// </summary>
public class PowerUpHealth : PowerUp
{
    public float healAmount;

    public override bool ExecuteAbility() {
         user.AddHp(healAmount);
         return true;
    }
}
