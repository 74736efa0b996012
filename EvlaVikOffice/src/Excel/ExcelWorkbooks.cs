using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
	/// <summary>
	/// A collection of Excel Workbooks.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ProgId("DORVADEX.Interop.Office.ExcelWorkbooks")]
	public class ExcelWorkbooks : ArrayList
	{
		private readonly ExcelEngine excelEngine;
		
		/// <summary>
		/// Constructor takes the engine.
		/// </summary>
		public ExcelWorkbooks(ExcelEngine engine)
		{
			excelEngine = engine;
		}

		/// <summary>
		/// Creates a new InteropExcelWorkbook.
		/// </summary>
		public ExcelWorkbook Create()
		{
			// The new workbook starts with the single "_default" sheet and is added to this list.
			ExcelWorkbook book = new ExcelWorkbook(excelEngine);
			Add(book);
			return book;
		}

		/// <summary>
		/// Dereferences all the workbooks -- only the garbage collector can ultimately delete them but all of their resources are released.
		/// </summary>
		public void ReleaseResources()
		{
			// Runs from the last workbook to the first and skips null entries. The workbooks stay
			// in the list; only their sheet resources are released.
			for (int bookIndex = Count - 1; bookIndex >= 0; bookIndex--)
			{
				ExcelWorkbook book = (ExcelWorkbook) this[bookIndex];
				if (book == null) continue;
				book.ReleaseResources();
			}
		}

		/// <summary>
		/// Opens and existing workbook using a pathname and adds it to this collection.
		/// </summary>
		/// <param name="pathName">The pathname of the workbook to open.</param>
		public ExcelWorkbook Open(string pathName)
		{
			// An empty path here creates a new workbook rather than opening a file, because it
			// goes through the same constructor.
			ExcelWorkbook book = new ExcelWorkbook(excelEngine, pathName);
			Add(book);
			return book;
		}

		/// <summary>
		/// Opens an existing workbook from an input memory stream.
		/// </summary>
		/// <param name="xlStream">MemoryStream of an Excel file.</param>
		[ComVisible(false)]
		public ExcelWorkbook FromStream(MemoryStream xlStream)
		{
			// The stream goes straight to the engine, which must be able to open its format.
			ExcelWorkbook book = new ExcelWorkbook(excelEngine, xlStream);
			Add(book);
			return book;
		}
	}
}
