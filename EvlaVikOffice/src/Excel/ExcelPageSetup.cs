using System.Runtime.InteropServices;
using Syncfusion.ExcelToPdfConverter;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Interfaces;

namespace EvlaVik.Office.Excel
{
	/// <summary>
	/// Excel page setup. Holds page setup values for Excel sheets.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class ExcelPageSetup
	{
		private readonly IPageSetup pageSetup;
		private LayoutOptions fitToPageFlags;
		
		/// <summary>
		/// Constructor takes the worksheet object.
		/// </summary>
		public ExcelPageSetup(IWorksheet worksheet)
		{
			// Every property below reads and writes the worksheet's own page setup directly, so
			// changes take effect on the sheet at once.
			pageSetup = worksheet.PageSetup;
		}

		/// <summary>
		/// True if row and column headers are printed in the sheet.
		/// </summary>
		public bool PrintHeadings
		{
			get { return pageSetup.PrintHeadings; }
			set { pageSetup.PrintHeadings = value; }
		}

		/// <summary>
		/// True to print gridlines.
		/// </summary>
		public bool PrintGridlines
		{
			get { return pageSetup.PrintGridlines; }
			set { pageSetup.PrintGridlines = value; }
		}
		
		/// <summary>
		/// Comment print location enumeration.
		/// </summary>
		public enum CommentPrintLocation
		{
			/// <summary>
			/// In Place.
			/// </summary>
			InPlace,
			
			/// <summary>
			/// No comments.
			/// </summary>
			NoComments,
			
			/// <summary>
			/// At End.
			/// </summary>
			AtEnd
		}

		/// <summary>
		/// Indicates where comments are printed - In Place if they are stored on a per cell basis, at the end of the worksheet, or they are not printed.
		/// </summary>
		public CommentPrintLocation PrintCommentLocation
		{
			// The cast is numeric, so the member order InPlace, NoComments, AtEnd (0, 1, 2) must
			// match ExcelPrintLocation.
			get { return (CommentPrintLocation)pageSetup.PrintComments; }
			set { pageSetup.PrintComments = (ExcelPrintLocation)value; }
		}
		
		/// <summary>
		/// The columns being used by the report.
		/// </summary>
		public string TitleColumns
		{
			get { return pageSetup.PrintTitleColumns; }
			set { pageSetup.PrintTitleColumns = value; }
		}
		
		/// <summary>
		/// The rows being used by the report.
		/// </summary>
		public string TitleRows
		{
			get { return pageSetup.PrintTitleRows; }
			set { pageSetup.PrintTitleRows = value; }
		}

		/// <summary>
		/// Gets or sets the bottom margin in inches.
		/// </summary>
		public double BottomMargin
		{
			get { return pageSetup.BottomMargin; }
			set { pageSetup.BottomMargin = value; }
		}

		/// <summary>
		/// Gets or sets the top margin in inches.
		/// </summary>
		public double TopMargin
		{
			get { return pageSetup.TopMargin; }
			set { pageSetup.TopMargin = value; }
		}

		/// <summary>
		/// Gets or sets the left margin in inches.
		/// </summary>
		public double LeftMargin
		{
			get { return pageSetup.LeftMargin; }
			set { pageSetup.LeftMargin = value; }
		}

		/// <summary>
		/// Gets or sets the right margin in inches.
		/// </summary>
		public double RightMargin
		{
			get { return pageSetup.RightMargin; }
			set { pageSetup.RightMargin = value; }
		}
		
		/// <summary>
		/// Possible paper orientations..
		/// </summary>
		public enum PageOrientation
		{
			/// <summary>
			/// Portrait orientation.
			/// </summary>
			Portrait = 1, 
			
			/// <summary>
			/// Landscape orientation.
			/// </summary>
			Landscape = 2, 
		}

		/// <summary>
		/// Gets or sets the page orientation.
		/// </summary>
		public PageOrientation Orientation
		{
			// Numeric cast: Portrait = 1 and Landscape = 2 must keep the values of
			// ExcelPageOrientation.
			get { return (PageOrientation)pageSetup.Orientation; }
			set { pageSetup.Orientation = (ExcelPageOrientation)value; }
		}

		/// <summary>
		/// Gets or sets the zoom value for this worksheet.
		/// </summary>
		public int Zoom
		{
			get { return pageSetup.Zoom; }
			set { pageSetup.Zoom = value; }
		}
		
		/// <summary>
		/// Gets or sets the value of fit to pages wide for the whole worksheet.
		/// </summary>
		public int FitToPagesWide
		{
			get { return pageSetup.FitToPagesWide; }
			set
			{
				pageSetup.FitToPagesWide = value;
				// Only the value 1 changes the layout flags. Other values leave the previously
				// stored flag in place.
				if (value == 1) FitToPageFlags = LayoutOptions.FitAllColumnsOnOnePage; //special case with column filling pages
			}
		}
		
		/// <summary>
		/// Gets or sets the value of fit to pages tall for the whole worksheet.
		/// </summary>
		public int FitToPagesTall
		{
			get { return pageSetup.FitToPagesTall; }
			set
			{
				pageSetup.FitToPagesTall = value;
				// Whichever of the two setters last received 1 decides the stored flag. For
				// example, wide = 1 followed by tall = 1 stores FitAllRowsOnOnePage.
				if (value == 1) FitToPageFlags = LayoutOptions.FitAllRowsOnOnePage; //special case with rows filling pages
			}
		}

		/// <summary>
		/// FitToPageFlags for custom pdf converter library
		/// </summary>
		[ComVisible(false)]
		public LayoutOptions FitToPageFlags
		{
			get
			{
				// When both counts are 1, this overrides whatever was stored. So in the wide = 1,
				// tall = 1 example the converter gets FitSheetOnOnePage, not FitAllRowsOnOnePage.
				return FitToPagesTall == 1 && FitToPagesWide == 1 ? LayoutOptions.FitSheetOnOnePage : fitToPageFlags;
			}
			set
			{
				// A stored value only takes effect while FitToPagesTall and FitToPagesWide are not
				// both 1.
				fitToPageFlags = value;
			}
		}

		/// <summary>
		/// Paper size enumeration.
		/// </summary>
		public enum PaperSizes
		{
			/// <summary>
			/// Size: 10x14
			/// </summary>
			Paper10x14 = 16,
			
			/// <summary>
			/// Size: 11x17
			/// </summary>
			Paper11x17 = 17,
			
			/// <summary>
			/// Size: A3.
			/// </summary>
			PaperA3 = 8,
			
			/// <summary>
			/// Size: A4.
			/// </summary>
			PaperA4 = 9,
			
			/// <summary>
			/// Size: A4 Small.
			/// </summary>
			PaperA4Small = 10,
			
			/// <summary>
			/// Size: A5.
			/// </summary>
			PaperA5 = 11,
			
			/// <summary>
			/// Size: B4.
			/// </summary>
			PaperB4 = 12,
			
			/// <summary>
			/// Size: B5.
			/// </summary>
			PaperB5 = 13,
			
			/// <summary>
			/// Size: Envelope 10.
			/// </summary>
			PaperEnvelope10 = 20,
			
			/// <summary>
			/// Size: Envelope 11.
			/// </summary>
			PaperEnvelope11 = 21,
			
			/// <summary>
			/// Size: Envelope 12.
			/// </summary>
			PaperEnvelope12 = 22,
			
			/// <summary>
			/// Size: Envelope 14.
			/// </summary>
			PaperEnvelope14 = 23,
			
			/// <summary>
			/// Size: Envelope 9.
			/// </summary>
			PaperEnvelope9 = 19,
			
			/// <summary>
			/// Size: Envelope DL.
			/// </summary>
			PaperEnvelopeDL = 27,
			
			/// <summary>
			/// Size: Envelope Monarch.
			/// </summary>
			PaperEnvelopeMonarch = 37,
			
			/// <summary>
			/// Size: Envelope Personal.
			/// </summary>
			PaperEnvelopePersonal = 38,
			
			/// <summary>
			/// Size: Executive.
			/// </summary>
			PaperExecutive = 7,
			
			/// <summary>
			/// Size: Folio.
			/// </summary>
			PaperFolio = 14,
			
			/// <summary>
			/// Size: Ledger.
			/// </summary>
			PaperLedger = 4,
			
			/// <summary>
			/// Size: Legal.
			/// </summary>
			PaperLegal = 5,
			
			/// <summary>
			/// Size: Letter.
			/// </summary>
			PaperLetter = 1,
			
			/// <summary>
			/// Size: LetterSmall.
			/// </summary>
			PaperLetterSmall = 2,
			
			/// <summary>
			/// Size: Note.
			/// </summary>
			PaperNote = 18,
			
			/// <summary>
			/// Size: Quarto.
			/// </summary>
			PaperQuarto = 15,
			
			/// <summary>
			/// Size: Statement.
			/// </summary>
			PaperStatement = 6,
			
			/// <summary>
			/// Size: Tabloid.
			/// </summary>
			PaperTabloid = 3,
			
			/// <summary>
			/// Size: User.
			/// </summary>
			PaperUser = 256
		}

		/// <summary>
		/// Gets or sets paper size.
		/// </summary>
		public PaperSizes PaperSize
		{
			// Numeric cast: each PaperSizes value, for example PaperA4 = 9 or PaperUser = 256,
			// must equal the matching ExcelPaperSize value.
			get { return (PaperSizes)pageSetup.PaperSize; }
			set { pageSetup.PaperSize = (ExcelPaperSize)value; }
		}
	}
}
