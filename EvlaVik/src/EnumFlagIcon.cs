/// <summary>
/// Specifies the Follow Up Flag Icon to be displayed in Outlook next to the sent message.
/// </summary>
public enum EnumFlagIcon
{
    /// <summary>
    /// No color/icon flag is to be used.
    /// </summary>
    FlagIcon_NoFlagIcon = 0,
    /// <summary>
    /// Sets flag color icon to Purple.
    /// </summary>
    FlagIcon_PurpleFlagIcon,
    /// <summary>
    /// Sets flag color icon to Orange.
    /// </summary>
    FlagIcon_OrangeFlagIcon,
    /// <summary>
    /// Sets flag color icon to Green.
    /// </summary>
    FlagIcon_GreenFlagIcon,
    /// <summary>
    /// Sets flag color icon to Yellow.
    /// </summary>
    FlagIcon_YellowFlagIcon,
    /// <summary>
    /// Sets flag color icon to Blue.
    /// </summary>
    FlagIcon_BlueFlagIcon,
    /// <summary>
    /// Sets flag color icon to Red.
    /// </summary>
    FlagIcon_RedFlagIcon,
}
