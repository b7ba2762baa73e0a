/*
 * Runs the console program with invalid or partial arguments and checks its exit code and the
 * reason it writes to the trace log, then calls its static helpers directly: build-date parsing,
 * field masking and the command-line Arguments parser.
 */
using System;
using System.IO;
using System.Reflection;
using CommandLine.Utility;
using DirectorySyncClientConsole;
using Xunit;

namespace DirectorySync.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void OneArgumentPrintsTheUsage()
        {
            // A single argument is expected to print the usage text to standard output and exit
            // with 1.
            var run = ProgramRun.Run("-ln=partner");

            Assert.Equal(1, run.ExitCode);
            Assert.StartsWith("Usage: DirectorySync -ln=loginname", run.Output);
        }

        [Theory]
        [InlineData("-lp=secret -syncsource=XML", "Validating: ln paramater was not specified and is mandatory.")]
        [InlineData("-ln=partner -syncsource=XML", "Validating: lp paramater was not specified and is mandatory.")]
        [InlineData("-ln=partner -lp=secret -syncsource=LDAP", "syncsource paramater LDAP  is invalid.")]
        [InlineData("-ln=partner -lp=secret -syncapi=SOAP", "syncsource paramater SOAP is invalid.")]
        [InlineData("-ln=partner -lp=secret -syncsource=XML", "restendpoint paramater was not specified for REST communications.")]
        [InlineData("-ln=partner -lp=secret -syncsource=AZAD -syncapi=WCF", "AZAD in not currently supported.")]
        [InlineData("-ln=partner -lp=secret -syncapi=WCF", "You did not specify a FQDN or IP for Active Directory.")]
        public void AnInvalidRunEndsWithExitCodeOneAndItsReason(string args, string reason)
        {
            // Each row leaves out or spoils one setting, and the trace must hold that row's
            // reason.
            var run = ProgramRun.Run(args);

            Assert.Equal(1, run.ExitCode);
            Assert.Contains(reason, run.Trace);
        }

        [Fact]
        public void TheTraceLogShowsTheBuildDateAndMasksThePassword()
        {
            // LDAP is not an accepted source, so the run stops early yet still logs its start
            // lines.
            var run = ProgramRun.Run("-ln=partner -lp=secret -syncsource=LDAP");

            Version version = AssemblyName.GetAssemblyName(Path.Combine(ProgramRun.Dir, "DirectorySyncClientConsole.exe")).Version;
            // The build date is the version's third part counted as days after 1 January 2000,
            // shown as MM-dd-yy.
            Assert.Contains($"Started: Build: {version} [{new DateTime(2000, 1, 1).AddDays(version.Build):MM-dd-yy}]", run.Trace);
            // A zero build would give 01-01-00, so the check needs a real build number.
            Assert.NotEqual(0, version.Build);
            // The lp line in the trace shows only asterisks, and the password itself appears
            // nowhere.
            Assert.Contains("\n lp= ******\n", run.Trace);
            Assert.DoesNotContain("secret", run.Trace);
        }

        [Fact]
        public void GetBuildDateReadsDaysSince2000FromAFourPartVersion()
        {
            // 8000 days after 1 January 2000 is 26 November 2021; a three-part or non-numeric
            // version gives an empty string.
            Assert.Equal("11-26-21", Program.GetBuildDate("1.0.8000.0"));
            Assert.Equal("", Program.GetBuildDate("1.0.8000"));
            Assert.Equal("", Program.GetBuildDate("1.0.x.0"));
        }

        [Fact]
        public void MaskFieldShowsOnlyTheLastCharacters()
        {
            // Only the last 2 characters stay visible; a value no longer than that comes back as
            // is, and an empty one gives null.
            Assert.Equal("****et", Program.MaskField("secret", 2, '*'));
            Assert.Equal("ab", Program.MaskField("ab", 2, '*'));
            Assert.Null(Program.MaskField("", 0, '*'));
        }

        [Fact]
        public void ArgumentsParsesEachSwitchForm()
        {
            // Switches may start with -, -- or /, and take a value after = or :, or as the next
            // argument; surrounding quotes are stripped; a switch followed by another switch or by
            // nothing gets "true".
            var args = new Arguments(new[] { "-a=1", "--b:2", "/c:\"x:-y\"", "-d", "4", "-e", "-f", "'quoted'", "-g" });

            Assert.Equal("1", args["a"]);
            Assert.Equal("2", args["b"]);
            Assert.Equal("x:-y", args["c"]);
            Assert.Equal("4", args["d"]);
            Assert.Equal("true", args["e"]);
            Assert.Equal("quoted", args["f"]);
            Assert.Equal("true", args["g"]);
        }

        [Fact]
        public void ArgumentsKeepsTheFirstValueOfARepeatedSwitchWhateverItsCase()
        {
            // Lookups ignore case, and a repeated switch keeps its first value.
            var args = new Arguments(new[] { "-Items=1", "-items=2", "-ln", "x", "-LN", "y" });

            Assert.Equal("1", args["ITEMS"]);
            Assert.Equal("x", args["ln"]);
        }
    }
}
