using Xunit;

namespace DirectorySync.Tests
{
    /// <summary>
    /// The sync jobs, run as a user runs them against the stand-ins. The AD tests need the
    /// directory stand-in (stubs/ad/slapd.sh start), which the test command starts.
    /// </summary>
    public class SyncJobTests : IClassFixture<AuthServer>
    {
        /// <summary>
        /// {0} is the third user's username: "carol" for a valid set, empty to make the server
        /// refuse that user.
        /// </summary>
        private const string Users =
            "<users>" +
            "<user><sAMAccountName>alice</sAMAccountName><givenName>Alice</givenName><mail>alice@example.com</mail><mobile>+15550001</mobile><sn>Adams</sn></user>" +
            "<user><sAMAccountName>bob</sAMAccountName><givenName>Bob</givenName><mail>bob@example.com</mail><mobile>+15550002</mobile><sn>Brown</sn></user>" +
            "<user><sAMAccountName>{0}</sAMAccountName><givenName>Carol</givenName><mail>carol@example.com</mail><mobile>+15550003</mobile><sn>Clark</sn></user>" +
            "</users>";
        private const string Ad = "-add=localhost:3890/dc=example,dc=com -restendpoint=http://localhost:8732";

        private readonly AuthServer server;

        public SyncJobTests(AuthServer server)
        {
            this.server = server;
        }

        private (int ExitCode, string Trace, string Arrived) Sync(string args)
        {
            // The server output length before the run marks where this run's lines start.
            int seen = server.Output.Length;
            // partner matches the login the fixture started the server with, so -lp decides
            // whether login succeeds.
            var run = ProgramRun.Run("-ln=partner " + args);
            return (run.ExitCode, run.Trace, server.Output.Substring(seen));
        }

        [Theory]
        [InlineData("-restendpoint=http://localhost:8732")]
        [InlineData("-restendpoint http://localhost:8732")]
        [InlineData("-syncapi=WCF")]
        public void XmlUsersArriveInNumberedGroupsTheLastFlagged(string transport)
        {
            // With -items=2 the three users are expected to go as group 1 (alice, bob) and group 2
            // (carol), only the second flagged last, which makes the server print every user of
            // the run.
            string file = ProgramRun.WriteFile("users.xml", string.Format(Users, "carol"));

            var run = Sync($"-lp=secret -syncsource=XML {transport} -xmluserpath={file} -items=2");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Group 1 last=False: alice, bob", run.Arrived);
            Assert.Contains("Group 2 last=True: carol", run.Arrived);
            Assert.Contains("User carol givenName=Carol mail=carol@example.com mobile=+15550003 sn=Clark", run.Arrived);
        }

        [Fact]
        public void ActiveDirectoryUsersOfTheDefaultFilterArrive()
        {
            // No -adf switch, so the default filter applies; it is expected to bring dana, erin
            // and frank in one last group and to leave out build01.
            var run = Sync("-lp=secret " + Ad);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Group 1 last=True: dana, erin, frank", run.Arrived);
            Assert.Contains("User frank givenName=Frank mail=frank@example.com mobile= sn=Fox", run.Arrived);
            Assert.DoesNotContain("build01", run.Arrived);
        }

        [Theory]
        [InlineData("-restendpoint=http://localhost:8732")]
        [InlineData("-syncapi=WCF")]
        public void RefusedLoginIsReported(string transport)
        {
            string file = ProgramRun.WriteFile("users.xml", string.Format(Users, "carol"));

            // A wrong password must give the same final trace line over REST and WCF.
            var run = Sync($"-lp=wrong -syncsource=XML {transport} -xmluserpath={file} -items=2");

            Assert.Equal(1, run.ExitCode);
            Assert.EndsWith("Server could not login to your account. Verify that -ln and -lp are correct.", run.Trace);
        }

        [Fact]
        public void ServerRefusalOfAUserPassesTheServersMessage()
        {
            // Carol's username is empty, so the server accepts group 1 and refuses group 2 with
            // its own message, which must end the trace; no group arrives marked last.
            string file = ProgramRun.WriteFile("users.xml", string.Format(Users, ""));

            var run = Sync($"-lp=secret -syncsource=XML -restendpoint=http://localhost:8732 -xmluserpath={file} -items=2");

            Assert.Equal(1, run.ExitCode);
            Assert.EndsWith("Group 2: a user has no Username and could not be synced.", run.Trace);
            Assert.DoesNotContain("last=True", run.Arrived);
        }

        [Fact]
        public void ActiveDirectoryFilterThatMatchesNothingFails()
        {
            // A filter that matches no user must end with exit code 1 and a trace line giving the
            // query and its count of 0.
            var run = Sync("-lp=secret -adf=(sn=Nobody) " + Ad);

            Assert.Equal(1, run.ExitCode);
            Assert.EndsWith("Query= (sn=Nobody) return 0 users", run.Trace);
        }
    }
}
