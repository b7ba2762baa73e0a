// Stand-in for the authentication server, which can't be had here. It serves the directory sync
// REST API on http://localhost:8732/ and the WCF service on
// http://localhost:8731/DirectorySyncService, and prints each group it accepts.
// Usage: mono AuthServerStub.exe <partner login name> <partner login password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using DirectoryClientLib;
using DirectoryClientLib.DirectorySyncServiceReference;
using Newtonsoft.Json.Linq;
using SyleLioClientLibRest;

namespace AuthServerStub
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class Program : IDirectorySyncService
    {
        private static string loginName;
        private static string loginPassword;
        private static readonly List<string> tokens = new List<string>();
        // The users of the run in progress; group 1 starts a new run.
        private static readonly List<DirectorySyncUser> runUsers = new List<DirectorySyncUser>();

        private static void Main(string[] args)
        {
            loginName = args[0];
            loginPassword = args[1];

            var host = new ServiceHost(new Program());
            host.AddServiceEndpoint(typeof(IDirectorySyncService), new BasicHttpBinding(), "http://localhost:8731/DirectorySyncService");
            host.Open();

            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8732/");
            listener.Start();
            Console.WriteLine("Auth server stand-in ready: REST http://localhost:8732/, WCF http://localhost:8731/DirectorySyncService");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                JObject request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                SynchronizeResponse response;
                string token = null;
                if (context.Request.Url.AbsolutePath == "/login")
                {
                    response = Login((string)request["LoginName"], (string)request["LoginPassword"]);
                    if (response.ErrorCode == (int)DirectoryClient.ServerResultCode.Success)
                    {
                        token = Guid.NewGuid().ToString();
                        tokens.Add(token);
                    }
                }
                else
                {
                    response = tokens.Contains((string)request["Token"])
                        ? Sync(request["Users"].ToObject<DirectorySyncUser[]>(), (int)request["GroupNumber"], (bool)request["LastGroup"])
                        : Refused();
                }

                var answer = new JObject { ["ErrorCode"] = response.ErrorCode, ["ErrorMsg"] = response.ErrorMsg, ["Token"] = token };
                using (var writer = new StreamWriter(context.Response.OutputStream))
                {
                    context.Response.ContentType = "application/json";
                    writer.Write(answer.ToString());
                }
            }
        }

        public SynchronizeResponse SynchronizeUsers(string authServerPartnerLoginName, string authServerPartnerLoginPassword, DirectoryUser[] users, short groupNumber, bool lastGroup)
        {
            SynchronizeResponse login = Login(authServerPartnerLoginName, authServerPartnerLoginPassword);
            if (login.ErrorCode != (int)DirectoryClient.ServerResultCode.Success)
            {
                return login;
            }
            return Sync(users.Select(u => new DirectorySyncUser { Username = u.Username, GivenName = u.GivenName, Email = u.Email, MobileNumber = u.MobileNumber, SirName = u.SirName, AdditionalStatusInfo = u.AdditionalStatusInfo }).ToArray(), groupNumber, lastGroup);
        }

        private static SynchronizeResponse Login(string name, string password)
        {
            return name == loginName && password == loginPassword ? new SynchronizeResponse { ErrorMsg = string.Empty } : Refused();
        }

        private static SynchronizeResponse Refused()
        {
            return new SynchronizeResponse { ErrorCode = (short)DirectoryClient.ServerResultCode.PartnerLoginFailed, ErrorMsg = "Partner login failed." };
        }

        private static SynchronizeResponse Sync(DirectorySyncUser[] users, int groupNumber, bool lastGroup)
        {
            if (users.Any(u => string.IsNullOrEmpty(u.Username)))
            {
                return new SynchronizeResponse { ErrorCode = (short)DirectoryClient.ServerResultCode.SyncUserFailed, ErrorMsg = $"Group {groupNumber}: a user has no Username and could not be synced." };
            }

            lock (runUsers)
            {
                if (groupNumber == 1)
                {
                    runUsers.Clear();
                }
                runUsers.AddRange(users);
                Console.WriteLine($"Group {groupNumber} last={lastGroup}: {string.Join(", ", users.Select(u => u.Username))}");
                if (lastGroup)
                {
                    foreach (DirectorySyncUser u in runUsers)
                    {
                        Console.WriteLine($"User {u.Username} givenName={u.GivenName} mail={u.Email} mobile={u.MobileNumber} sn={u.SirName}");
                    }
                }
            }
            return new SynchronizeResponse { ErrorMsg = string.Empty };
        }
    }
}
