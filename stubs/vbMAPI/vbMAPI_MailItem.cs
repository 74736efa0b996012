// Stand-in for vbMAPI/MAPI: a mail item with its recipients, bodies, attachments and properties, saved
// into its folder, or sent into its store's Sent Items, as one JSON file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Stand-in mail item of a folder on disk.
/// </summary>
public class vbMAPI_MailItem
{
	private readonly vbMAPI_Folder folder;
	private readonly string fileName = Guid.NewGuid().ToString("N") + ".json";

	internal vbMAPI_MailItem(vbMAPI_Folder folder)
	{
		this.folder = folder;
		Recipients = new vbMAPI_Recipients(folder.Session);
		Body = new vbMAPI_Body(this);
		HTMLBody = new vbMAPI_Body(this);
	}

	public vbMAPI_Session Session => folder.Session;
	public vbMAPI_Recipients Recipients { get; }
	public vbMAPI_Properties Properties { get; } = new vbMAPI_Properties();
	public vbMAPI_Attachments Attachments { get; } = new vbMAPI_Attachments();
	public vbMAPI_Body Body { get; }
	public vbMAPI_Body HTMLBody { get; }
	public string Subject { get; set; }
	public EnumImportance Importance { get; set; } = EnumImportance.Importance_Normal;
	public bool HidePaperClip { get; set; }

	/// <summary>
	/// Writes the item into its folder.
	/// </summary>
	public void Save()
	{
		WriteTo(folder);
	}

	/// <summary>
	/// Sends the item: it lands in the Sent Items folder of its store.
	/// </summary>
	public void Send()
	{
		WriteTo(folder.Store.GetDefaultFolder(EnumDefaultFolderType.FolderType_SentMail));
	}

	private void WriteTo(vbMAPI_Folder target)
	{
		var item = new
		{
			Recipients = Recipients.Cast<vbMAPI_Recipient>().Select(r => new { Type = r.Type.ToString(), r.Name, Address = r.EmailAddress, r.IsResolved }),
			Subject,
			Importance = Importance.ToString(),
			Body = Body.Value,
			HTMLBody = HTMLBody.Value,
			HidePaperClip,
			Attachments = Attachments.Items.Select(a => new { a.FileName, a.Size, a.ContentID, a.Flags, a.Hidden }),
			Properties = Properties.Values
		};
		File.WriteAllText(Path.Combine(target.Path, fileName), JsonConvert.SerializeObject(item, Formatting.Indented));
	}
}

/// <summary>
/// Stand-in for a plain or HTML body of a mail item.
/// </summary>
public class vbMAPI_Body
{
	private readonly vbMAPI_MailItem item;

	internal vbMAPI_Body(vbMAPI_MailItem item)
	{
		this.item = item;
	}

	public string Value { get; set; }

	public EnumEncodedBodyFormat BodyFormat
		=> string.IsNullOrEmpty(item.HTMLBody.Value) ? EnumEncodedBodyFormat.BodyFormat_PlainText : EnumEncodedBodyFormat.BodyFormat_HTML;

	public EnumBodySource BodySource
		=> string.IsNullOrEmpty(item.HTMLBody.Value) ? EnumBodySource.BodySourceFrom_PlainText : EnumBodySource.BodySourceFrom_HTML;
}

/// <summary>
/// Stand-in recipient list: a recipient resolves against the profile's address book or as an SMTP address.
/// </summary>
public class vbMAPI_Recipients : IEnumerable
{
	private readonly vbMAPI_Session session;
	internal readonly List<vbMAPI_Recipient> Items = new List<vbMAPI_Recipient>();

	internal vbMAPI_Recipients(vbMAPI_Session session)
	{
		this.session = session;
	}

	public vbMAPI_Recipient Add(string Name, EnumRecipientType Type = EnumRecipientType.Recipient_TO)
	{
		var recipient = new vbMAPI_Recipient(this, Name, Type);
		Items.Add(recipient);
		return recipient;
	}

	/// <summary>
	/// Resolves each recipient; true when all of them resolved.
	/// </summary>
	public bool ResolveAll(bool ShowDialog = false)
	{
		foreach (vbMAPI_Recipient recipient in Items)
		{
			vbMAPI_AddressEntry entry = session.AddressBook.ResolveName(recipient.Name);
			if (entry != null)
			{
				recipient.Resolve(entry.Name, entry.SmtpAddress);
			}
			else if (Regex.IsMatch(recipient.Name, @"^[^@\s<>]+@[^@\s<>]+\.[^@\s<>]+$"))
			{
				recipient.Resolve(recipient.Name, recipient.Name);
			}
		}
		return Items.All(r => r.IsResolved);
	}

	/// <summary>
	/// Enumerates a copy, so a recipient can be deleted while the list is walked.
	/// </summary>
	public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();
}

public class vbMAPI_Recipient
{
	private readonly vbMAPI_Recipients owner;

	internal vbMAPI_Recipient(vbMAPI_Recipients owner, string name, EnumRecipientType type)
	{
		this.owner = owner;
		Name = name;
		Type = type;
	}

	public string Name { get; private set; }
	public EnumRecipientType Type { get; }
	public string EmailAddress { get; private set; } = string.Empty;
	public bool IsResolved { get; private set; }

	internal void Resolve(string name, string address)
	{
		Name = name;
		EmailAddress = address;
		IsResolved = true;
	}

	public void Delete()
	{
		owner.Items.Remove(this);
	}
}

/// <summary>
/// Stand-in attachment list: each attachment reads its file when added.
/// </summary>
public class vbMAPI_Attachments
{
	private const int FileNotFoundResult = -2147212790;
	internal readonly List<vbMAPI_Attachment> Items = new List<vbMAPI_Attachment>();

	public vbMAPI_Attachment Add(string Source, EnumAttachmentMethod Type = EnumAttachmentMethod.AttachmentMethod_ByValue, int Position = -1, string DisplayName = "")
	{
		if (!File.Exists(Source))
		{
			throw new COMException("Attachment file '" + Source + "' not found", FileNotFoundResult);
		}
		var attachment = new vbMAPI_Attachment
		{
			FileName = string.IsNullOrEmpty(DisplayName) ? Path.GetFileName(Source) : DisplayName,
			Size = File.ReadAllBytes(Source).Length
		};
		Items.Add(attachment);
		return attachment;
	}
}

public class vbMAPI_Attachment
{
	public string FileName { get; internal set; }
	public int Size { get; internal set; }
	public string ContentID { get; set; }
	public int Flags { get; set; }
	public bool Hidden { get; set; }
}

/// <summary>
/// Stand-in property list: holds the properties that were set, by tag.
/// </summary>
public class vbMAPI_Properties
{
	internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

	public int Count => Values.Count;

	public vbMAPI_Property Item(EnumMAPIPropTagSymbols PropTag)
	{
		return new vbMAPI_Property(this, PropTag.ToString());
	}
}

public class vbMAPI_Property
{
	private readonly vbMAPI_Properties owner;
	private readonly string tag;

	internal vbMAPI_Property(vbMAPI_Properties owner, string tag)
	{
		this.owner = owner;
		this.tag = tag;
	}

	public object Value
	{
		get => owner.Values.TryGetValue(tag, out object value) ? value : null;
		set => owner.Values[tag] = value;
	}
}
