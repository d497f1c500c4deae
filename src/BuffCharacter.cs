/*
 * Raises a Hero's speed limits while applied and heals it over time on each Tick. UnEnhance
 * subtracts the same bonus fields, so these must not change between Enhance and UnEnhance.
 */
using UnityEngine;

public class BuffCharacter : Buff<Hero>
{
    public float bonusMaxSpeed;
    public float bonusSpeed;

    public float hpRegen;

    override public void Enhance() {
        buffTarget.maxSpeed += bonusMaxSpeed;
        buffTarget.moveSpeed.x += bonusSpeed;
    }

    override public void Replicate(Buff<Hero> buff) {
        duration = buff.duration;
        BuffCharacter typeBuff = buff as BuffCharacter;
        bonusMaxSpeed = typeBuff.bonusMaxSpeed;
        bonusSpeed = typeBuff.bonusSpeed;
        hpRegen = typeBuff.hpRegen;
    }

    override public void Tick(float time) {
        // Healing scales with elapsed time, e.g. hpRegen 2 and a 0.5 s tick give 1 hp.
        buffTarget.AddHp(time * hpRegen);
    }

    override public void UnEnhance() {
        if (buffTarget != null) {
            buffTarget.maxSpeed -= bonusMaxSpeed;
            buffTarget.moveSpeed.x -= bonusSpeed;
        }
    }
}
