/*
 * Turns queued MailMessage objects into outbox items, then saves or sends each one. SendMessages
 * walks Outbox, creates each item through OutboxFolderItems and keeps it in MailItem, which the
 * attachment helpers act on, so OutboxFolderItems must be set first. Failures such as missing
 * recipients or attachments are not thrown; they are added to MAPIHandler.Responses and processing
 * goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NLog;

namespace EvlaVik.MAPI.Mail
{
	internal sealed class MailQueue
	{
		/// <summary>
		/// AddAttachment compares this with COMException.ErrorCode to tell a missing-file failure
		/// apart from any other attachment error.
		/// </summary>
		private static readonly int FileNotFoundResult = -2147212790;

		public List<MailMessage> Outbox { get; set; } = new List<MailMessage>();

		public bool ResolveAddresses { get; set; } = true;

		public List<MailMessage> Messages { get; set; }

		public string Profile { get; set; }

		public string SendingAccount { get; set; }

		public string LogFile { get; set; }

		public int? LogLevel { get; set; }
		
		public bool? Demo { get; set; }

		public vbMAPI_FolderItems OutboxFolderItems { get; set; }

		public vbMAPI_MailItem MailItem { get; set; }


		public void AddMessage(MailMessage message)
		{
			this.Outbox.Add(message);
		}

		public void SendMessages()
		{
			MAPIHandler.Logger.Debug("Send all messages in outbox");
			foreach (MailMessage mailMessage in this.Outbox)
			{
				// A message without recipients never becomes an outbox item; it only adds a
				// NoRecipientGiven response tagged with its subject.
				if (!mailMessage.Envelope.HasRecipients())
				{
					MAPIHandler.Logger.Warn("No recipients specified for {subject}", mailMessage.Envelope.Subject);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.NoRecipientGiven.ToString(),
						ErrorMessage = "No recipients specified",
						Tag = "subject:" + mailMessage.Envelope.Subject
					});
				}
				else
				{
					if (string.IsNullOrEmpty(mailMessage.Envelope.Subject))
					{
						MAPIHandler.Logger.Trace("Subject line not specified for {messageTag}", string.Join(";", mailMessage.Envelope.Recipients ?? new List<string>()));
					}
					MAPIHandler.Logger.Debug("Create new Outbox item");
					// MailItem is replaced for every message, and the attachment helpers called
					// below act on this current item, so it must be assigned before them.
					MailItem = OutboxFolderItems.Add(null);
					mailMessage.Envelope.Populate(MailItem);
					MailItem.Body.Value = mailMessage.Body.BodyText;
					if (mailMessage.Attachments != null)
					{
						if (mailMessage.Attachments.Any())
						{
							MAPIHandler.Logger.Debug("Adding {count} attachments | SendMessages()", mailMessage.Attachments.Count().ToString());
						}
						foreach (string attachment in mailMessage.Attachments)
						{
							AddAttachment(mailMessage, attachment);
						}
					}
					if (mailMessage.Body.HtmlBodyText != null)
					{
						MAPIHandler.Logger.Trace("HTML body text is set | SendMessages()");
						// Embedding runs before HTMLBody is written at the end of this block
						// because it rewrites the cid: references in HtmlBodyText that are then
						// stored.
						EmbedAttachments(mailMessage, mailMessage.EmbeddedImages);
						MAPIHandler.Logger.Trace("Hide paperclip if no non-embedded attachments");
						// True only when the attachment list exists and is empty; a null list
						// leaves the paperclip shown. This is set only for HTML messages.
						MailItem.HidePaperClip = mailMessage.Attachments != null && mailMessage.Attachments.Count() == 0;
						MailItem.HTMLBody.Value = mailMessage.Body.HtmlBodyText;
					}
					MAPIHandler.Logger.Trace("Body format is {format} | SendMessages()", ((MessageBodyFormat)MailItem.Body.BodyFormat).ToString());
					MAPIHandler.Logger.Trace("Raw body format is {format} | SendMessages()", ((MessageBodyFormat)MailItem.Body.BodySource).ToString());
					// Null or true only saves the item in the outbox; only an explicit false sends
					// it.
					if (Demo != false)
					{
						MAPIHandler.Logger.Trace("Saving message in outbox");
						MailItem.Save();
					}
					else
					{
						MAPIHandler.Logger.Trace("Sending message");
						MailItem.Send();
					}
				}
			}
		}

		/// <summary>
		/// Adds the file by value to the current MailItem. On a COMException it records an
		/// AttachmentNotFound or UnknownError response tagged "recipients: subject" and returns
		/// null.
		/// </summary>
		private vbMAPI_Attachment AddAttachment(MailMessage message, string attachmentName)
		{
			vbMAPI_Attachment attachment = null;
			try
			{
				MAPIHandler.Logger.Trace("Adding attachment {attachmentName} | AddAttachment()", attachmentName);
				attachment = MailItem.Attachments.Add(attachmentName, EnumAttachmentMethod.AttachmentMethod_ByValue, -1, "");
			}
			catch (COMException ex)
			{
				string messageAddress = string.Format("{0}: {1}", string.Join(";", message.Envelope.Recipients ?? new List<string>()), message.Envelope.Subject);
				if (ex.ErrorCode == FileNotFoundResult)
				{
					MAPIHandler.Logger.Warn("{attachmentName} file not found", attachmentName);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.AttachmentNotFound.ToString(),
						ErrorMessage = "Attachment '" + attachmentName + "' file not found",
						Tag = messageAddress
					});
				}
				else
				{
					MAPIHandler.Logger.Warn("Unknown error file attachment {attachmentName}", attachmentName);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.UnknownError.ToString(),
						ErrorMessage = "Unknown error - File attachment '" + attachmentName + "'",
						Tag = messageAddress
					});
				}
			}
			return attachment;
		}

		/// <summary>
		/// Each image that attaches gets a fresh GUID content ID that the HTML is pointed at; an
		/// image that fails keeps its original cid: reference.
		/// </summary>
		private void EmbedAttachments(MailMessage message, List<string> embeddedAttachments)
		{
			if (message.EmbeddedImages.Any())
			{
				MAPIHandler.Logger.Debug("Embedding {count} images | SendMessages()", message.EmbeddedImages.Count.ToString());
				foreach (string embeddedImage in embeddedAttachments)
				{
					MAPIHandler.Logger.Trace("Adding embedded attachment {embeddedImage}", embeddedImage);
					vbMAPI_Attachment attachment = AddAttachment(message, embeddedImage);
					if (attachment != null)
					{
						attachment.ContentID = Guid.NewGuid().ToString();
						MAPIHandler.Logger.Trace("Adding content-id {id}", attachment.ContentID);
						MAPIHandler.Logger.Trace("Replace filename with content-id");
						// For example "cid:logo.png" becomes "cid:" plus the new GUID, so the HTML
						// matches the attachment's ContentID.
						message.Body.HtmlBodyText = message.Body.HtmlBodyText.Replace("cid:" + embeddedImage, "cid:" + attachment.ContentID);
						attachment.Flags = 4;
						attachment.Hidden = true;
					}
				}
			}
		}

		private enum MessageBodyFormat
		{
			PlainText,
			Html,
			Rtf
		}
	}
}
