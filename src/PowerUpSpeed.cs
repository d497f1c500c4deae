using UnityEngine;

/// <summary>
/// Speed boost. ExecuteAbility saves the hero's maxSpeed and moveSpeed.x, sets both to 20, adds a
/// status, enables ultraCollider and applies an impulse; Deactivate restores the saved values.
/// While active, Update pushes the body upward whenever the user is below 3.8 on y.
/// </summary>
public class PowerUpSpeed : PowerUp
{
    [Header("Boost")]
    public GameObject ultraCollider;
    public Vector2 speedBoost;


    public Rigidbody2D body;

    public StatusInfo effect;

    private float previousMaxSpeed, previousMoveSpeedX;


    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        body = GetComponentInParent<Rigidbody2D>();
    }

    public override void Deactivate() {
        base.Deactivate();
        ultraCollider.SetActive(false);
        // The user must have a Hero component. Restoring the saved values discards any change made
        // to them during the boost, e.g. by SpeedIncreaser.
        user.GetComponent<Hero>().maxSpeed = previousMaxSpeed;
        user.GetComponent<Hero>().moveSpeed.x = previousMoveSpeedX;
    }

    public override void Update() {
        base.Update();

        if (isActive) {
            if (user.transform.position.y < 3.8f) {
                // The force is applied every frame the condition holds.
                body.AddForce(new Vector2(0, 80), ForceMode2D.Force);
            }
        }

    }

    public override bool ExecuteAbility() {
        ultraCollider.SetActive(true);
        previousMaxSpeed = user.GetComponent<Hero>().maxSpeed;
        previousMoveSpeedX = user.GetComponent<Hero>().moveSpeed.x;
        user.GetComponent<Hero>().maxSpeed = 20;
       
        user.GetComponent<Hero>().moveSpeed.x = 20;
        user.statusChk.AddStatus(effect);
        
        body.AddForce(speedBoost, ForceMode2D.Impulse);
        return true;
    }
}
