/*
 * Inverse of the ground check: ready only while nothing on groundLayers overlaps the circle of
 * radius 0.1 at groundPos.
 */
using UnityEngine;

public class ConditionNotGround : Condition
{
    public Transform groundPos;
    public LayerMask groundLayers;
    public override float CheckCondition()
    {
        if (!Physics2D.OverlapCircle(groundPos.position, .1f, groundLayers))
        {
            return 1;
        }
        return 0;
    }

    public override void Use()
    {

    }
}
