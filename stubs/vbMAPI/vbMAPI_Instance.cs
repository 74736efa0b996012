// Stand-in for vbMAPI/MAPI: the commercial vbMAPI library and the MAPI subsystem of Outlook can't be had
// on these machines. This file holds the process-wide instance, its class factory, the folder that is the
// stand-in's world (VBMAPI_HOME) and the enums and types that the program names.
using System;
using System.IO;

/// <summary>
/// Stand-in for vbMAPI's process-wide instance; its class factory makes sessions.
/// </summary>
public class vbMAPI_Instance
{
	public vbMAPI_ClassFactory ClassFactory { get; } = new vbMAPI_ClassFactory();

	/// <summary>
	/// The stand-in's world: VBMAPI_HOME, or the folder vbMAPI beside the program.
	/// </summary>
	internal static string Home
		=> Environment.GetEnvironmentVariable("VBMAPI_HOME") is string home && home != string.Empty
			? home
			: Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vbMAPI");
}

/// <summary>
/// Stand-in for vbMAPI's class factory.
/// </summary>
public class vbMAPI_ClassFactory
{
	public vbMAPI_Session NewSession()
	{
		return new vbMAPI_SessionClass();
	}

	/// <summary>
	/// Wraps an Outlook item; there is no Outlook on these machines.
	/// </summary>
	public vbMAPI_MailItem NewOutlookWrapper(object OutlookObject, bool NoSave = false)
	{
		throw new NotSupportedException("No Outlook object model is available to wrap");
	}
}

/// <summary>
/// Stand-in for vbMAPI's session options; nothing reads them.
/// </summary>
public class vbMAPI_Options
{
}

/// <summary>
/// Stand-in for vbMAPI's Outlook signatures; nothing reads them.
/// </summary>
public class vbMAPI_OutlookSignatures
{
}

public enum EnumOpenStoreFlags
{
	OpenStoreFlags_MAPI_BEST_ACCESS = 0x10
}

public enum EnumPSTFileFormat
{
	PSTFileFormat_Default = 0
}

public enum EnumPSTEncryptionType
{
	PSTEncryption_Default = 0
}

public enum EnumRecipientType
{
	Recipient_TO = 1,
	Recipient_CC = 2,
	Recipient_BCC = 3
}

/// <summary>
/// MAPI property tags: the property ID in the high word, its type in the low word.
/// </summary>
public enum EnumMAPIPropTagSymbols
{
	PR_REPLY_RECIPIENT_ENTRIES_PLUSONE = 0x004F0102,
	PR_REPLY_RECIPIENT_NAMES = 0x0050001F
}
