/*
 * Exercises units in the shared World scene. Each test builds units with its helpers, advances
 * simulated time with Run in 1/60 s steps, and asserts hp, energy, statuses, component states and
 * scene objects between steps. The assertions depend on the order of calls and the Run durations,
 * because invulnerability windows, flashes, cooldowns and death delays all expire with stepped
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnitTests : World
{
    [Fact]
    public void UnitTakesDamageFlashesPaysEnergyAndDiesWithItsEffect()
    {
        // The message manager and its template must exist before UseEnergy fails, since the
        // failure text is read below from a clone of that template.
        Messages();
        BaseUnit unit = Unit<BaseUnit>(Affinity.Enemy, Vector2.zero);
        unit.spawnInvulnerability = 0.2f;
        unit.displayMessages = unit.flashOnDamage = true;
        unit.deathEffects.Add(Template("boom"));
        unit.gameObject.AddComponent<ObjectDestroyer>();
        SpriteRenderer sprite = Obj("sprite", Vector2.zero, unit.transform).AddComponent<SpriteRenderer>();
        bool died = false;
        unit.OnDeath += () => died = true;
        // After this first frame the 0.2 s spawn invulnerability is still running, so the first
        // hit is absorbed.
        Run(Frame);

        unit.TakeDamage(1);
        Run(0.3f);
        unit.TakeDamage(1);
        Run(0.1f);
        // Only the second hit, 0.3 s later, counts: the helper's 10 hp minus 1 gives 9.
        Assert.Equal(9, unit.hp);
        Assert.True(sprite.color.g < 1);
        Run(0.4f);
        // Half a second after the hit, the green channel is expected back at 1 to three decimals,
        // so the flash has ended.
        Assert.Equal(1, sprite.color.g, 3);

        // Energy starts at 10, so a cost of 11 is refused and shows a message, while a cost of 10
        // drains it to exactly 0.
        Assert.False(unit.UseEnergy(11));
        Assert.Equal("Not enough energy", GameObject.Find("message(Clone)").GetComponent<Text>().text);
        Assert.True(unit.UseEnergy(10));
        Assert.Equal(0, unit.energy);

        // The 20 damage is twice the hp, yet while isInvulnerable is set it must neither kill nor
        // raise OnDeath.
        unit.isInvulnerable = true;
        unit.TakeDamage(20);
        Assert.False(died);
        unit.isInvulnerable = false;
        unit.TakeDamage(20);
        Assert.True(died && GameObject.Find("boom(Clone)"));
        Run(Frame);
        // Unity's bool conversion is false for a destroyed object, so the unit is expected to be
        // gone one frame after death.
        Assert.False(unit);
    }

    [Fact]
    public void HeroSharesAnEndPeriodMovesShowsInvulnerabilityAndDiesInTwoStages()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        hero.spawnInvulnerability = 0.1f;
        hero.moveSpeed = new Vector2(60, 0);
        hero.maxSpeed = 5;
        hero.deathDelay = 0.5f;
        GameObject shield = Obj("shield", Vector2.zero, hero.transform);
        hero.GetComponent<EffectDisplayer>().effects.Add(new GameObjectItem { name = "shield", objects = { shield } });
        SpriteRenderer sprite = hero.gameObject.AddComponent<SpriteRenderer>();
        // Using slow opens a 0.5 s end period in which other is refused, but quick, marked
        // ignoreEndPeriod, is still accepted.
        Dodge(hero, "slow").endPeriod = 0.5f;
        Dodge(hero, "other");
        Dodge(hero, "quick").ignoreEndPeriod = true;
        Run(0.2f);
        // The 0.1 s spawn invulnerability has run out by 0.2 s, so the shield effect is expected
        // to be off.
        Assert.False(shield.activeSelf);

        Assert.True(hero.UseAbility("slow"));
        Assert.False(hero.UseAbility("other"));
        Assert.True(hero.UseAbility("quick"));
        Run(0.1f);
        Assert.True(hero.UseAbility("other"));

        hero.Move(new Vector2(0.5f, 1));
        Run(Frame);
        Assert.Equal(0.5f, hero.body.velocity.x, 3);
        hero.statusChk.AddStatus(Status(StatusEffect.Invulnerable, 0.2f));
        Run(Frame);
        Assert.True(hero.isInvulnerable);
        // A 0.2 s Invulnerable status sets isInvulnerable and halves the sprite's alpha; the flag
        // is cleared by hand below so the next hit lands.
        Assert.Equal(0.5f, sprite.color.a);

        hero.isInvulnerable = false;
        bool died = false;
        hero.OnDeath += () => died = true;
        hero.TakeDamage(20);
        // The first death stage, from 20 damage against 10 hp: dead, collider off and animator
        // flag set, with abilities refused and OnDeath not yet raised.
        Assert.True(hero.isDead && !hero.GetComponent<Collider2D>().enabled && hero.anim.GetBool("isDead"));
        Assert.False(hero.UseAbility("other") || died);
        // The 0.6 s run passes the 0.5 s deathDelay, so OnDeath fires and the hero is destroyed.
        Run(0.6f);
        Assert.True(died);
        Assert.False(hero);
    }

    [Fact]
    public void SuperHeroRunsFallsFastFightsAndEndsTheRunWhenItDies()
    {
        MainGameManagerRunning manager = Obj("manager", Vector2.zero).AddComponent<MainGameManagerRunning>();
        Ground();
        SuperHero hero = Unit<SuperHero>(Affinity.Friendly, new Vector2(0, 3));
        hero.GetComponent<Rigidbody2D>().gravityScale = 1;
        hero.alwaysMoving = true;
        hero.moveSpeed = new Vector2(10, 0);
        hero.maxSpeed = 3;
        hero.descentAmp = -60;
        hero.deathDelay = 0.1f;
        hero.footstepsSound = new AudioClip();
        // This ground probe sits half a unit below the hero's centre on the Environment layer; the
        // Ground helper puts the surface top at y -0.5.
        ConditionGround ground = Obj("feet", new Vector2(0, 2.5f), hero.transform).AddComponent<ConditionGround>();
        ground.groundPos = ground.transform;
        ground.groundLayers = LayerMask.GetMask("Environment");
        hero.groundCheck = ground;
        string[] names = { "main", "sub", "special", "move", "move2" };
        foreach (string name in names)
        {
            // Each of the five named skills gets a 1 s cooldown, so using one again right away is
            // refused.
            Dodge(hero, name, 1);
        }
        (hero.mainAttackName, hero.subAttackName, hero.specialAttackName, hero.moveSkillName, hero.move2SkillName) = (names[0], names[1], names[2], names[3], names[4]);
        Run(0.2f);
        // Energy is expected at 0 here rather than the helper's 10, and after 0.2 s the hero
        // falling from y 3 is already moving down faster than 2.5.
        Assert.Equal(0, hero.energy);
        Assert.False(hero.onGround);
        Assert.True(hero.body.velocity.y < -2.5f);

        Run(2);
        Assert.True(hero.onGround && hero.anim.GetBool("onGround"));
        // With alwaysMoving set, it keeps running at a speed held near maxSpeed 3.
        Assert.InRange(hero.body.velocity.x, 2.9f, 3.1f);
        Assert.True(hero.PrimaryAttack() && hero.SecondaryAttack() && hero.SpecialAttack() && hero.JumpAbility() && hero.MovementAbility());
        Assert.False(hero.PrimaryAttack());

        hero.PlayFootsteps();
        Assert.Same(hero.footstepsSound, hero.soundPlayer.oneShots[0]);
        hero.SetupStats(20, 30);
        // SetupStats fills hp to the new maximum, giving 20, 20 and a max energy of 30.
        Assert.Equal((20, 20, 30), (hero.hp, hero.maxHp, hero.maxEnergy));
        hero.TakeDamage(25);
        Assert.Contains("hit", hero.anim.triggers);
        Run(0.2f);
        // The 25 damage kills at 20 hp; once the 0.1 s deathDelay passes, the manager ends the run
        // and sets timeScale to 0.
        Assert.True(manager.isGameOver);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void StunBlocksActingUntilItExpiresAndImmunitiesDropStatuses()
    {
        Villain villain = Villain(Vector2.zero, out _);
        Hero hero = Unit<Hero>(Affinity.Friendly, new Vector2(5, 0));
        Run(Frame);
        GameObject stars = Obj("stars", Vector2.zero, villain.transform);
        stars.SetActive(false);
        villain.effects.effects.Add(new GameObjectItem { name = "stun", objects = { stars } });
        villain.statusChk.immunities.Add(StatusEffect.Invulnerable);
        villain.body.velocity = new Vector2(3, 0);
        StatusInfo stun = Status(StatusEffect.Stunned, 0.3f);

        villain.statusChk.AddStatus(stun);
        villain.statusChk.AddStatus(Status(StatusEffect.Invulnerable, 1));
        hero.statusChk.AddStatus(stun);
        // The same StatusInfo is given to both units, and the stun blocks attacking and moving on
        // each.
        Assert.False(villain.statusChk.CanUse(AbilityType.Attack) || villain.statusChk.CanMove() || hero.statusChk.CanMove());
        Assert.True(stars.activeSelf && villain.anim.speed == 0 && villain.body.velocity.x == 0);
        // Because the villain is immune to Invulnerable, that status is dropped instead of added.
        Assert.False(villain.statusChk.HasStatus(StatusEffect.Invulnerable));
        Run(0.4f);
        // The instance passed in still holds 0.3 after 0.4 s, while the stun on the units has
        // expired.
        Assert.Equal(0.3f, stun.timeLeft);
        Assert.True(villain.statusChk.CanUse(AbilityType.Attack) && villain.statusChk.CanMove());
        Assert.False(stars.activeSelf || villain.anim.speed == 0);
    }
}
