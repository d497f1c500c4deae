/*
 * Makes a text element drift upward and fade out in small realtime steps, then destroys its game
 * object once the text is fully transparent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MessageRemover : MonoBehaviour
{
    public float moveUpRate;
    public float alphaRate;
    public Text text;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(FloatUpAndGone());
    }

    IEnumerator FloatUpAndGone()
    {
        while (text.color.a > 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + moveUpRate * 0.01f);
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - alphaRate * 0.01f);
            // Realtime waits keep the fade running while Time.timeScale is 0; with alphaRate 1,
            // fading from alpha 1 takes about 100 steps.
            yield return new WaitForSecondsRealtime(0.01f);
        }
        Destroy(this.gameObject);
    }
}
