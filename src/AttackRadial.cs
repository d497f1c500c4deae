/*
 * Area melee variant of AttackHit. Its own trigger handlers also push each damaged unit away from
 * the attack's centre. DelayedExecution sizes the spawned shock wave to the collider radius, and
 * activation and the damage relay come from AttackHit.
 */
using UnityEngine;

public class AttackRadial : AttackHit
{
    public float explosionForce;
    /// <summary>
    /// Its radius is copied into the ShockWave as maxSize, so useEffect must carry a ShockWave
    /// component.
    /// </summary>
    public CircleCollider2D attackRadius;

    private void OnTriggerEnter2D(Collider2D collision)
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
                    // Knockback points from the centre to the target: a target 3 right and 4 up
                    // with explosionForce 10 gets an impulse of (6,8). The Rigidbody2D must be on
                    // the same GameObject as the BaseUnit.
                    Vector2 direction = (collision.gameObject.transform.position - transform.position).normalized;
                    collision.gameObject.GetComponent<Rigidbody2D>().AddForce(direction * explosionForce, ForceMode2D.Impulse);
                    // hitForce is added in the default force mode, on top of the impulse.
                    collision.gameObject.GetComponent<Rigidbody2D>().AddForce(hitForce);
                }
            }
        }
    }

    /// <summary>
    /// Repeats the damage and push on every step the unit stays inside, as long as Apply reports a
    /// hit.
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
                    Vector2 direction = (collision.gameObject.transform.position - transform.position).normalized;
                    collision.gameObject.GetComponent<Rigidbody2D>().AddForce(direction * explosionForce, ForceMode2D.Impulse);
                    collision.gameObject.GetComponent<Rigidbody2D>().AddForce(hitForce);
                }
            }
        }
    }

    public override void DelayedExecution()
    {
        GetComponent<Collider2D>().enabled = true;
        dmg = new Damage(damage, hitForce);
        dmg.OnDealDamage += DamageDealt;
        isActive = true;
        // Requires a Rigidbody2D on the user, because the boost is applied without checking for
        // one.
        user.GetComponent<Rigidbody2D>().AddForce(boostForce, ForceMode2D.Impulse);
        if (useEffect != null)
        {
            GameObject shock = Instantiate(useEffect, transform.position, Quaternion.identity);
            shock.GetComponent<ShockWave>().maxSize = attackRadius.radius;
        }
        if (trails != null)
        {
            foreach (TrailRenderer trail in trails)
            {
                trail.enabled = true;
            }
            // Both timers are set here even when weaponLife is 0 or less.
            Invoke("DisableTrail", weaponLife);
        }
        Invoke("Deactivate", weaponLife);
    }
}
