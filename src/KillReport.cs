using UnityEngine;

public class KillReport : MonoBehaviour
{
    private BaseUnit target;
    public bool isKill;

    // Start is called before the first frame update
    void Start()
    {
        target = GetComponent<BaseUnit>();
        target.OnDeath += ReportKill;
    }

    /// <summary>
    /// Called from OnDeath and reports maxHp as the damage amount.
    /// </summary>
    public void ReportKill() {
        MainGameManagerRunning.instance.ReportDamage(target.maxHp, isKill);
    }


}
