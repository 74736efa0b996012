/*
 * Gives COM callers the names of the printers installed on the machine as a plain string array.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class PrinterHandler
    {
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [ComVisible(true)]
        public string[] InstalledPrinters
        {
            get
            {
                // Queried on every read, so printers added or removed later show up on the next
                // call.
                var printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                // Sized to the collection's count before CopyTo fills it from index 0; with no
                // printers the result is an empty array.
                var returnVal = new string[printers.Count];
                ((ICollection)printers).CopyTo(returnVal, 0);
                return returnVal;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        public ArrayList PaperSources
            => new ArrayList();
    }
}
