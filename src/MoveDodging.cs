/*
 * Dodge move. Each use plays the optional character effect, animation and sound, gives the parent
 * Rigidbody2D a dashForce impulse, and adds the effect status to the user. ExecuteAbility always
 * reports success.
 */
using UnityEngine;

public class MoveDodging : Ability
{
    public Rigidbody2D body;
    public AudioSource sound;
    public Vector2 dashForce;
    public float invTime;
    public Animator anim;
    public string animTriggerName;
    public EffectDisplayer charEffects;
    public string useCharEffect;
    public float effectTime;
    public StatusInfo effect;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // Looked up in the parents, so the Rigidbody2D and Animator can sit on any ancestor.
        body = GetComponentInParent<Rigidbody2D>();
        anim = GetComponentInParent<Animator>();
        charEffects = user.effects;
    }

    public override bool ExecuteAbility()
    {
        if (useCharEffect != string.Empty)
        {
            charEffects.ActivateEffect(useCharEffect, effectTime);
        }
        if (animTriggerName != string.Empty)
        {
            anim.SetTrigger(animTriggerName);
        }
        if (sound != null)
        {
            sound.Play();
        }
        body.AddForce(dashForce, ForceMode2D.Impulse);
        user.statusChk.AddStatus(effect);
        return true;
    }
}
