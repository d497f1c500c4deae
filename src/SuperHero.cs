/*
 * Player character built on Hero. Each frame it feeds velocity and ground state to the animator,
 * adds extra force while falling, can keep moving on its own, and eases horizontal speed back
 * toward maxSpeed. Named ability slots are exposed as attack and movement methods that return the
 * result of UseAbility. Death ends the game through the running game manager.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SuperHero : Hero {
    [Header("Main Character")]
    [Header("Components")]
    public AudioClip footstepsSound;
    public Condition groundCheck;

    [Header("Stats")]
    public string mainAttackName;
    public string subAttackName;
    public string specialAttackName;
    public string moveSkillName;
    public string move2SkillName;
    public Vector2 reductionForce;

    [Header("Flags")]
    public bool alwaysMoving;
    public Vector2 moveSpeedAmp = Vector2.one;
    public float descentAmp = -1.0f;
    public bool onGround = true;

	// Use this for initialization
public override void Start () {
		base.Start();
        // Energy starts empty after the base setup; SetupStats changes only its maximum.
        energy = 0;
	}

    public override void Update()
    {
        base.Update();
        anim.SetFloat("moveSpeed", body.velocity.x);
        anim.SetFloat("airSpeed", body.velocity.y);
        // Only a CheckCondition result of exactly 1 counts as grounded.
        onGround = groundCheck.CheckCondition() == 1;
        anim.SetBool("onGround", onGround);
        if (body.velocity.y < 0 && Time.timeScale > 0)
        {
            body.AddForce(new Vector2(0, descentAmp));
        }
        if (alwaysMoving && Time.timeScale > 0 && !isDead)
        {
            Move(moveSpeedAmp);
        }
        // Overspeed eases back instead of snapping: velocity.x 12, maxSpeed 10 and deltaTime 0.02
        // give 12 + (10 - 12) * 15 * 0.02 = 11.4.
        if (body.velocity.x > maxSpeed)
        {
            body.velocity = new Vector2(SpecialLerp(body.velocity.x, maxSpeed, 15), body.velocity.y);
        }
    }

    public float SpecialLerp(float initialValue, float targetValue, float lerpValue)
    {
        float newValue = targetValue - initialValue;
        newValue *= lerpValue;
        newValue *= Time.deltaTime;
        return initialValue + newValue;
    }

    public void PlayFootsteps()
    {
        soundPlayer.PlayOneShot(footstepsSound);
    }

    public override void TakeDamage(float damage)
    {
        base.TakeDamage(damage);
        anim.SetTrigger("hit");
    }

    public bool PrimaryAttack()
    {
        return UseAbility(mainAttackName);
    }

    public bool SecondaryAttack()
    {
        return UseAbility(subAttackName);
    }

    public bool SpecialAttack()
    {
        return UseAbility(specialAttackName);
    }

    public bool JumpAbility()
    {
        return UseAbility(moveSkillName);
    }

    public bool MovementAbility()
    {
        return UseAbility(move2SkillName);
    }

    /// <summary>
    /// Replaces the base delayed death entirely and reports game over instead.
    /// </summary>
    public override void DelayedDeath()
    {
        MainGameManagerRunning.instance.GameOver();
    }

    public void SetupStats(int hp, int energy)
    {
        this.hp = hp;
        maxHp = hp;
        maxEnergy = energy;
    }
}
