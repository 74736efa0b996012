// Stand-in for vbMAPI/MAPI: a session over the profiles in VBMAPI_HOME/profiles.json, with their accounts,
// stores and address book, in place of the MAPI subsystem of Outlook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Stand-in session: LogOn opens a profile of profiles.json and its accounts' stores.
/// </summary>
public class vbMAPI_SessionClass : vbMAPI_Session
{
	private const int LogonFailedResult = -2147221219;
	private vbMAPI_Profile profile;
	private vbMAPI_StoresClass stores;

	/// <summary>
	/// This stub uses only ProfileName and ignores the other arguments, so ShowDialog shows no
	/// dialog and Password is never checked. The real LogOn goes through the MAPI subsystem, which
	/// can prompt the user to pick a profile.
	/// </summary>
	public void LogOn(string ProfileName = "", string Password = "", bool ShowDialog = false, bool NewSession = true, int ParentWindowHandle = 0, bool AllowOthers = false)
	{
		profile = string.IsNullOrEmpty(ProfileName)
			? Profiles.DefaultProfile
			: Profiles.Cast<vbMAPI_Profile>().FirstOrDefault(p => string.Equals(p.Name, ProfileName, StringComparison.OrdinalIgnoreCase));
		if (profile == null)
		{
			throw new COMException("No profile named '" + ProfileName + "'", LogonFailedResult);
		}
		stores = new vbMAPI_StoresClass(this, profile.Accounts.Select(a => a.Store).Append(profile.Store).Where(s => s != null).Distinct());
		foreach (vbMAPI_Account account in profile.Accounts)
		{
			account.DeliveryStore = stores.Item(account.Store);
		}
	}

	public vbMAPI_Stores Stores => stores;
	public vbMAPI_Accounts Accounts => new vbMAPI_Accounts(profile.Accounts);
	public string ProfileName => profile.Name;
	public vbMAPI_Folder GetDefaultFolder(EnumDefaultFolderType DefaultFolder) => stores.DefaultStore.GetDefaultFolder(DefaultFolder);
	public vbMAPI_AddressEntry CurrentUser => new vbMAPI_AddressEntry { Name = Accounts.DefaultMailAccount?.Name ?? string.Empty, SmtpAddress = Accounts.DefaultMailAccount?.SmtpAddress ?? string.Empty };
	public vbMAPI_AddressBook AddressBook => new vbMAPI_AddressBook(profile.AddressBook);

	/// <summary>
	/// Read from profiles.json each time, so they can be listed before LogOn.
	/// </summary>
	public vbMAPI_Profiles Profiles
		=> new vbMAPI_Profiles(JsonConvert.DeserializeObject<List<vbMAPI_Profile>>(File.ReadAllText(Path.Combine(vbMAPI_Instance.Home, "profiles.json"))));

	public event vbMAPI_SessionEvent_OnModelessFormEvent OnModelessFormEvent;

	/// <summary>
	/// From here on, each member throws NotSupportedException in this stub. In vbMAPI these members
	/// reach PST files, Exchange mailboxes, entry IDs, MSG files and send/receive through MAPI.
	/// </summary>
	public void LogOnPSTStore(string FilePath, EnumPSTFileFormat Format = EnumPSTFileFormat.PSTFileFormat_Default, string DisplayName = "", string Password = "", EnumPSTEncryptionType Encryption = EnumPSTEncryptionType.PSTEncryption_Default) => throw new NotSupportedException();
	public void LogOnExchangeMailbox(string User, string Server, bool EncryptConnection = false, bool IgnoreNoPF = false) => throw new NotSupportedException();
	public vbMAPI_Options Options => throw new NotSupportedException();
	public void OutlookSendReceiveAll() => throw new NotSupportedException();
	public vbMAPI_MailItem GetItemFromID(string EntryID, string EntryIDStore = "") => throw new NotSupportedException();
	public vbMAPI_Folder GetFolderFromID(string EntryID, string EntryIDStore = "") => throw new NotSupportedException();
	public vbMAPI_Store GetStoreFromID(string EntryID, EnumOpenStoreFlags OpenFlags = EnumOpenStoreFlags.OpenStoreFlags_MAPI_BEST_ACCESS) => throw new NotSupportedException();
	public bool CompareEntryIDs(string EntryID1, string EntryID2) => throw new NotSupportedException();
	public vbMAPI_MailItem GetMessageFromMsgFile(string FilePath, bool blnCreateNew = false) => throw new NotSupportedException();
	public vbMAPI_OutlookSignatures OutlookSignatures => throw new NotSupportedException();
	public vbMAPI_Store GetSharedMailbox(object NameOrAddressOrEntryIDOrObject, EnumCreateStoreFlags EntryIDFlags = (EnumCreateStoreFlags)12, EnumOpenStoreFlags OpenStoreFlags = (EnumOpenStoreFlags)177) => throw new NotSupportedException();
	public vbMAPI_Folder GetSharedDefaultFolder(object NameOrAddressOrEntryIDOrObject, EnumDefaultFolderType DefaultFolder) => throw new NotSupportedException();
	public object MAPIOBJECT { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
	public void DeliverNow() => throw new NotSupportedException();
}

/// <summary>
/// Stand-in profile: its accounts and address book, as profiles.json holds them.
/// </summary>
public class vbMAPI_Profile
{
	public string Name { get; set; }
	public bool Default { get; set; }

	/// <summary>
	/// The profile's own data file, a store that no account names; optional.
	/// </summary>
	public string Store { get; set; }
	public List<vbMAPI_Account> Accounts { get; set; } = new List<vbMAPI_Account>();
	public List<vbMAPI_AddressEntry> AddressBook { get; set; } = new List<vbMAPI_AddressEntry>();
}

public class vbMAPI_Profiles : IEnumerable
{
	private readonly List<vbMAPI_Profile> profiles;

	internal vbMAPI_Profiles(List<vbMAPI_Profile> profiles)
	{
		this.profiles = profiles;
	}

	public int Count => profiles.Count;
	public vbMAPI_Profile DefaultProfile => profiles.FirstOrDefault(p => p.Default) ?? profiles.FirstOrDefault();
	public IEnumerator GetEnumerator() => profiles.GetEnumerator();
}

/// <summary>
/// Stand-in mail account; Store names its delivery store, a folder under VBMAPI_HOME.
/// </summary>
public class vbMAPI_Account
{
	public string Name { get; set; }
	public string SmtpAddress { get; set; }
	public EnumAccountType AccountType { get; set; }
	public bool Default { get; set; }
	public string Store { get; set; }
	public bool IsExchange => AccountType == EnumAccountType.AccountType_EXCHANGE;
	[JsonIgnore]
	public vbMAPI_Store DeliveryStore { get; internal set; }
}

public class vbMAPI_Accounts : IEnumerable
{
	private readonly List<vbMAPI_Account> accounts;

	internal vbMAPI_Accounts(List<vbMAPI_Account> accounts)
	{
		this.accounts = accounts;
	}

	public int Count => accounts.Count;
	public vbMAPI_Account DefaultMailAccount => accounts.FirstOrDefault(a => a.Default) ?? accounts.FirstOrDefault();
	public IEnumerator GetEnumerator() => accounts.GetEnumerator();
}

/// <summary>
/// Stand-in address entry; its entry ID is the hex SHA-1 of its SMTP address.
/// </summary>
public class vbMAPI_AddressEntry
{
	public string Name { get; set; }
	public string SmtpAddress { get; set; }

	public string EntryID
	{
		get
		{
			using (SHA1 sha = SHA1.Create())
			{
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(SmtpAddress.ToLowerInvariant())).Select(b => b.ToString("X2")));
			}
		}
	}
}

public class vbMAPI_AddressBook
{
	private readonly List<vbMAPI_AddressEntry> entries;

	internal vbMAPI_AddressBook(List<vbMAPI_AddressEntry> entries)
	{
		this.entries = entries;
	}

	/// <summary>
	/// The entry whose display name or SMTP address matches, ignoring case; null when none does.
	/// </summary>
	public vbMAPI_AddressEntry ResolveName(string Name, bool ShowDialog = false)
	{
		return entries.FirstOrDefault(e => string.Equals(e.Name, Name, StringComparison.OrdinalIgnoreCase)
			|| string.Equals(e.SmtpAddress, Name, StringComparison.OrdinalIgnoreCase));
	}
}
