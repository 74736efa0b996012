using System.Collections.Generic;
using System.Linq;

namespace EvlaVik.MAPI.Mail
{
    internal sealed class MailEnvelope
    {
        public string From { get; set; }
        public IList<string> Recipients { get; set; }
        /// <summary>
        /// Defaults keep the foreach loops below working when the JSON omits Cc or Bcc; an explicit
        /// null would still throw.
        /// </summary>
        public IEnumerable<string> Cc { get; set; } = new List<string>();
        public IEnumerable<string> Bcc { get; set; } = new List<string>();
        public string Subject { get; set; }
        public int Priority { get; set; } = 1;

        /// <summary>
        /// Add addresses to the mail envelope 
        /// </summary>
        /// <param name="mailItem">MAPI mail item to populate with envelope info</param>
        public void Populate(vbMAPI_MailItem mailItem)
        {
	        MAPIHandler.Logger.Trace("Populate envelope for mail item");
	        // HasRecipients is false when Recipients, Cc and Bcc are all null or empty.
	        if (mailItem == null || !HasRecipients())
	        {
		        //no mail item or no recipients so nothing to process
		        MAPIHandler.Logger.Warn("No mail item or recipients specified");
		        return;
	        }

	        //Add To recipients - may be null (unlikely)
	        foreach (string recipient in Recipients ?? Enumerable.Empty<string>())
	        {
		        MAPIHandler.Logger.Trace("Added TO: recipient {recipient}", recipient);
		        mailItem.Recipients.Add(recipient, EnumRecipientType.Recipient_TO);
	        }

	        //Add Cc recipients
	        foreach (string recipient in Cc)
	        {
				MAPIHandler.Logger.Trace("Added CC: recipient {recipient}", recipient);
		        mailItem.Recipients.Add(recipient, EnumRecipientType.Recipient_CC);
	        }

	        //Add Bcc recipients
	        foreach (string recipient in Bcc)
	        {
				MAPIHandler.Logger.Trace("Added BCC: recipient {recipient}", recipient);
		        mailItem.Recipients.Add(recipient, EnumRecipientType.Recipient_BCC);
	        }
        
	        //Attempt to resolve the addresses
	        MAPIHandler.Logger.Debug("Resolving all recipients");
	        // When resolving all fails, each unresolved entry is reported and removed, and the
	        // rest are still sent.
	        if (!mailItem.Recipients.ResolveAll(false))
	        {
		        MAPIHandler.Logger.Debug("Resolving all failed - resolving individual recipient | Populate()");
		        foreach (vbMAPI_Recipient recipient in mailItem.Recipients)
		        {
			        MAPIHandler.Logger.Trace("Resolving {recipientName} | Populate()", recipient.Name);
			        if (!recipient.IsResolved)
			        {
				        string recipientString = recipient.Name + (!string.IsNullOrEmpty(recipient.EmailAddress) ? " <" + recipient.EmailAddress + ">" : "");
				        MAPIHandler.Logger.Debug("Recipient '{recipientString}' could not be resolved | Populate()", recipientString);
				        MAPIHandler.Responses.Add( new Response
				        {
					        ResponseCode = MAPIHandler.ResponseCode.RecipientNotResolved.ToString(),
					        ErrorMessage = "Recipient '" + recipient.Name + "' could not be resolved",
					        Tag = recipientString
				        });

				        // remove recipient from sending array
				        MAPIHandler.Logger.Debug("Removing unresolved recipient from collection | Populate()");
				        // Deleting while the collection is being enumerated depends on how vbMAPI
				        // handles a changing collection.
				        recipient.Delete();
			        }
		        }
	        }

	        // transfer return address if there is one
	        // this also sets the address entry id
	        if (!string.IsNullOrEmpty(From))
	        {
		        MAPIHandler.Logger.Debug("Resolving From address | Populate()");
		        // A From address that does not resolve is skipped with no response entry.
		        vbMAPI_AddressEntry replyEntry = mailItem.Session.AddressBook.ResolveName(From, false);
		        if (replyEntry != null)
		        {
			        //Reset the response entries
					
					MAPIHandler.Logger.Trace("Address entry name {name} | Populate()", replyEntry.Name);
			        MAPIHandler.Logger.Trace("Address entry Id {id} | Populate()", replyEntry.EntryID);
			        
			        // The reply-to entries take a converted form of the entry ID built by
			        // MailUtility.
			        mailItem.Properties.Item(
				        EnumMAPIPropTagSymbols.PR_REPLY_RECIPIENT_ENTRIES_PLUSONE).Value = MailUtility.GetAddressEntryId(replyEntry.EntryID);
			        mailItem.Properties.Item(
				        EnumMAPIPropTagSymbols.PR_REPLY_RECIPIENT_NAMES).Value = replyEntry.Name;
		        }
	        }

	        //
	        // Subject Line and Priority
	        //
	        MAPIHandler.Logger.Trace("Set subject and priority | Populate()");
	        mailItem.Subject = Subject;
	        // Cast straight to the enum; the default of 1 maps to the second EnumImportance
	        // member.
	        mailItem.Importance = (EnumImportance)Priority;
        }

        /// <summary>
        /// Returns true if there are any recipients defined
        /// </summary>
        /// <returns>True if there are recipients</returns>
        public bool HasRecipients()
        {
            // Bcc and Cc being null throws here, despite the initialisers.
            return Recipients?.Any() == true || Bcc.Any() || Cc.Any();
        }
    }
}
