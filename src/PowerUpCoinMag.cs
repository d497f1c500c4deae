using UnityEngine;

/// <summary>
/// While active, pulls Coin pickups inside its trigger toward its own position at moveAmp units per
/// second. It moves the rigidbody's transform directly; the active state comes from PowerUp.
/// </summary>
public class PowerUpCoinMag : PowerUp
{

    public float moveAmp = 5;
    
    public override bool ExecuteAbility() {
        return true;
    }

    private void OnTriggerStay2D(Collider2D collision) {
        if (isActive && collision.attachedRigidbody != null && collision.attachedRigidbody.GetComponent<Pickupable>() != null 
            && collision.attachedRigidbody.GetComponent<Pickupable>().type == PickupType.Coin) {
            // E.g. moveAmp 5 with a 0.02 s step moves a coin 0.1 units per call.
            collision.attachedRigidbody.transform.position = Vector2.MoveTowards(collision.attachedRigidbody.transform.position,
                transform.position, Time.deltaTime * moveAmp);
        }
    }
}
