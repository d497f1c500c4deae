using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows floating messages in the world. The template carries a Text and a MessageRemover, which
/// floats each message up, fades it and removes it.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager Instance;

    [Header("Components")]
    public GameObject messageTemplate;

    void Awake()
    {
        Instance = this;
    }

    public void DisplayMessage(Vector3 position, string message, Color color)
    {
        GameObject shown = Instantiate(messageTemplate, position, Quaternion.identity);
        Text text = shown.GetComponent<Text>();
        text.text = message;
        text.color = color;
    }
}
