/*
 * Checks when abilities may run. A hero's UseAbility by name returns whether the ability fired. An
 * ability's own UseAbility returns a readiness number, which these asserts read as 0 when a
 * condition fails and otherwise as the elapsed share of the cooldown. Each test builds its scene
 * with helpers inherited from World, runs one frame and then advances time with Run.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : World
{
    [Fact]
    public void AbilityRunsOnlyWhenItsConditionsAndStatusAllow()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        // Dodge's last argument acts as a one-second cooldown here: readiness reads 0.5 after 0.5
        // s and 1 after 1.1 s.
        MoveDodging dodge = Dodge(hero, "dodge", 1);
        dodge.type = AbilityType.Movement;
        Condition<ConditionEnergy>(dodge).energyAmount = 5;
        Run(Frame);

        // Energy 4 is below the required 5, so the hero refuses and readiness is 0.
        hero.energy = 4;
        Assert.False(hero.UseAbility("dodge"));
        Assert.Equal(0, dodge.UseAbility());
        hero.energy = 6;
        // With enough energy, a stun alone still blocks the ability, and the failed try leaves the
        // cooldown unstarted at 0.
        hero.statusChk.effects.Add(Status(StatusEffect.Stunned, 5));
        Assert.False(hero.UseAbility("dodge"));
        Assert.Equal(0, dodge.GetComponent<ConditionCd>().currentCd);
        hero.statusChk.effects.Clear();

        Assert.True(hero.UseAbility("dodge"));
        Run(0.5f);
        Assert.False(hero.UseAbility("dodge"));
        Assert.Equal(0.5f, dodge.UseAbility(), 1);
        Run(0.6f);
        Assert.Equal(1, dodge.UseAbility());
        Assert.True(hero.UseAbility("dodge"));
    }

    [Fact]
    public void GroundChecksLookForGroundLayersNearTheFeet()
    {
        Ground();
        GameObject wall = Obj("wall", new Vector2(10, 0));
        wall.AddComponent<CircleCollider2D>();
        GameObject feet = Obj("feet", new Vector2(0, -0.45f));
        ConditionGround ground = feet.AddComponent<ConditionGround>();
        ConditionNotGround air = feet.AddComponent<ConditionNotGround>();
        // Both conditions share one foot point and one mask, so every pair of results must be
        // opposite.
        ground.groundPos = air.groundPos = feet.transform;
        ground.groundLayers = air.groundLayers = LayerMask.GetMask("Environment");
        Run(Frame);
        Assert.Equal((1, 0), (ground.CheckCondition(), air.CheckCondition()));

        // Raising the feet by 0.1 puts them out of the ground check's reach.
        feet.transform.position = new Vector2(0, -0.35f);
        Assert.Equal((0, 1), (ground.CheckCondition(), air.CheckCondition()));
        // The feet are now close to the wall, but the wall is not in the Environment mask, so it
        // does not count as ground.
        feet.transform.position = new Vector2(10, 0.45f);
        Assert.Equal((0, 1), (ground.CheckCondition(), air.CheckCondition()));
    }

    [Fact]
    public void CompositesPickTheFirstReadyChildAllChildrenOrTheNextInTurn()
    {
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        AbilityCharges charges = Skill<AbilityCharges>(hero, "charges");
        AbilityCombined combined = Skill<AbilityCombined>(hero, "combined");
        AbilityCombo combo = Skill<AbilityCombo>(hero, "combo");
        for (int i = 0; i < 2; i++)
        {
            charges.abilites.Add(Dodge(hero, "charge" + i, 1));
            combined.abilites.Add(Dodge(hero, "part" + i, 1));
            combo.abilites.Add(Dodge(hero, "step" + i, 1));
        }
        Run(Frame);
        float relayed = 0;
        charges.OnDamageDealt += (d) => relayed += d;
        combined.OnDamageDealt += (d) => relayed += d;
        combo.OnDamageDealt += (d) => relayed += d;
        // Powers of two make the sum prove that each composite relayed its first child's damage
        // exactly once: 1 + 2 + 4 = 7.
        charges.abilites[0].OnDamageDealt(1);
        combined.abilites[0].OnDamageDealt(2);
        combo.abilites[0].OnDamageDealt(4);
        Assert.Equal(7, relayed);

        // Charges fires the first ready child. Afterward child 0 reads 0 and child 1 reads 1, so
        // the composite still reads 1, fires child 1 next, and then has no ready child left.
        Assert.True(charges.Activate());
        Assert.Equal((0, 1), (charges.abilites[0].UseAbility(), charges.abilites[1].UseAbility()));
        Assert.Equal(1, charges.UseAbility());
        Assert.True(charges.Activate());
        Assert.False(charges.Activate());

        // Combined fires every child at once, so both cool down together and a second try fails.
        Assert.True(combined.Activate());
        Assert.Equal((0, 0), (combined.abilites[0].UseAbility(), combined.abilites[1].UseAbility()));
        Assert.False(combined.Activate());

        // Combo fires the child at currentCounter and then advances it, wrapping from 1 back to 0
        // with two children. Step 0 is still cooling, so the third try fails.
        Assert.True(combo.Activate());
        Assert.Equal(1, combo.currentCounter);
        Assert.True(combo.Activate());
        Assert.Equal(0, combo.currentCounter);
        Assert.False(combo.Activate());
    }

    [Fact]
    public void MovementAbilitiesDashJumpWhenChargedAndPhase()
    {
        Ground();
        Hero hero = Unit<Hero>(Affinity.Friendly, Vector2.zero);
        MoveDodging dodge = Dodge(hero, "dodge");
        dodge.dashForce = new Vector2(4, 0);
        dodge.effect.timeLeft = 0.5f;
        MoveJumping jump = Skill<MoveJumping>(hero, "jump");
        jump.jumpForce = new Vector2(0, 6);
        jump.chargedType = true;
        ConditionGround onGround = Condition<ConditionGround>(jump);
        onGround.groundPos = Obj("feet", new Vector2(0, -0.5f), hero.transform).transform;
        onGround.groundLayers = LayerMask.GetMask("Environment");
        MovePhasing phase = Skill<MovePhasing>(hero, "phase");
        phase.phaseTime = 0.3f;
        phase.targetColls.Add(hero.GetComponent<Collider2D>());
        Run(Frame);

        Assert.True(hero.UseAbility("dodge"));
        Assert.Equal(4, hero.body.velocity.x);
        Assert.True(hero.statusChk.HasStatus(StatusEffect.Invulnerable));

        // The hero stood on ground during the setup frame and is now lifted to y = 3. The charged
        // jump still fires once there, and the next try fails with the feet off the ground.
        hero.transform.position = new Vector2(0, 3);
        Run(0.1f);
        Assert.True(hero.UseAbility("jump"));
        Assert.Equal(6, hero.body.velocity.y);
        Run(0.1f);
        Assert.False(hero.UseAbility("jump"));

        // phaseTime 0.3 makes the hero's collider a trigger, and 0.4 s later it is solid again.
        Assert.True(hero.UseAbility("phase"));
        Assert.True(hero.GetComponent<Collider2D>().isTrigger);
        Run(0.4f);
        Assert.False(hero.GetComponent<Collider2D>().isTrigger);
    }
}
