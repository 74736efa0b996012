/// <summary>
/// Specifies the importance to be attributed to the message.
/// </summary>
public enum EnumImportance
{
    /// <summary>
    /// Sets message importance to Low.
    /// </summary>
    Importance_Low = 0,
    /// <summary>
    /// Sets message importance to Normal.
    /// </summary>
    Importance_Normal = 1,
    /// <summary>
    /// Sets message importance to High.
    /// </summary>
    Importance_High = 2
}
