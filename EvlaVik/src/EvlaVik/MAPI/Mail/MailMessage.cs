/*
 * Carries one queued message's envelope, body, index and attachment paths as read from the queue
 * JSON. Assigning Attachments checks each entry on disk: a "cid:" entry loses its prefix and, if
 * the file exists, goes to EmbeddedImages; any other existing file goes into the Attachments list;
 * a missing entry is logged, reported as an AttachmentNotFound response and dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace EvlaVik.MAPI.Mail
{
    internal sealed class MailMessage
    {
        public MailEnvelope Envelope { get; set; }
        public MailBody Body { get; set; }
        public int MessageIndex { get; set; }
        
        public IEnumerable<string> Attachments
        {
	        get { return attachments; }
	        set
	        {
		        List<string> attachmentPaths = new ();
		        MAPIHandler.Logger.Debug(string.Format("Adding attachment list: [{0}]", string.Join(";", value)), "Attachments {set}");
		        foreach (string attachment in value)
		        {
			        // For example "cid:logo.png" becomes "logo.png", while a bare "cid:" becomes
			        // an empty path and is reported as missing.
			        bool isEmbedded = attachment.StartsWith("cid:");
			        
					string attachmentFile = isEmbedded
						? attachment.Substring(4)
						: attachment;

					MAPIHandler.Logger.Trace("Adding attachment {attachmentName} | Attachments {set}", attachmentFile);
		            if (!string.IsNullOrEmpty(attachmentFile) && File.Exists(attachmentFile))
		            {
			            if (isEmbedded)
			            {
				            MAPIHandler.Logger.Trace("Embedding {attachmentName} | Attachments {set}", attachmentFile);
				            // Embedded images are appended and never cleared here, so images from
				            // earlier assignments stay in the list.
				            EmbeddedImages.Add(attachmentFile);
			            }
			            else
			            {
				            MAPIHandler.Logger.Trace("Attachment {attachmentName} | Attachments {set}", attachmentFile);
							attachmentPaths.Add(attachmentFile);
			            }
		            }
		            else
		            {
			            //record bad attachments but continue; produce a response string for each message missing attachment
			            string messageAddress = string.Format("{0}: {1}", string.Join(";", Envelope.Recipients ?? new List<string>()), Envelope.Subject);
			            // The entry is logged as given, prefix included, and Envelope must already
			            // be set when a missing entry is reported.
			            MAPIHandler.Logger.Info("Attachment {attachment} not found", attachment);
			            MAPIHandler.Responses.Add(new Response
			            {
				            ResponseCode = MAPIHandler.ResponseCode.AttachmentNotFound.ToString(),
				            ErrorMessage = "Attachment '" + attachment + "' not found, removed from message",
				            Tag = messageAddress
			            });
		            }
		        }
		        
		        // Replaces the previous list, so Attachments holds only the existing non-embedded
		        // paths from the last assignment.
		        attachments = attachmentPaths;
	        }
        }

        public List<string> EmbeddedImages { get; set; } = new();
        
        private IEnumerable<string> attachments;
    }
}
