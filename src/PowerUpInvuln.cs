using UnityEngine;



/// <summary>
/// On activation, adds a status built from effect to the user's StatusChecker unless the user is
/// immune.
/// </summary>
public class PowerUpInvuln : PowerUp
{
    public StatusInfo effect;
    public override bool ExecuteAbility() {
        user.statusChk.AddStatus(effect);
        return true;
    }

    
}
