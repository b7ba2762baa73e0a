using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyleLioClientLibRest
{
    /// <summary>
    /// A user as the REST directory sync call sends it.
    /// </summary>
    public class DirectorySyncUser
    {
        public string Username { get; set; }
        public string GivenName { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string SirName { get; set; }
        public string AdditionalStatusInfo { get; set; }
    }

    /// <summary>
    /// Client for the authentication server's REST API: JSON over HTTP POST. Each call sets
    /// ErrorCode and ErrorMsg from the server's answer; a transport failure throws.
    /// </summary>
    public class AuthServerRestApi
    {
        private readonly string endPoint;
        private readonly string token;

        public int ErrorCode { get; private set; }
        public string ErrorMsg { get; private set; }

        /// <summary>
        /// With login set, signs in to POST {endPoint}/login and keeps the token for later calls.
        /// </summary>
        public AuthServerRestApi(string loginName, string loginPassword, string endPoint, bool login)
        {
            this.endPoint = endPoint.TrimEnd('/');
            if (login)
            {
                token = (string)Post("login", new { LoginName = loginName, LoginPassword = loginPassword })["Token"];
            }
        }

        /// <summary>
        /// Sends one group of users to POST {endPoint}/directorysync.
        /// </summary>
        public void SyncDirectory(DirectorySyncUser[] users, int groupNumber, bool lastGroup)
        {
            Post("directorysync", new { Token = token, GroupNumber = groupNumber, LastGroup = lastGroup, Users = users });
        }

        private JObject Post(string path, object request)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                JObject answer = JObject.Parse(client.UploadString(endPoint + "/" + path, JsonConvert.SerializeObject(request)));
                ErrorCode = (int)answer["ErrorCode"];
                ErrorMsg = (string)answer["ErrorMsg"];
                return answer;
            }
        }
    }
}
