/// <summary>
/// One status effect and the time it has left.
/// </summary>
[System.Serializable]
public class StatusInfo
{
    public StatusEffect effect;
    public float timeLeft;

    public bool isExpired
    {
        get { return timeLeft <= 0; }
    }

    public StatusInfo(StatusInfo info)
    {
        effect = info.effect;
        timeLeft = info.timeLeft;
    }

    public void Tick(float time)
    {
        timeLeft -= time;
    }
}
