using UnityEngine;

/// <summary>
/// Melee hit that dashes toward the nearest live unit of targetAffinity, found once at Start.
/// </summary>
public class AttackHomingHit : AttackHit
{
    [Header("Tracked Melee Attack")]
    [Header("Stats")]
    public BaseUnit target;
    public Affinity targetAffinity;
    public float trackingRadius;
    public bool triggerifyColliders = true;

    private void Start()
    {
        base.Start();
        
        // assign target
        float minDist = Mathf.Infinity;
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, trackingRadius);
        foreach(Collider2D possibleTarget in targets)
        {
            // Each candidate must have a Rigidbody2D and a BaseUnit with the wanted affinity; a
            // Hero's isDead excludes it.
            if(possibleTarget.attachedRigidbody != null && Vector2.Distance(possibleTarget.attachedRigidbody.transform.position, transform.position) < minDist && possibleTarget.attachedRigidbody.GetComponent<BaseUnit>() != null && possibleTarget.attachedRigidbody.GetComponent<BaseUnit>().affinity == targetAffinity
                && (possibleTarget.attachedRigidbody.GetComponent<Hero>() == null || !possibleTarget.attachedRigidbody.GetComponent<Hero>().isDead))
            {
                minDist = Vector2.Distance(possibleTarget.attachedRigidbody.transform.position, transform.position);
                target = possibleTarget.attachedRigidbody.GetComponent<BaseUnit>();
            }
        }
    }

    public override void DelayedExecution()
    {
        GetComponent<Collider2D>().enabled = true;
        dmg = new Damage(damage, hitForce);
        dmg.OnDealDamage += DamageDealt;
        isActive = true;
        // Only boostForce.x is used, as impulse size along the direction to the target. target
        // stays null if nothing was in range at Start, and then the swing does not dash.
        if (target != null)
        {
            user.GetComponent<Rigidbody2D>().AddForce((target.transform.position - transform.position).normalized * boostForce.x, ForceMode2D.Impulse);
        }
        if (useEffect != null)
        {
            Instantiate(useEffect, transform.position, Quaternion.identity);
        }
        if (triggerifyColliders)
        {
            // Turns all of the user's colliders into triggers so the dash passes through bodies.
            // Nothing shown here turns them back.
            foreach(Collider2D coll in user.GetComponentsInChildren<Collider2D>())
            {
                coll.isTrigger = true;
            }
        }
        if(trails != null)
        {
            foreach (TrailRenderer trail in trails)
            {
                trail.enabled = true;
            }
            Invoke("DisableTrail", weaponLife);
        }
        Invoke("Deactivate", weaponLife);
    }
}
