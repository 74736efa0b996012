// Stand-in for vbMAPI/MAPI: message stores and their folders are folders on disk under VBMAPI_HOME, one
// per store, each holding "Outbox" and "Sent Items" with one JSON file per item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Stand-in store: the folder VBMAPI_HOME/Name.
/// </summary>
public class vbMAPI_StoreClass : vbMAPI_Store
{
	internal vbMAPI_StoreClass(vbMAPI_Session session, string name)
	{
		Session = session;
		Name = name;
	}

	public string Name { get; }
	public vbMAPI_Session Session { get; }
	public vbMAPI_Properties Properties { get; } = new vbMAPI_Properties();

	public vbMAPI_Folder GetDefaultFolder(EnumDefaultFolderType DefaultFolder)
	{
		string folderName = DefaultFolder == EnumDefaultFolderType.FolderType_Outbox ? "Outbox"
			: DefaultFolder == EnumDefaultFolderType.FolderType_SentMail ? "Sent Items"
			: throw new NotSupportedException(DefaultFolder + " is not kept by the stand-in");
		return new vbMAPI_Folder(this, folderName);
	}

	public event vbMAPI_StoreEvent_OnNewMail OnNewMail;

	public vbMAPI_Property NamedProperties(string PropertySetGUID, object ID, EnumMAPIPropDataTypes DataType) => throw new NotSupportedException();
	public string MdbProvider => throw new NotSupportedException();
	public string EntryID => throw new NotSupportedException();
	public string SearchKey => throw new NotSupportedException();
	public string GetDefaultFolderEntryID(EnumDefaultFolderType DefaultFolder) => throw new NotSupportedException();
	public vbMAPI_MailItem GetItemFromID(string EntryID) => throw new NotSupportedException();
	public vbMAPI_Folder GetFolderFromID(string EntryID) => throw new NotSupportedException();
	public bool CompareEntryIDs(string EntryID1, string EntryID2) => throw new NotSupportedException();
	public vbMAPI_Folder IPMRootFolder => throw new NotSupportedException();
	public vbMAPI_Folder RootFolder => throw new NotSupportedException();
	public void AbortSubmit(string EntryID) => throw new NotSupportedException();
	public object MAPIOBJECT => throw new NotSupportedException();
}

/// <summary>
/// Stand-in for the stores of the logged-on profile; the first is the default account's.
/// </summary>
public class vbMAPI_StoresClass : vbMAPI_Stores
{
	private readonly List<vbMAPI_Store> stores;

	internal vbMAPI_StoresClass(vbMAPI_Session session, IEnumerable<string> names)
	{
		Session = session;
		stores = names.Select(n => (vbMAPI_Store)new vbMAPI_StoreClass(session, n)).ToList();
	}

	public int Count => stores.Count;
	public vbMAPI_Store DefaultStore => Session.Accounts.DefaultMailAccount?.DeliveryStore ?? stores[0];
	public vbMAPI_Session Session { get; set; }

	public vbMAPI_Store Item(object IndexOrName, int OpenFlags = 0)
		=> IndexOrName is int index ? stores[index - 1] : stores.First(s => s.Name == (string)IndexOrName);

	public IEnumerator GetEnumerator() => stores.GetEnumerator();
}

/// <summary>
/// Stand-in folder: a folder on disk inside its store's folder.
/// </summary>
public class vbMAPI_Folder
{
	internal vbMAPI_Folder(vbMAPI_Store store, string name)
	{
		Store = store;
		Name = name;
		Path = System.IO.Path.Combine(vbMAPI_Instance.Home, store.Name, name);
		Directory.CreateDirectory(Path);
		Items = new vbMAPI_FolderItems(this);
	}

	internal string Path { get; }
	public string Name { get; }
	public string Description => string.Empty;
	public vbMAPI_Store Store { get; }
	public vbMAPI_Session Session => Store.Session;
	public EnumFolderKind FolderKind => EnumFolderKind.FolderKind_Generic;
	public vbMAPI_FolderItems Items { get; }
	public int ContentCount => Items.Count;
	public bool HasSubfolders => Directory.GetDirectories(Path).Length > 0;
}

public class vbMAPI_FolderItems
{
	private readonly vbMAPI_Folder folder;

	internal vbMAPI_FolderItems(vbMAPI_Folder folder)
	{
		this.folder = folder;
	}

	public int Count => Directory.GetFiles(folder.Path, "*.json").Length;

	/// <summary>
	/// A new, unsaved mail item of this folder; Type names a message class, and only mail is made.
	/// </summary>
	public vbMAPI_MailItem Add(object Type = null)
	{
		return new vbMAPI_MailItem(folder);
	}
}
