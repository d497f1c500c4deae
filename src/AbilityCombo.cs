/*
 * Steps through child abilities one per use, with currentCounter holding the index of the next
 * child.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityCombo : Ability
{
    public List<Ability> abilites;
    public int currentCounter;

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
        if (abilites[currentCounter].Activate())
        {
            // Advances only on success and wraps: with three children, the counter goes 3 → 0
            // after the third one succeeds.
            currentCounter++;
            if(currentCounter >= abilites.Count)
            {
                currentCounter = 0;
            }
            return true;
        }
        return false;
    }

    public override bool CanUse()
    {
        // Only the current child is checked here, not this ability's own activationConditions.
        return abilites[currentCounter].CanUse();
    }
}
