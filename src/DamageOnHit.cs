using UnityEngine;

public class DamageOnHit : MonoBehaviour
{
    [Header("Stats")]
    public Affinity notDamaged;
    public float damage;
    public float minimumSpeed;
    public float speedReduction;
    public Vector2 hitForce;
    
    [Header("Components")]
    public Rigidbody2D body;


    // Start is called before the first frame update
    void Start()
    {
        body = GetComponentInParent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hits only while this body's x velocity exceeds minimumSpeed, and the sign matters. Units
    /// with the notDamaged affinity are skipped. Every hit slows this body by speedReduction.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if (body.velocity.x > minimumSpeed && collision.gameObject.GetComponent<BaseUnit>() != null && collision.gameObject.GetComponent<BaseUnit>().affinity != notDamaged) {
            // Damage is truncated to a whole number: 2.7 deals 2.
            collision.gameObject.GetComponent<BaseUnit>().TakeDamage((int)damage);
            body.velocity = new Vector2(body.velocity.x - speedReduction, body.velocity.y);
            if (collision.gameObject.GetComponent<Rigidbody2D>() != null) {
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(hitForce, ForceMode2D.Impulse);
            }
        }
    
    }
}
