/*
 * Holds a message's plain-text and HTML body strings.
 */
namespace EvlaVik.MAPI.Mail
{
    internal sealed class MailBody
    {
        public string BodyText { get; set; }
        public string HtmlBodyText { get; set; }
    }
}
