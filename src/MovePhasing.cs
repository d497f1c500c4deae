using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the listed colliders triggers for phaseTime seconds and restores them through an Invoke by
/// name. Activate bypasses ExecuteAbility and always reports success.
/// </summary>
public class MovePhasing : Ability {
    public float phaseTime;
    public List<Collider2D> targetColls;


    // Start is called before the first frame update
    void Start() {
        base.Start();
    }

    public override bool Activate() {
        foreach (Collider2D coll in targetColls) {
            coll.isTrigger = true;
        }
        // Activating again before the first phase ends schedules a second Deactivate; the earlier
        // one restores the colliders first.
        Invoke("Deactivate", phaseTime);
        return true;
    }

    public void Deactivate() {
        foreach (Collider2D coll in targetColls) {
            coll.isTrigger = false;
        }
    }

    public override bool ExecuteAbility() {
        return false;
    }
}
