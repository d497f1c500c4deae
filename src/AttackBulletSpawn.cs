/*
 * Fires a projectile prefab. ExecuteAbility spends the bullet's energy cost and triggers the
 * animation. DelayedExecution then spawns the shot, either at once or after activationDelay
 * through Invoke by name. The spawned Bullet gets this unit's affinity as owner, and its damage
 * reports are relayed through OnDamageDealt.
 */
using UnityEngine;

public class AttackBulletSpawn : Ability
{
    [Header("Components")]
    public GameObject projectile;
    public AudioSource sound;

    [Header("Stats")]
    public Vector2 pushBackForce;
    public float projectileDecayTime;
    public float activationDelay;
    public string animTriggerName;
    public float initRotation;
    public bool useProjectileStats;
    public bool executeFromAnim;
    public bool directionalFire;
    public Transform directionReference;
    public float directionFirepower;

    [Header("Auto-Acquired")]
    public Transform projectileContainer;
    public Animator anim;

    void Awake()
    {
        // Runs the base lookup here so that user is set before its Animator is read.
        base.Start();
        projectileContainer = GameObject.Find("Projectiles").transform;
        anim = user.GetComponent<Animator>();
    }

    public override bool ExecuteAbility()
    {
        // The energy cost is read from the prefab before any instance exists; without enough
        // energy there is no shot and no animation.
        Bullet bulletComponent = projectile.GetComponent<Bullet>();
        if (!user.UseEnergy(bulletComponent.energyCost))
        {
            return false;
        }
        anim.SetTrigger(animTriggerName);
        // Returns success without spawning, so DelayedExecution must then be called by something
        // else.
        if (executeFromAnim)
        {
            return true;
        }
        if(activationDelay > 0)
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
        GameObject shot = Instantiate(projectile, transform.position, Quaternion.Euler(0, 0, initRotation), projectileContainer);
        Bullet shotBullet = shot.GetComponent<Bullet>();
        shotBullet.owner = affinity;
        if (directionalFire)
        {
            // Aims away from directionReference: with the reference at (0,0), this at (2,0) and
            // firepower 10, the force is (10,0,0).
            shotBullet.launchForce = (transform.position - directionReference.position).normalized * directionFirepower;
        }
        shotBullet.Launch();
        shotBullet.damage.OnDealDamage += DamageDealt;
        if (!useProjectileStats)
        {
            // Overrides the prefab's lifetime only when useProjectileStats is off.
            shot.GetComponent<ObjectDestroyer>().autoDestroy = projectileDecayTime;
        }
        
        if (user.GetComponent<Rigidbody2D>() != null)
        {
            user.GetComponent<Rigidbody2D>().AddForce(pushBackForce);
        }
        sound.Play();
    }

    public void DamageDealt(float damage)
    {
        if (OnDamageDealt != null)
        {
            OnDamageDealt(damage);
        }
    }
}
