/*
 * Groups child abilities as alternatives. Execution tries them in list order and stops at the
 * first whose own Activate succeeds. Each child's damage reports are re-raised through this
 * ability's OnDamageDealt.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityCharges : Ability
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
            if (ability.Activate())
            {
                return true;
            }
        }
        return false;
    }

    public override bool CanUse()
    {
        // Usable when this ability's own conditions hold and at least one child is usable.
        if (!base.CanUse()) { return false; }
        foreach (Ability ability in abilites)
        {
            if (ability.CanUse())
            {
                return true;
            }
        }
        return false;
    }

    public override float UseAbility()
    {
        // When its own conditions block, it reports its own lowest factor; otherwise it reports
        // the readiest child's factor, e.g. children at 0.2 and 0.7 give 0.7.
        if (!base.CanUse()) { return base.UseAbility(); }
        float maxVal = 0;
        foreach (Ability ability in abilites)
        {
            if (ability.UseAbility() > maxVal)
            {
                maxVal = ability.UseAbility();
            }
        }
        return maxVal;
    }
}
