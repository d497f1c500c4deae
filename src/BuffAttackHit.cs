/*
 * Adds bonusDamage to an AttackHit while applied and subtracts the same amount in UnEnhance.
 * Replicate copies the duration and bonus of another buff, which must be a BuffAttackHit for the
 * cast to succeed.
 */
using UnityEngine;

public class BuffAttackHit : Buff<AttackHit> {
    public int bonusDamage;

    override public void Enhance() {
        buffTarget.damage += bonusDamage;
    }

    override public void UnEnhance() {
        if (buffTarget != null) {
            buffTarget.damage -= bonusDamage;
        }

    }

    public override void Tick(float time) {
    }

    public override void Replicate(Buff<AttackHit> buff) {
        duration = buff.duration;
        bonusDamage = (buff as BuffAttackHit).bonusDamage;
    }
}
