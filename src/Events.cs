/// <summary>
/// Event carrying an amount, such as damage dealt or taken.
/// </summary>
public delegate void NumberEvent(float amount);

/// <summary>
/// Event with no data, such as a unit's death.
/// </summary>
public delegate void SimpleEvent();
