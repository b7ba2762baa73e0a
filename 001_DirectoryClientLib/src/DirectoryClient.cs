/*
 * Collects directory users either from an LDAP search against Active Directory or from an XML
 * file, maps them into DirectoryUser records, and uploads them to a server in numbered groups over
 * either a WCF service client or a REST client. Synchronize is the entry point. It reads its
 * settings from a StringDictionary through GetParameterItem and IsKeyPresent, gathers users
 * through GetAdUsers or GetXmlUsers, then slices the array with MoveItems or MoveItemsRest and
 * sends each slice in order. All state is static: ErrorMsg carries the reason for any false or
 * null result, ItemsPerRequest sets the group size, and XmlTestUsers can replace the XML file, so
 * every run in the process shares these values. Progress goes through Util.WriteLogEntry to the
 * daily trace file.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using SyleLioClientLibRest;

namespace DirectoryClientLib
{
    public class DirectoryClient
    {
        /// <summary>
        /// Codes compared against SynchronizeResponse.ErrorCode. The REST path casts its client's
        /// code to short before the same comparison, so any code checked here must fit in a short.
        /// </summary>
        public enum ServerResultCode: int
        {
            Success = 0,
            PartnerLoginFailed = 9000,
            SyncUserFailed = 9048
        }
        /// <summary>
        /// Synchronize sets this to empty at its start, and whichever step fails then fills it.
        /// Callers read it after a false or null return. GetAdUsers and GetXmlUsers set it without
        /// clearing it first.
        /// </summary>
        public static string ErrorMsg = string.Empty;
        /// <summary>
        /// Users per server request, capped at 50 by SetItemsPerRequest. With the default of 25, 60
        /// users go out as groups of 25, 25 and 10.
        /// </summary>
        public static short ItemsPerRequest = 25;

        /// <summary>
        /// When this is non-empty, GetXmlUsers parses this text instead of opening a file.
        /// </summary>
        public static string XmlTestUsers = string.Empty;

        /// <summary>
        /// Synchronize resets this on each run to whether the verbose parameter has a non-empty
        /// value.
        /// </summary>
        public static bool Verbose = true;

        public enum SyncImportType
        {
            AD = 0,
            XML = 1,
            AZAD = 3
        }

        /// <summary>
        /// Chooses the transport in Synchronize. WCF uses the DirectorySyncServiceClient; any other
        /// value uses AuthServerRestApi with the supplied endpoint.
        /// </summary>
        public enum SyncServerApi
        {
            WCF,
            REST
        }

        /// <summary>
        /// Parses the items setting into ItemsPerRequest. A null or empty string leaves the current
        /// value. If Convert.ToInt16 rejects the text (not a number, or outside the short range),
        /// it throws before the assignment, so the previous value also stays. Values above 50 are
        /// clamped: "80" becomes 50, while "30" stays 30.
        /// </summary>
        public static void SetItemsPerRequest(string items)
        {
            if (String.IsNullOrEmpty(items))
            {
                return;
            }

            try
            {
                ItemsPerRequest = Convert.ToInt16(items);
                if (ItemsPerRequest > 50)
                {
                    ItemsPerRequest = 50;
                }
            }
            catch (Exception e)
            {
                // Ideally we somehow need to tell the caller that the value was wrong. But for now
                // it's ok, we'll use the default.
            }
        }
        /// <summary>
        /// Runs one full import and upload, and returns true only after every group has gone out
        /// without an error code. Any exception inside is caught and its message placed in
        /// ErrorMsg, so callers get false instead of a throw. Early returns for a missing domain,
        /// empty results or an unsupported type also leave a message in ErrorMsg.
        /// </summary>
        public static bool Synchronize(SyncImportType syncImportType, StringDictionary parms, SyncServerApi serverApi, string restEndPoint)
        {
            try
            {
                // Write position in spusers while walking the AD search results.
                int j = 0;
                // The login name and password go to the server on every WCF call, and to the REST
                // client constructor once.
                string ln = GetParameterItem(parms, Util.LoginNameToken);
                string lp = GetParameterItem(parms, Util.LoginNamePasswordToken);

                // Applied before batching so the group size below uses this run's setting. If
                // items is absent, the value left by an earlier call carries over.
                SetItemsPerRequest(GetParameterItem(parms, Util.ItemsPerServerRequestToken));
                Verbose = IsKeyPresent(parms, Util.VerboseToken);

                string adFilter = GetParameterItem(parms, Util.AdFilterToken); // Ad userfilter
                if (String.IsNullOrEmpty(adFilter))
                {
                    adFilter = "(&(objectCategory=person)(objectclass=user))";
                }


                string adDomain = GetParameterItem(parms, Util.AdDomainToken);

                
                
                // ErrorMsg is static, so any message from an earlier run is cleared here.
                ErrorMsg = string.Empty;
                DirectorySyncServiceReference.DirectoryUser[] spusers;

                DirectorySyncServiceReference.SynchronizeResponse syncResponse = new DirectorySyncServiceReference.SynchronizeResponse();


                switch (syncImportType)
                {
                    case SyncImportType.AD:
                        Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Active Directory Sync Started", System.Diagnostics.EventLogEntryType.Information, 1000, 1, null);
                        // The AD path needs a domain name or address and applies no default.
                        if (string.IsNullOrEmpty(adDomain))
                        {
                            ErrorMsg = "You did not specify a FQDN or IP for Active Directory. Verify that -add is specficed.";
                            return false;
                        }

                        Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Domain: {adDomain}  Active Directory Filter: {adFilter}", System.Diagnostics.EventLogEntryType.Information, 2, 1, null);
                        // On failure GetAdUsers returns null and has already set ErrorMsg, so no
                        // message is written here.
                        SearchResultCollection result = GetAdUsers(adDomain, adFilter);
                        if (result == null)
                        {
                            return false;
                        }
                        if(result.Count == 0)
                        {
                            ErrorMsg = $"Query= {adFilter} return 0 users";
                            return false;
                        }

                        Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Active Directory search completed. There are {result.Count}" + " users in results set.", System.Diagnostics.EventLogEntryType.Information, 1500, 1, null);
                        // One slot per search result. Because j advances once per result, every
                        // slot is filled.
                        spusers = new DirectorySyncServiceReference.DirectoryUser[result.Count];
                        foreach (SearchResult rs in result)
                        {
                            ResultPropertyCollection rpc;

                            Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Reading each Ad user", System.Diagnostics.EventLogEntryType.Information, 2, 1, null);

                            // Fields start as empty strings, so attributes missing from an entry
                            // are sent as empty rather than null.
                            spusers[j] = new DirectorySyncServiceReference.DirectoryUser();
                            spusers[j].Username = string.Empty;
                            spusers[j].GivenName = string.Empty;
                            spusers[j].Email = string.Empty;
                            spusers[j].MobileNumber = string.Empty;
                            spusers[j].SirName = string.Empty;
                            spusers[j].AdditionalStatusInfo = string.Empty;

                            rpc = rs.Properties;

                            if (rpc.PropertyNames == null)
                            {
                                Console.WriteLine("AD search directoy properties names collection is null. Cannot continue.");
                                ErrorMsg = "Directory Sync Error -- AD search directoy properties names collection is null. Cannot continue.";
                                return false;
                            }

                            // Each property name is lowercased before comparison, so
                            // sAMAccountName matches samaccountname. For a multi-valued attribute,
                            // the inner loop overwrites the field, so the last value read is kept.
                            // Names other than the five below are ignored.
                            foreach (String propertyName in rpc.PropertyNames)
                            {
                                foreach (Object myCollection in rpc[propertyName])
                                {
                                    if (propertyName.ToLower().Equals("samaccountname"))
                                    {
                                        spusers[j].Username = (string)myCollection;
                                    }
                                    else if (propertyName.ToLower().Equals("givenname"))
                                    {
                                        spusers[j].GivenName = (string)myCollection;
                                    }
                                    else if (propertyName.ToLower().Equals("mail"))
                                    {
                                        spusers[j].Email = (string)myCollection;
                                    }
                                    else if (propertyName.ToLower().Equals("mobile"))
                                    {
                                        spusers[j].MobileNumber = (string)myCollection;
                                    }
                                    else if (propertyName.ToLower().Equals("sn"))
                                    {
                                        spusers[j].SirName = (string)myCollection;
                                    }
                                }
                            }

                            Console.WriteLine("Reading AD User: username = " + spusers[j].Username + " givenname = " + spusers[j].GivenName + " mail = " + spusers[j].Email + " mobile = " + spusers[j].MobileNumber + " sn = " + spusers[j].SirName);
                            j++;
                        }
                        break;

                    case SyncImportType.XML:
                        Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- XML Sync Started", System.Diagnostics.EventLogEntryType.Information, 1001, 1, null);
                        // GetXmlUsers returns null with ErrorMsg already set when the path is
                        // empty or the XML cannot be read.
                        spusers = GetXmlUsers(parms);
                        if(spusers == null)
                        {
                            return false;
                        }
                        // A file that parses but has no rows yields an empty array, which is
                        // reported here as an error.
                        if (spusers.Count() == 0)
                        {
                            ErrorMsg = "No users defined users";
                            return false;
                        }
                        break;

                    
                    case SyncImportType.AZAD:
                        ErrorMsg = "Directory Sync - AZAD in not currently supported. Please use XML or AD instead.";
                        return false;

                    default:
                        ErrorMsg = "Directory Sync -- Invalid Sync type.";
                        return false;

                }

                // Adjust to the correct amount of sync users based on the max a server can work with at 
                // one time.
                int numRequests = spusers.Count() / ItemsPerRequest;
                // numRequests counts full groups, and remainder counts the users left over. With
                // 25 per request: 60 users give 2 and 10, 50 users give 2 and 0, and 10 users give
                // 0 and 10, in which case only the remainder block below sends anything.
                int remainder = spusers.Count() % ItemsPerRequest;
                // Only one of these is created, chosen by serverApi. The other stays null and its
                // branch is not taken.
                DirectorySyncServiceReference.DirectorySyncServiceClient wcfClient = null;
                AuthServerRestApi restApiClient = null;

                if (serverApi == SyncServerApi.WCF)
                {
                    Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Starting WCF Sync to server.", System.Diagnostics.EventLogEntryType.Information, 1001, 1, null);
                    // The parameterless constructor takes its binding and address from the
                    // application configuration file.
                    wcfClient = new DirectorySyncServiceReference.DirectorySyncServiceClient();
                }
                else
                {
                    Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync -- Starting REST Sync to " + restEndPoint + ".", System.Diagnostics.EventLogEntryType.Information, 1001, 1, null);
                    // The REST client receives the credentials here; later SyncDirectory calls
                    // pass only the users and group data.
                    restApiClient = new AuthServerRestApi(ln, lp, restEndPoint, true);
                }
                // Tells the server which group closes the run.
                bool isLast = false;
                // Group numbers start at 1. The last full group is flagged as final only when no
                // remainder follows. Otherwise the remainder group below carries the flag.
                for (short reqCnt = 1; reqCnt <= numRequests; reqCnt++)
                {
                    if (remainder == 0 && reqCnt == numRequests)
                    {
                        isLast = true;
                    }

                    if (serverApi == SyncServerApi.WCF)
                    {
                        // Group reqCnt covers indices from (reqCnt-1)*ItemsPerRequest up to, but
                        // not including, reqCnt*ItemsPerRequest. With a size of 25, group 2 is
                        // indices 25 through 49.
                        DirectorySyncServiceReference.DirectoryUser[] saveSpUsers = MoveItems(spusers, (reqCnt - 1) * ItemsPerRequest, ItemsPerRequest);
                        if (wcfClient != null) syncResponse = wcfClient.SynchronizeUsers(ln, lp, saveSpUsers, reqCnt, isLast);
                    }
                    else
                    {
                        // Same slice, converted to the REST type, which also carries
                        // AdditionalStatusInfo.
                        SyleLioClientLibRest.DirectorySyncUser[] restSaveSpUsers = MoveItemsRest(spusers, (reqCnt - 1) * ItemsPerRequest, ItemsPerRequest);
                        if (restApiClient != null)
                        {
                            restApiClient.SyncDirectory(restSaveSpUsers, reqCnt, isLast);
                            // The REST client reports errors through its own properties. They are
                            // copied into a SynchronizeResponse so both transports share the error
                            // check below.
                            syncResponse = new DirectorySyncServiceReference.SynchronizeResponse
                            {
                                ErrorCode = (short)restApiClient.ErrorCode,
                                ErrorMsg = restApiClient.ErrorMsg
                            };
                        }
                    }
                    // Stops at the first rejected group, so later groups are not sent. A
                    // PartnerLoginFailed code is replaced with a hint about the login parameters.
                    if (syncResponse.ErrorCode != (int)ServerResultCode.Success)
                    {
                        if (syncResponse.ErrorCode == (int)ServerResultCode.PartnerLoginFailed)
                        {
                            ErrorMsg = "Server could not login to your account. Verify that -ln and -lp are correct.";
                        }
                        else
                        {
                            ErrorMsg = syncResponse.ErrorMsg;
                        }
                        return false;
                    }
                }

                // Need to deal with the remainder
                if (remainder != 0)
                {
                    if (serverApi == SyncServerApi.WCF)
                    {
                        // The leftover users start right after the last full group, at
                        // numRequests*ItemsPerRequest. They are sent as group numRequests+1 with
                        // lastGroup true. For 60 users that is indices 50 to 59, sent as group 3.
                        DirectorySyncServiceReference.DirectoryUser[] saveSpUsers = MoveItems(spusers, numRequests * ItemsPerRequest, remainder);
                        if (wcfClient != null) syncResponse = wcfClient.SynchronizeUsers(ln, lp, saveSpUsers, (short)(numRequests + 1), true);
                    }
                    else
                    {
                        SyleLioClientLibRest.DirectorySyncUser[] restSaveSpUsers = MoveItemsRest(spusers, numRequests * ItemsPerRequest, remainder);
                        if (restApiClient != null)
                        {
                            restApiClient.SyncDirectory(restSaveSpUsers, numRequests + 1, true);

                            syncResponse = new DirectorySyncServiceReference.SynchronizeResponse
                            {
                                ErrorCode = (short)restApiClient.ErrorCode,
                                ErrorMsg = restApiClient.ErrorMsg
                            };
                        }
                    }
                    // Here the server's own message is used for every error code, including
                    // PartnerLoginFailed.
                    if (syncResponse.ErrorCode != (int)ServerResultCode.Success)
                    {
                        ErrorMsg = syncResponse.ErrorMsg;
                        return false;
                    }
                }


            }
            catch (Exception syncE)
            {
                // Only the exception message is kept, not its stack or inner exceptions.
                ErrorMsg = syncE.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies count users, starting at index, into a new array of new DirectoryUser objects for
        /// the WCF request. Only the five name and contact fields are copied, so
        /// AdditionalStatusInfo and Status keep their defaults. The slice's usernames are joined
        /// and written as one log entry. index+count must stay within spusers, or the indexing
        /// throws.
        /// </summary>
        private static DirectorySyncServiceReference.DirectoryUser[] MoveItems(DirectorySyncServiceReference.DirectoryUser[] spusers, int index, int count)
        {
            DirectorySyncServiceReference.DirectoryUser[] saveSpUsers = new DirectorySyncServiceReference.DirectoryUser[count];

            StringBuilder users = new StringBuilder();

            // Move the appropariate number of users to the savespusers array
            for (int i = 0; i < count; i++)
            {
                saveSpUsers[i] = new DirectorySyncServiceReference.DirectoryUser();

                saveSpUsers[i].Username = spusers[index + i].Username;
                saveSpUsers[i].GivenName = spusers[index + i].GivenName;
                saveSpUsers[i].Email = spusers[index + i].Email;
                saveSpUsers[i].MobileNumber = spusers[index + i].MobileNumber;
                saveSpUsers[i].SirName = spusers[index + i].SirName;
                // The separator goes before every name except the first, giving for example
                // "user1, user2, user3".
                if (i != 0)
                {
                    users.Append(", ");
                }
                users.Append(spusers[index + i].Username);
            }
            Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync Processing -- Syncing Users = {users}", System.Diagnostics.EventLogEntryType.Information, 1005, 1, null);

            return saveSpUsers;
        }

        /// <summary>
        /// Same slicing and logging as MoveItems, but builds DirectorySyncUser objects for the REST
        /// client and also copies AdditionalStatusInfo. The AD path sets that field to an empty
        /// string; the XML path leaves it unset.
        /// </summary>
        private static SyleLioClientLibRest.DirectorySyncUser[] MoveItemsRest(DirectorySyncServiceReference.DirectoryUser[] spusers, int index, int count)
        {
            SyleLioClientLibRest.DirectorySyncUser[] saveSpUsers = new SyleLioClientLibRest.DirectorySyncUser[count];

            StringBuilder users = new StringBuilder();
            // Move the appropariate number of users to the savespusers array
            for (int i = 0; i < count; i++)
            {
                saveSpUsers[i] = new SyleLioClientLibRest.DirectorySyncUser();

                saveSpUsers[i].Username = spusers[index + i].Username;
                saveSpUsers[i].GivenName = spusers[index + i].GivenName;
                saveSpUsers[i].Email = spusers[index + i].Email;
                saveSpUsers[i].MobileNumber = spusers[index + i].MobileNumber;
                saveSpUsers[i].SirName = spusers[index + i].SirName;
                saveSpUsers[i].AdditionalStatusInfo = spusers[index + i].AdditionalStatusInfo;
                if (i != 0)
                {
                    users.Append(", ");
                }
                users.Append(spusers[index + i].Username);
            }
            Util.WriteLogEntry(Util.GetEventSourceName(), $"Directory Sync Processing -- Syncing Users = {users}", System.Diagnostics.EventLogEntryType.Information, 1005, 1, null);

            return saveSpUsers;
        }

        /// <summary>
        /// Searches the whole subtree under the given domain over LDAP. Secure authentication binds
        /// with the current process's Windows credentials. Only the five attributes that
        /// Synchronize maps are loaded. A null or empty filter falls back to objectClass=user. On
        /// any exception it sets ErrorMsg to the domain, the filter and the full exception text,
        /// and returns null.
        /// </summary>
        public static SearchResultCollection GetAdUsers(string domain, string filter)
        {
            // Access domain object
            string ldapQuery = "objectClass=user";
            SearchResultCollection resultLdap;
            DirectoryEntry myLdapConnection;

            try
            {
                myLdapConnection = new DirectoryEntry("LDAP://" + domain);
                myLdapConnection.AuthenticationType = AuthenticationTypes.Secure;

                if (!string.IsNullOrEmpty(filter))
                {
                    ldapQuery = filter;
                }
                string[] attrbs = { "sn", "givenName", "sAMAccountName", "mobile", "mail" };
                DirectorySearcher search = new DirectorySearcher(myLdapConnection, ldapQuery, attrbs, SearchScope.Subtree);
                resultLdap = search.FindAll();
                // Records the effective filter and the number of matches in the trace file.
                Util.WriteTraceFile(Util.GetEventSourceName(), "LDAP Search Domain:" + domain + "Filter:" + ldapQuery + "Returned: " + resultLdap.Count.ToString() + " users.");
            }
            catch (Exception e)
            {
                ErrorMsg = "Error getting a list of users on the domain. Domain:" + domain + $" Filter:={ldapQuery}" + "Error=" + e;
                return null;
            }
            return resultLdap;
        }

        public static DirectorySyncServiceReference.DirectoryUser[] GetAzAdUsers(string domain, string filter, StringDictionary sd)
        {
            DirectorySyncServiceReference.DirectoryUser[] spusers = new DirectorySyncServiceReference.DirectoryUser[1];

            string azAdResourceId = GetAzAdResourceId(sd);
            string azAdClientId = GetAzAdClientIdPath(sd);

            string azAdLoginPath = GetAzAdLoginPath(sd, domain);

            return spusers;
        }

        /// <summary>
        /// Loads users through a DataSet and maps the rows of its first table. The columns must be
        /// named sAMAccountName, givenName, mail, mobile and sn; a missing column throws and is
        /// caught. Empty cells come back as DBNull, whose ToString gives an empty string. Any
        /// failure sets ErrorMsg with the exception text and returns null, and the reader is closed
        /// in finally either way.
        /// </summary>
        public static DirectorySyncServiceReference.DirectoryUser[] GetXmlUsers( StringDictionary sd)
        {
            DirectorySyncServiceReference.DirectoryUser[] spusers = null;
            System.IO.FileStream fs = null;
            System.IO.StringReader sr = null;

            DataSet ds = new DataSet();
            try
            {
                if (String.IsNullOrEmpty(XmlTestUsers))
                {
                    string xmlPath = GetXmlPath(sd);
                    // GetXmlPath supplies a default when the key is absent, so this triggers only
                    // when the key is present with an empty value.
                    if (string.IsNullOrEmpty(xmlPath))
                    {
                        ErrorMsg = "-xmluserpath was not specified. Specify -xmluserpath=importfilepath.xml and rerun.";
                        return null;

                    }
                    // The file is opened read-only. A missing file throws FileNotFoundException,
                    // which the catch below reports.
                    fs = new System.IO.FileStream(xmlPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    Util.WriteTraceFile(Util.GetEventSourceName(), $"Opening Xml file {xmlPath}");
                    ds.ReadXml(fs);
                }
                else
                {
                    // pick up the users from the hardcoded string instead
                    sr = new System.IO.StringReader(XmlTestUsers);
                    ds.ReadXml(sr, XmlReadMode.IgnoreSchema);
                }

                // Only the first table is read. If the DataSet has no tables, Tables[0] throws and
                // the catch reports the failure.
                spusers = new DirectorySyncServiceReference.DirectoryUser[ds.Tables[0].Rows.Count];

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    spusers[i] = new DirectorySyncServiceReference.DirectoryUser();

                    spusers[i].Username = ds.Tables[0].Rows[i]["sAMAccountName"].ToString();
                    spusers[i].GivenName = ds.Tables[0].Rows[i]["givenName"].ToString();
                    spusers[i].Email = ds.Tables[0].Rows[i]["mail"].ToString();
                    spusers[i].MobileNumber = ds.Tables[0].Rows[i]["mobile"].ToString();
                    spusers[i].SirName = ds.Tables[0].Rows[i]["sn"].ToString();
                }

                Util.WriteLogEntry(Util.GetEventSourceName(), "Directory Sync -- XML file read. There are " + ds.Tables[0].Rows.Count.ToString() + " users in file.", System.Diagnostics.EventLogEntryType.Information, 1100, 1, null);

            }
            catch (Exception importEx)
            {
                ErrorMsg = "Directory Sync -- Could not read XML file (syncusers.xml).  Sync terminated: " + importEx;
                spusers = null;
            }
            finally
            {
                // Closing here releases the file handle whether parsing succeeded or not.
                if (fs != null)
                {
                    fs.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return spusers;
        }


        /// <summary>
        /// Looks up a parameter by key. StringDictionary keys are case-insensitive, so uppercasing
        /// the key does not change the match. An absent key returns null, not an empty string. The
        /// empty-string initial value survives only when an exception occurs, such as a null
        /// dictionary or a null key.
        /// </summary>
        public static string GetParameterItem(StringDictionary sd, string key)
        {
            string val = string.Empty;
            try
            {
                val = sd[key.ToUpper()];
            }
            catch (Exception) { }
            return val;
        }
        /// <summary>
        /// A key present with an empty value returns that empty string, not the default. A null
        /// dictionary returns the default.
        /// </summary>
        public static string GetParameterItem(StringDictionary sd, string key, string defaultValue)
        {
            string val = defaultValue;
            try
            {
                // An absent key keeps defaultValue.
                val = sd[key] ?? defaultValue;
            }
            catch (Exception) { }
            return val;
        }

        /// <summary>
        /// True only when the key exists with a non-empty value. A flag stored with an empty value
        /// counts as absent, and a null dictionary gives false.
        /// </summary>
        public static Boolean IsKeyPresent(StringDictionary sd, string key)
        {
            try
            {
                return !string.IsNullOrEmpty(sd[key]);
            }
            catch (Exception) { }
            return false;
        }
        /// <summary>
        /// A relative path, including the default syncusers.xml, is resolved against the process's
        /// current directory when the file is opened.
        /// </summary>
        static string GetXmlPath(StringDictionary sd)
        {
            return GetParameterItem(sd, Util.XmlPathToken, "syncusers.xml");
        }
        static string GetAzAdResourceId(StringDictionary sd)
        {
            return GetParameterItem(sd, Util.AzAdResourceIdToken);
        }
        static string GetAzAdClientIdPath(StringDictionary sd)
        {
            return GetParameterItem(sd, Util.AzAdClientIdToken);
        }
        /// <summary>
        /// The domain is appended directly to the login URL, so a configured URL needs its own
        /// trailing slash.
        /// </summary>
        static string GetAzAdLoginPath(StringDictionary sd, string domain)
        {
            return GetParameterItem(sd, Util.AzAdLoginUrlToken, "https://login.microsoftonline.com/") + domain;
        }

    }
}
