using UnityEngine;
using Xunit;

public class VillainTests : World
{
    [Theory]
    [InlineData(true, false, false)]
    [InlineData(true, true, false)]
    [InlineData(false, false, true)]
    public void PendingSwingIsCancelledWhenTheVillainIsInterrupted(bool interruptible, bool stun, bool lands)
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        Villain villain = Villain(new Vector2(1, 0), out AttackHit attack);
        villain.interruptible = interruptible;
        Run(0.2f);
        Assert.True(attack.UseAbility() < 1);

        if (stun)
        {
            villain.statusChk.AddStatus(Status(StatusEffect.Stunned, 0.1f));
        }
        else
        {
            new Damage(1, Vector2.zero).Apply(villain);
        }
        Run(1);

        Assert.Equal(lands, hero.hp < 10);
    }
}
