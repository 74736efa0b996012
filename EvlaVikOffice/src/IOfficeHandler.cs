/*
 * Declares read-write import content, import file and output path strings for an internal handler.
 */
using Syncfusion.XlsIO;

namespace EvlaVik.Office
{
    interface IOfficeHandler
    {
        string ImportContent { get; set; }
        string ImportFile { get; set; }
        string OutputPath { get; set; }
    }
}
