using System;
using System.Collections.Generic;
using System.IO;
using EvlaVik.MAPI.Mail;
using Newtonsoft.Json;

namespace EvlaVik.MAPI
{
    public sealed class MAPIHandler
    {
        internal static Logger Logger { get; set; }
		/// <summary>
		/// Shared, process-wide list of results; it is serialised to standard output as the tool's
		/// only structured result.
		/// </summary>
		public static IList<Response> Responses { get; set; } = new List<Response>();
		internal static Version AppVersion { get; private set; } = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
		
		/// <summary>
		/// Copied from the queue; nothing in these files reads it.
		/// </summary>
		internal static bool ShouldResolveAddresses { get; set; }

		/// <summary>
		/// Names are written to output as strings, so renaming a member changes what callers
		/// receive.
		/// </summary>
		public enum ResponseCode
		{
			Ok,
			AccountsList,
			SendingAccount,
			SendingProfile,
			NoRecipientGiven,
			NoSubjectLine,
			NoBodyText,
			AttachmentNotFound,
			UserCancelled,
			SessionLogonFailed,
			StorePermissionDenied,
			InvalidProfileName,
			RecipientNotResolved,
			JsonError,
			CompiledVersionMismatch,
			UnknownError
		}

		/// <summary>
		/// Ordered from most to least verbose; the Logger compares these numerically, so reordering
		/// changes filtering.
		/// </summary>
		public enum LoggingLevel
		{
			Trace,
			Debug,
			Info,
			Warn,
			Error,
			Fatal,
			Off
		}

        /// <summary>
        /// MAPI handler to process MAPI mail queue and send all messages through the defined exchange (local) server.  This code
        /// is a simple console wrapper around a MAPI DLL that must be accessible.  The only command parameter is the file name
        /// of a file containing JSON.
        /// </summary>

#pragma warning disable CA1416
        /// <summary>
        /// A single argument is passed to the executable, the path of a file containing
        /// a JSON formatted exchange mail queue.
        /// </summary>
        /// <param name="args">Path to mail queue JSON, ex: C:/Temp/messagequeue.json</param>
        private static void Main(string[] args)
        {
			if(args.Length == 0)
			{
				// Without a path, only the banner is printed and no log file is set up.
				ShowCopyright();

				return;
			}

			Logger = new Logger();
			
			MailQueue queue = null;
			
			Logger.Info("Opening JSON file '{0}'", args[0]);
			//
			//Open and deserialize contents of JSON file to the object
			//
			try
			{
				queue = JsonConvert.DeserializeObject<MailQueue>(File.ReadAllText(args[0]));
			}
			catch (FileNotFoundException e)
			{
				Logger.Fatal(e, "JSON file not found");
				Responses.Add( new Response
				{
					ResponseCode = ResponseCode.JsonError.ToString(),
					Message = "File not found",
					Tag = args[0]
				});
			}
			catch (JsonException e)
			{
				//unhandled JSON exception and all are fatal
                Console.Error.WriteLine(e);
                
                var errorMessage = "Unhandled JSON error";
                if (e.GetType() == typeof(JsonSerializationException))
                {
                    errorMessage = "JSON parse error (serialize)";
                }
                if (e.GetType() == typeof(JsonReaderException))
                {
	                errorMessage = "JSON parse error (read)";
                }

                Logger.Fatal(e, errorMessage);
				Responses.Add( new Response
				{
					ResponseCode = ResponseCode.JsonError.ToString(),
					ErrorMessage = e.Message,
					Tag = errorMessage
				});
			}
			catch (Exception e)
			{
				//shouldn't ever get here but catch all for debug and logging
                Console.Error.WriteLine(e);
                Logger.Fatal(e, "Unknown Fatal Exception in Main");
                Responses.Add( new Response
				{
					ResponseCode = ResponseCode.JsonError.ToString(),
					ErrorMessage = e.Message,
					Tag = e.StackTrace
				});
			}
			finally
			{
				// Any parse error is printed here, before Main returns on a null queue.
				if (Responses.Count > 0)
				{
					//return to calling platform
					string output = JsonConvert.SerializeObject(Responses);
					Console.Out.WriteLine(output);
				}
			}
            
			// A JSON literal of null also deserialises to null and ends the run here.
			if(queue == null)
			{
				Logger.Error("Could not parse JSON");
				return;
			}
			
            Logger.Debug("Deserialized JSON object");

            // With no log file in the queue the level defaults to Off; with one, to Info.
            if (queue.LogFile != null)
            {
				Logger.LogLevel = queue.LogLevel.HasValue ? queue.LogLevel.Value : (int)LoggingLevel.Info;
				// With the default order, a custom file is used for every level.
				if (Logger.LogLevel >= (int) LoggingLevel.Trace)
                {
	                Logger.LogFile = queue.LogFile;
                }
            }
            else
            {
                Logger.LogLevel = queue.LogLevel.HasValue ? queue.LogLevel.Value : (int)LoggingLevel.Off;
            }
            
            Logger.ReloadConfig();

			Logger.Info("Beginning {AppVersion}", AppVersion.ToString());
            Logger.Info("Logging with level {logLevel}", Logger.LogLevel.ToString());
            Logger.Debug("Opened json file | {method}", "Main()");
			Logger.Trace(" Mail queue:");
			Logger.Trace("  Profile: {profile}", queue.Profile);
			Logger.Trace("  Demo: {isDemo}", queue.Demo.ToString());
			Logger.Trace("  Resolve addresses: {isResolve}", queue.ResolveAddresses.ToString());
			Logger.Trace("  Log file: {logFile}", queue.LogFile);
			
			ShouldResolveAddresses = queue.ResolveAddresses;

			Logger.Info("Starting mail queue for {profile} profile", queue.Profile);
			// A null session from OpenSession yields a null outbox, handled in the else branch.
			vbMAPI_Folder outboxFolder = MapiObjects.GetOutboxForSession(MapiObjects.OpenSession(queue.Profile), queue.SendingAccount);
			// A queue JSON with no Messages array has nothing to send.
			if (queue.Messages?.Count > 0)
			{
				if (outboxFolder != null)
				{
					Logger.Debug("Got outbox");
					
					Logger.Trace(" Outbox info:");
					Logger.Trace("  Name: {name}", outboxFolder.Name);
					Logger.Trace("  Description: {description}", outboxFolder.Description);
					Logger.Trace("  Store name: {store}", outboxFolder.Store.Name);
					Logger.Trace("  Profile name: {profileName}", outboxFolder.Session.ProfileName);
					Logger.Trace("  Property count: {property}", outboxFolder.Store.Properties.Count.ToString());
					Logger.Trace("  Folder kind: {folderKind}", outboxFolder.FolderKind.ToString());
					Logger.Trace("  Item count: {count}", outboxFolder.Items.Count.ToString());
					Logger.Trace("  Content count: {count}", outboxFolder.ContentCount.ToString());
					Logger.Trace("  Has subfolders? {bool}", outboxFolder.HasSubfolders.ToString());
				
					// Must be set before AddMessage, which places items into this folder.
					queue.OutboxFolderItems = outboxFolder.Items;
					
					Logger.Info("Processing {count} messages", queue.Messages.Count.ToString());
					foreach (MailMessage msg in queue.Messages)
					{
						Logger.Trace("Adding message with subject: {subject}", msg.Envelope.Subject);
						queue.AddMessage(msg);
					}
					Logger.Debug("Sending {count} messages | Main()", queue.Outbox.Count.ToString());
					queue.SendMessages();
				}
				else
				{
					Logger.Debug("Outbox folder is null");
					Logger.Info("Could not open session for {profile} profile.  Verify you have permission to the account/folder", queue.Profile);
				}
			}

			//
            // Output errors
            //

			if (Responses.Count > 0)
			{
				// Prints the whole list again, including entries already printed earlier in the
				// run.
				string responseString = JsonConvert.SerializeObject(Responses); //not atomic
				Console.Out.WriteLine(responseString);
			}
        }
#pragma warning restore CA1416

        /// <summary>
        /// Output app copyright and version
        /// </summary>
		public static void ShowCopyright()
		{
			Console.Out.WriteLine("Copyright (c) 2023 Northwind Tools.  All Rights Reserved."); 
			Console.Out.Write("MAPI Interop Utility - Version ");
			Console.Out.WriteLine(AppVersion.ToString());
		}
	}
}
