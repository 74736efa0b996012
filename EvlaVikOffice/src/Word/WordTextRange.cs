using System.Runtime.InteropServices;
using Syncfusion.DocIO.DLS;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordTextRange
    {
        private readonly IWTextRange textRange;
        /// <summary>
        /// Formatting goes through the live range, so every setter below changes the document
        /// directly.
        /// </summary>
        private WCharacterFormat CharacterFormat => textRange.CharacterFormat;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="textRange"></param>
        public WordTextRange(IWTextRange textRange)
        {
            // Stores the reference it is given; all wrappers around the same range share its
            // formatting.
            this.textRange = textRange;
        }

        /// <summary>
        /// Gets or sets a value indicating whether formatted text ranges are bold.
        /// </summary>
        /// <returns>
        /// true if text is bold; false when the text is not bold.
        /// </returns>
        public bool Bold
        {
            get => CharacterFormat.Bold;
            // Affects only this range, not the rest of the paragraph.
            set => CharacterFormat.Bold = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether formatted text ranges are italic.
        /// </summary>
        /// <returns>
        /// true if text is italic; false when the text is not italic.
        /// </returns>
        public bool Italic
        {
            get => CharacterFormat.Italic;
            set => CharacterFormat.Italic = value;
        }

        /// <summary>
        /// Gets or sets the font size, in points, of this text range.
        /// </summary>
        /// <returns>
        /// A Single value representing the font size, in points, of this text range.
        /// </returns>
        public float FontSize
        {
            get => CharacterFormat.FontSize;
            // The value is in points, as the summary states.
            set => CharacterFormat.FontSize = value;
        }

        /// <summary>
        /// Gets or sets the font name of the text.
        /// </summary>
        /// <returns>
        /// The font name of the text.
        /// </returns>
        public string FontName
        {
            get => CharacterFormat.FontName;
            // The name is stored as given; this wrapper does not check whether the font exists.
            set => CharacterFormat.FontName = value;
        }
    }
}
