/*
 * Turns named entries in the effects list on or off, and can switch one off again after a delay
 * using a coroutine. Each lookup matches by name and takes the first entry found; unknown names
 * are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectDisplayer : MonoBehaviour {
    public List<GameObjectItem> effects = new List<GameObjectItem>();

    public void ActivateEffect(string effectName)
    {
        GameObjectItem g = effects.Find(e => e.name == effectName);
        if (g != null)
        {
            g.SetActive(true);
        }
    }

    public void ActivateEffect(string effectName, float effectTime)
    {
        GameObjectItem g = effects.Find(e => e.name == effectName);
        if (g != null)
        {
            g.SetActive(true);
        }
        // Deactivation is scheduled even when no entry matched; in that case the later
        // DeactivateEffect finds nothing and does nothing.
        StartCoroutine(WaitToDeactivate(effectName, effectTime));
    }

    public void DeactivateEffect(string effectName)
    {
        GameObjectItem g = effects.Find(e => e.name == effectName);
        if (g != null)
        {
            g.SetActive(false);
        }
    }

    IEnumerator WaitToDeactivate(string effectName, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        DeactivateEffect(effectName);
    }

}
