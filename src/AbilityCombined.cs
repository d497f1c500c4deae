/*
 * Runs all child abilities together. Execution activates each child in list order and reports
 * success whatever the children return. Damage from any child is forwarded to this ability's
 * OnDamageDealt.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityCombined : Ability
{
    public List<Ability> abilites;

    public override void Start()
    {
        base.Start();
        foreach (Ability ability in abilites)
        {
            ability.OnDamageDealt += (damage) => { if (OnDamageDealt != null) { OnDamageDealt(damage); } };
        }
    }

    public override bool ExecuteAbility()
    {
        foreach (Ability ability in abilites)
        {
            ability.Activate();
        }
        return true;
    }

    public override bool CanUse()
    {
        if (!base.CanUse()) { return false; }
        // Every child must be usable, not just one.
        bool canUse = true;
        foreach (Ability ability in abilites)
        {
            if (!ability.CanUse())
            {
                canUse = false;
            }
        }
        return canUse;
    }

    public override float UseAbility()
    {
        if (!base.CanUse()) { return base.UseAbility(); }
        // The least ready child sets the value, e.g. 0.2 and 0.7 give 0.2; starting at 1 caps the
        // result there.
        float minVal = 1;
        foreach (Ability ability in abilites)
        {
            if (ability.UseAbility() < minVal)
            {
                minVal = ability.UseAbility();
            }
        }
        return minVal;
    }
}
