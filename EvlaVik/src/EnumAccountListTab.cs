/// <summary>
/// Specifies where in the Account property you can find the requested account.
/// </summary>
public enum EnumAccountListTab
{
    /// <summary>
    /// E-mail accounts list. Only MAPI and Exchange accounts are listed in this tab. You will have to call this property more than once to make sure you are getting all the accounts in this list.
    /// </summary>
    AccountListTab_Email,
    /// <summary>
    /// Stores accounts list. This tab just lists stores from email accounts. Any type of account can exist in this tab.
    /// </summary>
    AccountListTab_Stores
}
