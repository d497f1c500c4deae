/// <summary>
/// An ability with the name a Hero uses for it.
/// </summary>
[System.Serializable]
public class NamedAbility
{
    public string abilityName;
    public Ability ability;
}
