/*
 * Tracks a unit's health and energy and carries each hit through invulnerability, hurt sound, red
 * flash and death, with events that let other code react to damage and death. Start fills hp and
 * energy to their maxima and sets invulnerability, which Vulnerable clears after
 * spawnInvulnerability seconds. TakeDamage fires OnTakeDamage before lowering hp, and calls Die
 * once hp drops to zero or below. Die fires OnDeath and may spawn a random death effect. It then
 * hands removal to an ObjectDestroyer if one is attached, or destroys the GameObject itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseUnit : MonoBehaviour {
    [Header("Entity")]
    [Header("Stats")]
    public float hp;
    public float maxHp = 1;
    public float energy;
    public float maxEnergy = 10;

    public Affinity affinity;

    [Header("Optional Components")]
    public List<GameObject> deathEffects; // array for random selection
    public List<AudioClip> hurtSounds;
    public List<AudioClip> deathSounds;

    [Header("Auto-Acquired")]
    public StatusChecker statusChk;

    public EffectDisplayer effects;
    public AudioSource soundPlayer;

    [Header("Flags")]
    public bool displayMessages;
    public bool flashOnDamage;
    public bool isInvulnerable;

    public float spawnInvulnerability = 0.1f;

    public SimpleEvent OnDeath;
    public NumberEvent OnTakeDamage;

    /// <summary>
    /// Holds the running DamageFlash coroutine so that a later hit can stop it before starting a
    /// new one.
    /// </summary>
    private IEnumerator flash;

    public virtual void Awake() {
        statusChk = GetComponent<StatusChecker>();
        soundPlayer = GetComponent<AudioSource>();
        effects = GetComponent<EffectDisplayer>();
    }

    // Start is called before the first frame update
    public virtual void Start()
    {
        hp = maxHp;
        energy = maxEnergy;
        if (spawnInvulnerability > 0) {
            isInvulnerable = true;
            // Invoke calls the method by its string name, so it must match Vulnerable exactly;
            // because the call is virtual, an override in a subclass runs instead.
            Invoke("Vulnerable", spawnInvulnerability);
        }
    }

    public virtual void Invulnerable() {
        isInvulnerable = true;
    }

    public virtual void Vulnerable() {
        isInvulnerable = false;
    }

    
    public virtual void TakeDamage(float damage) {
        if (isInvulnerable) {
            return;
        }
        // Listeners get the raw damage before hp changes, including on the hit that kills.
        if (OnTakeDamage != null) {
            OnTakeDamage(damage);
        }
        if (hurtSounds.Count > 0 && soundPlayer != null) {
            soundPlayer.PlayOneShot(hurtSounds[Random.Range(0, hurtSounds.Count)]);
        }
        // Stopping the old flash leaves a single coroutine writing sprite colours; otherwise two
        // fades would overwrite each other.
        if (flashOnDamage && flash != null) {
            StopCoroutine(flash);
        }
        if (flashOnDamage) {
            flash = DamageFlash();
            StartCoroutine(flash);
        }
        hp -= damage;
        // hp is not clamped and may go negative, e.g. 3 hp taking 5 damage leaves -2 and calls
        // Die.
        if (hp <= 0) {
            Die();
        }
    }

    public virtual void AddHp(float amount) {
        hp += amount;
        // Only the top is clamped, so a negative amount can push hp to zero or below without
        // calling Die.
        if (hp > maxHp) {
            hp = maxHp;
        }
    }


     public virtual bool UseEnergy(float amount) {
        // If energy is short, nothing is spent, e.g. 3 energy asked for 5 returns false and leaves
        // 3.
        if(energy >= amount) {
            energy -= amount;
            return true;
        } else {
            if (displayMessages) {
                MessageManager.Instance.DisplayMessage(transform.position, "Not enough energy", Color.red);
            }
            return false;
        }
    }

    public virtual void AddEnergy(float amount) {
        energy += amount;
        if (energy > maxEnergy) {
            energy = maxEnergy;
        }
    }

    public virtual void Die() {
        if (OnDeath != null) {
            OnDeath();
        }
        // deathEffects must be assigned: its Count is read even when the list is empty.
        if (deathEffects.Count > 0) {
            Instantiate(deathEffects[Random.Range(0, deathEffects.Count)], transform.position, Quaternion.identity);
        }
        if (GetComponent<ObjectDestroyer>() != null) {
            GetComponent<ObjectDestroyer>().DestroyObject();
        } else {
            Destroy(gameObject);
        }
    }

    

    /// <summary>
    /// colorBalance steps from 10 down to 0 and back up to 10, setting green and blue to 0.9, 0.8 …
    /// 0 and then back to 1.0. Every step waits at least 0.01 s, so the fade takes about twenty
    /// steps, and alpha is set to 1 throughout.
    /// </summary>
    public virtual IEnumerator DamageFlash() {
        float colorBalance = 10;
        // The children's sprites are collected once, so a sprite added during the flash is not
        // tinted.
        List<SpriteRenderer> sprites = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>());
        while (colorBalance > 0) {
            colorBalance -= 1;
            foreach (SpriteRenderer spr in sprites) {
                spr.color = new Color(1, colorBalance * 0.1f, colorBalance * 0.1f);
            }
            yield return new WaitForSeconds(0.01f);
        }
        while (colorBalance < 10) {
            colorBalance += 1;
            foreach (SpriteRenderer spr in sprites) {
                spr.color = new Color(1, colorBalance * 0.1f, colorBalance * 0.1f);
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

}
