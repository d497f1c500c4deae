/*
 * Cooldown condition. Use starts the timer at cooldown, Update counts it down to 0, and readiness
 * rises linearly to 1.
 */
using UnityEngine;

public class ConditionCd : Condition
{
    [Header("Cooldown Stats")]
    public float cooldown;

    [Header("States")]
    public float currentCd;

    private void Update()
    {
        if(currentCd > 0)
        {
            currentCd -= Time.deltaTime;
        }
        else
        {
            currentCd = 0;
        }
    }

    public override float CheckCondition()
    {
        // For example, a cooldown of 4 with 1 second left gives 0.75.
        return 1 - (currentCd / cooldown);
    }

    public override void Use()
    {
        currentCd = cooldown;
    }
}
