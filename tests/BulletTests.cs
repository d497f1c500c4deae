/*
 * Checks bullets fired through the Fire helper: how many units one passes through, explosive
 * splash, turning to face its motion and pulsing, and which target a homing bullet picks. It also
 * covers ramming damage and reflect-on-hit removal. Results are read after Run, after single scene
 * steps, or right after launch.
 */
using UnityEngine;
using Xunit;

public class BulletTests : World
{
    /// <summary>
    /// Clones the template at the given spot, makes the clone a friendly bullet and launches it, so
    /// each test only shapes the template.
    /// </summary>
    static Bullet Fire(GameObject template, Vector2 position)
    {
        Bullet bullet = Object.Instantiate(template, position, Quaternion.identity).GetComponent<Bullet>();
        bullet.owner = Affinity.Friendly;
        bullet.Launch();
        return bullet;
    }

    [Fact]
    public void BulletPassesThroughAsManyUnitsAsItsPenetration()
    {
        BaseUnit[] foes = { Unit<BaseUnit>(Affinity.Enemy, new Vector2(2, 0)), Unit<BaseUnit>(Affinity.Enemy, new Vector2(4, 0)), Unit<BaseUnit>(Affinity.Enemy, new Vector2(6, 0)) };
        Unit<BaseUnit>(Affinity.Friendly, Vector2.zero);
        GameObject template = Bullet(0, new Vector2(10, 0));
        template.GetComponent<Bullet>().penetration = 1;
        Run(Frame);

        Bullet bullet = Fire(template, Vector2.zero);
        Run(1);
        // Penetration 1 lets the bullet go through one unit and stop in the next. The foes at x =
        // 2 and 4 lose 3 hp, the one at 6 is untouched, and the bullet is gone.
        Assert.Equal((7, 7, 10), (foes[0].hp, foes[1].hp, foes[2].hp));
        Assert.False(bullet);
    }

    [Fact]
    public void ExplosiveBulletHurtsEachUnitInItsRadiusOnceAndStatusesOnlyTheStruck()
    {
        BaseUnit struck = Unit<BaseUnit>(Affinity.Enemy, new Vector2(2, 0));
        BaseUnit near = Unit<BaseUnit>(Affinity.Enemy, new Vector2(2.5f, 1.5f));
        // The near unit sits about 1.58 from the struck one, inside radius 2, and the far one is 5
        // away. Its extra collider must still not earn it a second hit.
        Obj("second collider", near.transform.position, near.transform).AddComponent<CircleCollider2D>();
        BaseUnit far = Unit<BaseUnit>(Affinity.Enemy, new Vector2(2, 5));
        GameObject template = Bullet(0, new Vector2(10, 0));
        Bullet explosive = template.GetComponent<Bullet>();
        explosive.explosive = true;
        explosive.radius = 2;
        explosive.appliedStats.Add(Status(StatusEffect.Invulnerable, 1));
        Run(Frame);

        Bullet bullet = Fire(template, Vector2.zero);
        Run(0.5f);
        Assert.Equal((7, 7, 10), (struck.hp, near.hp, far.hp));
        // Only the unit the bullet touched gets the applied status, not a unit caught in the
        // blast.
        Assert.Equal((true, false), (struck.statusChk.HasStatus(StatusEffect.Invulnerable), near.statusChk.HasStatus(StatusEffect.Invulnerable)));
        Assert.False(bullet);
    }

    [Fact]
    public void BulletTurnsToItsMotionAndPulses()
    {
        GameObject template = Bullet(0, new Vector2(3, 3));
        template.GetComponent<Bullet>().autoRotate = true;
        template.GetComponent<Bullet>().pulsing = true;
        Bullet bullet = Fire(template, Vector2.zero);
        // Both extremes start at the resting scale 1, so they record how far the pulse swings each
        // way over 120 steps.
        float lowest = 1, highest = 1;
        for (int i = 0; i < 120; i++)
        {
            Scene.Step(Frame);
            lowest = System.Math.Min(lowest, bullet.transform.localScale.y);
            highest = System.Math.Max(highest, bullet.transform.localScale.y);
        }

        // Velocity (3, 3) points at 45 degrees, so the right axis becomes about (0.707, 0.707).
        Assert.Equal(0.707f, bullet.transform.right.x, 2);
        Assert.Equal(0.707f, bullet.transform.right.y, 2);
        Assert.InRange(highest, 1.2f, 1.22f);
        Assert.InRange(lowest, 0.78f, 0.8f);
    }

    [Fact]
    public void HomingBulletAimsAtTheNearestLiveUnstunnedTargetAhead()
    {
        // A unit that is not a hero, met first, is a live candidate too.
        Unit<BaseUnit>(Affinity.Enemy, new Vector2(8, 0));
        // The enemy hero at x = -1 is closest of all but lies behind the +x launch, so it is
        // passed over, as are the dead, stunned and friendly heroes.
        Unit<Hero>(Affinity.Enemy, new Vector2(-1, 0));
        Unit<Hero>(Affinity.Enemy, new Vector2(1, 0)).isDead = true;
        Unit<Hero>(Affinity.Enemy, new Vector2(1, 1)).GetComponent<StatusChecker>().effects.Add(Status(StatusEffect.Stunned, 5));
        Unit<Hero>(Affinity.Friendly, new Vector2(2, 0));
        Unit<Hero>(Affinity.Enemy, new Vector2(3, 4));
        Unit<Hero>(Affinity.Enemy, new Vector2(6, 0));
        GameObject template = Template("homing");
        template.AddComponent<Rigidbody2D>().gravityScale = 0;
        BulletHoming homing = template.AddComponent<BulletHoming>();
        homing.targetAffinity = Affinity.Enemy;
        homing.trackingRadius = 10;
        homing.launchForce = new Vector2(5, 0);
        Run(Frame);

        Bullet bullet = Fire(template, Vector2.zero);
        // The nearest remaining enemy is the one at (3, 4), at distance 5. The launch force of
        // magnitude 5 is aimed along (0.6, 0.8), which gives (3, 4).
        Assert.Equal(3, bullet.body.velocity.x, 3);
        Assert.Equal(4, bullet.body.velocity.y, 3);
    }

    [Fact]
    public void RammingHurtsOnlyAtSpeedAndReflectedShotsKillOutright()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        GameObject ram = Obj("ram", Vector2.zero, hero.transform);
        ram.AddComponent<CircleCollider2D>().isTrigger = true;
        DamageOnHit ramming = ram.AddComponent<DamageOnHit>();
        ramming.damage = 2.7f;
        ramming.minimumSpeed = 1;
        ramming.speedReduction = 0.5f;
        BaseUnit foe = Unit<BaseUnit>(Affinity.Enemy, new Vector2(0.9f, 0));
        BaseUnit ally = Unit<BaseUnit>(Affinity.Friendly, new Vector2(-0.9f, 0));
        // The hero moves at 2, above minimumSpeed 1, so the trigger hurts the touching enemy,
        // spares the ally, and leaves the hero moving at 1.5.
        hero.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
        Run(Frame);
        Assert.Equal((8, 10, 1.5f), (foe.hp, ally.hp, hero.body.velocity.x));

        GameObject reflected = Obj("reflected", new Vector2(10, 0));
        reflected.AddComponent<CircleCollider2D>().isTrigger = true;
        reflected.AddComponent<RemoveOnHit>();
        // The foe is invulnerable yet is still removed on touching the reflected object, while the
        // ally beside it stays.
        foe.isInvulnerable = true;
        foe.transform.position = new Vector2(10, 0.5f);
        ally.transform.position = new Vector2(10, -0.5f);
        Run(2 * Frame);
        Assert.Equal((false, true), ((bool)foe, (bool)ally));
    }
}
