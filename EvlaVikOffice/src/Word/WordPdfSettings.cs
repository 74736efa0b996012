/*
 * Holds the settings for converting a Word document to PDF and exposes some of them to COM
 * callers; .NET code takes the underlying object from SettingsObject. New instances embed fonts,
 * embed complete fonts and keep form fields.
 */
using System.Runtime.InteropServices;
using Syncfusion.DocToPDFConverter;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordPdfSettings
    {
        private readonly DocToPDFConverterSettings settings;

        /// <summary>
        /// 
        /// </summary>
        public WordPdfSettings()
        {
            // These three values are the defaults every instance starts with; the other converter
            // settings keep the library's own defaults.
            settings = new DocToPDFConverterSettings
            {
                EmbedFonts = true,
                EmbedCompleteFonts = true,
                PreserveFormFields = true,
            };
        }

        /// <summary>
        /// 
        /// </summary>
        [ComVisible(false)]
        public DocToPDFConverterSettings SettingsObject
        {
            get { return settings; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool EmbedFonts
        {
            get => settings.EmbedFonts;
            set => settings.EmbedFonts = value;
        }
        /// <summary>
        /// 
        /// </summary>
        public bool EmbedCompleteFonts
        {
            get => settings.EmbedCompleteFonts;
            set => settings.EmbedCompleteFonts = value;
        }
        /// <summary>
        /// 
        /// </summary>
        public bool PreserveFormFields
        {
            get => settings.PreserveFormFields;
            set => settings.PreserveFormFields = value;
        }
        /// <summary>
        /// 
        /// </summary>
        public int ImageQualityPercentage
        {
            // Passed straight through as the converter's image quality, with no range check here.
            get => settings.ImageQuality;
            set => settings.ImageQuality = value;
        }
        /// <summary>
        /// 
        /// </summary>
        public int ImageResolution
        {
            // Reading always gives -1; only the setter reaches the converter settings, so a value
            // that was set cannot be read back here.
            get => -1;
            set => settings.ImageResolution = value;
        }
    }
}
