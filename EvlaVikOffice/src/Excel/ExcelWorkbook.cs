using System;
using System.IO;
using System.Runtime.InteropServices;
using Syncfusion.Calculate;
using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
	/// <summary>
	/// An Excel Workbook. Instantiates either as a new workbook or as an existing one given a pathname.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ProgId("DORVADEX.Interop.Office.ExcelWorkbook")]
	public class ExcelWorkbook : IExcelWorkbook, IOfficeDocument<ExcelWorkbook>
	{
		private IWorkbook workbook;
		private readonly ExcelEngine excelEngine;
		
		/// <summary>
		/// All the worksheets contained in this workbook.
		/// </summary>
		public ExcelWorksheets Worksheets { get; set; }
		
		/// <summary>
		/// Property to obtain the currently active worksheet.
		/// </summary>
		public ExcelWorksheet ActiveWorksheet
		{
			get
			{
				return Worksheets.ActiveWorksheet;
			}
		}
		
		/// <summary>
		/// This workbook's pathname.
		/// </summary>
		public string PathName { get; set; }

		/// <summary>
		/// Workbook constructor. If pathNameOfExistingWorkbook is not "" then the workbook is read from the pathname.
		/// </summary>
		public ExcelWorkbook(ExcelEngine engine, string pathNameOfExistingWorkbook = "")
		{
			excelEngine = engine;
			Worksheets = new ExcelWorksheets(engine);
			// A null or empty path creates a new workbook instead of opening a file.
			if (string.IsNullOrEmpty(pathNameOfExistingWorkbook))
			{
				workbook = engine.Excel.Workbooks.Create();
				// A new workbook is cut down to exactly one sheet, named "_default".
				// SaveAsInternal looks for that name later.
				while (workbook.Worksheets.Count > 1)
				{
					workbook.Worksheets[0].Remove();
				}
				workbook.Worksheets[0].Name = "_default";
				// The new-workbook branch returns before Populate, so Worksheets starts empty for
				// a new workbook.
				return;
			}
			
			PathName = pathNameOfExistingWorkbook;
			workbook = engine.Excel.Workbooks.Open(pathNameOfExistingWorkbook);
			Worksheets.Populate(workbook);
		}

		/// <summary>
		/// Workbook constructor from input stream.
		/// </summary>
		public ExcelWorkbook(ExcelEngine engine, MemoryStream xlStream)
		{
			excelEngine = engine;
			Worksheets = new ExcelWorksheets(engine);
			workbook = engine.Excel.Workbooks.Open(xlStream); // only works from a Microsoft Excel file format, not the OLE derivative
			Worksheets.Populate(workbook);
		}
		
		/// <summary>
		/// Select a worksheet by sheet name.
		/// </summary>
		/// <param name="sheetName">The name of the sheet to make current.</param>
		/// <returns>The selected sheet, null if it is not found.</returns>
		public ExcelWorksheet SelectWorksheet(string sheetName)
		{
			// An unknown name returns null and leaves the active worksheet unchanged.
			if (!Worksheets.SheetExists(sheetName))
			{
				return null;
			}
			
			ExcelWorksheet selected = null;
			foreach (ExcelWorksheet sheet in Worksheets)
			{
				// The match ignores case, and if several sheets match, the last one wins.
				if (sheetName.Equals(sheet.Name, StringComparison.OrdinalIgnoreCase))
				{
					selected = sheet;
				}
			}

			Worksheets.ActiveWorksheet = selected;
			return selected;
		}

		/// <summary>
		/// Locks the workbook to prevent others from opening it (this only protects at the workbook level, not individual worksheets).
		/// </summary>
		/// <param name="password">This workbook's password</param>
		/// <returns>The password that was set.</returns>
		public string LockWorkbook(string password)
		{
			// The assignment's value is returned, which is the password as passed in.
			return (workbook.PasswordToOpen = password);
		}

		/// <summary>
		/// Sets the write protection password (others can open but won't be able to save unless they know the password).
		/// </summary>
		/// <param name="password">This workbook's password.</param>
		public void SetWritePassword(string password)
		{
			workbook.SetWriteProtectionPassword(password);
		}
		
		/// <summary>
		/// Save the workbook.
		/// </summary>
		public void Save()
		{
			// The first save, or a save after PathName changed, goes through SaveAs. This writes
			// to PathName and applies the "_default" cleanup.
			if(workbook.FullFileName != PathName)
			{
				SaveAs(PathName);
				return;
			}
			workbook.Save();
		}

		/// <summary>
		/// Save the current workbook by the given pathname.
		/// </summary>
		/// <param name="pathName">Pathname of the output workbook.</param>
		public void SaveAs(string pathName)
		{
			SaveAsInternal(pathName, ExcelSaveTypes.ExcelWorkbook);
		}

		/// <summary>
		/// Save the workbook as a given format by the given pathname.
		/// </summary>
		/// <param name="pathName">Pathname of the output workbook.</param>
		/// <param name="fileVersion">One of the Excel file formats (97-2003+).</param>
		/// <param name="type">Type of Excel file to write.</param>
		public void SaveAsFormat(string pathName, ExcelFileVersions fileVersion, ExcelSaveTypes type = ExcelSaveTypes.ExcelWorkbook)
		{
			PathName = pathName;
			// The cast is numeric, so the ExcelFileVersions values 0 to 5 must line up with
			// ExcelVersion.
			workbook.Version = (ExcelVersion)fileVersion;
			SaveAsInternal(pathName, type);
		}

		/// <summary>
		/// Close this workbook.
		/// </summary>
		public void Close()
		{
			// Sheet resources must be released before Worksheets is cleared, because
			// ReleaseResources does nothing once Worksheets is null.
			ReleaseResources();
			Worksheets = null;
			workbook.Close();
			workbook = null;
		}
		
		/// <summary>
		/// Checks the output file created by this workbook against the temp file location; no file is removed.
		/// </summary>
		[ComVisible(false)]
		public void Delete()
		{
			if (File.Exists(PathName))
			{
				PathName.Contains(OfficeHandler.TempFilePath);
			}
		}

		/// <summary>
		/// Evaluate the given formula value. This works by creating a temporary sheet and running a calculation on it that is stored in this workbook. It uses the given formula values pased in and computes their result.
		/// </summary>
		/// <param name="formulaValue">An Excel-compatible calculation.</param>
		/// <returns>The result of the calculation.</returns>
		public string Evaluate(string formulaValue)
		{
			// The temporary sheet name is "#temp_" followed by a number from 0 to 999, for example
			// "#temp_42".
			string sheetName = new Random().Next(1000).ToString();
			IWorksheet sheet = workbook.Worksheets.Create("#temp_" + sheetName);
			try
			{
				IRange range = sheet[1, 1];
				range.Formula = formulaValue;
				// Calculation is enabled only for the read of CalculatedValue and disabled again
				// straight after.
				sheet.EnableSheetCalculations();
				string value = range.CalculatedValue;
				sheet.DisableSheetCalculations();
				return value;
			}
			finally
			{
				// The temporary sheet is removed, also when the formula throws, so it does not
				// remain in the saved workbook.
				workbook.Worksheets.Remove(sheet);
			}
		}

		/// <summary>
		/// Release the memory resources contained in the execution of this workbook.
		/// </summary>
		public void ReleaseResources()
		{
			if (Worksheets == null) return; //bail on no work to do
			// Runs from the last sheet to the first and skips null entries.
			for (int sheetIndex = Worksheets.Count - 1; sheetIndex >= 0; sheetIndex--)
			{
				ExcelWorksheet currentSheet = (ExcelWorksheet) Worksheets[sheetIndex];
				if (currentSheet == null)
				{
					continue;
				}
				currentSheet.ReleaseResources();
			}
		}
		
		/// <summary>
		/// Versions of Excel.
		/// </summary>
		public enum ExcelFileVersions
		{
			/// <summary>
			/// Excel97 to 2003 XLS version.
			/// </summary>
			Excel97To2003 = 0,
			
			/// <summary>
			/// Excel2007 (used with templates as well).
			/// </summary>
			Excel2007 = 1,
			
			/// <summary>
			/// Excel2010.
			/// </summary>
			Excel2010 = 2,
			
			/// <summary>
			/// Excel2013.
			/// </summary>
			Excel2013 = 3,
			
			/// <summary>
			/// Excel2016.
			/// </summary>
			Excel2016 = 4,
			
			/// <summary>
			/// Excel2019.
			/// </summary>
			Excel2019 = 5
		}

		/// <summary>
		/// Types of Excel saved files.
		/// </summary>
		public enum ExcelSaveTypes
		{
			/// <summary>
			/// Excel Workbook.
			/// </summary>
			ExcelWorkbook,
			
			/// <summary>
			/// Excel Template.
			/// </summary>
			ExcelTemplate,
			
			/// <summary>
			/// OpenDocument Spreadsheet.
			/// </summary>
			ExcelODS,
			
			/// <summary>
			/// Excel Macro-Enabled Workbook.
			/// </summary>
			ExcelMacro,
			
			/// <summary>
			/// Excel Macro-Enabled Template.
			/// </summary>
			ExcelMacroTemplate,
			
			/// <summary>
			/// Excel Binary.
			/// </summary>
			ExcelBinary
		}

		private void SaveAsInternal(string pathName, ExcelSaveTypes type)
		{
			if (string.IsNullOrEmpty(pathName))
			{
				// Both null and empty paths are rejected before anything is written.
				throw new ArgumentNullException("pathName");
			}

			PathName = pathName;
			// The placeholder sheet is dropped only when other sheets exist, so the workbook is
			// never left with zero sheets.
			if (workbook.Worksheets.Count > 1 && workbook.Worksheets["_default"] != null)
			{
				workbook.Worksheets["_default"].Remove();
			}
			
			try
			{
				workbook.SaveAs(pathName, (ExcelSaveType)type);
			}
			catch (IOException ex) //Required for LicenseCheck.CatchLicenseError
			{
				// The IO error is passed to the license check and then rethrown unchanged.
				LicenseCheck.CatchLicenseError(ex);
				throw;
			}
		}
	}
}
