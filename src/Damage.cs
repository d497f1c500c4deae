using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A damage class that keeps track of recipients
/// </summary>
[System.Serializable]
public class Damage
{
    //The total amount of damage the attack does
    public float damage;
    //the force of the attack applied to a rigidbody 
    public Vector2 hitForce;
    //the event fires with the amount of damage dealt to an entity
    public NumberEvent OnDealDamage;

    //All the entities this damage has went through
    public List<BaseUnit> hitTargets = new List<BaseUnit>();

    public Damage(float amount, Vector2 hitForce)
    {
        this.damage = amount;
        this.hitForce = hitForce;
    }

    /// <summary>
    /// Applies damage to a target
    /// </summary>
    public bool Apply(BaseUnit target)
    {
        //if the target isn't already hit by this attack
        if (!hitTargets.Contains(target) && !target.isInvulnerable)
        {
            // The reported amount is capped at the target's remaining hp, e.g. hp 3 and damage 10
            // reports 3. Nothing is reported if no listener is assigned.
            if (OnDealDamage != null)
            {
                //if the target would die from this attack
                if (target.hp < damage)
                {
                    OnDealDamage.Invoke(target.hp);
                }
                else
                {
                    OnDealDamage.Invoke(damage);
                }
            }
            //deal the damage
            target.TakeDamage(damage);

            //if the target has a rigidbody
            if (target.GetComponent<Rigidbody2D>() != null)
            {
                //add force towards the attack
                target.GetComponent<Rigidbody2D>().AddForce(hitForce, ForceMode2D.Impulse);
            }

            // Recording the target makes later calls for this unit return false, so one attack
            // hurts a unit once. Invulnerable units are not recorded and can be hit later.
            hitTargets.Add(target);
            //return that the entity was hit
            return true;
        }

        return false;
    }
}
