/*
 * Melee strike driven by a trigger collider. ExecuteAbility plays the wind-up: slowdown,
 * animation, movement impulse, sound and character effect. DelayedExecution then enables the
 * collider and sets isActive, either at once or after activationDelay. While active, the trigger
 * handlers damage each overlapping BaseUnit of another affinity. Deactivate and DisableTrail shut
 * the hitbox and trails off after weaponLife seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackHit : Ability
{
    [Header("Melee Attack")]
    [Header("Stats")]
    public float damage;
    public Vector2 hitForce;
    public Vector2 movementForce;
    public Vector2 boostForce;
    public float activationDelay;
    public string animTriggerName;
    public string useCharEffect;
    public List<StatusInfo> appliedStats;
    public bool stopMotion;
    public bool executeFromAnim;

    [Header("Optional Components")]
    public List<TrailRenderer> trails;
    public GameObject hitEffect;
    public GameObject useEffect;
    public AudioSource sound;

    [Header("Auto-Acquired")]
    public Damage dmg;
    public Animator anim;
    public Rigidbody2D body;
    public EffectDisplayer charEffects;


    [Header("Flags")]
    public bool isActive;
    /// <summary>
    /// Seconds the hitbox and trails stay live; at 0 or below no timer is set, so the hitbox stays
    /// on until Deactivate is called some other way.
    /// </summary>
    public float weaponLife = 1f;
    // Start is called before the first frame update
    public void Start()
    {
        base.Start();
        if(trails != null)
        {
            DisableTrail();
        }
        // Built from the inspector values; DelayedExecution rebuilds it on every swing.
        dmg = new Damage(damage, hitForce);
        anim = user.GetComponent<Animator>();
        body = user.GetComponent<Rigidbody2D>();
        charEffects = user.effects;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActive)
        {
            BaseUnit unit;
            if ((unit = collision.gameObject.GetComponent<BaseUnit>()) != null)
            {
                // Units with the same affinity are never hit.
                if (unit.affinity == affinity)
                {
                    return;
                }

                // The hit effect and statuses follow only when Apply reports that the hit landed.
                if (dmg.Apply(unit))
                {
                    if (hitEffect != null)
                    {
                        Instantiate(hitEffect, transform.position, Quaternion.identity);
                    }
                    if (appliedStats != null)
                    {
                        foreach (StatusInfo info in appliedStats)
                        {
                            unit.statusChk.AddStatus(info);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires on every physics step while the colliders overlap, so whether a unit is hit more than
    /// once per swing depends on Damage.Apply.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isActive)
        {
            BaseUnit unit;
            if ((unit = collision.gameObject.GetComponent<BaseUnit>()) != null)
            {
                if (unit.affinity == affinity)
                {
                    return;
                }

                if (dmg.Apply(unit))
                {
                    if (hitEffect != null)
                    {
                        Instantiate(hitEffect, transform.position, Quaternion.identity);
                    }
                    if (appliedStats != null)
                    {
                        foreach (StatusInfo info in appliedStats)
                        {
                            unit.statusChk.AddStatus(info);
                        }
                    }
                }
            }
        }
    }
    
    public override bool ExecuteAbility()
    {
        // Drops the pending DelayedExecution, DisableTrail and Deactivate calls from an earlier
        // use, so a new swing restarts the timing.
        CancelInvoke();
        // LOW BODY VELOCITY
        if (stopMotion)
        {
            if (user.GetComponent<SuperHero>() != null)
            {
                // A SuperHero is slowed only on the ground, while any other user always is.
                // Halving keeps vertical speed, e.g. (8,3) becomes (4,3).
                if (user.GetComponent<SuperHero>().onGround)
                {
                    body.velocity = new Vector2(body.velocity.x / 2, body.velocity.y);
                }
            }
            else
            {
                body.velocity = new Vector2(body.velocity.x / 2, body.velocity.y);
            }
        }
        // LOW BODY VELOCITY
        if (anim != null && animTriggerName != string.Empty)
        { 
            anim.SetTrigger(animTriggerName);
        }
        if (body != null)
        {
            body.AddForce(movementForce, ForceMode2D.Impulse);
        }
        if(sound != null)
        {
            sound.Play();
        }
        if(useCharEffect != string.Empty)
        {
            // Lasts through both the wind-up and the active time, e.g. a delay of 0.2 and
            // weaponLife of 1 give 1.2 seconds.
            charEffects.ActivateEffect(useCharEffect, activationDelay + weaponLife);
        }
        if (executeFromAnim)
        {
            // Returns without enabling the hitbox, so DelayedExecution must then be called by
            // something else.
            return true;
        }
        if (activationDelay > 0)
        {
            Invoke("DelayedExecution", activationDelay);
        }
        else
        {
            DelayedExecution();
        }
        return true;
    }

    public override void DelayedExecution()
    {
        GetComponent<Collider2D>().enabled = true;
        // A fresh Damage object is made for each swing, so each one carries this ability's handler
        // exactly once.
        dmg = new Damage(damage, hitForce);
        dmg.OnDealDamage += DamageDealt;
        isActive = true;
        if (body != null)
        {
            body.AddForce(boostForce, ForceMode2D.Impulse);
        }
        if (useEffect != null)
        {
            Instantiate(useEffect, transform.position, Quaternion.identity);
        }
        if (trails != null)
        {
            foreach (TrailRenderer trail in trails)
            {
                trail.enabled = true;
            }
            if (weaponLife > 0)
            {
                Invoke("DisableTrail", weaponLife);
            }
        }
        if (weaponLife > 0)
        {
            Invoke("Deactivate", weaponLife);
        }

        // LOW BODY VELOCITY
        if (stopMotion)
        {
            StartCoroutine(BodyReduce());
        }
    }

    IEnumerator BodyReduce()
    {
        // After half a second, divides horizontal speed by 20 three times, 0.1 s apart, e.g. 20 →
        // 1 → 0.05 → 0.0025.
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < 3; i++)
        {
            body.velocity = new Vector2(body.velocity.x / 20, body.velocity.y);
            yield return new WaitForSeconds(.1f);
        }
    }

    public void BodyStop()
    {
        // Divides horizontal speed by 5, e.g. 10 → 2.
        body.velocity = new Vector2(body.velocity.x / 5, body.velocity.y);
    }

    public void DisableTrail()
    {
        foreach (TrailRenderer trail in trails)
        {
            trail.enabled = false;
            // Clear removes the trail already drawn, so the next swing starts without it.
            trail.Clear();
        }
    }

    public void Deactivate()
    {
        isActive = false;
        // Both are reset, because the trigger handlers check isActive and the collider is what
        // raises those handlers.
        GetComponent<Collider2D>().enabled = false;
    }

    public void DamageDealt(float damage)
    {
        if(OnDamageDealt != null)
        {
            OnDamageDealt(damage);
        }
    }
}
