/*
 * Abstract Unity component; each subclass must supply a float-returning CheckCondition and a Use
 * action.
 */
using UnityEngine;

public abstract class Condition : MonoBehaviour
{
    public abstract float CheckCondition();
    public abstract void Use();
}
