/*
 * Declares save, save-as, close and delete operations for a document type, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace EvlaVik.Office
{
    [ComVisible(false)]
    public interface IOfficeDocument<T>
    {
      void Save();
      void SaveAs(string pathName);
      void Close();
      void Delete();
    }
}
