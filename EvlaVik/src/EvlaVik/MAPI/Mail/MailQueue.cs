using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NLog;

namespace EvlaVik.MAPI.Mail
{
	/// <summary>
	/// Queues messages and writes each into the outbox folder, then sends or saves it depending on
	/// Demo.
	/// </summary>
	internal sealed class MailQueue
	{
		/// <summary>
		/// COM error code that the attachment call raises when the file is missing; any other COM
		/// error is reported as unknown.
		/// </summary>
		private static readonly int E_FILE_NOT_FOUND2 = -2147212790;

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
				// A message without recipients is skipped entirely and only recorded as a
				// response; no outbox item is created for it.
				bool flag = !mailMessage.Envelope.HasRecipients();
				if (flag)
				{
					MAPIHandler.Logger.Warn("No recipients specified for {subject}", parameter: mailMessage.Envelope.Subject);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.NoRecipientGiven.ToString(),
						ErrorMessage = "No recipients specified",
						Tag = "subject:" + mailMessage.Envelope.Subject
					});
				}
				else
				{
					bool flag2 = string.IsNullOrEmpty(value: mailMessage.Envelope.Subject);
					if (flag2)
					{
						string str = string.Join(";", mailMessage.Envelope.Recipients ?? new List<string>());
						MAPIHandler.Logger.Trace("Subject line not specified for {messageTag}", parameter: str);
					}
					MAPIHandler.Logger.Debug("Create new Outbox item");
					// MailItem is overwritten for every message, so AddAttachment and
					// EmbedAttachments must run before the next item is created.
					MailItem = OutboxFolderItems.Add(Type: null);
					mailMessage.Envelope.Populate(mailItem: MailItem);
					MailItem.Body.Value = mailMessage.Body.BodyText;
					bool flag3 = mailMessage.Attachments != null;
					if (flag3)
					{
						bool flag4 = mailMessage.Attachments.Any<string>();
						if (flag4)
						{
							MAPIHandler.Logger.Debug("Adding {count} attachments | SendMessages()", mailMessage.Attachments.Count<string>().ToString());
						}
						foreach (string text in mailMessage.Attachments)
						{
							AddAttachment(message: mailMessage, attachmentName: text);
						}
					}
					bool flag5 = mailMessage.Body.HtmlBodyText != null;
					if (flag5)
					{
						MAPIHandler.Logger.Trace("HTML body text is set | SendMessages()");
						// Images must be embedded before HTMLBody is assigned, because embedding
						// rewrites the cid references in HtmlBodyText.
						EmbedAttachments(message: mailMessage, embeddedAttachments: mailMessage.EmbeddedImages);
						MAPIHandler.Logger.Trace("Hide paperclip if no non-embedded attachments");
						vbMAPI_MailItem mailItem = this.MailItem;
						IEnumerable<string> attachments = mailMessage.Attachments;
						bool flag6;
						// A null attachment list leaves the paperclip shown; only an empty list
						// hides it.
						flag6 = (attachments != null) && attachments.Count<string>() == 0;
						mailItem.HidePaperClip = flag6;
						MailItem.HTMLBody.Value = mailMessage.Body.HtmlBodyText;
					}
					MAPIHandler.Logger.Trace("Body format is {format} | SendMessages()", ((MessageBodyFormat)(int)MailItem.Body.BodyFormat).ToString());
					MAPIHandler.Logger.Trace("Raw body format is {format} | SendMessages()", ((MessageBodyFormat)(int)MailItem.Body.BodySource).ToString());
					bool? demo = this.Demo;
					// Only an explicit Demo of false sends; null or true keeps the message saved
					// in the outbox.
					bool flag7 = !(demo.GetValueOrDefault() == false && demo != null);
					if (flag7)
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
		/// Returns null when the COM call fails, after logging and recording a response; the
		/// exception is not rethrown.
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
				string str = string.Format("{0}: {1}", string.Join(";", message.Envelope.Recipients ?? new List<string>()), message.Envelope.Subject);
				bool flag = ex.ErrorCode == MailQueue.E_FILE_NOT_FOUND2;
				if (flag)
				{
					MAPIHandler.Logger.Warn("{attachmentName} file not found", attachmentName);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.AttachmentNotFound.ToString(),
						ErrorMessage = "Attachment '" + attachmentName + "' file not found",
						Tag = str
					});
				}
				else
				{
					MAPIHandler.Logger.Warn("Unknown error file attachment {attachmentName}", attachmentName);
					MAPIHandler.Responses.Add(new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.UnknownError.ToString(),
						ErrorMessage = "Unknown error - File attachment '" + attachmentName + "'",
						Tag = str
					});
				}
			}
			return attachment;
		}

		private void EmbedAttachments(MailMessage message, List<string> embeddedAttachments)
		{
			// Checks message.EmbeddedImages, not the embeddedAttachments argument, so both must
			// refer to the same list.
			bool flag = !message.EmbeddedImages.Any<string>();
			if (!flag)
			{
				MAPIHandler.Logger.Debug("Embedding {count} images | SendMessages()", message.EmbeddedImages.Count.ToString());
				foreach (string text in embeddedAttachments)
				{
					MAPIHandler.Logger.Trace("Adding embedded attachment {embeddedImage}", text);
					vbMAPI_Attachment attachment = AddAttachment(message: message, attachmentName: text);
					bool flag2 = attachment != null;
					if (flag2)
					{
						// A new GUID per image keeps content IDs unique even if two images share a
						// file name.
						attachment.ContentID = Guid.NewGuid().ToString();
						MAPIHandler.Logger.Trace("Adding content-id {id}", attachment.ContentID);
						string htmlBodyText = message.Body.HtmlBodyText;
						MAPIHandler.Logger.Trace("Replace filename with content-id");
						// The HTML must reference the image as "cid:" plus the exact attachment
						// name for the substitution to match.
						message.Body.HtmlBodyText = htmlBodyText.Replace("cid:" + text, "cid:" + attachment.ContentID);
						attachment.Flags = 4;
						attachment.Hidden = true;
					}
				}
			}
		}

		/// <summary>
		/// Order gives PlainText 0, Html 1, Rtf 2, used only to name the raw format values in the
		/// log.
		/// </summary>
		private enum MessageBodyFormat
		{
			PlainText,
			Html,
			Rtf
		}
	}
}
