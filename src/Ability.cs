/*
 * Base for unit abilities. Start finds the owning BaseUnit up the hierarchy and caches its
 * affinity and status checker. Activate allows a use only when every activation condition and the
 * status checker agree, then calls the subclass's ExecuteAbility. Conditions report a readiness
 * factor, where 1 means ready. Use is called on each condition only after a successful execution,
 * so a failed attempt starts no cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Ability : MonoBehaviour
{
    [Header("Ability")]
    [Header("Stats")]
    [Tooltip("Time after using an ability where the attached entity cannot do anything")]
    public float endPeriod;
    public bool ignoreEndPeriod;
    public AbilityType type;
    [Tooltip("All the conditions to activate an ability")]
    public List<Condition> activationConditions;

    [Header("Auto-Acquired")]
    public BaseUnit user;
    public Affinity affinity;
    public StatusChecker statusChk;
    public NumberEvent OnDamageDealt;
    // Start is called before the first frame update

    public virtual void Start()
    {
        user = GetComponentInParent<BaseUnit>();
        if (user != null)
        {
            affinity = GetComponentInParent<BaseUnit>().affinity;
            statusChk = GetComponentInParent<BaseUnit>().statusChk;
        }
        
    }

    public virtual bool Activate()
    {
        // Both gates must pass, and statusChk is only set when a BaseUnit parent was found.
        if (CanUse() && statusChk.CanUse(type))
        {
            if (ExecuteAbility())
            {
                foreach (Condition condition in activationConditions)
                {
                    condition.Use();
                }
                return true;
            }
            return false;
            
        }
        return false;
    }

    public virtual bool CanUse()
    {
        bool result = true;
        foreach (Condition condition in activationConditions)
        {
            // Any factor below 1 blocks use, and an empty condition list passes.
            if(condition.CheckCondition() < 1)
            {
                result = false;
            }
        }
        return result;
    }

    public virtual float UseAbility()
    {
        // Starts at 1, so the result never exceeds 1; for example, factors 0.4 and 1 give 0.4.
        float lowestFactor = 1;
        foreach (Condition condition in activationConditions)
        {
            if (condition.CheckCondition() < lowestFactor)
            {
                lowestFactor = condition.CheckCondition();
            }
        }
        return lowestFactor;
    }

    public abstract bool ExecuteAbility();

    public virtual void DelayedExecution()
    {

    }
}
