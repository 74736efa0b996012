using EvlaVik.MAPI.Mail;
using System;
using System.Runtime.InteropServices;

namespace EvlaVik.MAPI
{
	/// <summary>
	/// Utility class to open outlook session
	/// </summary>
	internal static class MapiObjects 
    {
		/// <summary>
		/// HRESULTs from MAPI logon and store access that are matched in the handlers below.
		/// </summary>
		private const int StoreAccessDeniedResult = -2147221231;
		private const int UserCancelResult = -2147221229;
		private const int LogonFailedResult = -2147221219;
		private const int AccountNotAccessibleResult = -2146664191;
		private const int InvalidClassResult = -2147212753;

		/// <summary>
		/// Method to construct new MAPI session
		/// </summary>
		/// <param name="profileName">Optional - Logs on using the defined profile name</param>
		/// <returns>IMAPISession</returns>
        public static vbMAPI_Session OpenSession(string profileName = "")
        {
	        // Stays null when the factory throws, which then leads into the null branch below.
	        vbMAPI_Session session = null;
			
	        MAPIHandler.Logger.Debug("Initializing new session | OpenSession()");
	        try
	        {
		        session = vbMAPI_Init.NewSession();
	        }
	        catch (Exception ex)
	        {
		        MAPIHandler.Logger.Fatal(ex, "Fatal error creating session");
		        MAPIHandler.Responses.Add( new Response
		        {
			        ResponseCode = MAPIHandler.ResponseCode.UnknownError.ToString(),
			        ErrorMessage = ex.Message,
			        Tag = ex.StackTrace
		        });
				
		        string responseString = Newtonsoft.Json.JsonConvert.SerializeObject(MAPIHandler.Responses);
		        // The responses are written here as well as at the end of Main, so the same
		        // entries can appear twice on output.
		        Console.Out.WriteLine(responseString);
	        }
	        
	        MAPIHandler.Logger.Trace("Initialized blank session | OpenSession()");
	        
	        //if null here then all calls will result in NPE
	        if (session == null)
	        {
                MAPIHandler.Logger.Warn("Could not create session");
                MAPIHandler.Responses.Add(new Response
                {
                    ResponseCode = MAPIHandler.ResponseCode.UnknownError.ToString(),
                    ErrorMessage = "Could not create session"
                });
                
                return null;
	        }

	        // select profile if named profile exists and get active/default
	        vbMAPI_Profile activeProfile = GetActiveProfile(session, profileName); // note that this writes to the response queue if needed

	        MAPIHandler.Logger.Debug("Logging on to session | OpenSession()");
	        // Null-conditional because GetActiveProfile returns null for an unknown profile name
	        // or a bitness mismatch.
	        MAPIHandler.Logger.Trace(" Profile: {activeProfile} | OpenSession()", activeProfile?.Name);

	        if (activeProfile == null)
	        {
		        MAPIHandler.Logger.Warn("Profile {profileName} not found, using default profile", profileName);
	        }

	        try
	        {
		        // A null name hands the choice of profile to the logon call; the last two flags
		        // are passed as true.
		        session.LogOn(activeProfile?.Name, "", true, true);
	        }
	        catch (Exception e)
	        {
		        switch (e.HResult)
				{
					case UserCancelResult:
						// With no profile found, logon was left to choose one, and the name below
						// is empty.
						MAPIHandler.Logger.Fatal(e, "User cancelled connecting to {activeProfile}", activeProfile?.Name);
						MAPIHandler.Responses.Add( new Response
						{
							ResponseCode = MAPIHandler.ResponseCode.UserCancelled.ToString(),
							ErrorMessage = "User cancelled connecting to '" + activeProfile?.Name + "'"
						});
						
						return null;

                    case LogonFailedResult: 
		                MAPIHandler.Logger.Fatal(e, "Session logon failed: {activeProfile}", activeProfile?.Name);
                        MAPIHandler.Responses.Add( new Response
                        {
	                        ResponseCode = MAPIHandler.ResponseCode.SessionLogonFailed.ToString(),
	                        ErrorMessage = "Session logon failed: '" + activeProfile?.Name + "'"
                        });
                        
		                return null;

                    case StoreAccessDeniedResult: 
		                MAPIHandler.Logger.Fatal(e, "Store permission denied: {activeProfile}", activeProfile?.Name);
                        MAPIHandler.Responses.Add( new Response
                        {
	                        ResponseCode = MAPIHandler.ResponseCode.StorePermissionDenied.ToString(),
	                        ErrorMessage = "Store permission denied: '" + activeProfile?.Name + "'"
                        });
                        
		                return null;

                    default: 
		                MAPIHandler.Logger.Fatal(e, "Fatal error | OpenSession()");
                        MAPIHandler.Responses.Add( new Response
                        {
	                        ResponseCode = MAPIHandler.ResponseCode.UnknownError.ToString(),
	                        ErrorMessage = "Fatal error (Unknown)",
	                        Tag = e.StackTrace
                        });
		        
		                return null;
				}
	        }

	        MAPIHandler.Logger.Debug("Logged on to profile | OpenSession()");
	        return session;
        }

        /// <summary>
        /// Iterate list of available outbox folders and select the outbox with named account or use connection
        /// session default if no match.  If no accounts in session return the session outbox.
        /// </summary>
        /// <param name="session">Current MAPI session </param>
        /// <param name="sendingAccount">Optional - sending account email address</param>
        /// <returns>Sending Account Outbox</returns>
        public static vbMAPI_Folder GetOutboxForSession(vbMAPI_Session session, string sendingAccount = "")
        {
	        vbMAPI_Folder outbox;
	        
	        if (session == null)
	        {
		        return null;
	        }
	        
	        MAPIHandler.Logger.Trace(" Store info: | OpenSession");
	        // These trace lines read the default store and default account even when tracing is
	        // off; a session with no accounts has no default account.
	        MAPIHandler.Logger.Trace("  Count: {count}", session.Stores.Count.ToString());
	        MAPIHandler.Logger.Trace("  Default store name: {defaultStore}", session.Stores.DefaultStore.Name);
	        MAPIHandler.Logger.Trace("  Session info:");
	        MAPIHandler.Logger.Trace("    Profile name: {profile}", session.ProfileName);
	        MAPIHandler.Logger.Trace("    Current user: {currentUser}", session.CurrentUser.Name.ToString());
	        MAPIHandler.Logger.Trace("    Profile count: {count}", session.Profiles.Count.ToString());
	        MAPIHandler.Logger.Trace("    Accounts count: {count}", session.Accounts.Count.ToString());
	        MAPIHandler.Logger.Trace("    Default mail account: {name}", session.Accounts.DefaultMailAccount?.Name);
	        MAPIHandler.Logger.Trace("      Account type: {type}", session.Accounts.DefaultMailAccount?.AccountType.ToString());
	        MAPIHandler.Logger.Trace("      Is Exchange? {isExchange}", session.Accounts.DefaultMailAccount?.IsExchange.ToString());
	        
	        vbMAPI_Account defaultAccount = session.Accounts.DefaultMailAccount;

	        MAPIHandler.Logger.Debug("Number of accounts: {count} | GetOutboxForSession()", session.Accounts.Count.ToString());
	        MAPIHandler.Logger.Debug("Default account is {name}", defaultAccount?.Name);
	        MAPIHandler.Logger.Debug("Assigning outbox | GetOutboxForSession()");
	        
	        // With no default account, or one account, the session outbox is used; sendingAccount
	        // is ignored.
	        if (defaultAccount == null || session.Accounts.Count == 1)
	        {
				//no default account or only one account so get default store for session
				MAPIHandler.Logger.Debug("No default account or single account, getting default outbox folder | GetOutboxForSession()");
				MAPIHandler.Responses.Add( new Response
				{
					ResponseCode = MAPIHandler.ResponseCode.SendingAccount.ToString(),
					Message = defaultAccount?.Name
				});
		        
		        return session.GetDefaultFolder(EnumDefaultFolderType.FolderType_Outbox);
	        }
	        else
	        {
		        try
		        {
			        // get the outbox from the default delivery store
			        outbox = defaultAccount.DeliveryStore.GetDefaultFolder(EnumDefaultFolderType.FolderType_Outbox);
			        // An empty name keeps the default account's outbox and skips building the
			        // account list.
			        if (sendingAccount == string.Empty)
			        {
				        MAPIHandler.Logger.Debug("Getting outbox from default delivery store | GetOutboxForSession()");
				        MAPIHandler.Responses.Add( new Response
				        {
					        ResponseCode = MAPIHandler.ResponseCode.SendingAccount.ToString(),
					        Message = defaultAccount.Name
				        });
				        
				        return outbox;
			        }
					
			        //First item is always default account
					System.Collections.Generic.List<string> accountList = new ()
					{
						defaultAccount.Name //add default to start
					};
			        
			        //Else build list of accounts and find requested outbox.  If requested outbox not
                    //present leave the default outbox intact
			        foreach (vbMAPI_Account account in session.Accounts)
                    {
				        // Case-insensitive; if several accounts match, the last one wins, and with
				        // no match the default outbox stays.
				        if (string.Equals(account.Name, sendingAccount, StringComparison.OrdinalIgnoreCase))
				        {
					        MAPIHandler.Logger.Debug("Found configured outbox {sendingAccount} | GetOutboxForSession()", sendingAccount);
					        MAPIHandler.Responses.Add( new Response
					        {
						        ResponseCode = MAPIHandler.ResponseCode.SendingAccount.ToString(),
						        Message = account.Name
					        });
					        
					        outbox = account.DeliveryStore.GetDefaultFolder(EnumDefaultFolderType.FolderType_Outbox);
				        }

                        // Create account list output
                        if (!string.Equals(defaultAccount.Name, account.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            accountList.Add(account.Name);
                        }
			        }
			        
					//Return information about session, this is what .NET layer inspects
					MAPIHandler.Responses.Add( new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.AccountsList.ToString(),
						Message = string.Join(";", accountList)
					});
		        }
				catch (Exception e) when (e.HResult == AccountNotAccessibleResult)
				{
					MAPIHandler.Logger.Debug("Default account not accessible in {profile} profile | GetOutboxForSession()", session.ProfileName);
					MAPIHandler.Responses.Add( new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.SendingAccount.ToString(),
						Message = defaultAccount.Name
					});
					
					//link to session default
					outbox = session.GetDefaultFolder(EnumDefaultFolderType.FolderType_Outbox);
					MAPIHandler.Logger.Debug("Revert to default outbox for session | GetOutboxForSession");
				}
	        }

	        return outbox;
        }
        
        /// <summary>
        /// Get the named outlook profile, or the default profile if not found  
        /// </summary>
        /// <param name="session">MAPI session</param>
        /// <param name="profileName">Named profile to use if exists</param>
        /// <returns>vbMAPI_Profile named profile, or default if not found</returns>
        private static vbMAPI_Profile GetActiveProfile(vbMAPI_Session session, string profileName)
        {
	        vbMAPI_Profile profile = null;

			vbMAPI_Profiles profiles = null;
	        try
	        {
		        // A COMException with another HRESULT leaves profiles null, and the Count check
		        // below then throws.
		        profiles = session.Profiles;
	        }
	        catch (COMException e)
	        {
		        if (e.HResult == InvalidClassResult)
		        {
			        MAPIHandler.Logger.Fatal(e, "The MAPI dll is the incorrect 'bitness' for this application");
			        MAPIHandler.Responses.Add( new Response
			        {
				        ResponseCode = MAPIHandler.ResponseCode.CompiledVersionMismatch.ToString(),
						ErrorMessage = "Compiled version 'bitness' does not match installed MAPI version"
			        });
			        
			        return null;
		        }
	        }

			MAPIHandler.Logger.Debug("Looking for profile | GetActiveProfile");
	        // With only one profile, or no name given, the default is used even when a name was
	        // supplied.
	        if (profiles.Count > 1 && !string.IsNullOrEmpty(profileName))
	        {
		        MAPIHandler.Logger.Trace("Searching {count} profiles | GetActiveProfile", profiles.Count.ToString());
		        foreach (vbMAPI_Profile prof in profiles)
		        {
			        if (profileName?.Equals(prof.Name, StringComparison.OrdinalIgnoreCase) == true)
			        {
				        MAPIHandler.Logger.Debug("Found profile name {profileName} in profiles | GetActiveProfile", profileName);
				        profile = prof;
			        }
		        }

		        if (profile == null)
		        {
					MAPIHandler.Logger.Error("Invalid profile name: {profileName}", profileName);
					MAPIHandler.Responses.Add( new Response
					{
						ResponseCode = MAPIHandler.ResponseCode.InvalidProfileName.ToString(),
						ErrorMessage = "Invalid profile name: '" + profileName + "'"
					});
			        
					return null;
		        }
	        }
	        else
	        {
		        MAPIHandler.Logger.Info("Using default profile '{profileName}'", session.Profiles.DefaultProfile.Name);
		        profile = session.Profiles.DefaultProfile;
	        }

	        // Reached only when a profile was chosen, so a SendingProfile response is always
	        // paired with a non-null profile.
	        MAPIHandler.Responses.Add( new Response
	        {
		        ResponseCode = MAPIHandler.ResponseCode.SendingProfile.ToString(),
		        Message = profile.Name
	        });

	        return profile;
        }
	}
}
