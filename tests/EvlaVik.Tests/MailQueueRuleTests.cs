/*
 * Checks the mail queue program's rules by running small JSON queues through a MailQueueProgram
 * and reading back both the JArray of responses and the saved store folders, plus two direct calls
 * into MailUtility and MailMessage. Responses are looked up by response code with
 * MailQueueProgram.Response, and Assert.Null on that lookup proves a step gave no response. Each
 * test builds its own program. The attachment test also sets the static MAPIHandler.Logger and
 * Responses before it assigns attachments, because the setter reports through them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvlaVik.MAPI;
using EvlaVik.MAPI.Mail;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvlaVik.Tests
{
    /// <summary>
    /// The rules the mail queue program follows: profile and account choice, the reply-to entry ID,
    /// the attachment list, the Demo switch and the log level filter.
    /// </summary>
    public class MailQueueRuleTests
    {
        /// <summary>
        /// One message with a single recipient given by an address-book display name rather than an
        /// SMTP address, so every run that uses it must resolve the name before the item is saved.
        /// </summary>
        private const string Message = @"{ ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Subject"": ""s"" }, ""Body"": { ""BodyText"": ""x"" } }";

        [Fact]
        public void UnknownProfileIsReportedAndTheDefaultProfileIsUsed()
        {
            var program = new MailQueueProgram();
            // The profile name matches no profile, so the run reports InvalidProfileName and gives
            // no SendingProfile response, yet it still saves the message in the default store's
            // Outbox.
            JArray responses = program.RunQueue(@"{ ""Profile"": ""Nobody"", ""Messages"": [" + Message + "] }");

            Assert.Equal("Invalid profile name: 'Nobody'", (string)MailQueueProgram.Response(responses, "InvalidProfileName")["ErrorMessage"]);
            Assert.Null(MailQueueProgram.Response(responses, "SendingProfile"));
            Assert.Single(program.Items("Mailbox - Ann Smith", "Outbox"));
        }

        [Fact]
        public void SendingAccountBranches()
        {
            var program = new MailQueueProgram();
            // One program serves all three runs, so items pile up in the same stores. An empty
            // account name picks the default account and lists no accounts.
            JArray responses = program.RunQueue(@"{ ""SendingAccount"": """", ""Messages"": [" + Message + "] }");
            Assert.Equal("Ann Smith", (string)MailQueueProgram.Response(responses, "SendingAccount")["Message"]);
            Assert.Null(MailQueueProgram.Response(responses, "AccountsList"));

            // An unknown account is not reported as the sending account. Instead all accounts are
            // listed, joined by ';', and the message falls back to the default store, which now
            // holds 2 items counting the first run.
            responses = program.RunQueue(@"{ ""SendingAccount"": ""Unknown"", ""Messages"": [" + Message + "] }");
            Assert.Null(MailQueueProgram.Response(responses, "SendingAccount"));
            Assert.Equal("Ann Smith;Sales", (string)MailQueueProgram.Response(responses, "AccountsList")["Message"]);
            Assert.Equal(2, program.Items("Mailbox - Ann Smith", "Outbox").Count);

            // Under the Archive profile the Sales account is not used: the account reported and
            // the store written are both Archive, and the Sales Outbox stays empty.
            responses = program.RunQueue(@"{ ""Profile"": ""Archive"", ""SendingAccount"": ""Sales"", ""Messages"": [" + Message + "] }");
            Assert.Equal("Archive", (string)MailQueueProgram.Response(responses, "SendingAccount")["Message"]);
            Assert.Single(program.Items("Archive", "Outbox"));
            Assert.Empty(program.Items("Sales", "Outbox"));
        }

        [Fact]
        public void ReplyToEntryIdHasLittleEndianLengthPrefix()
        {
            string entryId = new string('A', 600);

            // 600 hex characters are 300 bytes. 300 is 0x12C, written little-endian as 2c010000,
            // and 304 (four more) is 30010000. Both follow a leading 1 in the same 32-bit form.
            Assert.Equal("01000000" + "30010000" + "2c010000" + entryId, MailUtility.GetAddressEntryId(entryId));
        }

        [Fact]
        public void CidAttachmentsAreEmbeddedAndMissingFilesReported()
        {
            var program = new MailQueueProgram();
            string logo = program.Write("logo.png", "image");
            string missing = Path.Combine(program.Folder, "gone.png");
            // The attachment setter reports through these static members, so they must be set
            // first. A fresh Responses list lets Single find only this message's report.
            MAPIHandler.Logger = new Logger();
            MAPIHandler.Responses = new List<Response>();
            var message = new MailMessage { Envelope = new MailEnvelope { Recipients = new List<string> { "a@example.com" }, Subject = "Pics" } };

            // Both entries carry the cid: prefix. The one whose file exists moves into
            // EmbeddedImages without its prefix, the missing one is dropped with a response, and
            // neither stays in Attachments.
            message.Attachments = new[] { "cid:" + logo, "cid:" + missing };

            Assert.Equal(new[] { logo }, message.EmbeddedImages);
            Assert.Empty(message.Attachments);
            Response response = MAPIHandler.Responses.Single();
            Assert.Equal("Attachment 'cid:" + missing + "' not found, removed from message", response.ErrorMessage);
            // The tag joins the recipients and the subject as 'recipients: subject'.
            Assert.Equal("a@example.com: Pics", response.Tag);
        }

        [Fact]
        public void DemoFalseSendsIntoSentItems()
        {
            var program = new MailQueueProgram();
            // With Demo set to false the message is sent, so it lands in Sent Items and the Outbox
            // stays empty.
            program.RunQueue(@"{ ""Demo"": false, ""Messages"": [" + Message + "] }");

            Assert.Single(program.Items("Mailbox - Ann Smith", "Sent Items"));
            Assert.Empty(program.Items("Mailbox - Ann Smith", "Outbox"));
        }

        [Fact]
        public void LogLevelFiltersLowerLevels()
        {
            var program = new MailQueueProgram();
            string log = Path.Combine(program.Folder, "warn.log");
            // Level 3 keeps WARN lines and drops the INFO and DEBUG lines that level 1 writes. The
            // message has no recipients, which is what produces the WARN line.
            program.RunQueue(@"{ ""LogFile"": """ + log + @""", ""LogLevel"": 3, ""Messages"": [ { ""Envelope"": { ""Subject"": ""none"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");

            string text = File.ReadAllText(log);
            Assert.Contains("|WARN|No recipients specified for \"none\"", text);
            Assert.DoesNotContain("|INFO|Logging with level", text);
            Assert.DoesNotContain("|DEBUG|Create new Outbox item", text);
        }
    }
}
