using System.ComponentModel;
using System.IO;
using Syncfusion.Licensing;

namespace EvlaVik.Office
{
    /// <summary>
    /// Tells a failed save apart when no Syncfusion licence is valid.
    /// </summary>
    internal static class LicenseCheck
    {
        /// <summary>
        /// Without a valid licence the save error is reported as a licence error, with the IO error
        /// inside; with one, it returns and the caller rethrows the IO error.
        /// </summary>
        public static void CatchLicenseError(IOException ex)
        {
            if (!SyncfusionLicenseProvider.ValidateLicense(Platform.ASPNET))
            {
                throw new LicenseException(typeof(OfficeHandler), null, "Saving failed and no Syncfusion licence is valid: " + ex.Message, ex);
            }
        }
    }
}
