/*
 * Builds an address entry ID as hex text by prefixing a given entry ID with three little-endian
 * length fields.
 */
using NLog;

namespace EvlaVik.MAPI.Mail
{
    internal static class MailUtility
    {
        /// <summary>
        /// Ref: https://learn.microsoft.com/en-us/office/client-developer/outlook/mapi/addressentry-entryid
        /// </summary>
        public static string GetAddressEntryId(string entryId)
        {
            // For an 8-character entryId (4 bytes) this gives "01000000" + "08000000" + "04000000"
            // + entryId.
            return InvertHexBytes(1) + InvertHexBytes((entryId.Length / 2) + 4) + InvertHexBytes(entryId.Length / 2) + entryId;
        }

        private static string InvertHexBytes(int value)
        {
            // convert to little-endian byte order
            string hex = value.ToString("x8");

            return hex.Substring(6, 2) + hex.Substring(4, 2) + hex.Substring(2, 2) + hex.Substring(0, 2);
        }
    }
}
