/*
 * Destroys its own game object autoDestroy seconds after Start if that value is positive;
 * otherwise only when DestroyObject is called.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {
    public float autoDestroy;

	// Use this for initialization
	void Start () {
        if (autoDestroy > 0)
        {
            Invoke("DestroyObject", autoDestroy);
        }
	}

    public virtual void DestroyObject()
    {
        Destroy(gameObject);
    }
}
