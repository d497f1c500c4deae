using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends BaseUnit with force-based movement, named abilities that share an end period, and a
/// delayed death. Awake puts each NamedAbility in a dictionary keyed by name and forwards every
/// ability's OnDamageDealt to OnDealDamage. Each frame, Update counts down the end period, copies
/// the Invulnerable status from the StatusChecker into isInvulnerable, and halves sprite alpha
/// while it holds. Die marks the hero dead, plays the death animation and disables colliders, then
/// runs BaseUnit.Die after deathDelay.
/// </summary>
public class Hero : BaseUnit
{
    [Header("Character")]
    [Header("Stats")]
    public List<NamedAbility> abilities = new List<NamedAbility>();

    public Vector2 moveSpeed;

    public float maxSpeed;
    public float deathDelay = 3;
    public bool disableCollidersOnDeath = true;

    [Header("Auto-Acquired")]
    public Animator anim;
    public Rigidbody2D body;

    [Header("Flags")]
    public bool isDead;

    /// <summary>
    /// Seconds left during which abilities without ignoreEndPeriod are refused; Update counts it
    /// down and a successful use resets it.
    /// </summary>
    public float abilityEndPeriod;

    public NumberEvent OnDealDamage;

    private Dictionary<string, Ability> abilitiesD = new Dictionary<string, Ability>();

    public override void Awake() {
        base.Awake();
        foreach (NamedAbility ability in abilities) {
            // Dictionary.Add throws if two abilities share a name.
            abilitiesD.Add(ability.abilityName, ability.ability);
            ability.ability.OnDamageDealt += DealDamage;
        }
    }

    // Start is called before the first frame update
    public override void Start() {
        base.Start();
        // body and anim are only fetched in Start, so Move or Die before Start would find them
        // null.
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();     
    }

    // Update is called once per frame
    public virtual void Update() {
        if (abilityEndPeriod > 0) {
            abilityEndPeriod -= Time.deltaTime;
        }
        // This overwrites the flag every frame, including values set by spawn invulnerability,
        // Invulnerable or Vulnerable, so the status list decides.
        isInvulnerable = statusChk.HasStatus(StatusEffect.Invulnerable);
            
        if (isInvulnerable) {
            foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>()) {
                // Only alpha changes, so a red damage flash in progress keeps its tint.
                rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, 0.5f);
            }
        } else {
            foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>()) {
                rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, 1);
            }
        }
    }

    public override void AddHp(float amount) {
        if (!isDead) {
            base.AddHp(amount);
        }
    }

    /// <summary>
    /// The indexer throws for an unknown name, unlike GetAbility, which returns null. An ability
    /// that ignores the end period can fire during one and then restarts it. E.g. with 0.4 s left,
    /// an ordinary ability is refused.
    /// </summary>
    public bool UseAbility(string abilityName) {
        if (isDead) {
            return false;
        }
        if (abilitiesD[abilityName].ignoreEndPeriod) {
            if (abilitiesD[abilityName].Activate()) {
                abilityEndPeriod = abilitiesD[abilityName].endPeriod;
                return true;
            } else {
                return false;
            }
        } else {
            if (abilityEndPeriod > 0) {
                return false;
            }
            if (abilitiesD[abilityName].Activate()) {
                abilityEndPeriod = abilitiesD[abilityName].endPeriod;
                return true;
            } else {
                return false;
            }
        }
    }

    public Ability GetAbility(string abilityName) {
        Ability a;
        if (abilitiesD.TryGetValue(abilityName, out a)) {
            return a;
        }
        return null;
    }

    public virtual void Move(Vector2 moveSpeedAmp) {
        if (Mathf.Abs(body.velocity.x) < maxSpeed && statusChk.CanMove()) {
            body.AddForce(Vector2.Scale(moveSpeed, moveSpeedAmp), ForceMode2D.Force);
        }
    }

    public virtual void Move() {
        if (Mathf.Abs(body.velocity.x) < maxSpeed && statusChk.CanMove()) {
            body.AddForce(moveSpeed, ForceMode2D.Force);
        }
    }

    public override void Die() {
        // Only a hero with hp at zero or below that is not already dead proceeds, so later lethal
        // hits during the delay do nothing.
        if (hp > 0) {
            return;
        }
        if (isDead) {
            return;
        }
        if (deathSounds.Count > 0 && soundPlayer != null) {
            soundPlayer.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Count)]);
        }
        if (deathDelay > 0) {
            // Invoke by name keeps the body alive for deathDelay seconds, e.g. 3, before OnDeath
            // fires and it is removed.
            Invoke("DelayedDeath", deathDelay);
        } else {
            DelayedDeath();
        }
        anim.SetBool("isDead", true);
        isDead = true;
        if (disableCollidersOnDeath) {
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            // With colliders off, the corpse can take no further hits or contacts during the
            // delay.
            System.Array.ForEach(colliders, (c) => { c.enabled = false; });
        }
    }

    public virtual void DelayedDeath() {
        // base.Die goes straight to BaseUnit.Die, bypassing Hero's hp and isDead checks.
        base.Die();
    }

    private void DealDamage(float damage) {
        if (OnDealDamage != null) {
            OnDealDamage(damage);
        }
    }

    public override void Invulnerable() {
        base.Invulnerable();
        // effects must have been found in Awake, since the shield visual is toggled alongside the
        // flag.
        effects.ActivateEffect("shield");
    }

    public override void Vulnerable() {
        base.Vulnerable();
        effects.DeactivateEffect("shield");
    }
}
