using UnityEngine;

/// <summary>
/// Kills a target that this collider hit, only works with BaseUnit. This is only used for reflected projectiles from the Shield
/// </summary>
public class RemoveOnHit : MonoBehaviour
{
    //stats
    [Header("Stats")]
    //affinity that won't be killed
    public Affinity notKilled;
    //the force applied to the target
    public Vector2 hitForce;

    //components
    [Header("Components")]
    //the rigidbody pushed
    public Rigidbody2D body;

    void Start()
    {
        // This replaces any inspector value with the first Rigidbody2D on this object or its
        // parents.
        body = GetComponentInParent<Rigidbody2D>();
    }

    /// <summary>
    /// Any unit of another affinity dies outright, whatever its hp or invulnerability, and no
    /// damage event is raised.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //if the target has a script component of BaseUnit and the affinity doesn't equal notKilled
        if (collision.gameObject.GetComponent<BaseUnit>() != null && collision.gameObject.GetComponent<BaseUnit>().affinity != notKilled)
        {
            //kill the target
            collision.gameObject.GetComponent<BaseUnit>().hp = 0;
            collision.gameObject.GetComponent<BaseUnit>().Die();

            //if the target has a rigidbody
            if(collision.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                // The push is the fixed hitForce and ignores the hit direction.
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(hitForce, ForceMode2D.Impulse);
            }
        }
    }
}
