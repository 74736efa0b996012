using System.Runtime.InteropServices;

namespace EvlaVik.Office.Pdf
{
	/// <summary>
	/// PDF Tables holder for A-OL code. Holds all the tables on a given piece of a PDF. Not currently used and incomplete.
	/// </summary>
	[ComVisible(false)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class PdfTables
	{
	}
}
