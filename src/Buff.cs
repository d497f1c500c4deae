using UnityEngine;

/// <summary>
/// Defines a buff template, Replicate() should copy the variables of one buff to its own.
/// Enhance() should use the variables to apply its effects to its target.
/// UnEnhance() should reverse all Enhancements.
/// Tick is called each frame with the passed time delta.
/// </summary>
public abstract class Buff<T> : MonoBehaviour
{

    [Header("Components")]
    /// <summary>
    /// The component this buff applies its effect on.
    /// </summary>
    public T buffTarget;

    [Header("Stats")]
    /// <summary>
    /// Duration of the buff, -1 for no duration
    /// </summary>
    [Tooltip("Duration of the buff, -1 for no duration")]
    public float duration;

    public bool isActive;
    private float remainingDuration;

    /// <summary>
    /// Replicates this buff from another buffs variables
    /// </summary>
    public abstract void Replicate(Buff<T> buff);

    /// <summary>
    /// Processes the buff
    /// </summary>
    public abstract void Enhance();

    /// <summary>
    /// Removes Enhancements
    /// </summary>
    public abstract void UnEnhance();

    /// <summary>
    /// Called each frame
    /// </summary>
    public abstract void Tick(float time);

    /// <summary>
    /// Enables the buff
    /// </summary>
    public void Activate()
    {
        // The target is looked up on this same GameObject before Enhance runs, so Enhance always
        // sees the current component.
        buffTarget = GetComponent<T>();

        remainingDuration = duration;
        isActive = true;
        Enhance();
    }

    private void Update()
    {
        if (isActive)
        {
            // Only durations of -1 or less are endless. A duration of 0 or -0.5 expires on the
            // first Update.
            if(duration > -1)
            {
                remainingDuration -= Time.deltaTime;
                if(remainingDuration <= 0)
                {
                    // This removes only this component. Tick still runs this frame because
                    // destruction happens at end of frame.
                    Destroy(this);
                }
            }
            Tick(Time.deltaTime);
        }
    }

    /// <summary>
    /// UnEnhance runs on every destruction, including when the GameObject is removed early or
    /// Activate was never called.
    /// </summary>
    private void OnDestroy()
    {
        UnEnhance();
    }
}
