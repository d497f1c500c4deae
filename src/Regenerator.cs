using UnityEngine;

/// <summary>
/// Restores hp and energy to the parent BaseUnit. An interval of zero or less means a continuous
/// rate per second. A positive interval adds the full amount each time that many seconds pass.
/// </summary>
public class Regenerator : MonoBehaviour
{
    [Header("Stats")]
    public float hpRegen;
    public float enRegen;
    public float hpRegenInterval;
    public float enRegenInterval;

    private float hpTimer;
    private float enTimer;

    [Header("Auto-Acquired")]
    public BaseUnit target;

    // Start is called before the first frame update
    void Start()
    {
        target = GetComponentInParent<BaseUnit>();
    }

    // Update is called once per frame
    void Update()
    {
        if (hpRegenInterval <= 0) {
            target.AddHp(hpRegen * Time.deltaTime);
        } else {
            hpTimer += Time.deltaTime;
            if (hpTimer >= hpRegenInterval) {
                target.AddHp(hpRegen);
                // Subtracting keeps the overshoot, e.g. interval 1 and timer 1.3 leave 0.3 toward
                // the next grant; at most one grant happens per frame.
                hpTimer -= hpRegenInterval;
            }
        }

        if (enRegenInterval <= 0) {
            target.AddEnergy(enRegen * Time.deltaTime);
        } else {
            enTimer += Time.deltaTime;
            if (enTimer >= enRegenInterval) {
                target.AddEnergy(enRegen);
                enTimer -= enRegenInterval;
            }
        }
    }
}
