using UnityEngine;
using Xunit;

public class AbilityTests : World
{
    [Fact]
    public void HeroAbilityWaitsForItsCooldown()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        MoveDodging dodge = Skill<MoveDodging>(hero, "dodge");
        dodge.effect.effect = StatusEffect.Invulnerable;
        Condition<ConditionCd>(dodge).cooldown = 1;
        Run(Frame);

        Assert.True(hero.UseAbility("dodge"));
        Run(0.5f);
        Assert.False(hero.UseAbility("dodge"));
        Assert.Equal(0.5f, dodge.UseAbility(), 1);
        Run(0.6f);
        Assert.True(hero.UseAbility("dodge"));
    }
}
