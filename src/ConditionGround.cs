/*
 * Ready (1) only while a circle of radius 0.1 at groundPos overlaps a collider on groundLayers,
 * otherwise 0.
 */
using UnityEngine;

public class ConditionGround : Condition
{
    public Transform groundPos;
    public LayerMask groundLayers;
    public override float CheckCondition()
    {
        if (Physics2D.OverlapCircle(groundPos.position, .1f, groundLayers))
        {
            return 1;
        }
        return 0;
    }

    public override void Use()
    {
        
    }
}
