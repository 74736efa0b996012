// Stand-in for Syncfusion's licensing: no licence can be had here, so validation always refuses.
namespace Syncfusion.Licensing
{
    public enum Platform
    {
        ASPNET
    }

    public static class SyncfusionLicenseProvider
    {
        internal static string Key { get; private set; }

        /// <summary>
        /// Keeps the key; it is never taken as valid.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
            Key = licenseKey;
        }

        /// <summary>
        /// Always refuses: the stand-in holds no licence.
        /// </summary>
        public static bool ValidateLicense(Platform platform)
        {
            return false;
        }
    }
}
