/*
 * Checks attacks on small scenes: melee swings, raw Damage objects, homing dashes, a radial blast
 * and an energy-paid shot. Each test sets the attack's fields and runs a frame. It then fires
 * through the hero's UseAbility and, after Run, checks hit points, velocities, statuses and clones
 * found by name. Units begin at 10 hp, as the untouched values show.
 */
using UnityEngine;
using Xunit;

public class AttackTests : World
{
    [Fact]
    public void MeleeSwingHurtsEachOtherUnitOnceThenTurnsOff()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        BaseUnit foe = Unit<BaseUnit>(Affinity.Enemy, new Vector2(1.5f, 0));
        BaseUnit ally = Unit<BaseUnit>(Affinity.Friendly, new Vector2(1, 0.5f));
        // The last argument is the damage: one hit takes the foe from 10 to 7 and reports 3 to
        // OnDealDamage, while the friendly unit keeps 10.
        AttackHit slash = Melee<AttackHit>(hero, "slash", 1, 3);
        slash.weaponLife = 0.3f;
        slash.hitEffect = Template("spark");
        slash.appliedStats.Add(Status(StatusEffect.Invulnerable, 1));
        float dealt = 0;
        hero.OnDealDamage += amount => dealt += amount;
        Run(Frame);

        Assert.True(hero.UseAbility("slash"));
        Run(0.2f);
        Assert.Equal((7, 10, 3), (foe.hp, ally.hp, dealt));
        Assert.True(foe.statusChk.HasStatus(StatusEffect.Invulnerable));
        Assert.True(GameObject.Find("spark(Clone)"));
        // By 0.4 s the 0.3 s weaponLife has run out, so the swing is inactive and its collider is
        // off.
        Run(0.2f);
        Assert.False(slash.isActive || slash.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void DamageHitsEachTargetOnceAndReportsNoMoreThanItsHp()
    {
        BaseUnit foe = Unit<BaseUnit>(Affinity.Enemy, Vector2.zero);
        Run(Frame);
        foe.hp = 2;
        Damage damage = new Damage(5, new Vector2(0, 3));
        float reported = 0;
        damage.OnDealDamage += amount => reported += amount;

        // The first Apply deals the full 5, leaving 2 - 5 = -3 hp, but reports only the 2 hp the
        // foe had. The second Apply on the same target returns false.
        Assert.True(damage.Apply(foe));
        Assert.False(damage.Apply(foe));
        Assert.Equal((2, -3), (reported, foe.hp));
        Assert.Equal(3, foe.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void HomingSwingDashesTowardTheNearestLiveTarget()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        Unit<Hero>(Affinity.Enemy, new Vector2(1, 0)).isDead = true;
        Hero near = Unit<Hero>(Affinity.Enemy, new Vector2(3, 4));
        Unit<Hero>(Affinity.Enemy, new Vector2(6, 0));
        AttackHomingHit dash = Melee<AttackHomingHit>(hero, "dash", 0, 1);
        dash.targetAffinity = Affinity.Enemy;
        dash.trackingRadius = 10;
        dash.boostForce = new Vector2(5, 0);
        Run(Frame);

        // The dead enemy at distance 1 is skipped. Of the live ones, (3, 4) at distance 5 beats
        // (6, 0) at distance 6.
        Assert.Same(near, dash.target);
        Assert.True(hero.UseAbility("dash"));
        // The boost of magnitude 5 is turned toward the target: direction (0.6, 0.8) times 5 gives
        // (3, 4), and the hero's collider becomes a trigger during the dash.
        Assert.Equal((3, 4), (hero.body.velocity.x, hero.body.velocity.y));
        Assert.True(hero.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void HomingSwingTargetsAPlainUnitAndSwingsInPlaceWithNoTarget()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        BaseUnit plain = Unit<BaseUnit>(Affinity.Enemy, new Vector2(2, 0));
        AttackHomingHit dash = Melee<AttackHomingHit>(hero, "dash", 0, 1);
        (dash.targetAffinity, dash.trackingRadius) = (Affinity.Enemy, 10);
        AttackHomingHit lost = Melee<AttackHomingHit>(hero, "lost", 0, 1);
        (lost.targetAffinity, lost.trackingRadius) = (Affinity.Enemy, 1);
        Run(Frame);

        Assert.Same(plain, dash.target);
        // With a tracking radius of 1 no enemy is in reach, yet the swing still fires, and its
        // collider is off after 1.1 s.
        Assert.True(hero.UseAbility("lost"));
        Run(1.1f);
        Assert.False(lost.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void RadialAttackPushesUnitsAwayAndGrowsItsShockWave()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        BaseUnit right = Unit<BaseUnit>(Affinity.Enemy, new Vector2(1.5f, 0));
        BaseUnit left = Unit<BaseUnit>(Affinity.Enemy, new Vector2(-1, 0));
        AttackRadial blast = Melee<AttackRadial>(hero, "blast", 0, 2);
        blast.attackRadius = blast.GetComponent<CircleCollider2D>();
        blast.attackRadius.radius = 2;
        blast.explosionForce = 4;
        blast.useEffect = Template("wave");
        blast.useEffect.AddComponent<ShockWave>();
        blast.useEffect.transform.localScale = Vector3.zero;
        Run(Frame);

        Assert.True(hero.UseAbility("blast"));
        Run(0.5f);
        // Both enemies lie within radius 2, at 1.5 and at 1. Each loses 2 hp and is pushed away
        // from the hero by the same 4, whatever its distance.
        Assert.Equal((8, 8), (right.hp, left.hp));
        Assert.Equal((4, -4), (right.GetComponent<Rigidbody2D>().velocity.x, left.GetComponent<Rigidbody2D>().velocity.x));
        // The shock wave is cloned from a template at scale 0 and has grown to the blast radius of
        // 2 after 0.5 s.
        Assert.Equal(2, GameObject.Find("wave(Clone)").transform.localScale.x);
    }

    [Fact]
    public void ShotPaysEnergySpawnsUnderProjectilesAndRelaysItsDamage()
    {
        GameObject projectiles = Obj("Projectiles", Vector2.zero);
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        BaseUnit foe = Unit<BaseUnit>(Affinity.Enemy, new Vector2(3, 0));
        AttackBulletSpawn gun = Skill<AttackBulletSpawn>(hero, "gun");
        gun.projectile = Bullet(4, new Vector2(10, 0));
        gun.projectileDecayTime = 0.5f;
        gun.pushBackForce = new Vector2(-60, 0);
        gun.sound = hero.GetComponent<AudioSource>();
        Condition<ConditionCd>(gun).cooldown = 0.1f;
        float dealt = 0;
        hero.OnDealDamage += amount => dealt += amount;
        Run(Frame);

        hero.energy = 3;
        // The shot costs 4 energy, as 5 dropping to 1 shows, so 3 is too little. The ability's own
        // readiness still reads 1 because its cooldown condition is met.
        Assert.False(hero.UseAbility("gun"));
        Assert.Equal(1, gun.UseAbility());
        hero.energy = 5;
        Assert.True(hero.UseAbility("gun"));
        Assert.Equal(1, hero.energy);
        Assert.Same(projectiles.transform, GameObject.Find("bullet(Clone)").transform.parent);
        Run(0.4f);
        Assert.Equal((7, 3), (foe.hp, dealt));
        Assert.Equal(-1, hero.body.velocity.x);
        Assert.Equal(1, gun.sound.plays);

        // With the foe moved out of the path, the second bullet is still alive at 0.4 s and gone
        // once its 0.5 s decay ends. Finding no bullet at all also shows the first one is gone.
        foe.transform.position = new Vector2(0, 50);
        hero.energy = 4;
        Assert.True(hero.UseAbility("gun"));
        Run(0.4f);
        Assert.True(GameObject.Find("bullet(Clone)"));
        Run(0.2f);
        Assert.False(GameObject.Find("bullet(Clone)"));
    }
}
