/// <summary>
/// Specifies the type of store account you are going to deal with.
/// </summary>
public enum EnumAccountType
{
    /// <summary>
    /// POP3 account type. This Account has no active folders, only an Inbox folder was available and represents the POP3 e-mail box. Use FolderKey -1 to access Inbox folder.<br/><br/>
    /// When accessing WMailItem member, you will only access the Inbox PST file and not POP. Use WMessageStatus member to verify the presence of new messages in the server.
    /// </summary>
    AccountType_POP3 = 0,
    /// <summary>
    /// IMAP account type. This account has the full functionality of an IMAP mail server folders structure.
    /// </summary>
    AccountType_IMAP = 1,
    /// <summary>
    /// Exchange account type. Accounts of this type can have multiple PST files with synchronized multiple additional mailboxes from multiple users.
    /// </summary>
    AccountType_EXCHANGE = 3,
    /// <summary>
    /// MAPI account type. Accounts of this type can have multiple PST files.
    /// </summary>
    AccountType_MAPI = 4,
    /// <summary>
    /// HTTP account type. Not fully supported by Outlook. This type is usually found together with MSN PST files.
    /// </summary>
    AccountType_HTTP = 2,
    /// <summary>
    /// LDAP account type. LDAP type accounts are the ones created by Outlook to access Active Directory services.
    /// </summary>
    AccountType_LDAP = 5,
    /// <summary>
    /// An Unknown account type has been identified.
    /// </summary>
    AccountType_UNKNOWN = 6
}
