namespace EvlaVik.Office.Pdf
{
    /// <summary>
    /// Marks the PDF document class.
    /// </summary>
    public interface IPdfDocument
    {
    }
}
