namespace EvlaVik.Office.Word
{
    /// <summary>
    /// Marks the document class of the Word handler.
    /// </summary>
    public interface IWordDocument
    {
    }
}
