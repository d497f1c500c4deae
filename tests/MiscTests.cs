/*
 * Checks smaller components: the Customizer's sprite, trail and upgrade settings, named effects
 * with a timed switch-off, floating messages, score and kill counting, regeneration with speed
 * ramps, and timed removal. Each test builds its objects directly, runs one frame, then calls the
 * component and checks visible state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests : World
{
    [Fact]
    public void CustomizerChangesSpritesTrailsAndUpgradeValues()
    {
        Customizer custom = Obj("customizer", Vector2.zero).AddComponent<Customizer>();
        SpriteRenderer helmet = Obj("helmet", Vector2.zero).AddComponent<SpriteRenderer>();
        custom.sprites.Add(helmet);
        custom.sprites.Add(Obj("boots", Vector2.zero).AddComponent<SpriteRenderer>());
        TrailRenderer glow = Obj("glow", Vector2.zero).AddComponent<TrailRenderer>();
        glow.gameObject.SetActive(false);
        custom.glowTrails.Add(glow);
        GameObject fire = Obj("fire", Vector2.zero);
        TrailRenderer fireTrail = fire.AddComponent<TrailRenderer>();
        fire.SetActive(false);
        custom.glowTrailSets.Add(new GameObjectItem { name = "fire", objects = { fire } });
        TrailRenderer trail = Obj("trail", Vector2.zero).AddComponent<TrailRenderer>();
        custom.trails.Add(trail);
        custom.targetChar = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        GameObject powers = Obj("powers", Vector2.zero);
        custom.heal = powers.AddComponent<PowerUpHealth>();
        custom.boost = powers.AddComponent<PowerUpSpeed>();
        custom.magnet = powers.AddComponent<PowerUpCoinMag>();
        custom.shield = powers.AddComponent<PowerUpInvuln>();
        Run(Frame);

        Sprite gold = new Sprite();
        // The sprite goes to the renderer whose object is named helmet, and the boots renderer
        // keeps no sprite.
        custom.ChangeSprite("helmet", gold);
        Assert.Same(gold, helmet.sprite);
        Assert.Null(custom.sprites[1].sprite);
        // The inactive glow object is switched on and takes red as its start colour.
        custom.ActivateTrails(Color.red, Color.clear);
        Assert.True(glow.gameObject.activeSelf && glow.startColor.r == 1);
        // Code 'X' leaves the fire set off, while 'S' turns it on with a start alpha of 0.4.
        custom.ActivateTrails("fire", 'X');
        Assert.False(fire.activeSelf);
        custom.ActivateTrails("fire", 'S');
        Assert.True(fire.activeSelf && fireTrail.startColor.a == 0.4f);
        custom.ChangeTrails('B');
        Assert.Equal((0.15f, 0f), (trail.startColor.a, trail.endColor.a));

        // As the asserts show, the arguments set hp and maxHp to 20, maxEnergy to 30 and heal to
        // 5. Boost gets duration and endPeriod 4 with an effect one second longer at 5, magnet
        // gets 6, and shield gets duration and effect 7.
        custom.SetupHero(20, 30, 5, 4, 6, 7);
        Assert.Equal((20, 20, 30, 5), (custom.targetChar.hp, custom.targetChar.maxHp, custom.targetChar.maxEnergy, custom.heal.healAmount));
        Assert.Equal((4, 4, 5), (custom.boost.duration, custom.boost.endPeriod, custom.boost.effect.timeLeft));
        Assert.Equal((6, 7, 7), (custom.magnet.duration, custom.shield.duration, custom.shield.effect.timeLeft));
    }

    [Fact]
    public void NamedEffectsTurnOnOffAndOffAgainAfterATime()
    {
        EffectDisplayer effects = Obj("effects", Vector2.zero).AddComponent<EffectDisplayer>();
        GameObject flame = Obj("flame", Vector2.zero);
        effects.effects.Add(new GameObjectItem { name = "flame", objects = { flame } });
        Run(Frame);

        effects.DeactivateEffect("flame");
        Assert.False(flame.activeSelf);
        effects.ActivateEffect("flame");
        // An unknown name with a time changes nothing and does not throw.
        effects.ActivateEffect("missing", 0.1f);
        Assert.True(flame.activeSelf);
        effects.DeactivateEffect("flame");
        // The flame comes on with a 0.3 s limit, so it is still on at 0.2 s and off by 0.4 s.
        effects.ActivateEffect("flame", 0.3f);
        Run(0.2f);
        Assert.True(flame.activeSelf);
        Run(0.2f);
        Assert.False(flame.activeSelf);
    }

    [Fact]
    public void MessageAppearsFloatsUpFadesAndGoesEvenWhilePaused()
    {
        Messages();
        Run(Frame);
        MessageManager.Instance.DisplayMessage(new Vector3(1, 2, 0), "Hi", Color.red);
        GameObject shown = GameObject.Find("message(Clone)");
        Text text = shown.GetComponent<Text>();
        Assert.Equal(("Hi", 1, 2, 1), (text.text, shown.transform.position.x, shown.transform.position.y, text.color.r));

        // With timeScale 0 the message still rises and fades over three frames and is gone 0.2 s
        // later, so it does not wait on scaled time.
        Time.timeScale = 0;
        Run(3 * Frame);
        Assert.True(shown.transform.position.y > 2 && text.color.a < 1);
        Run(0.2f);
        Assert.False(shown);
    }

    [Fact]
    public void DeathsAddTheUnitsMaxHpToTheScoreAndCountKills()
    {
        MainGameManagerRunning manager = Obj("manager", Vector2.zero).AddComponent<MainGameManagerRunning>();
        BaseUnit foe = Unit<BaseUnit>(Affinity.Enemy, Vector2.zero);
        foe.gameObject.AddComponent<KillReport>().isKill = true;
        BaseUnit crate = Unit<BaseUnit>(Affinity.Enemy, Vector2.zero);
        crate.maxHp = 4;
        crate.gameObject.AddComponent<KillReport>();
        Run(Frame);

        // Each death adds the unit's maxHp to the score, 10 + 4 = 14, and only the report with
        // isKill set counts a kill.
        foe.TakeDamage(20);
        crate.TakeDamage(20);
        Assert.Equal((14, 1), (manager.score, manager.kills));
    }

    [Fact]
    public void RegeneratorRefillsAndSpeedIncreaserRampsUpToItsCaps()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        hero.maxSpeed = 5;
        hero.moveSpeed = new Vector2(5, 0);
        Regenerator regen = hero.gameObject.AddComponent<Regenerator>();
        (regen.hpRegen, regen.hpRegenInterval, regen.enRegen) = (2, 0.5f, 3);
        SpeedIncreaser ramp = hero.gameObject.AddComponent<SpeedIncreaser>();
        (ramp.speedUp, ramp.maxSpeedUp, ramp.maxSpeed, ramp.maxMaxSpeed, ramp.increaseInterval) = (1, 2, 6, 9, 0.5f);
        Run(Frame);
        hero.hp = 1;
        hero.energy = 0;

        // Over 1.2 s hp gets 2 at each of two 0.5 s ticks, so 1 + 4 = 5. Move speed gains 1 and
        // stops at its cap of 6, and maxSpeed gains 2 per tick, 5 + 4 = 9, its cap. Energy refills
        // at 3 per second, so 3 × 1.2 = 3.6.
        Run(1.2f);
        Assert.Equal((5, 6, 9), (hero.hp, hero.moveSpeed.x, hero.maxSpeed));
        Assert.Equal(3.6f, hero.energy, 1);
    }

    [Fact]
    public void ObjectDestroyerRemovesItsObjectAfterItsTime()
    {
        ObjectDestroyer timed = Obj("timed", Vector2.zero).AddComponent<ObjectDestroyer>();
        timed.autoDestroy = 0.5f;
        // The destroyer left at its default time still exists after 0.6 s.
        ObjectDestroyer kept = Obj("kept", Vector2.zero).AddComponent<ObjectDestroyer>();
        Run(0.4f);
        Assert.True(timed.gameObject);
        Run(0.2f);
        Assert.False(timed.gameObject);
        Assert.True(kept.gameObject);
    }
}
