using System;
using System.Diagnostics;

/// <summary>
/// Define vbMAPI class for unmanaged OL wrapper type, vbMAPI_Init
/// </summary>
public class vbMAPI_Init
{
	/// <summary>
	/// One process-wide instance backs every session and wrapper; all factory calls go through it.
	/// </summary>
	static vbMAPI_Instance m_GlobalInstance = new vbMAPI_Instance();

	[DebuggerStepThrough()]
	static public vbMAPI_Session NewSession()
	{
		return m_GlobalInstance.ClassFactory.NewSession();
	}

	[DebuggerStepThrough()]
	static public vbMAPI_MailItem NewOutlookWrapper(System.Object OutlookObject,bool NoSave = false)
	{
		return m_GlobalInstance.ClassFactory.NewOutlookWrapper(OutlookObject, NoSave);
	}
}
