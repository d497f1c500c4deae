/*
 * Checks the villain's melee and movement through the World helpers: a 0.5 s wind-up that a hit, a
 * stun or death can cancel, swings stopping once the target is gone, floating and then chasing the
 * nearest friendly unit, and a kick chosen up close before the main swing.
 */
using UnityEngine;
using Xunit;

public class VillainTests : World
{
    /// <summary>
    /// The hero at x 0 is inside the 1.5 range of the villain at x 1, and a landed 3 damage swing
    /// shows as hp below 10. An interruptible villain loses its swing to a 1 damage hit or a 0.1 s
    /// stun, while one that is not interruptible swings through a hit but not through a killing 20
    /// damage.
    /// </summary>
    [Theory]
    [InlineData(true, "hit", false)]
    [InlineData(true, "stun", false)]
    [InlineData(false, "kill", false)]
    [InlineData(false, "hit", true)]
    public void PendingSwingIsCancelledWhenTheVillainIsInterrupted(bool interruptible, string how, bool lands)
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        Villain villain = Villain(new Vector2(1, 0), out AttackHit attack);
        villain.interruptible = interruptible;
        Run(0.2f);
        Assert.True(attack.UseAbility() < 1);

        if (how == "stun")
        {
            villain.statusChk.AddStatus(Status(StatusEffect.Stunned, 0.1f));
        }
        else
        {
            new Damage(how == "kill" ? 20 : 1, Vector2.zero).Apply(villain);
        }
        // One second covers the rest of the 0.5 s wind-up.
        Run(1);

        Assert.Equal(lands, hero.hp < 10);
    }

    [Fact]
    public void VillainStopsSwingingOnceItsTargetIsDeadAndRemoved()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        hero.maxHp = 1;
        hero.deathDelay = 0;
        Villain(new Vector2(1, 0), out AttackHit attack);
        ConditionCd cooldown = attack.GetComponent<ConditionCd>();
        cooldown.cooldown = 1;
        // The hero has 1 hp and no death delay, so the first swing that lands removes it; 2.5 s
        // leaves room for that swing and the 1 s cooldown after it.
        Run(2.5f);

        // The swing that killed the hero was the last: the cooldown has run out since.
        Assert.True(hero == null);
        Assert.Equal(0, cooldown.currentCd);
    }

    [Fact]
    public void VillainFloatsThenChasesTheNearestFriendFacingItsMotion()
    {
        Villain villain = Villain(Vector2.zero, out _);
        villain.isChasing = true;
        villain.moveSpeed = new Vector2(5, 5);
        villain.maxSpeed = 2;
        villain.maxFloating = 1;
        Run(0.2f);
        // With no target yet, the villain is expected to rise without any horizontal motion.
        Assert.True(villain.body.velocity.y > 0);
        Assert.Equal(0, villain.body.velocity.x);

        Hero near = Unit<Hero>(Affinity.Friendly, new Vector2(-3, 0));
        Unit<Hero>(Affinity.Friendly, new Vector2(4, 0));
        // The enemy at -1 is nearer but has the wrong affinity, so the target is the friendly hero
        // at -3 rather than the one at +4.
        Unit<Hero>(Affinity.Enemy, new Vector2(-1, 0));
        Run(0.3f);
        Assert.Same(near.gameObject, villain.target);
        Assert.True(villain.body.velocity.x < 0 && villain.transform.localScale.x < 0);

        villain.isRunning = true;
        Run(1);
        // With isRunning set the direction reverses, so it moves toward +x and faces that way.
        Assert.True(villain.body.velocity.x > 0 && villain.transform.localScale.x > 0);
    }

    [Fact]
    public void VillainKicksUpCloseAndSwingsWhenTheKickIsRefused()
    {
        Unit<Hero>(Affinity.Friendly, new Vector2(0.8f, 0));
        Villain villain = Villain(Vector2.zero, out AttackHit swing);
        villain.subAttackName = "kick";
        // The kick's hitbox is centred on the villain with radius 1, so it reaches the hero at
        // 0.8.
        AttackHit kick = Melee<AttackHit>(villain, "kick", 0, 1);
        Condition<ConditionCd>(kick).cooldown = 3;
        Run(Frame);
        Assert.True(kick.UseAbility() < 1);
        Assert.Equal(1, swing.UseAbility());

        Run(Frame);
        // One frame later the main swing's result is expected to drop below 1.
        Assert.True(swing.UseAbility() < 1);
    }
}
