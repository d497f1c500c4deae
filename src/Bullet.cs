using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Projectile that damages units of another affinity, either one at a time with penetration or all
/// at once in a blast radius. Solid and trigger contacts run the same rules in two handlers, which
/// must be kept in step.
/// </summary>
public class Bullet : MonoBehaviour
{
    [Header("Stats")]
    public Affinity owner;
    public Damage damage;
    /// <summary>
    /// Number of extra units a non-explosive bullet passes through; penetration 2 damages three
    /// units before it is destroyed.
    /// </summary>
    public int penetration;
    public int energyCost;
    public Vector2 launchForce;
    public float launchTorque;
    public float cooldown;
    public bool explosive;
    public float radius;
    public GameObject explosion;
    public bool autoRotate;
    public List<StatusInfo> appliedStats;
    public bool useless;
    public bool pulsing;
    private bool shrink;
    private float maxSize;
    private float minSize;
    
    [Header("Components")]
    public GameObject hitEffect;
    public Rigidbody2D body;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// A useless bullet, or one touching a unit of its owner's affinity, returns before any effect
    /// and is not destroyed.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // if projectile is useless it doesn't damage anyone
        if (useless) return;

        // exit if object has no rigidbody
        if (collision.rigidbody == null) return;

        // The struck unit is looked up on the rigidbody's own GameObject, while blast targets
        // below are found with GetComponentInParent from each collider.
        BaseUnit unit = collision.rigidbody.gameObject.GetComponent<BaseUnit>();
        if (unit != null)
        {
            if (unit.affinity == owner) return;

            // check if this bullet is explosive
            if (explosive)
            {
                // check what is in explosion range
                Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius);
                // A unit with several colliders shows up several times in the overlap, so this
                // list limits it to one damage hit per blast.
                List<BaseUnit> checkedUnits = new List<BaseUnit>();

                // foreach collider that has been detected
                foreach (Collider2D col in cols)
                {
                    // ignore if collider is projectile
                    if (col.gameObject == gameObject) continue;

                    // get unit
                    BaseUnit gotUnit = col.GetComponentInParent<BaseUnit>();

                    // if unit is not null and is not alredy checked, apply damage to unit
                    if (gotUnit != null && !checkedUnits.Contains(gotUnit) && gotUnit.affinity != owner)
                    {
                        // Blast damage ignores the result of Apply; the bullet is destroyed after
                        // the blast either way.
                        damage.Apply(gotUnit);
                        checkedUnits.Add(gotUnit);
                    }
                }

                // spawn hit effect
                if (hitEffect != null) Instantiate(hitEffect, transform.position, Quaternion.identity);

                // check all applied stats in list
                if (appliedStats != null)
                {
                    // for each applied stat add requested stat affects
                    foreach (StatusInfo s in appliedStats)
                    {
                        // Status effects go only to the unit that was struck, not to every unit
                        // caught in the blast.
                        unit.statusChk.AddStatus(s);
                    }
                }

                // destroy
                GetComponent<ObjectDestroyer>().DestroyObject();
            }

            // if not explosive, just hit one target
            else if (damage.Apply(unit))
            {
                // spawn hit effect
                if (hitEffect != null) Instantiate(hitEffect, transform.position, Quaternion.identity);

                // check all applied stats in list
                if (appliedStats != null)
                {
                    // for each applied stat add requested stat affects
                    foreach (StatusInfo s in appliedStats)
                    {
                        unit.statusChk.AddStatus(s);
                    }
                }

                // if projectile has 0 or less penetration, destroy
                if (penetration <= 0)
                {
                    // Penetration is only spent when Apply returned true; once it reaches 0, the
                    // next successful hit destroys the bullet.
                    GetComponent<ObjectDestroyer>().DestroyObject();
                }

                // otherwise, decrease penetration by 1
                else penetration--;
            }
        }
    }

    /// <summary>
    /// Trigger-collider counterpart of OnCollisionEnter2D with the same rules.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // if projectile is useless it doesn't damage anyone
        if (useless) return;

        // if object has no rigid body ignore it
        if (collision.attachedRigidbody == null) return;

        BaseUnit unit = collision.attachedRigidbody.gameObject.GetComponent<BaseUnit>();
        if (unit != null)
        {
            if (unit.affinity == owner) return;

            // check if this bullet is explosive
            if (explosive)
            {
                // check what is in explosion range
                Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius);
                List<BaseUnit> checkedUnits = new List<BaseUnit>();

                // foreach collider that has been detected
                foreach (Collider2D col in cols)
                {
                    // ignore if collider is projectile
                    if (col.gameObject == gameObject) continue;

                    // get unit
                    BaseUnit gotUnit = col.GetComponentInParent<BaseUnit>();

                    // if unit is not null and is not alredy checked, apply damage to unit
                    if (gotUnit != null && !checkedUnits.Contains(gotUnit) && gotUnit.affinity != owner)
                    {
                        damage.Apply(gotUnit);
                        checkedUnits.Add(gotUnit);
                    }
                }

                // spawn hit effect
                if (hitEffect != null) Instantiate(hitEffect, transform.position, Quaternion.identity);

                // check all applied stats in list
                if (appliedStats != null)
                {
                    // for each applied stat add requested stat affects
                    foreach (StatusInfo s in appliedStats)
                    {
                        unit.statusChk.AddStatus(s);
                    }
                }

                // destroy
                GetComponent<ObjectDestroyer>().DestroyObject();
            }

            // if not explosive, just hit one target
            else if (damage.Apply(unit))
            {
                // spawn hit effect
                if (hitEffect != null) Instantiate(hitEffect, transform.position, Quaternion.identity);

                // check all applied stats in list
                if (appliedStats != null)
                {
                    // for each applied stat add requested stat affects
                    foreach (StatusInfo s in appliedStats)
                    {
                        unit.statusChk.AddStatus(s);
                    }
                }

                // if projectile has 0 or less penetration, destroy
                if (penetration <= 0)
                {
                    GetComponent<ObjectDestroyer>().DestroyObject();
                }

                // otherwise, decrease penetration by 1
                else penetration--;
            }
        }
    }

    // launch projectile (only force applied)
    public virtual void Launch()
    {
        // apply launch force
        body.AddForce(launchForce, ForceMode2D.Impulse);

        // apply launch torque
        body.AddTorque(launchTorque, ForceMode2D.Impulse);

        // initialize size limiters
        minSize = transform.localScale.x - 0.2f;
        // Pulse bounds are 0.2 either side of the launch x scale, so x 1 gives 0.8 to 1.2. They
        // are only set here.
        maxSize = transform.localScale.x + 0.2f;
    }

    /// <summary>
    /// Pulsing changes only the y scale, yet checks it against bounds taken from x.
    /// </summary>
    public void Update()
    {
        // follow velocity vector (LookAt() equivalent for 2D)
        if (autoRotate) transform.right = body.velocity;

        // pulse
        if (pulsing)
        {
            if (shrink)
            {
                // Scale moves 0.5 units per second, so a 0.8 to 1.2 swing takes about 0.8 seconds
                // each way. z is forced to 1.
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y - Time.deltaTime / 2f, 1f);
                if (transform.localScale.y < minSize)
                {
                    shrink = false;
                }
            }

            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y + Time.deltaTime / 2f, 1f);
                if (transform.localScale.y > maxSize)
                {
                    shrink = true;
                }
            }
        }
        
    }
}
