using UnityEngine;

/// <summary>
/// A jump ability. It zeroes vertical velocity and applies a jumpForce impulse, optionally with a
/// character effect, an animation trigger and a sound. Update caches readiness from the base
/// CanUse. For a charged jump, readiness sticks once gained until a jump spends it; otherwise it is
/// recomputed every frame.
/// </summary>
public class MoveJumping : Ability {
    public Animator anim;
    public Rigidbody2D body;
    public AudioSource sound;
    public string animTriggerName;

    public Vector2 jumpForce;
    public EffectDisplayer charEffects;
    public string useCharEffect;
    public float effectTime;
    public bool chargedType; 

    public bool isCharged;
    
    // Start is called before the first frame update
    void Start() {
        base.Start();
        body = GetComponentInParent<Rigidbody2D>();
        anim = GetComponentInParent<Animator>();
        // user must already be set by base.Start, as its effects are read here.
        charEffects = user.effects;
    }

    // Update is called once per frame
    void Update() {
        if (chargedType) {
            if (!isCharged) {
                isCharged = base.CanUse();
            }
        } else {
            isCharged = base.CanUse();
        }
    }

    public override bool CanUse() {
        return isCharged;        
    }

    public override float UseAbility() {
        if (isCharged) {
            return 1;
        } else {
            return 0;
        }
    }

    public override bool ExecuteAbility() {
        isCharged = false;
        // Empty strings skip the effect and the trigger.
        if (useCharEffect != string.Empty) {
            charEffects.ActivateEffect(useCharEffect, effectTime);
        }
        if (animTriggerName != string.Empty) {
            anim.SetTrigger(animTriggerName);
        }
        if (sound != null) {
            sound.Play();
        }
        // Clearing vertical speed first makes every jump the same height, whether the body was
        // rising or falling.
        body.velocity = new Vector2(body.velocity.x, 0);
        body.AddForce(jumpForce, ForceMode2D.Impulse); 
        return true;
    }
}
