/*
 * Runs a directory synchronization from command-line switches and reports each stage to the event
 * log through DirectoryClientLib.Util. Main parses the arguments, picks out syncsource, syncapi
 * and whether the login name and password switches are present, then logs the start and the
 * options with the password masked. It checks, in order, the login switches, the source type, the
 * server API and, for REST, the endpoint; a failed check logs an error and returns 1. When all
 * checks pass, the whole parameter dictionary goes to DirectoryClient.Synchronize with the chosen
 * source, API and endpoint, and its boolean result becomes the exit code.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.DirectoryServices;
using System.Reflection;
using System.Text;
using CommandLine.Utility;
using DirectoryClientLib;

namespace DirectorySyncClientConsole {
    internal class Program {

        /// <summary>
        /// Main returns these values as the process exit code: 0 for a successful sync and 1 for
        /// any usage, validation or sync failure.
        /// </summary>
        public enum ResponseCode {
            Ok = 0,
            Error = 1
        } ;

        /// <summary>
        /// Valid Arguments :
        ///syncsource : AD | XML
        ///domain : if syncsource = AD, the domain of AD is required 
        ///filter: if syncsource = AD, the filter to use when syncing
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private static int Main(string[] args) {

            // At least two tokens are required, so a lone "-ln=x" prints usage. The message goes
            // to the console, before anything is written to the event log.
            if (args.Length <= 1) {
                Console.WriteLine("Usage: " +
                                  "DirectorySync -ln=loginname -lp=loginpassword -add=activedirectorydomain -adf=activedirectoryfilter " +
                                  "-syncsource= AD | XML -syncapi= WCF | REST -restendpoint=serverendpoint -xmluserpath=pathofxmluserimportfile");
                return (int) ResponseCode.Error;
            }

            //get the required params and set them in main memory
            string syncSource = string.Empty;
            // syncSource and syncapi hold upper-cased values so that they can be parsed into enum
            // members; restEndpoint stays empty unless the REST branch fills it.
            string syncapi = string.Empty;
            string restEndpoint = string.Empty;
            bool isLNProvided = false;
            bool isLPProvided = false;

            // Arguments keeps the first value of a repeated switch and stores "true" for a switch
            // given without a value.
            var arg = new Arguments(args);
            StringDictionary parameters = arg.GetParameters();
            // Keys are matched without regard to case. For ln and lp only their presence is
            // recorded, so a bare "-lp" counts as provided because its stored value is "true".
            foreach (DictionaryEntry de in parameters) {
                if (((string) de.Key).ToUpper().Equals("syncsource".ToUpper()))
                    syncSource = de.Value.ToString().ToUpper();
                else if (((string) de.Key).ToUpper().Equals("syncapi".ToUpper()))
                    syncapi = de.Value.ToString().ToUpper();
                else if (((string) de.Key).ToUpper().Equals(DirServerLoginPasswordParameterName.ToUpper()))
                    isLPProvided = true;
                else if (((string) de.Key).ToUpper().Equals(DirServerLoginNameParameterName.ToUpper()))
                    isLNProvided = true;
            }
            Version lVer = Assembly.GetExecutingAssembly().GetName().Version;
            // The build date is derived from the third version component, as traced in
            // GetBuildDate.
            string lBuildInfo = string.Format("Build: {0} [{1}]", lVer, GetBuildDate(lVer.ToString()));


            DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                "Directory Sync --Started: " + lBuildInfo, EventLogEntryType.Information, 1000);
            DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                "Directory Sync --Options: " + DisplayParams(parameters), EventLogEntryType.Information, 1000);

            // Each missing login switch gets its own warning, so when both are absent two warnings
            // come before the single error below.
            if (!isLNProvided)
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync -- Validating: " + DirServerLoginNameParameterName +
                    " paramater was not specified and is mandatory.", EventLogEntryType.Warning, 2000);
            if (!isLPProvided)
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync -- Validating: " + DirServerLoginPasswordParameterName +
                    " paramater was not specified and is mandatory.", EventLogEntryType.Warning, 2000);

            //both login name and login password are mandatory 
            if (!isLNProvided || !isLPProvided) {
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync --Finished: Error due missing " + DirServerLoginNameParameterName + " or " +
                    DirServerLoginPasswordParameterName +
                    " parameter. Please retry after specifying valid " + DirServerLoginNameParameterName + " and " +
                    DirServerLoginPasswordParameterName +
                    " parameters. ", EventLogEntryType.Error, 2000);
                return (int) ResponseCode.Error; // stop running no login
            }


            //validate the syncsource
            DirectoryClient.SyncImportType syncSourceType = DirectoryClient.SyncImportType.AD;

            // An absent syncsource is only a warning, and syncSourceType keeps its AD default.
            if (String.IsNullOrEmpty(syncSource)) {
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync -- Validating: syncsource" +
                    " paramater was not specified. AD is assumed.", EventLogEntryType.Warning, 2000);
            }
            else {
                try {
                    // Enum.Parse without ignoreCase is case-sensitive; the value was upper-cased
                    // earlier, so "xml" and "XML" give the same result. A numeric string also
                    // parses without an exception.
                    syncSourceType = (DirectoryClient.SyncImportType) Enum.Parse(typeof(DirectoryClient.SyncImportType),
                        syncSource);
                }
                catch (Exception) {
                    // An unparseable value ends the run here, and Synchronize is not reached.
                    DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                        "Directory Sync --Finished: syncsource" +
                        " paramater " + syncSource +
                        "  is invalid. Please retry after specifying valid syncsource" +
                        " or remove the syncsource" +
                        " parameter and take the default of AD. Options ar AD | XML ",
                        EventLogEntryType.Error, 2000);
                    return (int) ResponseCode.Error;
                }
            }
            //validate the syncapi
            DirectoryClient.SyncServerApi serverApi = DirectoryClient.SyncServerApi.REST;

            // An absent syncapi leaves serverApi at REST, so the endpoint check below still
            // applies.
            if (String.IsNullOrEmpty(syncapi)) {
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync --Validating: syncapi" +
                    " paramater was not specified. REST is assumed.",
                    EventLogEntryType.Warning, 2000);
            }
            else {
                try {
                    serverApi = (DirectoryClient.SyncServerApi) Enum.Parse(typeof(DirectoryClient.SyncServerApi), syncapi);
                }
                catch (Exception) {
                    DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                        "Directory Sync --Finished: syncsource" +
                        " paramater " + syncapi +
                        " is invalid. Please retry after specifying a valid syncapi" +
                        " or remove the syncapi" +
                        " parameter and take the default of WCF. Valid otions ar WCF | REST.",
                        EventLogEntryType.Error, 2000);
                    return (int) ResponseCode.Error;
                }
            }
            //validate remainder of params
            try {
                //for REST comms we need to take the enpoint
                if (serverApi == DirectoryClient.SyncServerApi.REST) {
                    // Only REST needs an endpoint; for any other API, restEndpoint stays empty and
                    // is passed to Synchronize as is.
                    restEndpoint = DirectoryClient.GetParameterItem(parameters,
                        Util.RestEndPoint);
                    // Both a missing and an empty endpoint value end the run with Error.
                    if (String.IsNullOrEmpty(restEndpoint)) {
                        DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                            "Directory Sync --Finished: restendpoint" +
                            " paramater was not specified for REST communications.", EventLogEntryType.Information,
                            2000);
                        return (int) ResponseCode.Error;
                    }
                }
            }
            catch (Exception) {
                // Any exception thrown by the endpoint lookup ends up here and also returns Error.
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync --Finished: restendpoin" +
                    " paramater " + restEndpoint +
                    "  is invalid. Please restart and specify a valid syncapi" +
                    " or remove the syncapi" +
                    " parameter and take the default of WCF. Valid otions ar WCF | REST.",
                    EventLogEntryType.Error, 2000);
                return (int) ResponseCode.Error;
            }
            DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                "Directory Sync --Syncing: source: " + syncSourceType, EventLogEntryType.Information, 1000);

            // The parameters go through unchanged, so Synchronize can read switches that Main does
            // not inspect, such as the AD domain, filter or XML path.
            bool isSyncSuccessful = DirectoryClient.Synchronize(syncSourceType, parameters, serverApi, restEndpoint);
            if (isSyncSuccessful) {
                // ErrorMsg is appended on both outcomes, so a successful run can still log text
                // from it.
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync --Finished:" + DirectoryClient.ErrorMsg, EventLogEntryType.Information,
                    2000);
            }
            else {
                DirectoryClientLib.Util.WriteLogEntry(DirectoryClientLib.Util.GetEventSourceName(),
                    "Directory Sync --Finished Errors: " + DirectoryClient.ErrorMsg, EventLogEntryType.Error,
                    2000);
            }
            return isSyncSuccessful ? (int) ResponseCode.Ok : (int) ResponseCode.Error;
        }

        /// <summary>
        /// Gets the build date from and Assembly version
        ///
        /// </summary>
        /// <param name="build"></param>
        /// <returns></returns>
        public static string GetBuildDate(string build) {
            string lValReturned = string.Empty;
            try {
                // The build string needs exactly four dot-separated parts; with any other count
                // the result stays empty.
                string[] lBuild = build.Split(new[] {'.'});
                if (lBuild.Length == 4) {
                    DateTime lBuilddate = new DateTime(2000, 1, 1, 0, 0, 0);
                    lBuilddate = lBuilddate.AddDays(Convert.ToDouble(lBuild[2]));
                    lValReturned = lBuilddate.ToString("MM-dd-yy");
                }
            }
            catch (Exception) {
                //do nothign we will just keep the empty lvalreturned
            }
            return lValReturned;
        }


        /// <summary>
        /// Displays the params so we can see what we are running with
        /// and masks the password
        /// </summary>
        /// <param name="parms"></param>
        /// <returns></returns>
        private static string DisplayParams(StringDictionary parms) {
            var lSb = new StringBuilder();
            foreach (DictionaryEntry lDe in parms) {
                lSb.Append("\n " + lDe.Key);
                // This exact comparison with "lp" still matches "-LP=x", because StringDictionary
                // enumerates its keys in lowercase.
                if (!(lDe.Key.Equals(DirServerLoginPasswordParameterName))) {
                    lSb.Append("=" + lDe.Value);
                }
                else {
                    // A show count of 0 masks every character, so "secret" is logged as "******".
                    // An empty value makes MaskField return null, and only "= " is appended.
                    lSb.Append("= " + MaskField((string) lDe.Value, 0, '*'));
                }
            }
            return lSb.ToString();
        }

        /// <summary>
        /// Masks the value in the filed
        ///
        /// </summary>
        /// <param name="dataToMask"></param>
        /// <param name="charToShow"></param>
        /// <param name="maskChar"></param>
        /// <returns></returns>
        public static string MaskField(string dataToMask, int charToShow, char maskChar) {
            // Null or empty input returns null rather than an empty string.
            if (string.IsNullOrEmpty(dataToMask))
                return null;

            var sb = new StringBuilder(dataToMask.Length);

            // From here charToShow holds the number of leading characters to mask. For "abcdef"
            // with 2, it becomes 4, and the result is "****ef".
            charToShow = dataToMask.Length - charToShow;
            // If the show count reaches or exceeds the length, the value comes back unmasked; a
            // negative count masks every character.
            if (charToShow <= 0)
                return dataToMask;

            for (int i = 0; i < dataToMask.Length; i++) {
                sb.Append(i < charToShow ? maskChar : dataToMask[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Authenticate aganist AD
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>

        private static bool AuthenticateAdUser(string domain, string username, string password) {
            try {
                //create an AD entry
                DirectoryEntry de = GetDirectoryEntry(domain, username, password);
                // This replaces the Secure | Sealing flags set in GetDirectoryEntry with Secure
                // alone. Reading NativeObject on the next line forces the bind, so bad credentials
                // show up there as an exception.
                de.AuthenticationType = AuthenticationTypes.Secure;
                // Bind to the native AdsObject to force authentication.
                object lNativeObject = de.NativeObject;
            }
            catch (DirectoryServicesCOMException E) {
                // A failed bind is printed to the console, not the event log, and reported as
                // false.
                Console.WriteLine("COM " + E.Message);
                return false;
            }
            catch (Exception E) {
                Console.WriteLine("Ex " + E.Message);
                return false;
            }
            return true;
            //user authenticated
        }

        private static DirectoryEntry GetDirectoryEntry(string domain, string username, string password) {
            return new DirectoryEntry(DirConstAdStrLdap + domain, username, password,
                AuthenticationTypes.Secure | AuthenticationTypes.Sealing);
        }


        /// <summary>
        /// Main matches these names without regard to case, while DisplayParams compares them
        /// exactly and relies on the dictionary's lowercase keys.
        /// </summary>
        public const string DirServerLoginPasswordParameterName = "lp";
        public const string DirServerLoginNameParameterName = "ln";

        //ActiveDirectory and LDAP constatns
        public const string DirConstAdStrLdap = "LDAP://";

    }
}
