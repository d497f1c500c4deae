using UnityEngine;

/// <summary>
/// Visual of a radial attack. Grows each frame until its scale reaches maxSize, the attack radius.
/// </summary>
public class ShockWave : MonoBehaviour
{
    [Header("Stats")]
    public float maxSize;
    public float growSpeed = 10;

    void Update()
    {
        float size = transform.localScale.x + growSpeed * Time.deltaTime;
        if (size > maxSize)
        {
            size = maxSize;
        }
        transform.localScale = new Vector3(size, size, 1);
    }
}
