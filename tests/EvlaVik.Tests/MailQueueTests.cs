/*
 * Runs the mail queue program end to end: each test feeds a queue as JSON text or a file path into
 * Main through MailQueueProgram, then checks the JArray of responses and the items saved into a
 * store's Outbox or Sent Items folder. Recipients given by address-book display name come back as
 * typed recipient entries carrying SMTP addresses. Profiles come from profiles.json in the
 * program's folder. One program instance can run several queues in turn, so a later run sees
 * earlier items and any rewrite of that file.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvlaVik.Tests
{
    /// <summary>
    /// What the mail queue program does, run through Main on a queue file.
    /// </summary>
    public class MailQueueTests
    {
        /// <summary>
        /// Store that receives messages when no profile or account chooses another.
        /// </summary>
        private const string DefaultStore = "Mailbox - Ann Smith";

        [Fact]
        public void NoArgumentPrintsBannerAndVersion()
        {
            var program = new MailQueueProgram();
            // With no argument the program prints a banner and the version of the assembly that
            // holds MAPIHandler, then stops.
            program.Run();

            Assert.Contains("Copyright (c) 2023 Northwind Tools", program.Output);
            Assert.Contains("MAPI Interop Utility - Version " + typeof(EvlaVik.MAPI.MAPIHandler).Assembly.GetName().Version, program.Output);
        }

        [Fact]
        public void QueueMessagesAreSavedInOutbox()
        {
            var program = new MailQueueProgram();
            // Recipients, Cc and Bcc become TO, CC and BCC entries in that order, and a display
            // name resolves to its SMTP address. Priority 2 maps to Importance_High.
            program.RunQueue(@"{ ""Messages"": [
                { ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Cc"": [""carol.white@example.com""], ""Bcc"": [""sales@example.com""], ""Subject"": ""Hello"", ""Priority"": 2 },
                  ""Body"": { ""BodyText"": ""Plain text"" } },
                { ""Envelope"": { ""Recipients"": [""bob.jones@example.com""], ""Subject"": ""Second"" }, ""Body"": { ""BodyText"": ""Two"" } } ] }");

            var items = program.Items(DefaultStore, "Outbox");
            Assert.Equal(2, items.Count);
            JObject hello = items.Single(i => (string)i["Subject"] == "Hello");
            Assert.Equal(new[] { "Recipient_TO:bob.jones@example.com", "Recipient_CC:carol.white@example.com", "Recipient_BCC:sales@example.com" },
                hello["Recipients"].Select(r => r["Type"] + ":" + r["Address"]));
            Assert.Equal("Importance_High", (string)hello["Importance"]);
            Assert.Equal("Plain text", (string)hello["Body"]);
            // Without a Demo switch nothing is sent, so every item stays in the Outbox and Sent
            // Items stays empty.
            Assert.Empty(program.Items(DefaultStore, "Sent Items"));
        }

        [Fact]
        public void ProfileAndSendingAccountChooseTheOutbox()
        {
            var program = new MailQueueProgram();
            // The account name 'sales' matches the Sales account regardless of case and is
            // reported with its stored casing. The item goes to that account's store instead of
            // the default one.
            JArray responses = program.RunQueue(@"{ ""Profile"": ""Outlook"", ""SendingAccount"": ""sales"", ""Messages"": [
                { ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Subject"": ""From sales"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");

            Assert.Equal("Outlook", (string)MailQueueProgram.Response(responses, "SendingProfile")["Message"]);
            Assert.Equal("Sales", (string)MailQueueProgram.Response(responses, "SendingAccount")["Message"]);
            Assert.Equal("Ann Smith;Sales", (string)MailQueueProgram.Response(responses, "AccountsList")["Message"]);
            Assert.Single(program.Items("Sales", "Outbox"));
            Assert.Empty(program.Items(DefaultStore, "Outbox"));

            // A second run on the same program: the Archive profile's own store takes the item.
            responses = program.RunQueue(@"{ ""Profile"": ""Archive"", ""Messages"": [
                { ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Subject"": ""Archived"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");
            Assert.Equal("Archive", (string)MailQueueProgram.Response(responses, "SendingProfile")["Message"]);
            Assert.Equal("Archived", (string)program.Items("Archive", "Outbox").Single()["Subject"]);

            // Appends a profile that has a store and an address book but no accounts. The next run
            // reads the rewritten file, and with no account the profile's Store field names the
            // folder that gets the item.
            JArray profiles = JArray.Parse(File.ReadAllText(Path.Combine(program.Folder, "profiles.json")));
            profiles.Add(JObject.Parse(@"{ ""Name"": ""Local"", ""Store"": ""Personal Folders"", ""AddressBook"": [ { ""Name"": ""Bob Jones"", ""SmtpAddress"": ""bob.jones@example.com"" } ] }"));
            program.Write("profiles.json", profiles.ToString());
            program.RunQueue(@"{ ""Profile"": ""Local"", ""Messages"": [
                { ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Subject"": ""No account"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");
            Assert.Equal("No account", (string)program.Items("Personal Folders", "Outbox").Single()["Subject"]);
        }

        [Fact]
        public void UnresolvedRecipientsAreReportedAndRemovedAndFromSetsReplyTo()
        {
            var program = new MailQueueProgram();
            // The first recipient is not in the address book, so it is reported and removed, while
            // the second still resolves and the message is saved with it alone.
            JArray responses = program.RunQueue(@"{ ""Messages"": [
                { ""Envelope"": { ""From"": ""ann.smith@example.com"", ""Recipients"": [""Nobody Known"", ""Bob Jones""], ""Subject"": ""s"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");

            JToken notResolved = MailQueueProgram.Response(responses, "RecipientNotResolved");
            Assert.Equal("Recipient 'Nobody Known' could not be resolved", (string)notResolved["ErrorMessage"]);
            JObject item = program.Items(DefaultStore, "Outbox").Single();
            Assert.Equal("bob.jones@example.com", (string)item["Recipients"].Single()["Address"]);
            // The From address resolves to its address-book display name, which becomes the
            // reply-to name.
            Assert.Equal("Ann Smith", (string)item["Properties"]["PR_REPLY_RECIPIENT_NAMES"]);
            string entries = (string)item["Properties"]["PR_REPLY_RECIPIENT_ENTRIES_PLUSONE"];
            // The prefix reads 1, 24 and 20 as 32-bit little-endian values. A 20-byte entry ID is
            // 40 hex characters and 24 is 20 plus four, so the whole string is 24 + 40 = 64
            // characters.
            Assert.StartsWith("010000001800000014000000", entries);
            Assert.Equal(24 + 40, entries.Length);
        }

        [Fact]
        public void AttachmentsAreAddedMissingOnesDroppedAndCidImagesEmbedded()
        {
            var program = new MailQueueProgram();
            string report = program.Write("report.txt", "report");
            string logo = program.Write("logo.png", "image");
            // Three messages: one with an existing file, a missing file and a cid image; one with
            // only a Cc recipient, no subject and a missing file; and one with just a cid image.
            string queue = new JObject
            {
                ["Messages"] = new JArray(
                    new JObject
                    {
                        ["Envelope"] = JObject.Parse(@"{ ""Recipients"": [""Bob Jones""], ""Subject"": ""Report"" }"),
                        ["Body"] = new JObject { ["BodyText"] = "b", ["HtmlBodyText"] = "<img src=\"cid:" + logo + "\">" },
                        ["Attachments"] = new JArray(report, Path.Combine(program.Folder, "missing.pdf"), "cid:" + logo)
                    },
                    new JObject
                    {
                        ["Envelope"] = JObject.Parse(@"{ ""Cc"": [""Bob Jones""] }"),
                        ["Body"] = new JObject { ["BodyText"] = "b" },
                        ["Attachments"] = new JArray(Path.Combine(program.Folder, "lost.pdf"))
                    },
                    new JObject
                    {
                        ["Envelope"] = JObject.Parse(@"{ ""Recipients"": [""Bob Jones""], ""Subject"": ""Inline only"" }"),
                        ["Body"] = new JObject { ["BodyText"] = "b", ["HtmlBodyText"] = "<img src=\"cid:" + logo + "\">" },
                        ["Attachments"] = new JArray("cid:" + logo)
                    })
            }.ToString();
            JArray responses = program.RunQueue(queue);

            Assert.Contains("missing.pdf", (string)MailQueueProgram.Response(responses, "AttachmentNotFound")["ErrorMessage"]);
            // Last picks the second message's report. It has no To recipients and no subject, so
            // its tag is two empty parts joined by ': '.
            Assert.Equal(": ", (string)responses.Last(r => (string)r["ResponseCode"] == "AttachmentNotFound")["Tag"]);
            var items = program.Items(DefaultStore, "Outbox");
            // All three messages are saved: a missing file is dropped rather than stopping the
            // message, and a Cc recipient alone is enough.
            Assert.Equal(3, items.Count);
            JObject withReport = items.Single(i => (string)i["Subject"] == "Report");
            // The cid image follows the plain attachment and is saved as a hidden attachment. The
            // HTML body's cid reference to the file path is rewritten to that attachment's
            // ContentID.
            Assert.Equal(new[] { "report.txt", "logo.png" }, withReport["Attachments"].Select(a => (string)a["FileName"]));
            JToken image = withReport["Attachments"][1];
            Assert.True((bool)image["Hidden"]);
            Assert.Equal("<img src=\"cid:" + image["ContentID"] + "\">", (string)withReport["HTMLBody"]);
            // The paper clip is hidden only on the message whose every attachment is a hidden
            // inline image.
            Assert.False((bool)withReport["HidePaperClip"]);
            Assert.True((bool)items.Single(i => (string)i["Subject"] == "Inline only")["HidePaperClip"]);
        }

        [Fact]
        public void BadInputGivesJsonErrorOrNoRecipientGiven()
        {
            var program = new MailQueueProgram();
            // A missing queue file gives a JsonError with the message 'File not found', and
            // truncated JSON gives one whose tag starts with 'JSON parse error'.
            JArray responses = program.Run(Path.Combine(program.Folder, "absent.json"));
            Assert.Equal("File not found", (string)MailQueueProgram.Response(responses, "JsonError")["Message"]);

            responses = program.RunQueue("{ \"Messages\": [ ");
            Assert.StartsWith("JSON parse error", (string)MailQueueProgram.Response(responses, "JsonError")["Tag"]);

            // A queue with no messages is still accepted and reports the sending profile.
            responses = program.RunQueue("{ }");
            Assert.Equal("Outlook", (string)MailQueueProgram.Response(responses, "SendingProfile")["Message"]);

            // A message with no recipients at all gives NoRecipientGiven, tagged 'subject:' plus
            // the subject, and is not saved.
            responses = program.RunQueue(@"{ ""Messages"": [ { ""Envelope"": { ""Subject"": ""Nobody"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");
            Assert.Equal("subject:Nobody", (string)MailQueueProgram.Response(responses, "NoRecipientGiven")["Tag"]);
            Assert.Empty(program.Items(DefaultStore, "Outbox"));
        }

        [Fact]
        public void LogFileAndLevelFromQueueWriteTheLog()
        {
            var program = new MailQueueProgram();
            string log = Path.Combine(program.Folder, "queue.log");
            // LogFile and LogLevel come from the queue itself. Level 1 writes INFO and DEBUG lines
            // but no TRACE lines.
            program.RunQueue(@"{ ""LogFile"": """ + log + @""", ""LogLevel"": 1, ""Messages"": [
                { ""Envelope"": { ""Recipients"": [""Bob Jones""], ""Subject"": ""s"" }, ""Body"": { ""BodyText"": ""x"" } } ] }");

            string text = File.ReadAllText(log);
            Assert.Contains("|INFO|Logging with level \"1\"", text);
            Assert.Contains("|DEBUG|Create new Outbox item", text);
            Assert.DoesNotContain("|TRACE|", text);
        }
    }
}
