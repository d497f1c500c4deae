using UnityEngine;

/// <summary>
/// Every increaseInterval seconds, raises the Hero's moveSpeed.x by speedUp and its maxSpeed by
/// maxSpeedUp, each only while below its own cap.
/// </summary>
public class SpeedIncreaser : MonoBehaviour
{
    [Header("Stats")]
    public float speedUp;
    public float maxSpeedUp;

    public float maxSpeed;
    public float maxMaxSpeed;
    public float increaseInterval;

    private float upTimer;
    [Header("Auto-Acquired")]
    public Hero target;

    // Start is called before the first frame update
    void Start()
    {
        target = GetComponent<Hero>();
    }

    // Update is called once per frame
    void Update()
    {
        upTimer += Time.deltaTime;
        if (upTimer >= increaseInterval) {
            // The cap is checked before adding, so it can be passed, e.g. moveSpeed.x 9.5, cap 10
            // and step 1 give 10.5.
            if (target.moveSpeed.x < maxSpeed) {
                target.moveSpeed.x += speedUp;
            }
            if (target.maxSpeed < maxMaxSpeed) {
                target.maxSpeed += maxSpeedUp;
            }
            upTimer -= increaseInterval;
        }
    }
}
