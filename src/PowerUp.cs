using UnityEngine;

/// <summary>
/// Base for timed power-ups. Activate refuses while the internal cooldown runs. Otherwise it runs
/// ExecuteAbility, marks the power-up active, shows powerEffect and schedules Deactivate after
/// duration. Update counts currentDuration and the cooldown down, but the end itself comes from the
/// Invoke.
/// </summary>
public abstract class PowerUp : Ability
{

    [Header("PowerUp")]
    public float duration = 0;
    public float currentDuration = 0;
    public Sprite icon;
    
    public bool isActive;

    public GameObject powerEffect;

    public float internalCd;
    private float currentInternalCd;
    
    // Update is called once per frame
    public virtual void Update() {
        if (currentDuration > 0) {
            currentDuration -= Time.deltaTime;
        }

        if (currentInternalCd > 0) {
            currentInternalCd -= Time.deltaTime;
        }
    }

    public override bool Activate() {
        if (currentInternalCd > 0) {
            return false;
        }

        // The bool from ExecuteAbility is not checked; activation proceeds either way.
        ExecuteAbility();
        isActive = true;

        currentDuration = duration;
        // The cooldown starts at activation, e.g. internalCd 10 and duration 4 leave 6 s before it
        // can be used again.
        currentInternalCd = internalCd;
        Invoke("Deactivate", duration);
        
        if (powerEffect != null) {
            powerEffect.SetActive(true);
        }
        return true;
    }

    public virtual void Deactivate() {
        isActive = false;
        if (powerEffect != null) {
            powerEffect.SetActive(false);
        }
    }
}
