/*
 * Checks timed bonuses. Buffs add to an attack or a hero for a set time and undo it when removed.
 * Power-ups heal, speed up, shield or pull coins, switch their effect objects on and off, and
 * reopen after an internal cooldown.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuffTests : World
{
    [Fact]
    public void BuffsAddTheirBonusForTheirDurationAndUndoItWhenRemoved()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        hero.maxSpeed = 5;
        hero.moveSpeed = new Vector2(4, 0);
        AttackHit slash = Melee<AttackHit>(hero, "slash", 0, 3);
        BuffAttackHit sharp = slash.gameObject.AddComponent<BuffAttackHit>();
        sharp.duration = 0.5f;
        sharp.bonusDamage = 2;
        BuffCharacter fast = hero.gameObject.AddComponent<BuffCharacter>();
        // A negative duration keeps this buff on until it is destroyed further down.
        fast.duration = -1;
        (fast.bonusMaxSpeed, fast.bonusSpeed, fast.hpRegen) = (2, 3, 4);
        Run(Frame);
        hero.hp = 5;

        sharp.Activate();
        fast.Activate();
        // While both buffs run: 3 + 2 = 5 damage, 5 + 2 = 7 top speed and 4 + 3 = 7 move speed.
        Assert.Equal((5, 7, 7), (slash.damage, hero.maxSpeed, hero.moveSpeed.x));
        Run(0.6f);
        Assert.Equal(3, slash.damage);
        Assert.False(sharp);
        // hpRegen 4 per second over 0.6 s adds 2.4 to the 5 hp, giving 7.4. The expired sharp buff
        // has also destroyed itself.
        Assert.Equal(7.4f, hero.hp, 1);
        Object.Destroy(fast);
        Run(Frame);
        Assert.Equal((5, 4), (hero.maxSpeed, hero.moveSpeed.x));
    }

    [Fact]
    public void PowerUpsApplyTheirEffectForTheirDurationAfterTheirCooldown()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        hero.maxSpeed = 5;
        hero.moveSpeed = new Vector2(4, 0);
        PowerUpHealth heal = Skill<PowerUpHealth>(hero, "heal");
        (heal.healAmount, heal.internalCd, heal.duration) = (3, 1, 0.5f);
        heal.powerEffect = Obj("glow", Vector2.zero, hero.transform);
        heal.powerEffect.SetActive(false);
        PowerUpSpeed boost = Skill<PowerUpSpeed>(hero, "boost");
        boost.ultraCollider = Obj("ultra", Vector2.zero, hero.transform);
        boost.duration = 0.5f;
        boost.effect.effect = StatusEffect.Invulnerable;
        PowerUpInvuln shield = Skill<PowerUpInvuln>(hero, "shield");
        (shield.effect.effect, shield.effect.timeLeft) = (StatusEffect.Invulnerable, 1);
        PowerUpCoinMag magnet = Skill<PowerUpCoinMag>(hero, "magnet");
        magnet.duration = 1;
        CircleCollider2D reach = magnet.gameObject.AddComponent<CircleCollider2D>();
        (reach.radius, reach.isTrigger) = (3, true);
        GameObject coin = Obj("coin", new Vector2(2, 0));
        coin.AddComponent<Rigidbody2D>().gravityScale = 0;
        coin.AddComponent<CircleCollider2D>().radius = 0.1f;
        coin.AddComponent<Pickupable>();
        Obj("wall", new Vector2(0, -2)).AddComponent<CircleCollider2D>();
        // Before any power-up runs, the coin inside the magnet's reach of 3 stays at x = 2.
        Run(0.2f);
        hero.hp = 4;
        Assert.Equal(2, coin.transform.position.x);

        Assert.True(heal.Activate() && boost.Activate() && shield.Activate() && magnet.Activate());
        Assert.True(heal.powerEffect.activeSelf);
        Assert.Equal((7, 20, 20), (hero.hp, hero.maxSpeed, hero.moveSpeed.x));
        // Console output is captured for this run, including Debug.Log in the stub, so the test
        // fails if any logged text mentions an exception.
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Run(0.6f);
        System.Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
        // At 0.6 s the 0.5 s effects have ended, while the 1 s shield keeps the hero invulnerable
        // and the 1 s magnet has pulled the coin in.
        Assert.False(heal.powerEffect.activeSelf || boost.ultraCollider.activeSelf);
        Assert.Equal((5, 4), (hero.maxSpeed, hero.moveSpeed.x));
        Assert.True(hero.transform.position.y > 0 && hero.isInvulnerable);
        Assert.True(coin.transform.position.x < 2);
        // The heal's internal cooldown of 1 began at activation, so it is still closed at 0.6 s
        // and open again at 1.1 s.
        Assert.False(heal.Activate());
        Run(0.5f);
        Assert.True(heal.Activate());
    }
}
