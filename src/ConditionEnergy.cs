/*
 * Compares the parent Hero's energy with energyAmount and reports either fully ready or not ready
 * at all; Use spends nothing.
 */
using UnityEngine;

public class ConditionEnergy : Condition
{
    public Hero owner;
    public float energyAmount;
    /// <summary>
    /// True needs at least energyAmount and false needs at most energyAmount, with equality meeting
    /// both.
    /// </summary>
    public bool isMore = true;
    // Start is called before the first frame update
    void Start()
    {
        owner = GetComponentInParent<Hero>();
    }

    public override float CheckCondition()
    {
        if (isMore)
        {
            if (owner.energy >= energyAmount)
            {
                return 1;
            }
            return 0;
        }
        else
        {
            if (owner.energy <= energyAmount)
            {
                return 1;
            }
            return 0;
        }
        
    }

    public override void Use()
    {
        
    }
}
