using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the list of active StatusInfo entries, decides which actions they block, and applies stun
/// side effects. Update ticks every entry, calls RemoveStatus for each expired one, then drops
/// expired entries. AddStatus stores a new StatusInfo built from the given one, so the caller's
/// template is not ticked.
/// </summary>
public class StatusChecker : MonoBehaviour
{
    public List<StatusInfo> effects;
    /// <summary>
    /// Effects listed here are rejected by AddStatus.
    /// </summary>
    public List<StatusEffect> immunities;

    public bool CanUse (AbilityType aType) {
        foreach (StatusInfo info in effects) {
            if (!isUseable(aType, info.effect)) {
                return false;
            }
        }
        return true;
    }
    public bool CanMove () {
        foreach (StatusInfo info in effects) {
            if (!isUseable(AbilityType.Movement, info.effect)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Only Stunned blocks anything, and only Attack and Movement; every other pairing is allowed.
    /// </summary>
    public bool isUseable(AbilityType aType, StatusEffect effect) {
        if (aType == AbilityType.Attack && effect == StatusEffect.Stunned) {
            return false;
        }
        if (aType == AbilityType.Movement && effect == StatusEffect.Stunned) {
            return false;
        }
        return true;
    }

    private void Update() {
        effects.ForEach((t) => { t.Tick(Time.deltaTime); });
        // RemoveStatus runs before RemoveAll so it can see which stuns are still running, e.g.
        // with two stuns where one expires, the animator stays frozen.
        effects.ForEach((t) => { if (t.isExpired) { RemoveStatus(t); } });
        effects.RemoveAll((t) => { return t.isExpired; });

    }

    public void RemoveStatus(StatusInfo stat) {
        // A stun that is still running keeps the unit stunned.
        if (stat.effect == StatusEffect.Stunned && !effects.Exists((t) => { return t.effect == StatusEffect.Stunned && !t.isExpired; })) {
            GetComponentInParent<Animator>().speed = 1;
            GetComponentInParent<EffectDisplayer>().DeactivateEffect("stun");
        }
    }

    public void AddStatus(StatusInfo stat) {
        if (immunities.Contains(stat.effect)) {
            return;
        }
        effects.Add(new StatusInfo(stat));
        if (stat.effect == StatusEffect.Stunned) {
            // A stun stops the body, freezes the animator, shows the stun effect and interrupts a
            // Villain if one is present.
            GetComponentInParent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponentInParent<Animator>().speed = 0;
            GetComponentInParent<EffectDisplayer>().ActivateEffect("stun");
            if (GetComponentInParent<Villain>() != null) {
                GetComponentInParent<Villain>().HeavyInterrupt();
            }
        }
    }

    public bool HasStatus(StatusEffect status) {
        bool ret = false;
        // True if any entry has that effect, however many share it.
        effects.ForEach((t) => { if (t.effect == status) { ret = true; } });
        return ret;
    }
    
}
