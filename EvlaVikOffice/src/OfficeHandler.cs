/*
 * Base for the COM-visible document handlers. Each new instance registers the Syncfusion license,
 * and the class reports whether that license is valid for the ASP.NET platform. It also exposes
 * the running assembly's version, a temp-file folder shared by all handlers, and an output path
 * stored with doubled backslashes. ImportContent, ImportFile and OutputPath are virtual so
 * subclasses can replace them.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Syncfusion.Licensing;

namespace EvlaVik.Office
{
    /// <summary>
    /// 
    /// </summary>
    [ComVisible(true)]
    public abstract class OfficeHandler : IOfficeHandler
    {
        /// <summary>
        /// 
        /// </summary>
        public static string TempFilePath { get; set; } = @"C:\";

        /// <summary>
        /// Holds OutputPath in its escaped form, not as it was passed in.
        /// </summary>
        private string outPath;
        /// <summary>
        /// 
        /// </summary>
        public virtual string ImportContent { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public virtual string ImportFile { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public OfficeHandler()
        {
            string key = @"YOUR-SYNCFUSION-LICENSE-KEY";
            // Runs in the base constructor, so registration comes before any code in a subclass
            // constructor that could use Syncfusion.
            SyncfusionLicenseProvider.RegisterLicense(key);
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual bool IsLicenseValid() => SyncfusionLicenseProvider.ValidateLicense(Platform.ASPNET);
        /// <summary>
        /// 
        /// </summary>
        public virtual string Version()
            => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// 
        /// </summary>
        public virtual string OutputPath
        {
            get { return outPath; }
            set
            {
                outPath = value;
                // Escaping is skipped when the value already holds a double backslash. For
                // example, C:\out\a.pdf becomes C:\\out\\a.pdf, while C:\\out is kept as is. The
                // value must not be null, since Contains is called on it.
                if (!outPath.Contains(@"\\"))
                {
                    outPath = outPath.Replace(@"\", @"\\");
                }
            }
        }
    }
}
