/*
 * Gives COM callers a Word entry point that creates an empty document collection when constructed
 * and disposes every document in it when the handler is disposed.
 */
using System;
using System.Runtime.InteropServices;
using EvlaVik.Office.Word;


namespace EvlaVik.Office
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DORVARO.Interop.WordHandler")]
    [Guid("F7C87E06-B6B9-4590-9A1C-11B8B797459F")]
    public class WordHandler : OfficeHandler, IDisposable
    {
        #region Properties
        public WordDocuments? Documents { get; set; }
        public string? Template { get; set; }
        #endregion


        #region Constructor

        public WordHandler()
        {
            this.Documents = new WordDocuments();
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases nothing when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resource cleanup
                Documents?.Dispose();
            }
        }
    }
}
