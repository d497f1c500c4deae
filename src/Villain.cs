/*
 * Enemy controller built on Hero. Each frame it updates the animator, tests for ground under
 * groundPos, flips its horizontal scale to face its movement and picks the nearest Friendly unit
 * within detectionRadius as its target. It then runs, attacks or chases that target. Below
 * maxFloating it gets a vertical push of moveSpeed.y. Taking damage, dying or a heavy interrupt
 * cancels pending DelayedExecution invokes on the main and sub attack abilities.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Villain : Hero {
    [Header("Enemy")]
    [Header("Stats")]
    public Transform groundPos;
    public float maxFloating;
    public string mainAttackName;
    public string subAttackName;
    public string specialAttackName;
    public string moveSkillName;
    public AudioClip footstepsSound;
    [Header("Auto-Acquired")]
    public Hero controlledUnit;
    [Header("State Flags")]
    public bool isRunning;
    public bool isChasing;
    public GameObject target;
    [Header("Flags")]
	public bool onGround;
    public float detectionRadius = 5.0f;
    public float mainRange = 1.0f;
    public float subRange = 1.0f;
    public bool interruptible = true;

	// Use this for initialization
public override void Start () {
		base.Start ();
	}
	
    public override void Update()
    {
        base.Update();
        anim.SetFloat("moveSpeed", Mathf.Abs(body.velocity.x));
        anim.SetFloat("airSpeed", body.velocity.y);
        // Ground means any collider on the Environment, Enemy or Objects layers within 0.2 units
        // of groundPos.
        onGround = Physics2D.OverlapCircle(groundPos.position, 0.2f, LayerMask.GetMask("Environment", "Enemy", "Objects"));

        // The sign of the scale follows horizontal velocity while its size is kept; at zero
        // velocity the facing stays unchanged.
        float curScale = Mathf.Abs(transform.localScale.x);
        if (body.velocity.x > 0 && transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(curScale, transform.localScale.y, transform.localScale.z);
        }
        if (body.velocity.x < 0 && transform.localScale.x > 0)
        {
            transform.localScale = new Vector3(-curScale, transform.localScale.y, transform.localScale.z);
        }

        anim.SetBool("onGround", onGround);
        // CheckArea only ever replaces the target, so if no friendly unit is in range the previous
        // target stays set.
        CheckArea();
        if (target != null)
        {
            // Priority order: running first. Within subRange it tries the sub attack and falls
            // back to the main attack when SubAttack returns false and mainRange also covers the
            // distance. Otherwise it attacks within mainRange, or else chases by calling Move with
            // a negated x.
            if (isRunning) { Move(Vector2.one); }
            else if (Vector2.Distance(target.transform.position, transform.position) < subRange)
            {
                if (!SubAttack() && Vector2.Distance(target.transform.position, transform.position) < mainRange)
                {
                    MainAttack();
                }
            }
            else if (Vector2.Distance(target.transform.position, transform.position) < mainRange)
            {
                MainAttack();
            }
            else if (isChasing) { Move(new Vector2(-1, 1)); }
        }
        if (transform.position.y < maxFloating && !isDead)
        {
            body.AddForce(new Vector2(0, moveSpeed.y));
        }
    }

    public void CheckArea()
    {
        // Keeps the closest qualifying collider: friendly units 4 and 3 units away leave the one
        // at 3 as target. The target is the collider's own object, which may be a child of the
        // unit.
        Collider2D[] nearbyObjs = Physics2D.OverlapCircleAll(transform.position, detectionRadius);
        float closestDistance = Mathf.Infinity;
        foreach (Collider2D col in nearbyObjs)
        {
            if (col.GetComponentInParent<BaseUnit>() != null
                && col.GetComponentInParent<BaseUnit>().affinity == Affinity.Friendly 
                && Vector2.Distance(col.transform.position, this.transform.position) < closestDistance)
            {
                target = col.gameObject;
                closestDistance = Vector2.Distance(col.transform.position, this.transform.position);
            }
        }
    }

    public void MainAttack()
    {
        // The result of UseAbility is discarded here, unlike in SubAttack.
        if (GetAbility(mainAttackName) != null)
        {
            UseAbility(mainAttackName);
        }
    }

    public bool SubAttack()
    {
        // This stays false when no sub ability exists, which lets Update fall through to the main
        // attack.
        bool rs = false;
        if (GetAbility(subAttackName) != null)
        {
            rs = UseAbility(subAttackName);
        }
        return rs;
    }

    public override void Die()
    {
        // Pending DelayedExecution invokes on both abilities are dropped before base.Die runs.
        if (GetAbility(mainAttackName) != null)
        {
            GetAbility(mainAttackName).CancelInvoke("DelayedExecution");
        }
        if (GetAbility(subAttackName) != null)
        {
            GetAbility(subAttackName).CancelInvoke("DelayedExecution");
        }
        if (anim != null)
        {
            anim.SetTrigger("hit");
        }
        base.Die();
    }

    public override void TakeDamage(float damage)
    {
        base.TakeDamage(damage);
        // Damage always applies; only interruptible villains lose pending attacks and play the hit
        // animation.
        if (interruptible)
        {
            if (GetAbility(mainAttackName) != null)
            {
                GetAbility(mainAttackName).CancelInvoke("DelayedExecution");
            }
            if (GetAbility(subAttackName) != null)
            {
                GetAbility(subAttackName).CancelInvoke("DelayedExecution");
            }
            if (anim != null)
            {
                anim.SetTrigger("hit");
            }
        }
    }

    /// <summary>
    /// Cancels pending attacks whatever the value of interruptible, and without triggering the hit
    /// animation.
    /// </summary>
    public void HeavyInterrupt()
    {
        if (GetAbility(mainAttackName) != null)
        {
            GetAbility(mainAttackName).CancelInvoke("DelayedExecution");
        }
        if (GetAbility(subAttackName) != null)
        {
            GetAbility(subAttackName).CancelInvoke("DelayedExecution");
        }
    }

    public void PlayFootsteps()
    {
        soundPlayer.PlayOneShot(footstepsSound);
    }
}
