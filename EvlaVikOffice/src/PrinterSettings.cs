/*
 * Exposes one System.Drawing.Printing.PrinterSettings instance, created with default settings, to
 * COM callers. Most properties read and write that instance directly. PaperSize goes through its
 * DefaultPageSettings, and PaperSizes and PaperSources copy the printer's lists into new arrays on
 * each read. IsDefaultPrinter briefly points the instance at another printer and then restores it.
 * Each DuplexTypes member is defined as a Duplex value, so the two enums cast into each other.
 */
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office
{
    /// <summary>
    /// Provides a wrapper around the System.Drawing.Printing.PrinterSettings object, as provided by .NET.
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class PrinterSettings
    {
        /// <summary>
        /// The only state; .NET code reaches it through PrinterSettingsObject.
        /// </summary>
        private readonly System.Drawing.Printing.PrinterSettings printerSettings;

        /// <summary>
        /// Instantiates a new <see cref=" EvlaVik.Office.PrinterSettings"/> object with default <see cref="System.Drawing.Printing.PrinterSettings"/>.
        /// </summary>
        public PrinterSettings()
        {
            printerSettings = new System.Drawing.Printing.PrinterSettings();
        }

        /// <summary>
        /// Duplex type options for <see cref="PrinterSettings.DuplexType"/>.
        /// </summary>
        public enum DuplexTypes
        {
            /// <summary>
            /// The printer's default.
            /// </summary>
            Default = Duplex.Default,

            /// <summary>
            /// No duplexing.
            /// </summary>
            None = Duplex.Simplex,

            /// <summary>
            /// Long-edge duplexing.
            /// </summary>
            LongEdge = Duplex.Vertical,

            /// <summary>
            /// Short-edge duplexing.
            /// </summary>
            ShortEdge = Duplex.Horizontal
        }

        /// <summary>
        /// 
        /// </summary>
        public bool CanDuplex => printerSettings.CanDuplex;

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsColor => printerSettings.SupportsColor;

        /// <summary>
        /// 
        /// </summary>
        public bool IsValid => printerSettings.IsValid;

        /// <summary>
        /// 
        /// </summary>
        public short Copies
        {
            get => printerSettings.Copies;
            // System.Drawing rejects a negative copy count with an ArgumentException.
            set => printerSettings.Copies = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public string PrinterName
        {
            get => printerSettings.PrinterName;
            set => printerSettings.PrinterName = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public string PrintFilename
        {
            get => printerSettings.PrintFileName;
            // Pairs with PrintToFile: setting the name alone does not switch printing to a file
            // on.
            set => printerSettings.PrintFileName = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public int PageFrom
        {
            get => printerSettings.FromPage;
            // System.Drawing rejects negative page numbers with an ArgumentException; the same
            // holds for PageTo.
            set => printerSettings.FromPage = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public int PageTo
        {
            get => printerSettings.ToPage;
            set => printerSettings.ToPage = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public bool PrintToFile
        {
            get => printerSettings.PrintToFile;
            set => printerSettings.PrintToFile = value;
        }

        /// <summary>
        /// 
        /// </summary>
        public PaperSize PaperSize
        {
            // Goes through DefaultPageSettings, so it changes the page setup that jobs built from
            // these settings start with.
            get => PrinterSettingsObject.DefaultPageSettings.PaperSize;
            set { PrinterSettingsObject.DefaultPageSettings.PaperSize = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Excel.ExcelPageSetup.PaperSizes[] PaperSizes
        {
            get
            {
                // The array length always equals the printer's paper-size count, even when the
                // loop below is skipped.
                var returnVal = new Excel.ExcelPageSetup.PaperSizes[printerSettings.PaperSizes.Count];

                // With no printer name, every entry keeps the enum's zero value.
                if (printerSettings.PrinterName != null)
                {
                    for (int i = 0; i < printerSettings.PaperSizes.Count; i++)
                    {
                        // Casts each paper size's raw integer kind straight to the Excel enum, so
                        // any number passes through whether or not that enum names it.
                        returnVal[i] = (Excel.ExcelPageSetup.PaperSizes)printerSettings.PaperSizes[i].RawKind;
                    }
                }
                return returnVal;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string[] PaperSources
        {
            get
            {
                // Copies each source's name in the printer's own order.
                var returnVal = new string[printerSettings.PaperSources.Count];
                for (int i = 0; i < printerSettings.PaperSources.Count; i++)
                {
                    returnVal[i] = printerSettings.PaperSources[i].SourceName;
                }
                return returnVal;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="printerName"></param>
        public bool IsDefaultPrinter(string printerName)
        {
            // Saves the current printer so it can be restored; on return the caller's selected
            // printer is unchanged.
            string printer = printerSettings.PrinterName;
            PrinterName = printerName;
            // Read while the instance names the printer under test.
            var isDefault = PrinterSettingsObject.IsDefaultPrinter;
            PrinterName = printer;

            return isDefault;
        }

        /// <summary>
        /// 
        /// </summary>
        [ComVisible(false)]
        public System.Drawing.Printing.PrinterSettings PrinterSettingsObject
        {
            // Returns the wrapped instance itself, so changes made through it show up in this
            // wrapper's properties.
            get { return printerSettings; }
        }

        /// <summary>
        /// 
        /// </summary>
        public DuplexTypes DuplexType
        {
            // Plain casts work because every DuplexTypes member is a Duplex value; for example,
            // LongEdge is Duplex.Vertical.
            get => (DuplexTypes)printerSettings.Duplex;
            set { printerSettings.Duplex = (Duplex)value; }
        }
    }
}
