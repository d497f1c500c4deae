using UnityEngine;

/// <summary>
/// Aims at the nearest unit of targetAffinity within trackingRadius that is to the right, not dead
/// and not stunned.
/// </summary>
public class BulletHoming : Bullet
{
    public float trackingRadius;
    public Affinity targetAffinity;

    /// <summary>
    /// Replaces Bullet.Launch entirely, so the pulse bounds set there stay unset for this type.
    /// Only launchForce.x is used, as speed along the aimed direction.
    /// </summary>
    public override void Launch()
    {
        // find the closest valid target ahead of the projectile
        float minDist = Mathf.Infinity;
        // Stays null when nothing qualifies; the bullet then fires along its current facing.
        BaseUnit closest = null;

        // check all colliders
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, trackingRadius);
        // The distance test runs first, but minDist only shrinks when every filter passes, so the
        // result is the nearest valid unit.
        foreach (Collider2D col in cols)
        {
            // if collider has rigidbody
            if (col.attachedRigidbody != null
                // and that rigidbody distance is less than minDist (only one check, so will get the closest rigidbody)
                && Vector2.Distance(col.attachedRigidbody.transform.position, transform.position) < minDist)
            {
                // and that rigidbody is ahead of projectile
                if (col.attachedRigidbody.transform.position.x > transform.position.x
                    // and that rigidbody is a BaseUnit
                    && col.attachedRigidbody.GetComponent<BaseUnit>() != null
                    // and that rigidbody is a BaseUnit with target affinity
                    && col.attachedRigidbody.GetComponent<BaseUnit>().affinity == targetAffinity
                    // and that rigidbody is not dead
                    && (col.attachedRigidbody.GetComponent<Hero>() == null || !col.attachedRigidbody.GetComponent<Hero>().isDead)
                    // and that rigidbody is not stunned
                    && !col.attachedRigidbody.GetComponent<BaseUnit>().statusChk.HasStatus(StatusEffect.Stunned))
                {
                    // then save this rigidbody as new potential closest
                    minDist = Vector2.Distance(col.attachedRigidbody.transform.position, transform.position);
                    closest = col.attachedRigidbody.GetComponent<BaseUnit>();
                }
            }
        }

        // if targeting was successful
        if (closest != null)
        {
            // pull projectile rotation towards detected target
            transform.right = closest.transform.position - transform.position;
        }

        // apply launch force
        body.AddForce(transform.right * launchForce.x, ForceMode2D.Impulse);

        // apply launch torque
        body.AddTorque(launchTorque, ForceMode2D.Impulse);
    }
}
